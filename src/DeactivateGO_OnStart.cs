/*
 * Hides its own GameObject just after a scene begins, checking from Start and from every
 * scene-load event received while enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeactivateGO_OnStart : MonoBehaviour {
	
	private void OnEnable () {
		SceneManager.sceneLoaded += OnEscenaCargada;
	}
	private void OnDisable () {
		SceneManager.sceneLoaded -= OnEscenaCargada;
	}
	
	void OnEscenaCargada (Scene escena, LoadSceneMode modo) {
		Inicio ();
	}
	
	void Start() {
		Inicio ();
	}
	
	void Inicio () {
		// The 0.5 s window limits this to a fresh level load.
		if ( Time.timeSinceLevelLoad < 0.5 && gameObject.activeInHierarchy ) {
			gameObject.SetActive ( false );
		}
	}
	
}
