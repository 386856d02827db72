/*
 * Each time the object is enabled, turns its particle emission on. After `detenerEmisionEnXSeg`
 * seconds it turns emission off, so no new particles spawn and the existing ones run out their
 * lifetimes.
 */
using UnityEngine;
using System.Collections;

public class DetenerEmisionPS : MonoBehaviour {

	public float detenerEmisionEnXSeg = 2.5f;

	ParticleSystem miPS;
	ParticleSystem.EmissionModule miPSEmisionModule;

	void Awake () {
		miPS = GetComponent<ParticleSystem> ();
		miPSEmisionModule = miPS.emission;
	}
		
	void OnEnable () {
		// Emission is re-enabled here because the previous enable cycle left it off.
		miPSEmisionModule.enabled = true;
		StartCoroutine (Dispersase ());
	}

	IEnumerator Dispersase() {
		yield return new WaitForSeconds (detenerEmisionEnXSeg);
		miPSEmisionModule.enabled = false;
	}

}
