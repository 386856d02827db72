/*
 * Moves its RectTransform back and forth between puntoA and puntoB, restarting at puntoA on each
 * enable.
 */
using UnityEngine;

public class PingPongMove : MonoBehaviour {

	RectTransform miRectT;
	public float speed = 1.0f;
	float timer;
	
	public Vector3 puntoA;
	public Vector3 puntoB;
	
	Vector3 puntoAInicial;
	
	void Awake() {
		miRectT = GetComponent<RectTransform>();
		puntoAInicial = puntoA;
	}
	
	void Start() {
		timer = 0;
	}

	void OnEnable() {
		puntoA = puntoAInicial;
		timer = 0;
	}
	
	void Update() {
		timer += Time.deltaTime;
		
		// With speed 1, one trip from A to B and back takes 2 s.
		miRectT.localPosition = Vector3.Lerp (puntoA, puntoB, Mathf.PingPong (timer*speed, 1));
	}
}
