using UnityEngine;
using System.Collections;

public class SpawnerCochesEnContra : MonoBehaviour {
	public float spawnPosX = -345;
	public float esperaMin = 0.5f; //espera min para sacar el siguiente coche en contra
	public float esperaMax = 3; //espera max para sacar el siguiente coche en contra

	private GameObject[] cochesEnContra;

	void Awake() {
		// Every child is an oncoming car; all start hidden and are switched on at random.
		cochesEnContra = new GameObject[transform.childCount];
		int i=0;
		foreach (Transform child in transform) {
			cochesEnContra[i] = child.gameObject;
			cochesEnContra[i].SetActive(false);
			i=i+1;
		}
		StopCoroutine("SpawnCochesEnContra");
		StartCoroutine("SpawnCochesEnContra");
	}

	public IEnumerator SpawnCochesEnContra() {
		while(true==true) {
			int coche = Random.Range(0, cochesEnContra.Length);
			// A car already on the road is not restarted; that wait passes without a new car.
			if(cochesEnContra[coche].activeInHierarchy == false) {
				cochesEnContra[coche].SetActive(true);
			}
			// Float overload, so any wait between esperaMin and esperaMax seconds.
			yield return new WaitForSeconds(Random.Range(esperaMin, esperaMax));
		}
	}


}
