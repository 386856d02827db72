using UnityEngine;

public class Reset : MonoBehaviour {
	void Awake () {
		Q.reset = this;

		// A missing key reads 0, which marks a first run.
		Q.appUsos = PlayerPrefs.GetInt ("Q.appUsos");
		if (Q.appUsos == 0) {
			print ("Primer uso reiniciado. Q.AppUsos = 0");
			// First-run defaults: low music volume, full sound, and a language from the system.
			QSM.MusicVolume (0.15f, true);
			QSM.SoundVolume (1, true);
			Idioma_SegunIdiomaDelSistemaOperativo();
		} else {
			Q.idioma = PlayerPrefs.GetInt("Q.idioma");
			Idioma_Guardado();
		}

		// Counts this launch, so the first run is 1 from here on.
		Q.appUsos += 1;  //bien tras ver al primer uso haya quedado identificado bajo la var "0" y que esta sentencia le haya añadido un 1
		PlayerPrefs.SetInt("Q.appUsos", Q.appUsos);
	}

	private void Idioma_SegunIdiomaDelSistemaOperativo() {
		// Basque and Catalan speakers also get Spanish.
		if(Application.systemLanguage == SystemLanguage.Spanish || Application.systemLanguage == SystemLanguage.Basque || Application.systemLanguage == SystemLanguage.Catalan) {
			Localization.language = "Espaol";
			Q.idioma = 1;
		}
		else {
			Localization.language = "English";
			Q.idioma = 2;
		}
		PlayerPrefs.SetInt("Q.idioma", Q.idioma);
	}

	private void Idioma_Guardado () { //usa el idioma de Q.idioma, que pone Configura cuando le pinchan
		if(Q.idioma == 1) {
			Localization.language = "Espaol";
		}
		else {
			Localization.language = "English";
		}
	}

	private void ResetAppUsosDebug() {
		PlayerPrefs.DeleteKey("Q.appUsos");
		Application.Quit();
	}

}
