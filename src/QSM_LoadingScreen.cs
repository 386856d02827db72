/*
 * Shows a full-screen black overlay while a scene loads, optionally with a loading image and
 * progress bar. LoadLevel starts Usa_LoadLevel, which fades the overlay in, loads the scene, fades
 * it out and then deactivates this GameObject. OnGUI draws every frame from the state the
 * coroutine writes: alphaActual, async and the progress flags. OnEnable computes the layout from
 * the current screen size.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class QSM_LoadingScreen : MonoBehaviour {

	GameObject miGO;
	int screenAltura, screenAnchura, anchuraBarra, alturaBarra;
	AsyncOperation async;
	float alphaActual;
	Texture2D texturaBlanca, loadingImage;
	Rect loadingBarRect, loadingImageRect;
	readonly Color32 loadingBarColor = new Color (0, .9f, 0, 1);
	readonly Color32 loadingBarBackgroundColor = new Color (.1f, .2f, .1f, 1);

	readonly float duration = 0.5f;
	
	bool usarProgressBar = false;
	bool usarScreenFader = false;
	bool screenFadeInHecho = false;
	bool screenFadeOutHecho = false;
	bool progressBarHecho = false;

    /*/////////////////////////////////////////////////
	// LoadingScreen FUNCTIONS                                              
    /////////////////////////////////////////////////*/
    void Awake () {
		// If qsmScriptable is null, create a new one.
		if (QSM.qsm == null) QSM.Initialize ();
		
		miGO = gameObject;
		texturaBlanca = Resources.Load ("whiteTexture_QSM") as Texture2D;
		loadingImage = Resources.Load ("LoadingImage") as Texture2D;
    }

	void OnEnable () {
		screenAltura = Screen.height;
		screenAnchura = Screen.width;
		// The image is a square half the screen height; on 1920x1080, h = w = 540, the bar is
		// floor(540/6.8) = 79 high and floor(540/1.25) = 432 wide.
		int h = screenAltura / 2; 
		int w = h;
		alturaBarra = Mathf.FloorToInt (h / 6.8f);
		anchuraBarra = Mathf.FloorToInt (w / 1.25f);
		// On 1920x1080 the image spans 690..1230 horizontally and 270..810 vertically; the bar
		// starts at x = 744 at mid-height.
		loadingImageRect = new Rect (screenAnchura / 2 - w / 2, screenAltura / 2f - h / 2, w, h);
		loadingBarRect = new Rect (screenAnchura / 2 - anchuraBarra / 2, screenAltura / 2, anchuraBarra, alturaBarra);
	}

	/*/////////////////////////////////////////////////
	// LOAD LEVEL FUNCTION (FOR EXTERNAL USE)                                              
    /////////////////////////////////////////////////*/   
	public IEnumerator LoadLevel (string sceneName, bool progressBar, bool screenFader) {
		// Returns at once while the load goes on in its own coroutine, so a caller yielding on
		// this does not wait for the load.
		StartCoroutine (Usa_LoadLevel (sceneName, progressBar, screenFader));
		yield break;
	}
	
	public IEnumerator Usa_LoadLevel (string sceneName, bool progressBar, bool screenFader) {
		usarProgressBar = progressBar;
		usarScreenFader = screenFader;
		screenFadeInHecho = false;
		screenFadeOutHecho = false;
		progressBarHecho = false;
		async = null;
			
		// Without fading the overlay is fully opaque from the first frame, and since fade-out is
		// skipped it stays so until the object is deactivated.
		if (usarScreenFader) alphaActual = 0; else alphaActual = 1; // el alpha del Loading debe empezar a 0.
		
		// pillamos el número de la escena actual
		int escenaAntigua;
		// The wait loop below ends only when the active scene's build index differs from
		// escenaAntigua.
		if (sceneName != SceneManager.GetActiveScene().name) 
			escenaAntigua = SceneManager.GetActiveScene().buildIndex;
		else escenaAntigua = 9999999;
		
		//********* Fade in
		float factor;
		if(usarScreenFader && !screenFadeInHecho) {
			// With duration 0.5 the factor is 2, so alpha goes from 0 to 1 in about half a second
			// of frame time.
			factor = 1 / duration;
			while (alphaActual < 1) {
				alphaActual += Time.deltaTime * factor;
				if (alphaActual > 1) alphaActual = 1;
				yield return null;
			}
		}
		screenFadeInHecho = true;

		//********* Carga
		if (progressBar) {
			yield return StartCoroutine (LoadThisLevel (sceneName));
		} else {
			SceneManager.LoadScene (sceneName);
			while (SceneManager.GetActiveScene().buildIndex == escenaAntigua) {
				yield return null;
			}
		}
		// Stops OnGUI drawing the bar even before async is cleared.
		progressBarHecho = true;

		//********* Fade Out
		if (usarScreenFader && !screenFadeOutHecho) {
			// si estaba pausado antes de cargar la nueva escena, hay que parar todos los sonidos, 
			// al despausar, para evitar que se reanuden los sonidos antiguos.
			if (AudioListener.pause == true) {
				// Sounds are stopped before unpausing so the previous scene's paused sounds do not
				// resume.
				QSM.StopAllSounds ();
				AudioListener.pause = false;
			}
			
			factor = 1 / duration;
			while (alphaActual > 0) {
				alphaActual -= Time.deltaTime * factor;
				if (alphaActual < 0) alphaActual = 0;
				yield return null;
			}
		}
		screenFadeOutHecho = true;

		//********* Desactiva el gameobject Loading
		yield return new WaitForEndOfFrame();
		// Deactivating also stops OnGUI, removing the overlay.
		miGO.SetActive(false);
	}
	
	IEnumerator LoadThisLevel (string nombre) {
		async = SceneManager.LoadSceneAsync (nombre);
		yield return async;
		// Cleared so OnGUI no longer reads progress from a finished operation.
		async = null;
	}
	
	void OnGUI () {
		GUI.color = new Color (0,0,0, alphaActual);
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), texturaBlanca, ScaleMode.StretchToFill);

		// pintamos el LOADING y la barra
		if (usarProgressBar && !progressBarHecho && async != null) {
			if (loadingImage != null) {
				GUI.color = Color.white;
				GUI.DrawTexture (loadingImageRect, loadingImage, ScaleMode.ScaleToFit);
			} else {
				GUI.color = Color.white;
				GUI.Label (loadingImageRect, "LOADING...");
			}
			GUI.color = loadingBarBackgroundColor;
			GUI.DrawTexture(loadingBarRect, texturaBlanca, ScaleMode.StretchToFill);
			GUI.color = loadingBarColor;
			// The filled width scales with progress: at 0.5 on a 432-pixel bar it is 216 pixels.
			GUI.DrawTexture (new Rect (screenAnchura / 2 - anchuraBarra / 2, screenAltura / 2, anchuraBarra * async.progress, alturaBarra), texturaBlanca);
			GUI.color = new Color32 (20, 100, 20, 255);
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.skin.label.fontSize = 32;
			GUI.skin.label.stretchWidth = true;
			GUI.skin.label.stretchHeight = true;
			GUI.skin.label.clipping = TextClipping.Clip;
			GUI.skin.label.wordWrap = true;
			// N0 rounds to a whole number, so progress 0.456 shows as "46%".
			GUI.Label (loadingBarRect, string.Format("{0:N0}%", (async.progress * 100)));
		}
	}
}
