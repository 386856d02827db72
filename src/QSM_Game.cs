using UnityEngine;
using System.Collections;

// Para los niveles incluir este script en uno de los GO
public class QSM_Game : MonoBehaviour {

	public bool songAlAzar = true;
	public AudioClip song;

	void OnEnable () {//Ud's siempre tiene que tener activo el loadingScreenGO

		if (QSM.qsm == null) {//Se activa cuando abro el loading de la escena
			QSM.Initialize ();
		}

		StartCoroutine (UsaOnEnable ());
	}

	public IEnumerator UsaOnEnable () {//Tiene que ser pública para funcionar en los script de Tutorial

		yield return null;//Devuelvo problemas con el tiempo si no existe aquí

		// Music restarts only when arriving from outside Game or Pause, so coming back from pause
		// keeps the song. changeMusicOnReload forces a new song on every enable.
		if ((QSM.where != QSM.Where.Game && QSM.where != QSM.Where.Pause) || QSM.qsmScriptable.changeMusicOnReload) {
			QSM.where = QSM.Where.Game;
			if (QSM.music){
				// The fixed clip is used only when random is off and a clip is assigned.
				if (!songAlAzar && song != null) {
					QSM.PlayGameMusic (song);
				} else {
					QSM.PlayGameMusic ();
				}

			}

		}

	}

}
