/*
 * Language buttons set the localization language, store its code in Q.idioma and save it under the
 * PlayerPrefs key that Reset reads.
 */
using UnityEngine;

public class Configura : MonoBehaviour {

	void IdiomaEspanolPulsado() {
		Localization.language = "Espaol";
		Q.idioma = 1;
		PlayerPrefs.SetInt("Q.idioma", Q.idioma);
	}

	void IdiomaInglesPulsado() {
		Localization.language = "English";
		Q.idioma = 2;
		PlayerPrefs.SetInt("Q.idioma", Q.idioma);
	}

}
