using UnityEngine;
using UnityEngine.UI;

// This script is used for a button into which you can put the image graphic for Music ON.
// It will change the graphic (it is assumed that it is an Image) that is on the same object as this
// script and whose graphic you set to what you want to show when the music is on.
// This script tells the Quick Sounds Master Script when the music is turned off, and vice-versa

public class QSM_MusicOnOff : MonoBehaviour
{
	// Public variables
	public GameObject offButtonGO;	// The gameObject with the Music OFF graphic
	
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
			// The listener is added on every enable and cleared on every disable, so OnClick is
			// registered once while enabled.
			boton.onClick.AddListener(OnClick);
		}
	}
	
	void OnDisable(){
		if (boton != null){
			boton.onClick.RemoveListener(OnClick);
		}
	}
	
	void Start(){
	
		EstadoBotonImagen(QSM.music);		// Show the correct button graphic
	}
	
	void OnClick(){
		
		// The flag is flipped first, so playback and the graphic both follow the new value.
		QSM.music = !QSM.music;		// Toggle the global setting
		QSM.Music(QSM.music);
		EstadoBotonImagen(QSM.music);
	}
	
	/// <summary>
	/// On shows the image at full colour and hides the off graphic. Off dims the image to 70% grey
	/// and shows offButtonGO. Both must be set.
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
