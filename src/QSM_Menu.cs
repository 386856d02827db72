using UnityEngine;
using System.Collections;

// Para la escena del menú incluir este script en uno de los GO
public class QSM_Menu : MonoBehaviour {

	public bool songAlAzar = true;
	public AudioClip song;

	void OnEnable () {//Siempre tiene que tener activo el loadingScreenGO.... Ojo hay escenas que no tienen este script y no se puede releer Start o Awake para el chequeo que sigue

		if (QSM.qsm == null) {//Cuando se sale de una escena y se va al menú chequea si está el QSM
			QSM.Initialize ();
		}

		StartCoroutine (UsaOnEnable ());
	}

	public IEnumerator UsaOnEnable(){

		yield return null;//Devuelvo problemas con el tiempo si no existe aquí

		// Music starts only when arriving from another place, so re-enabling inside the menu keeps
		// the current song. The menu state is set even with music off.
		if (QSM.where != QSM.Where.Menu) {//La escena de inicio tiene un GO inicial que dispara el offJingle que si desactiva esta variable no anda la escena del menú

			QSM.where = QSM.Where.Menu;

			if (QSM.music) {

				// The fixed clip is used only when random is off and a clip is assigned.
				if (!songAlAzar && song != null) {
					QSM.PlayMenuMusic (song);
				} else {
					QSM.PlayMenuMusic ();
				}
			}
		}
	}
}
