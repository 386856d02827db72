/*
 * Toggles a window's local position between `pos1` and `pos2` on each click, using an NGUI
 * TweenPosition. Enabling places the window at `pos1` and resets the toggle. Each step activates
 * the window, disables the stored tween and starts a new one from the current local position. A
 * click during the motion therefore turns it back from where it is. If a receiver object and a
 * method name are set, that method runs when the tween finishes.
 */
using UnityEngine;

public class CreaTween_Posicion : MonoBehaviour {

	public GameObject ventanaGO;
	public float duracion = 1f;
	public Vector3 pos1;
	public Vector3 pos2;
	public UITweener.Method metodo = UITweener.Method.EaseOut;
	public AlFinalizar alFinalizar;

	private TweenPosition miTW;

	/// <summary>
	/// False sends the next click to Paso1 (towards pos2); true sends it to Paso2 (back to pos1).
	/// </summary>
	private bool enPaso1 = false;

	[System.Serializable]
	public class AlFinalizar {
		public GameObject alFinalizarGO;
		public string alFinalizarPaso1Void;
		public string alFinalizarPaso2Void;
	}

	void OnEnable () {
		enPaso1 = false;
		ventanaGO.transform.localPosition = pos1;
	}

	void OnClick() {
		if(!enPaso1) {
			enPaso1 = !enPaso1;
			Paso1();
		}
		else {
			enPaso1 = !enPaso1;
			Paso2();
		}
	}

	void Paso1() {
		if (ventanaGO.activeInHierarchy == false) { ventanaGO.SetActive (true); }
		if (miTW != null) { miTW.enabled = false; }

		miTW = TweenPosition.Begin(ventanaGO, duracion, pos2);
		// Starting from the live local position lets a reversed move continue from the middle of a
		// tween.
		miTW.from = ventanaGO.transform.localPosition;
		miTW.method = metodo;

		// The finish callback is assigned only when both the receiver and a non-empty method name
		// are present.
		if (alFinalizar.alFinalizarGO != null && alFinalizar.alFinalizarPaso1Void != "") {
			miTW.eventReceiver = alFinalizar.alFinalizarGO;
			miTW.callWhenFinished = alFinalizar.alFinalizarPaso1Void;
		}
	}

	void Paso2() {
		if (ventanaGO.activeInHierarchy == false) { ventanaGO.SetActive (true); }
		if (miTW != null) { miTW.enabled = false; }

		miTW = TweenPosition.Begin(ventanaGO, duracion, pos1);
		miTW.from = ventanaGO.transform.localPosition;
		miTW.method = metodo;

		if (alFinalizar.alFinalizarGO != null && alFinalizar.alFinalizarPaso2Void != "") {
			miTW.eventReceiver = alFinalizar.alFinalizarGO;
			miTW.callWhenFinished = alFinalizar.alFinalizarPaso2Void;
		}
	}
}
