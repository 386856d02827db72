/*
 * When pressed down, loads the named Resources prefab and instantiates a copy; release does
 * nothing.
 */
using UnityEngine;

public class InstanciaPrefab : MonoBehaviour {

	public string prefab = "PrivacidadMensaje_UI";
	
	void OnPress(bool presionado){
		if ( presionado ) {
			Instantiate (Resources.Load ( prefab ) );
		}
	}
	
}
