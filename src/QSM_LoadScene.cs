using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QSM_LoadScene : MonoBehaviour {
	Button boton;

	public bool screenFader = true;
	public bool loadOnStart;//Funciona en GO sólo
	public bool progressBar;
	public string scene;

	void Awake(){
		boton = GetComponent<Button> ();
	}

	//Suscribe a los eventos
	void OnEnable () {

		if (QSM.qsm == null) {
			QSM.Initialize ();
		}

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

	void Start(){
		// Loads as soon as the scene starts, with no click needed.
		if (loadOnStart) {
			OnClick ();
		}
	}

	void OnClick () {
		// timeScale persists across scene loads, so a load started while paused would otherwise
		// carry the frozen time into the next scene.
		if (Time.timeScale == 0) {
			Time.timeScale = 1;
		}

		// Either option goes through the loading screen, called as (scene, progressBar,
		// screenFader). With neither, the scene loads directly.
		if (progressBar && screenFader) {
			
			QSM.loadingScreenGO.SetActive(true);//Hay escenas que interfieren y no se muestra el loading cuando pasa de una escena a otra

			StartCoroutine (QSM.loadingScreen.LoadLevel (scene, true, true));

		} else if (progressBar && !screenFader) {

			QSM.loadingScreenGO.SetActive(true);

			StartCoroutine(QSM.loadingScreen.LoadLevel(scene, true, false));

		} else if (!progressBar && screenFader) {

			QSM.loadingScreenGO.SetActive(true);

			StartCoroutine(QSM.loadingScreen.LoadLevel(scene, false, true));

		} else {
			SceneManager.LoadScene (scene);
		}
	}
}
