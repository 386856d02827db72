/*
 * Forwards a click to `go` by sending it an "OnClick" message.
 */
using UnityEngine;

public class OnClick_EnEsteGO : MonoBehaviour {

	public GameObject go;

	void OnClick() {
		// With the default options, SendMessage logs an error if no component on go has an OnClick
		// method.
		go.SendMessage ("OnClick");
	}
}
