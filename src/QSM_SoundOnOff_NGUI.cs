/*
 * Toggles the global sound flag on click and shows the state on the button: white sprite with
 * offButtonGO hidden when on, grey sprite with it shown when off. If a QSM_PlaySound sits on this
 * object and sound is on, the toggle waits first so that sound can play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QSM_SoundOnOff_NGUI : MonoBehaviour {

	public GameObject offButtonGO;

	UI2DSprite miUI2DSprite;

	void Awake(){
		if (QSM.qsm == null) {
			QSM.Initialize ();
		}

		miUI2DSprite = GetComponent<UI2DSprite> ();
	}

	// Use this for initialization
	void Start () {
		//Estado Inicial
		EstadoBotonImagen (QSM.sound);
	}

	void OnClick(){
		StartCoroutine (Usa_OnClick ());
	}

	IEnumerator Usa_OnClick(){

		QSM_PlaySound miSound = GetComponent<QSM_PlaySound> ();

		if (miSound != null) {
			if (QSM.sound) {

				// A lista left at its default value waits only 0.1 seconds instead of the named
				// sound's length.
				if (miSound.lista != default(QSM_PlaySound.Lista)) {
					yield return new WaitForSeconds (QSM.SoundLength (miSound.nombre));
				} else {
					yield return new WaitForSeconds (0.1f);
				}

			}

		}

		QSM.sound = !QSM.sound;

		QSM.Sound (QSM.sound);

		EstadoBotonImagen (QSM.sound);

	}

	void EstadoBotonImagen(bool estado){

		if (estado) {
			miUI2DSprite.color = new Color (1f, 1f, 1f, 1f);
			offButtonGO.SetActive (false);
		} else {
			miUI2DSprite.color = new Color (0.7f, 0.7f, 0.7f, 1f);
			offButtonGO.SetActive (true);
		}

	}
}
