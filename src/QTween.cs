/*
 * Registers itself as Q.qTween on Awake and holds inspector values.
 */
using UnityEngine;

public class QTween : MonoBehaviour {
	float stars; 
	public float miVariableTEST;
	public AnimationCurve animCurva;

	void Awake () {
		Q.qTween = this;
	}

	float varToBeChangedInCoroutine;
}
