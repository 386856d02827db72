using UnityEngine;
using System.Collections;
using UnityEngine.UI;	// This is important for buttons

public class QSM_ScreenFade : MonoBehaviour
{
	// Public variables
	public GameObject[] activate = new GameObject[1];		// gameObjects to turn on after the screen is fully faded
	public GameObject[] deactivate = new GameObject[1];	// gameObjects to turn off after the screen is fully faded
	public Color32 fadeColor = new Color32(0, 0, 0, 255);
	public bool fadeIn = true;		// checked to fadeIn the image and then fade Out
	public bool fadeOut = true;	// checked to fadeOut the screen image
	public float duration = 0.4f;	// The duration of the fade in seconds
	public float stillDuration = 0.1f;	// How long to wait after the image is faded
	
	// Private variables
	private Button boton;
	
	void Awake(){
		if (QSM.qsm == null) QSM.Initialize();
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
		
		// A paused game is resumed before fading. Any other time scale is left as is.
		if (Time.timeScale == 0.0f) Time.timeScale = 1.0f;
		StartCoroutine(Usa_OnClick());
	}
	
	/// <summary>
	/// This only starts the fade and finishes after one frame. The fade itself, including the
	/// activate and deactivate lists, is run by QSM.screenFader.
	/// </summary>
	public IEnumerator Usa_OnClick(){
		// The fader object is activated before ScreenFade is called on it.
		QSM.screenFaderGO.SetActive(true);
		QSM.screenFader.ScreenFade(deactivate, activate, fadeColor, fadeIn, fadeOut, duration, stillDuration);
		yield return null;
	}
	
}
