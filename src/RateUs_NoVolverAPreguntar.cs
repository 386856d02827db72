/*
 * On press-down, stores the never-ask-again flag that RateUs checks before every prompt.
 */
using UnityEngine;
using System.Collections;

public class RateUs_NoVolverAPreguntar : MonoBehaviour {
	public GameObject rateUsPrefab;
	
	IEnumerator OnPress(bool presionado){
		if (presionado == false)
			yield break;
		PlayerPrefs.SetInt("RateUs_NoVolverAPreguntar", 1);
		yield break;
 	}
}
