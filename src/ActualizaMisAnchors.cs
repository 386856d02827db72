using UnityEngine;
using System.Collections;

public class ActualizaMisAnchors : MonoBehaviour {
	private UIWidget miUIWidget;

	/// <summary>
	/// Waits one frame so the parent UIPanel has been enabled before the anchors are recomputed.
	/// </summary>
	IEnumerator Start () { // el UIPanel al que está acoplado este widget entra justo después que este widget a causa del TweenWhatever (que generalmente va en el UIPanel), por eso uso la corutina y me espero 1 frame
		miUIWidget = this.GetComponent<UIWidget>();
		yield return null;
		miUIWidget.ResetAnchors();
		miUIWidget.UpdateAnchors();
	}

}
