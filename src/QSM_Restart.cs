/*
 * Restarts the game on a button click by disabling the scene's QSM_Game component for one frame
 * and then re-enabling it, so any OnDisable and OnEnable it defines run again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;	// This is important for buttons

public class QSM_Restart : MonoBehaviour
{
	private QSM_Game qsmGameScript;
	private Button boton;
	
	void Awake(){
		qsmGameScript = FindObjectOfType(typeof(QSM_Game)) as QSM_Game;
		boton = GetComponent<Button>();
	}
	
	void OnEnable(){
		if (boton != null){
			boton.onClick.AddListener(OnClick);
		}
	}
	
	void OnDisable(){
		if (boton != null){
			boton.onClick.RemoveListener(OnClick);
		}
	}
	
	void OnClick(){
		
		StartCoroutine(Usa_OnClick());
	}
	
	IEnumerator Usa_OnClick(){
		qsmGameScript.enabled = false;
		// The one-frame wait splits the disable and the enable across two frames.
		yield return null;
		qsmGameScript.enabled = true;
	}
	
}
