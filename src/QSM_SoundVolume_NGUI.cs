/*
 * Drives sound volume from an NGUI slider that starts at the saved QSM_soundVolume value; dragging
 * applies the volume with false, and releasing the press applies it with true.
 */
using UnityEngine;

public class QSM_SoundVolume_NGUI : MonoBehaviour {

	UISlider miSlider;

	void Awake(){
		if (QSM.qsm == null) {
			QSM.Initialize ();
		}

		miSlider = GetComponent<UISlider> ();

		// Only direct children's colliders are turned off; deeper descendants keep theirs.
		foreach (Transform child in transform) {

			if (child.GetComponent<Collider>()) {

				child.GetComponent<Collider> ().enabled = false;

			}
		}
	}

	// Use this for initialization
	void Start () {
		miSlider.value = PlayerPrefs.GetFloat ("QSM_soundVolume");

		EventDelegate.Add(miSlider.onChange, ChangeVolume);
	}

	void ChangeVolume(){
		QSM.SoundVolume (miSlider.value, false);
	}

	void OnPress(bool presionado){

		if (miSlider != null) {
			if (!presionado) {//Me permite guardar el cambio cuando suelto el mouse
				QSM.SoundVolume (miSlider.value, true);
			}
		}

	}
}
