using UnityEngine;
using System.Collections;

/// <summary>
/// Marks its lane as free in the spawner when no car is ahead of it.
/// </summary>
public class RayoCheckSiHayCoches : MonoBehaviour {
	public int fila;

	public CochesSpawner cochesSpawnerSC;
	private Transform miT;

	void Start() {
		miT = transform;
		StopCoroutine ("RayoCheck");
		StartCoroutine ("RayoCheck");
	}

	public IEnumerator RayoCheck(){ 
		while(true == true) {
			// Casts 200 units upward and looks at every hit, so other colliders in the way do not
			// hide a car.
			RaycastHit2D[] hits = Physics2D.RaycastAll(miT.position, Vector2.up, 200);
			bool vacio = true;
			foreach (RaycastHit2D hit in hits) {
				if(hit.collider.CompareTag("coche") == true) {
					vacio = false;
					break;
				}
			}
			if(vacio == true) {  //si no hay coches delante, pongo un 0 en el array de ocupado/libre de las filas
				// Only ever clears the lane; marking it occupied is left to the spawner.
				cochesSpawnerSC.cochesEnTriggerFila[fila] = 0;
			}
			// Int overload: waits 3, 4 or 5 seconds, never 6, so lanes are not all checked in the
			// same frame.
			yield return new WaitForSeconds(Random.Range(3,6));
		}
	}
}
