using UnityEngine;
using UnityEngine.UI;

public class QSM_Game_OnClick : MonoBehaviour {

	public bool songAlAzar = true;
	public AudioClip song;

	void OnClick () {//Ud's siempre tiene que tener activo el loadingScreenGO

		if (QSM.qsm == null) {//Se activa cuando abro el loading de la escena
			QSM.Initialize ();
		}

		// Only Game counts as already playing. From Menu or Pause, a click switches to Game, even
		// with music off.
		if (QSM.where != QSM.Where.Game) {
			QSM.where = QSM.Where.Game;
			if (QSM.music){
				if (!songAlAzar && song != null) {
					QSM.PlayGameMusic (song);
				} else {
					QSM.PlayGameMusic ();
				}

			}

		}

	}

}
