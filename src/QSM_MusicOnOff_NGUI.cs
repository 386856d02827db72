using UnityEngine;

public class QSM_MusicOnOff_NGUI : MonoBehaviour {

    public GameObject offButtonGO;
    UI2DSprite miUI2DSprite;

    void Awake () {
        // If qsmScriptable is null, create a new one.
        if (QSM.qsm == null) QSM.Initialize ();

        miUI2DSprite = GetComponent<UI2DSprite>();
    }
	
    void Start () {
        // Con esto me aseguro de empezar en el estado correcto.
        EstadoBotonImagen (QSM.music);
    }

    void OnClick () {
        QSM.music = !QSM.music;
        QSM.Music (QSM.music);
		EstadoBotonImagen (QSM.music);
    }

    /// <summary>
    /// On shows the full-colour sprite and hides the off overlay; off greys the sprite to 0.7 and
    /// shows the overlay.
    /// </summary>
    void EstadoBotonImagen (bool estado) {
        if (estado == true) {
            miUI2DSprite.color = new Color(1,1,1,1);
            offButtonGO.SetActive (false);
        }
        if (estado == false){
            miUI2DSprite.color = new Color(.7f,.7f,.7f,1);
            offButtonGO.SetActive (true);
        }
    }
}
