/*
 * Hides UICamera.current's object on enable; DestruyeUIDePrivacidad restores it and destroys this
 * object.
 */
using UnityEngine;

public class PrivacidadMensaje : MonoBehaviour {
	
	GameObject nguiCamGO;
	void OnEnable () {
		nguiCamGO = UICamera.current.gameObject;
		nguiCamGO.SetActive (false);
	}
	
	public void DestruyeUIDePrivacidad() {
		nguiCamGO.SetActive (true);
		Destroy ( gameObject );
	}
}
