/*
 * Toggles an object's local rotation between the Euler angles `rot1` and `rot2` on each click,
 * using an NGUI TweenRotation. Enabling sets the object to `rot1` and resets the toggle. Each step
 * activates the object and disables the stored tween. It then begins a tween to the target angles,
 * converted to a Quaternion, from the current local Euler angles. An optional receiver and method
 * name are called when the tween finishes.
 */
using UnityEngine;

public class CreaTween_Rotacion : MonoBehaviour {

	public GameObject miGO;
	public float duracion = 1f;
	public Vector3 rot1;
	public Vector3 rot2;
	public UITweener.Method metodo = UITweener.Method.EaseOut;
	public AlFinalizar alFinalizar;

	private TweenRotation miTW;

	/// <summary>
	/// False makes the next click rotate towards rot2 through Paso1; true makes it return to rot1
	/// through Paso2.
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
		miGO.transform.localEulerAngles = rot1;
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
		if (miGO.activeInHierarchy == false) { miGO.SetActive (true); }
		if (miTW != null) { miTW.enabled = false; }

		miTW = TweenRotation.Begin(miGO, duracion, Quaternion.Euler(rot2));
		// The start comes from the current angles, so a click during a rotation reverses it from
		// the reached angle.
		miTW.from = miGO.transform.localEulerAngles;
		miTW.method = metodo;

		// The callback is set only when both the receiver and a non-empty method name are given.
		if (alFinalizar.alFinalizarGO != null && alFinalizar.alFinalizarPaso1Void != "") {
			miTW.eventReceiver = alFinalizar.alFinalizarGO;
			miTW.callWhenFinished = alFinalizar.alFinalizarPaso1Void;
		}
	}

	void Paso2() {
		if (miGO.activeInHierarchy == false) { miGO.SetActive (true); }
		if (miTW != null) { miTW.enabled = false; }

		miTW = TweenRotation.Begin(miGO, duracion, Quaternion.Euler(rot1));
		miTW.from = miGO.transform.localEulerAngles;
		miTW.method = metodo;

		if (alFinalizar.alFinalizarGO != null && alFinalizar.alFinalizarPaso2Void != "") {
			miTW.eventReceiver = alFinalizar.alFinalizarGO;
			miTW.callWhenFinished = alFinalizar.alFinalizarPaso2Void;
		}
	}
}
