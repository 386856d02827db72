/*
 * Deactivates traffic and bonus cars entering its trigger, freeing them for reuse.
 */
using UnityEngine;

public class CochesDespawner : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D cosa)
    {
        if (cosa.CompareTag("coche") || cosa.CompareTag("cocheTiempoExtra"))
        {
            cosa.gameObject.SetActive(false);
        }
    }
}
