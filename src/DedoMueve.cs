/*
 * Moves a transform from `desde` to `hasta` over `duracion` seconds, shaped by an AnimationCurve,
 * either on click or on enable. When `repetirVeces` is above 1, the move is restarted that many
 * times, once every `duracion` seconds. The coroutines are started and stopped by name, so a new
 * trigger cancels any run in progress.
 */
using System.Collections;
using UnityEngine;

public class DedoMueve : MonoBehaviour {

	public enum CuandoMoverme {OnClick, OnEnable}

	public Transform objetoAMoverT;
	public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
	public CuandoMoverme cuandoMoverme;
	public float duracion = 1f;
	public bool posLocal = true;
	public bool desdePosActual = true;
	public Vector3 cuantoMover;
	public bool desactivarAlFinalizar = false;
	/// <summary>
	/// Values of 0 or 1 both give a single move; only values above 1 use the repeat coroutine.
	/// </summary>
	public int repetirVeces;

	private float t;
	/// <summary>
	/// When desdePosActual is false, desde and hasta are used as set in the Inspector.
	/// </summary>
	public Vector3 desde;
	public Vector3 hasta;

	void Awake() {
		// Computed once at Awake from the local or world position, as posLocal says: a start of
		// (0,0,0) with cuantoMover (10,0,0) gives hasta (10,0,0).
		if (desdePosActual) {
			desde = posLocal ? objetoAMoverT.localPosition : objetoAMoverT.position;
			hasta = desde + cuantoMover;
		}
	}

	void OnEnable() {
		if (cuandoMoverme == CuandoMoverme.OnEnable) {
			OnClick ();
		}
	}

	void OnClick() {
		if (repetirVeces > 1) {
			StopCoroutine ("Mover");
			StopCoroutine ("MueveVariasVeces");
			StartCoroutine ("MueveVariasVeces", repetirVeces);
		} else {
			StopCoroutine ("Mover");
			StartCoroutine ("Mover");
		}
	}


	/// <summary>
	/// With veces 3, Mover starts at 0 s, 1 s and 2 s (duracion 1). Each restart resets t, so the
	/// object jumps back to desde.
	/// </summary>
	IEnumerator MueveVariasVeces(int veces) {
		int i = 1;
		while (i <= veces) {
			StopCoroutine ("Mover");
			StartCoroutine ("Mover");
			yield return new WaitForSeconds (duracion);
			i++;
		}
	}

	IEnumerator Mover () {
		if (objetoAMoverT.gameObject.activeInHierarchy == false) {
			objetoAMoverT.gameObject.SetActive (true);
		}
		t = 0;
		float porcentaje = 0;
		while (porcentaje < 1) {
			t += Time.deltaTime;
			// Progress is elapsed time over duration. With duracion 1 and 0.5 s elapsed, the curve
			// is sampled at 0.5, and the loop ends on the first frame where progress reaches 1.
			porcentaje = t / duracion;

			float lerpValue = curve.Evaluate (porcentaje);

			if (posLocal) {
				objetoAMoverT.localPosition = Vector3.Lerp (desde, hasta, lerpValue);
			} else {
				objetoAMoverT.position = Vector3.Lerp (desde, hasta, lerpValue);
			}
		
			yield return null;
		}

		// Deactivation happens only after the move completes; a move that is stopped by a restart
		// never reaches this point.
		if (desactivarAlFinalizar) {
			objetoAMoverT.gameObject.SetActive (false);
		}
	}
		
}
