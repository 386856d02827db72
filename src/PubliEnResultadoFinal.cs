/*
 * On each enable, hides the reload and leaders buttons, waits, then shows either the rate-us panel
 * or an ad, never both, and restores the buttons.
 */
using UnityEngine;
using System.Collections;

public class PubliEnResultadoFinal : MonoBehaviour {
	public GameObject botonReload;
	public GameObject botonLideres;
	public float esperaSegsAntesDeMostrarPubli = 1;

	void OnEnable() {
		// Restarting by name keeps quick re-enables from stacking two waits.
		StopCoroutine("MuestraPubliSiProcede");
		StartCoroutine("MuestraPubliSiProcede");
	}

	IEnumerator MuestraPubliSiProcede() {
		botonReload.SetActive(false);
		botonLideres.SetActive(false);
		yield return new WaitForSeconds (esperaSegsAntesDeMostrarPubli);
		if (Q.rateUs.MostrarRateUs_SiProcede () == false) {
			Q.publi.MostrarPubliNormal();
		}
		yield return new WaitForSeconds (0.2f);
		botonReload.SetActive(true);
		botonLideres.SetActive(true);
	}

}
