using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// This script will play a sound either when the button is clicked, when the Scene starts, or when
// the game object with script attached is enabled.

public class QSM_PlaySound : MonoBehaviour
{
	// Public Enumerations
	public enum AutoPlay{OnClick, OnStart, OnEnable}
	public enum Lista{Buttons, OneShots, Loops, Random3}
	
	// Public variables
	public AutoPlay autoPlay;		// If set to OnClick, sounds with button. Else, automatically plays the sound
	public Lista lista = Lista.OneShots;
	public string nombre;			// The name of the sound to be played. Leave blank to play random.
	
	// Private variables
	private Button boton;
	
	// Private functions
	void Awake(){
		boton = GetComponent<Button>();
	}
	
	void OnEnable(){
		if (QSM.qsm == null) QSM.Initialize();
		if (boton != null){
			boton.onClick.AddListener(OnClick);
		}
		if (autoPlay == AutoPlay.OnEnable) StartCoroutine(Usa_OnEnable());
	}
	
	/// <summary>
	/// Waits frame by frame until QSM.qsm exists, then plays once. This runs again on every enable.
	/// </summary>
	public IEnumerator Usa_OnEnable(){
		while (QSM.qsm == null) yield return null;
		Usa_OnClick();
	}
	
	void OnDisable(){
		if (boton != null){
			boton.onClick.RemoveListener(OnClick);
		}
	}
	
	void Start(){
	
		// Start runs only once, unlike the OnEnable mode.
		if (autoPlay == AutoPlay.OnStart) Usa_OnClick();
	}
	
	public void OnClick(){		// Used by other scripts when clicked
		// Other scripts can call this, so it ignores calls while the component is disabled.
		if (enabled == false) return;
		if (autoPlay == AutoPlay.OnClick) Usa_OnClick();
	}
	
	void Usa_OnClick(){		// This plays the sound
		// OneShots, Loops and Random3 all go through QSM.Play. Only Buttons uses PlayButton.
		if (lista == Lista.Buttons) QSM.PlayButton(nombre);
		else QSM.Play(nombre);
	}
}
