using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// This script will play a sound either when the button is clicked, when the Scene starts, or when
// the game object with script attached is enabled.

public class QSM_PlaySoundByString : MonoBehaviour
{
	// Public Enumerations
	public enum AutoPlay{OnClick, OnStart, OnEnable}
	
	// Public variables
	public AutoPlay autoPlay;		// If set to OnClick, sounds with button. Else, automatically plays the sound
	public string soundName;		// The name of the sound to be played (must be in QSM_Sounds, OneShots, or Loops.
	
	// Private variables
	private Button boton;
	
	// Private functions
	void Awake(){
		// Initializes in Awake, before OnEnable can start the waiting coroutine.
		if (QSM.qsm == null) QSM.Initialize();
		boton = GetComponent<Button>();
	}
	
	void OnEnable(){
		if (boton != null){
			boton.onClick.AddListener(OnClick);
		}
		if (autoPlay == AutoPlay.OnEnable) StartCoroutine(Usa_OnEnable());
	}
	
	void OnDisable(){
		if (boton != null){
			boton.onClick.RemoveListener(OnClick);
		}
	}
	
	/// <summary>
	/// Waits frame by frame until QSM.qsm exists, then plays once. This runs again on every enable.
	/// </summary>
	public IEnumerator Usa_OnEnable(){
		while (QSM.qsm == null) yield return null;
		Usa_OnClick();
	}
	
	void Start(){
	
		if (autoPlay == AutoPlay.OnStart) Usa_OnClick();
	}
	
	/// <summary>
	/// There is no enabled check here. The button listener is only present between OnEnable and
	/// OnDisable.
	/// </summary>
	void OnClick(){		// Used by other scripts when clicked
		
		if (autoPlay == AutoPlay.OnClick) Usa_OnClick();
	}
	
	void Usa_OnClick(){		// This plays the sound
		
		// Always uses QSM.Play, so names from the Buttons list are not routed through PlayButton.
		QSM.Play(soundName);
	}
}
