/*
 * Replays every UITweener on this object each time it is enabled. Each one is reset to its start
 * and re-enabled.
 */
using UnityEngine;

public class ResetUITweener_OnEnable : MonoBehaviour {

	UITweener[] misUITweeners;

	void Awake () {
		// Cached once, so tweeners added after Awake are not replayed.
		misUITweeners = GetComponents<UITweener> (); 
	}

	void OnEnable () {
		foreach (UITweener UIT in misUITweeners) {
			UIT.ResetToBeginning ();
			UIT.enabled = true;
		}
	}
}
