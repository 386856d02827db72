/*
 * Traffic car that moves relative to the player: each frame its y changes by the gap between its
 * own speed and the shared player speed, never above the spawn line. A collision stops that
 * movement and hands the car to physics until no new hit comes for half a second. If it is still
 * pointing up, its rotation is eased back, driving resumes, and x is slid onto the nearest lane in
 * CochesSpawner.filaPosX.
 */
using UnityEngine;
using System.Collections;

public class CocheTrafico : MonoBehaviour
{

    Transform miT;
    Rigidbody2D miRB;
    UISprite miSP;
    Color32 miColorInicial;

    public float miVelo;

    bool estoyCirculando;

    bool colisionando;
    bool posibleSegundaColision;

    float miX;
    float miY;

    void Awake()
    {
        miT = transform;
        miRB = GetComponent<Rigidbody2D>();
        miSP = GetComponent<UISprite>();
        miColorInicial = miSP.color;
    }

    void OnEnable()
    {
        colisionando = false;
        posibleSegundaColision = false;

        miRB.gravityScale = 0f;
        miRB.angularVelocity = 0f;
        miRB.velocity = Vector3.zero;

        StopCoroutine("Circular");
        StartCoroutine("Circular");
    }

    IEnumerator Circular()
    {
        // Waits a frame so the position CochesSpawner sets right after SetActive(true) is the one
        // read below.
        yield return null;
        miSP.color = miColorInicial;

        miX = miT.localPosition.x;
        miY = miT.localPosition.y;

        estoyCirculando = true;

        while (estoyCirculando)
        {
            if (ConducirCoche.veloPlayer > miVelo)
            {
                // For example, with the player at 1000 and miVelo 250 the car drops 750 units per
                // second; with the player at 10 and miVelo 350 it climbs 340.
                miY -= Time.deltaTime * (ConducirCoche.veloPlayer - miVelo);
            }
            else
            {
                miY += Time.deltaTime * (miVelo - ConducirCoche.veloPlayer);

            }

            if (miY > CochesSpawner.spawnPosY)
            {
                miY = CochesSpawner.spawnPosY;
            }

            miT.localPosition = new Vector3(miX, miY, 0);
           

            yield return null;
        }

    }

    ///TRATA COCHES ENTRE SI, (true IMPLICA SEGUNDA COLISIÓN)

    public void OnCollisionEnter2D(Collision2D cosa)
    {
        // A coroutine cannot be started on an inactive object, so hits then are ignored.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        colisionando = true;
        posibleSegundaColision = true;

        StopCoroutine("PierdeElControlUnRato");
        StartCoroutine("PierdeElControlUnRato");
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        colisionando = false;
    }

    IEnumerator PierdeElControlUnRato()
    {
        StopCoroutine("Circular");
        // Its own speed sets how hard it is pulled; for example, 350 gives 0.35.
        miRB.gravityScale = miVelo / 1000f;

        posibleSegundaColision = false;

        // Every 0.5 s, a hit since the last check keeps the loop going; a quiet window, or
        // OnCollisionExit2D, ends it.
        while (colisionando)
        {
            yield return new WaitForSeconds(0.5f);

            if (posibleSegundaColision)  //IMPLICA SEGUNDA COLISIÓN
            {
                posibleSegundaColision = false;
            }
            else
            {
                colisionando = false;
            }
        }

        if (!EstaEnFrente())
        {
            // A car not facing up keeps its gravity and never resumes Circular.
            yield break;
        }

        miRB.gravityScale = 0;

        //RECOLOCA EL ANGULO DEL COCHE CORRECTO
        Quaternion miRotacionDesde = miT.rotation;

        float i = 0.0f;
        float duracion = 0.8f;

        float rate = 1.0f / duracion;

        while (i < 1.0f)
        {
            miT.rotation = Quaternion.Slerp(miRotacionDesde, Quaternion.identity, i);

            i += rate * Time.deltaTime;

            yield return null;
        }

        miT.rotation = Quaternion.identity;

        miRB.angularVelocity = 0;
        miRB.velocity = Vector3.zero;

        // Circular rereads localPosition, so driving continues from where physics left the car. It
        // also writes miX every frame, which is how the slide below moves the car sideways.
        StartCoroutine("Circular");

        // VUELVE A SU FILA

        float filaMasCercanaPosX = 10000f;

        //Primero calculamos la fila mas cercana
        foreach (float posXDeFila in CochesSpawner.filaPosX)
        {
            if (Mathf.Abs(posXDeFila - miT.localPosition.x) < Mathf.Abs(filaMasCercanaPosX - miT.localPosition.x))
            {
                filaMasCercanaPosX = posXDeFila;
            }
        }


        // At 0.5 per second, the slide to the lane takes about two seconds.
        float velocidadHaciaElCarril = 0.5f;

        float t = 0f;

        float xDesde = miT.localPosition.x;

        while (t < 1f)
        {

            // The last step leaves t just under 1, so the exact lane X is set after the loop for
            // the spawner's exact-match lane checks.
            miX = Mathf.Lerp(xDesde, filaMasCercanaPosX, t);

            t += velocidadHaciaElCarril * Time.deltaTime;

            yield return null;
        }

        miX = filaMasCercanaPosX;

    }

    bool EstaEnFrente()
    {
        Vector3 miArriba = miT.up;
        Vector3 arriba = Vector3.up;

        if (Vector3.Dot(miArriba, arriba) > 0)
        {
            return true;
        }

        return false;
    }

    void OnDisable()
    {
        estoyCirculando = false;
    }

}
