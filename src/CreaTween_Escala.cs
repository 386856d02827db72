/*
 * Toggles a window's local scale between `escala1` and `escala2` on each click, using an NGUI
 * TweenScale. Enabling snaps the window to `escala1` and resets the toggle, so the next click
 * grows or shrinks it towards `escala2`. Each step activates the window and disables the stored
 * tween. It then begins a new tween from the current scale, so a click during a tween reverses it
 * from where it is. An optional receiver and method name are called when the tween finishes.
 */
using UnityEngine;

public class CreaTween_Escala : MonoBehaviour {
	
	public GameObject ventanaGO;
	public float duracion = 1f;
	public Vector3 escala1;
	public Vector3 escala2;
	public UITweener.Method metodo = UITweener.Method.EaseOut;
	public AlFinalizar alFinalizar;

	private TweenScale miTW;

	/// <summary>
	/// False means the next click runs Paso1 towards escala2; true means it runs Paso2 back to
	/// escala1.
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
		ventanaGO.transform.localScale = escala1;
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

		miTW = TweenScale.Begin(ventanaGO, duracion, escala2);
		// Begins from the live scale so that an interrupted tween continues smoothly.
		miTW.from = ventanaGO.transform.localScale;
		miTW.method = metodo;

		// The finish callback is set only when both the receiver and a non-empty method name are
		// given.
		if (alFinalizar.alFinalizarGO != null && alFinalizar.alFinalizarPaso1Void != "") {
			miTW.eventReceiver = alFinalizar.alFinalizarGO;
			miTW.callWhenFinished = alFinalizar.alFinalizarPaso1Void;
		}
	}

	void Paso2() {
		if (ventanaGO.activeInHierarchy == false) { ventanaGO.SetActive (true); }
		if (miTW != null) { miTW.enabled = false; }

		miTW = TweenScale.Begin(ventanaGO, duracion, escala1);
		miTW.from = ventanaGO.transform.localScale;
		miTW.method = metodo;

		if (alFinalizar.alFinalizarGO != null && alFinalizar.alFinalizarPaso2Void != "") {
			miTW.eventReceiver = alFinalizar.alFinalizarGO;
			miTW.callWhenFinished = alFinalizar.alFinalizarPaso2Void;
		}
	}
}
