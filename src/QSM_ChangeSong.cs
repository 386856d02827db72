using UnityEngine;
using UnityEngine.UI;

public class QSM_ChangeSong : MonoBehaviour {
	Button boton;

	void Awake(){
		boton = GetComponent<Button> ();
	}

	//Suscribe a los eventos
	void OnEnable () {
		if (boton != null) {
			boton.onClick.AddListener (OnClick);
		}
	}

	//Desuscribe a los eventos
	void OnDisable () {
		if (boton != null) {
			boton.onClick.RemoveListener (OnClick);
		}
	}

	void OnClick () {
		QSM.ChangeSong ();
	}
}
