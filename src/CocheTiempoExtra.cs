/*
 * Picks a random bonus time whenever enabled and shrinks it the farther the player has driven.
 */
using UnityEngine;

public class CocheTiempoExtra : MonoBehaviour
{
    public ConducirCoche conducirCoche;
    public int tiempoMin = 5;
    public int tiempoMax = 16;
    public int tiempoExtra;
    public UILabel tiempoExtraL;

    void OnEnable()
    {
        tiempoExtra = Random.Range(tiempoMin, tiempoMax);

        float factorReduccionPorDistancia = 1f + conducirCoche.distanciaRecorrida / 50f;

        // For example, 12 at distance 50 gives a factor of 2 and 6 seconds.
        tiempoExtra = Mathf.RoundToInt(tiempoExtra / factorReduccionPorDistancia);

        tiempoExtraL.text = tiempoExtra.ToString();
    }

}
