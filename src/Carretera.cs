/*
 * Scrolls the road texture by shifting its UV rect's y each frame, at a rate that follows the
 * player's shared speed.
 */
using UnityEngine;
using System.Collections;

public class Carretera : MonoBehaviour
{
    UITexture carreteraSP;
    Rect carreteraUV;
    public ConducirCoche conducirCoche;

    public float multiplicador = 0.25f;

    float velocidadCarretera;


    void Awake()
    {
        carreteraSP = GetComponent<UITexture>();
        carreteraUV = carreteraSP.uvRect;
    }

    void OnEnable()
    {
        StartCoroutine("CarreteraVelo");
    }

    IEnumerator CarreteraVelo()
    {
        while (true)
        {
            float veloPlayer = Mathf.InverseLerp(conducirCoche.veloPlayerNormal, conducirCoche.veloPlayerAcelerando, ConducirCoche.veloPlayer);
            // InverseLerp clamps to 0..1, so this rate spans 0.5 to 1.5; times multiplicador 0.25
            // that is 0.125 to 0.375 UV units per second.
            velocidadCarretera = veloPlayer + 0.5f;

            carreteraUV.y += Time.deltaTime * velocidadCarretera * multiplicador;

            if (carreteraUV.y <= -1f || carreteraUV.y >= 1f)
            {
                carreteraUV.y = 0f;
            }

            carreteraSP.uvRect = carreteraUV;

            yield return null;
        }
    }


}
