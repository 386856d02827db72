/*
 * Animates a popup window in and out. Each enable subscribes the close button and plays an opening
 * tween that scales ventanaGO up from zero while fading fondoNegroGO up to fondoNegroToAlpha. A
 * click on cerrarGO unsubscribes the handler and runs the closing sequence, which reverses both
 * tweens and then destroys or deactivates the whole object according to accionFinal. miTW and
 * miTW2 hold the current tweens, so each new tween disables the previous one first.
 */
using UnityEngine;
using System.Collections;

public class ApareceDesapareceFX : MonoBehaviour {
	public GameObject ventanaGO;
	public GameObject fondoNegroGO;
	public float fondoNegroToAlpha = 0.75f;
	public GameObject cerrarGO;
	public float cerrarDelay;
	public enum DestruirODesactivar {destruir, desactivar};
	public DestruirODesactivar accionFinal;

	public string apareceSonidoQsm;
	public string desapareceSonidoQsm;

	private TweenScale miTW;
	private TweenAlpha miTW2;

	void OnEnable() {
		UIEventListener.Get (cerrarGO).onClick += CerrarOnClick;
		// Stopping by name first keeps a quick re-enable from running two openings at once.
		StopCoroutine ("Aparece");
		StartCoroutine ("Aparece");
	}

	IEnumerator Aparece() {
		if(apareceSonidoQsm != "") {
			QSM.Play(apareceSonidoQsm);
		}
		// Disabling the previous tween stops it from fighting the new one over the same scale.
		if (miTW != null) {
			miTW.enabled = false;
		}
		miTW = TweenScale.Begin(ventanaGO, 0.2f, new Vector3(1,1,0));
		miTW.delay = 0;
		miTW.from = new Vector3 (0, 0, 1);
		miTW.method = UITweener.Method.EaseInOut;
		miTW.style = UITweener.Style.Once;

		if (miTW2 != null) {
			miTW2.enabled = false;
		}
		miTW2 = TweenAlpha.Begin(fondoNegroGO, 0.2f, fondoNegroToAlpha, 0);
		miTW2.from = 0;
		miTW2.method = UITweener.Method.Linear;
		miTW2.style = UITweener.Style.Once;

		yield return null;
	}

	void CerrarOnClick(GameObject sender) {
		// One close at a time: the handler comes back with the next OnEnable.
		UIEventListener.Get (cerrarGO).onClick -= CerrarOnClick;
		StartCoroutine (Desaparece ());
	}

	IEnumerator Desaparece() {
		yield return new WaitForSeconds (cerrarDelay);
		if(desapareceSonidoQsm != "") {
			QSM.Play(desapareceSonidoQsm);
		}

		if (miTW != null) {
			miTW.enabled = false;
		}
		// Closing starts after cerrarDelay.
		miTW = TweenScale.Begin(ventanaGO, 0.2f, new Vector3(0,0,0));
		miTW.from = new Vector3(1, 1, 1);
		miTW.method = UITweener.Method.EaseOut;
		miTW.style = UITweener.Style.Once;

		if (miTW2 != null) {
			miTW2.enabled = false;
		}
		miTW2 = TweenAlpha.Begin(fondoNegroGO, 0.3f, 0, 0);
		miTW2.from = fondoNegroToAlpha;
		miTW2.method = UITweener.Method.EaseOut;
		miTW2.style = UITweener.Style.Once;

		// The 0.4 s wait outlasts the 0.2 s scale and the 0.3 s fade, so the object goes away only
		// after both finish.
		yield return new WaitForSeconds (0.4f);

		if(accionFinal == DestruirODesactivar.destruir) {
			Object.Destroy(gameObject);
		} else { //SetActive false
			gameObject.SetActive(false);
		}
	}

	void OnDisable() {
		UIEventListener.Get (cerrarGO).onClick -= CerrarOnClick;
	}

}
