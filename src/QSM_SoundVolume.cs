using UnityEngine;
using UnityEngine.UI;

// This script is used in a UI Slider to change the global sound volume of the Module.
// It controls the volume while this GameObject is enabled and stops when it is disabled.

public class QSM_SoundVolume : MonoBehaviour
{
	// Private variables
	private Slider miSlider;
	
	// Private functions
	void Awake(){
		// Initializes in Awake so QSM exists before Start applies the stored volume.
		if (QSM.qsm == null) QSM.Initialize();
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
	
		// The listener from OnEnable applies this stored volume whenever it differs from the
		// slider. A key never saved reads as 0.
		if (miSlider != null) miSlider.value = PlayerPrefs.GetFloat("QSM_soundVolume");
	}
	
	void ChangeVolume(){
		QSM.SoundVolume(miSlider.value, false);
	}
	
	// Public functions
	public void SaveVolume(){
		QSM.SoundVolume(miSlider.value, true);
	}
}
