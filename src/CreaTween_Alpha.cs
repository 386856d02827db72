/*
 * Toggles a window's NGUI widget alpha between `alpha1` and `alpha2` on each click, using a
 * TweenAlpha. Enabling resets the widget to `alpha1` and the next click to step 1. Each step
 * activates the window, disables the stored tween and starts a new one from the current alpha. A
 * click during a tween therefore reverses it from where it is. When a receiver object and a method
 * name are set, that method is called when the tween finishes.
 */
using UnityEngine;

public class CreaTween_Alpha : MonoBehaviour {

	public GameObject ventanaGO;
	public float duracion = 1f;
	public float alpha1;
	public float alpha2;
	public UITweener.Method metodo = UITweener.Method.EaseOut;
	public AlFinalizar alFinalizar;

	private UIWidget miWidget;
	private TweenAlpha miTW;

	/// <summary>
	/// False means the next click runs Paso1 (towards alpha2); true means it runs Paso2 (back to
	/// alpha1).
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
		miWidget = ventanaGO.GetComponent<UIWidget>();
		miWidget.alpha = alpha1;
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

		miTW = TweenAlpha.Begin(ventanaGO, duracion, alpha2);	
		// Starting from the widget's current alpha keeps a reversed tween from jumping.
		miTW.from = miWidget.alpha;
		miTW.method = metodo;

		// The callback is assigned only when both the receiver object and a non-empty method name
		// are set.
		if (alFinalizar.alFinalizarGO != null && alFinalizar.alFinalizarPaso1Void != "") {
			miTW.eventReceiver = alFinalizar.alFinalizarGO;
			miTW.callWhenFinished = alFinalizar.alFinalizarPaso1Void;
		}
	}

	void Paso2() {
		if (ventanaGO.activeInHierarchy == false) { ventanaGO.SetActive (true); }
		if (miTW != null) { miTW.enabled = false; }
		miTW = TweenAlpha.Begin(ventanaGO, duracion, alpha1);
		miTW.from = miWidget.alpha;
		miTW.method = metodo;

		if (alFinalizar.alFinalizarGO != null && alFinalizar.alFinalizarPaso2Void != "") {
			miTW.eventReceiver = alFinalizar.alFinalizarGO;
			miTW.callWhenFinished = alFinalizar.alFinalizarPaso2Void;
		}
	}
}
