/*
 * Deactivates every object in the assigned array once, on Awake.
 */
using UnityEngine;

public class DeactivateGameObjects_OnAwake : MonoBehaviour {
	
	public GameObject[] gameObjects;
	
	void Awake(){
		foreach (GameObject g in gameObjects) {
			g.SetActive ( false );
		}
	}
	
}
