using UnityEngine;
using UnityEngine.UI;

// This script is used in a UI Slider to change the global music volume of the Module

public class QSM_MusicVolume : MonoBehaviour
{
	// Private variables
	private Slider miSlider;
	
	// Private functions
	void Awake(){
		miSlider = GetComponent<Slider>();
	}
	
	void OnEnable(){
		if (miSlider != null){
			miSlider.onValueChanged.AddListener((float a) => {
					ChangeVolume();
				});
		}
	}
	
	void OnDisable(){
		if (miSlider != null){
			miSlider.onValueChanged.RemoveAllListeners();
		}
	}
	
	void Start(){
	
		// OnEnable runs before Start, so the listener exists and this assignment applies the
		// stored volume whenever it differs from the slider. A key never saved reads as 0.
		if (miSlider != null) miSlider.value = PlayerPrefs.GetFloat("QSM_musicVolume");
	}
	
	void ChangeVolume(){
		QSM.MusicVolume(miSlider.value, false);
	}
	
	// Public functions
	public void SaveVolume(){
		QSM.MusicVolume(miSlider.value, true);
	}
}
