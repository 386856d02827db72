using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// This script is used for a button into which you can put the image graphic for Sound ON.
// It will change the graphic (it is assumed that it is an Image) that is on the same object as this
// script and whose graphic you set to what you want to show when the sound is on.
// This script tells the Quick Sounds Master Script when the sound is turned off, and vice-versa

public class QSM_SoundOnOff : MonoBehaviour
{
	// Public variables
	public GameObject offButtonGO;	// The gameObject with the Sound OFF graphic
	
	// Private variables
	private Button boton;
	private Image botonImagen;
	
	// Private functions
	void Awake(){
		if (QSM.qsm == null) QSM.Initialize();
		boton = GetComponent<Button>();
		botonImagen = GetComponent <Image>();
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
	
	void Start(){
	
		EstadoBotonImagen(QSM.sound);		// Show the correct button graphic
	}
	
	void OnClick(){
		StartCoroutine(Usa_OnClick());
	}
	
	/// <summary>
	/// When turning sound off with a QSM_PlaySound on this button, muting waits for the click
	/// sound: the named sound's length, or 0.1 s for the Buttons list. Turning sound on does not
	/// wait.
	/// </summary>
	IEnumerator Usa_OnClick(){
		QSM_PlaySound script = GetComponent<QSM_PlaySound>();
		if (script != null){
			// QSM.sound still holds the old value here.
			if (QSM.sound){	// If turning sound off
				if (script.lista  != QSM_PlaySound.Lista.Buttons){
					yield return new WaitForSeconds(QSM.SoundLength(script.nombre));
				} else {
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		// The toggle comes after the wait, so the click sound isn't cut off.
		QSM.sound = !QSM.sound;		// Toggle the global setting
		QSM.Sound(QSM.sound);
		EstadoBotonImagen(QSM.sound);
	}
	
	/// <summary>
	/// On shows the image at full colour and hides the off graphic. Off dims the image to 70% grey
	/// and shows offButtonGO.
	/// </summary>
	void EstadoBotonImagen(bool estado){	// Toggles the graphic based on the QSM_Options setting
		if (estado){
			botonImagen.color = new Color(1, 1, 1, 1);
			offButtonGO.SetActive(false);
		}
		else{
			botonImagen.color = new Color(0.7f, 0.7f, 0.7f, 1);
			offButtonGO.SetActive(true);
		}
	}
}
