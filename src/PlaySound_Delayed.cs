/*
 * Each time the object is enabled, plays the QSM sound `sonidoDeQSM` after `delay` seconds.
 * Deactivating the object first stops the pending coroutine.
 */
using UnityEngine;
using System.Collections;

public class PlaySound_Delayed : MonoBehaviour {

	public float delay;
	public string sonidoDeQSM;

	void OnEnable() {
		StartCoroutine (PlayDelayed ());
	}

	IEnumerator PlayDelayed() {
		yield return new WaitForSeconds (delay);
		QSM.Play (sonidoDeQSM);
	}
}
