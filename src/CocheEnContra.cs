/*
 * Oncoming car that starts at y 720 on the spawner's spawnPosX, moves down faster than the
 * player's speed, and switches itself off below y -700.
 */
using UnityEngine;
using System.Collections;

public class CocheEnContra : MonoBehaviour
{
    SpawnerCochesEnContra SpawnerCochesEnContra;
    Transform miT;

    float miVelo;

    bool estoyCirculando;

    float miX;
    float miY;

    void Awake()
    {
        miT = transform;
        // Needs a SpawnerCochesEnContra on its parent.
        SpawnerCochesEnContra = transform.parent.GetComponent<SpawnerCochesEnContra>();
    }

    void OnEnable()
    {
        miVelo = 600f;
        Recoloca();
    }

    public void Recoloca()
    {
        estoyCirculando = false;

        miX = SpawnerCochesEnContra.spawnPosX;
        miY = 720f;
        miT.localPosition = new Vector3(miX, miY, 0);

        StopCoroutine("Circular");
        StartCoroutine("Circular");
    }

    IEnumerator Circular()
    {
        estoyCirculando = true;

        while (estoyCirculando)
        {
            // At player speed 10 it falls (10 + 600) * 3 = 1830 units per second.
            miY -= (ConducirCoche.veloPlayer + miVelo) * Time.deltaTime * 3f;
            if (miY < -700f)
            {
                // Deactivating stops this coroutine; OnEnable places the car again.
                miT.gameObject.SetActive(false);
            }

            miT.localPosition = new Vector3(miX, miY, 0);

            yield return null;
        }

    }


}
