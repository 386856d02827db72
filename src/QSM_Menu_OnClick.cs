using UnityEngine;
using UnityEngine.UI;

// This script is used by buttons that switch the music to the main menu song.

public class QSM_Menu_OnClick : MonoBehaviour
{
	// Public variables
	public AudioClip song;
	public bool songAlAzar = true;
	
	// Private functions
	void OnClick(){
		if (QSM.qsm == null) QSM.Initialize();
		// Only switches when the location isn't already Menu, so repeated clicks leave the current
		// song playing.
		if (QSM.where != QSM.Where.Menu){
			QSM.where = QSM.Where.Menu;
			if (QSM.music){
				if (!songAlAzar && song != null) QSM.PlayMenuMusic(song);
				else QSM.PlayMenuMusic();
			}
		}
	}
}
