using UnityEngine;
using System.Collections;


/// <summary>
/// Fades a coloured full-screen overlay in, swaps which GameObjects are active, optionally holds,
/// then fades out and deactivates itself.
/// </summary>
public class QSM_ScreenFader : MonoBehaviour {

	Color32 fadeColor_mio;
	GameObject miGO;
	float alphaActual;
	Texture2D texturaBlanca;
	bool accionTerminada = true;
	
    /*/////////////////////////////////////////////////
    // ScreenFader FUNCTIONS (FOR EXTERNAL USE)                                              
    /////////////////////////////////////////////////*/
    void Awake () {
		miGO = gameObject;
		texturaBlanca = Resources.Load ("whiteTexture_QSM") as Texture2D;
	}

    public void ScreenFade (GameObject[] desactivados, GameObject[] activados, Color32 fadeColor, bool fadeIn, bool fadeOut, float duration, float stillDuration) {

		// A call that arrives while a fade is still running is dropped rather than queued.
		if (accionTerminada) StartCoroutine (Usa_ScreenFade (desactivados, activados, fadeColor, fadeIn, fadeOut, duration, stillDuration));
	}
	
    public IEnumerator Usa_ScreenFade (GameObject[] desactivados, GameObject[] activados, Color32 fadeColor, bool fadeIn, bool fadeOut, float duration, float stillDuration) {
		accionTerminada = false;
		
		fadeColor_mio = fadeColor;
		alphaActual = 0;
		
		// Fade in
		float factor;
		if (fadeIn) {
			// A duration of 0 makes the factor infinite, so the alpha reaches its limit in one
			// frame.
			factor = 1 / duration;
			while (alphaActual < 1) {
				alphaActual += Time.deltaTime * factor;
				if (alphaActual > 1) alphaActual = 1;
				yield return null;
			}
		}
		if (!fadeIn) {
            // With only fade-out requested, the overlay starts fully opaque.
            if (fadeOut) alphaActual = 1;
        }
					
		// Hide and Show los Gameobjects
		// Slots left empty in the inspector are skipped.
		foreach (GameObject hd in desactivados) if (hd != null) hd.SetActive (false);
		foreach (GameObject sh in activados) {
			if (sh == null) continue;
			// Deactivating first means objects that were already active still get OnDisable and
			// OnEnable again.
			sh.SetActive (false);
			sh.SetActive (true);
		}
		
		// Parada hasta que se acabe la duración de parada.
		if (stillDuration > 0) {
			// si estaba pausado antes de cargar la nueva escena, hay que parar todos los sonidos, 
			// al despausar, para evitar que se reanuden los sonidos antiguos.
			if (AudioListener.pause == true) {
				QSM.StopAllSounds ();
				AudioListener.pause = false;
			}
			// The overlay is forced opaque during the hold, even when no fade-in ran.
			alphaActual = 1;	// por si entra en la parada
			yield return new WaitForSeconds (stillDuration);
		}
		
		// Fade Out
		if (fadeOut) {
			// si estaba pausado antes de cargar la nueva escena, hay que parar todos los sonidos, 
			// al despausar, para evitar que se reanuden los sonidos antiguos.
			if (AudioListener.pause == true) {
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
		
		// Parada hasta el final del frame para desactivar el gameobject y terminar el coroutine.
		yield return new WaitForEndOfFrame ();
		
		miGO.SetActive (false);
		accionTerminada = true;
	}

	void OnGUI () {
		// Only the RGB of fadeColor is used; the overlay alpha comes from alphaActual.
		GUI.color = new Color (fadeColor_mio.r / 255f, fadeColor_mio.g / 255f, fadeColor_mio.b / 255f, alphaActual);
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), texturaBlanca, ScaleMode.StretchToFill);
	}	
}
