/*
 * Opens `url` through Application.OpenURL when clicked.
 */
using UnityEngine;

public class IrAURL : MonoBehaviour {


	public string url;

	void OnClick() {
		Application.OpenURL(url);
	}
}
