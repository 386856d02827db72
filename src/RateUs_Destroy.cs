using UnityEngine;
using System.Collections;

public class RateUs_Destroy : MonoBehaviour {
	public GameObject destruyeObj;

	/// <summary>
	/// Acts on press down only.
	/// </summary>
	IEnumerator OnPress(bool presionado){
		if (presionado == false)
			yield break;
		StopCoroutine ("Destruye");
		StartCoroutine ("Destruye");
		yield break;
	}

	/// <summary>
	/// Waits one frame so other handlers on the same press still see the window before it is
	/// destroyed.
	/// </summary>
	IEnumerator Destruye() { // Destruyo la ventana con coroutine para asegurarme de que ya le ha dado tiempo a lanzar otros eventos ¡tardios!
		yield return null;
		Destroy(destruyeObj);
	}

}
