/*
 * Deactivates the assigned GameObject when the sibling Button is clicked, listening only while
 * this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeactivateGO_OnClick : MonoBehaviour {
	
	Button boton;
	
	public GameObject thisGameObject;
	
	void Awake () {
		boton = GetComponent<Button>();
	}
	void OnEnable(){
		if ( boton!=null ){
			boton.onClick.AddListener (OnClick);
		}
	}
	
	void OnDisable () {
		if ( boton != null) {
			boton.onClick.RemoveListener (OnClick);
		}
	}
		
	
	void OnClick(){
		thisGameObject.SetActive (false);
	}
	
}
