using UnityEngine;
using UnityEngine.UI;

// This script is used on a screen (for example) To play special music on that screen

public class QSM_OtherMusic : MonoBehaviour
{
	// Public variables
	public AudioClip song;
	
	// Private functions
	void OnEnable(){
		if (QSM.qsm == null) QSM.Initialize();
		// The location still becomes OtherMusic when music is off or no clip is set. Later enables
		// then play nothing.
		if (QSM.where != QSM.Where.OtherMusic){
			QSM.where = QSM.Where.OtherMusic;
			if (QSM.music && song != null) QSM.PlayMenuMusic(song);
		}
	}
}
