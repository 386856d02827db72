using UnityEngine;

public class QSM_MusicVolume_NGUI : MonoBehaviour {

    UISlider miSlider;

    void Awake () {
        // If qsmScriptable is null, create a new one.
        if (QSM.qsm == null) QSM.Initialize ();

        miSlider = GetComponent <UISlider>();
        
        // Los hijos del slider tienen UIButton de NGUI, hay que desconectarlos, no queremos QSM_sounds en ellos.
        foreach (Transform child in this.gameObject.transform) {
			if (child.GetComponent<Collider>()) child.GetComponent<Collider>().enabled = false;
		}
    }
    
    void Start () {
        // Con esto me aseguro de empezar en el estado correcto.
        miSlider.value = PlayerPrefs.GetFloat ("QSM_musicVolume");
        
        EventDelegate.Add(miSlider.onChange, ChangeVolume);
    }

    void ChangeVolume () {
		// While dragging, the volume is applied without saving; saving only happens on release.
		QSM.MusicVolume (miSlider.value, false);
    }

	void OnPress (bool presionado) {
		if (miSlider != null && !presionado) QSM.MusicVolume (miSlider.value, true); // Graba cuando pulsa y menos cuando se suelta el dedo.
	}
	
}
