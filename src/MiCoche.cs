/*
 * Handles the player car's hits. A bonus car adds its tiempoExtra to the timer and is switched
 * off. A traffic car adds 3 damage and sparks at the contact point; anything else counts as a
 * barrier, adding 5 damage and barrier sparks. Each damaging hit starts PierdeElControlUnRato,
 * which makes the rigidbody non-kinematic so physics pushes the car. Once no new hit comes within
 * a half-second window, it makes the body kinematic again and eases its rotation back over 0.8
 * seconds. Meanwhile ConducirCoche.Update reads the static colisionando and miRB to take control
 * away.
 */
using UnityEngine;
using System.Collections;

public class MiCoche : MonoBehaviour
{
    Transform miT;
    /// <summary>
    /// Static and set in each Awake, so the last instance to wake is the one ConducirCoche reads.
    /// </summary>
    public static Rigidbody2D miRB;
    UISprite miSP;
    Color32 miColorInicial;

    public CocheDamage cocheDamageSC;
    public TiempoDisponible tiempoDisponibleSC;
    /// <summary>
    /// One slot: GetContacts fills at most its length, so only the first contact point is kept.
    /// </summary>
    ContactPoint2D[] contactos = new ContactPoint2D[1];

    public MiCocheSonidos miCocheSonidos;

    public static bool colisionando;
    bool posibleSegundaColision;

    public GameObject chispasFXParentGO;
    GameObject[] chispasGOs;

    public GameObject chispasBarreraGO;

    string cosaTag;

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

        miRB.gravityScale = 0;
        miRB.angularVelocity = 0;
        miRB.velocity = Vector3.zero;

        chispasBarreraGO.SetActive(false);

        // Rebuilt from the current children on every enable, then all switched off.
        chispasGOs = new GameObject[chispasFXParentGO.transform.childCount];

        int i = 0;
        foreach (Transform chispaT in chispasFXParentGO.transform)
        {
            chispasGOs[i] = chispaT.gameObject;
            i++;
        }

        foreach (GameObject chispaGO in chispasGOs)
        {
            chispaGO.SetActive(false);
        }

    }

    public void OnCollisionEnter2D(Collision2D cosa)
    {
        cosa.GetContacts(contactos);

        cosaTag = cosa.collider.tag;

        if (cosaTag == "cocheTiempoExtra")
        {
            // The amount was fixed in that car's CocheTiempoExtra.OnEnable.
            float suma = cosa.gameObject.GetComponent<CocheTiempoExtra>().tiempoExtra;
            tiempoDisponibleSC.tiempoQueda += suma;
            cosa.gameObject.SetActive(false);
            miCocheSonidos.TiempoExtra();
        }
        else
        {
            if (cosaTag == "coche")
            {
                cocheDamageSC.SumaDamage(3);
                Colisiona();
                ChispaFX(contactos[0].point);

                miCocheSonidos.ColisionContraCoche();
            }
            else //HA CHOCADO CONTRA UNA BARRERA
            {
                cocheDamageSC.SumaDamage(5); //CONTRA BARRERA SE LE HACE MAS DAÑO
                Colisiona();
                chispasBarreraGO.SetActive(true);

                miCocheSonidos.ColisionContraBarrera();
            }
        }
    }

    void Colisiona()
    {
        colisionando = true;
        posibleSegundaColision = true;

        StopCoroutine("PierdeElControlUnRato");
        StartCoroutine("PierdeElControlUnRato");
    }

    /// <summary>
    /// Clears colisionando so the half-second loop can end at its next check.
    /// </summary>
    public void OnCollisionExit2D(Collision2D collision)
    {
        colisionando = false;
        chispasBarreraGO.SetActive(false);
    }

    void ChispaFX(Vector2 contactoPos)
    {
        GameObject chispaGO = null;

        // The first idle spark is used; if all are busy, no spark is shown.
        foreach (GameObject chispaGOinPool in chispasGOs)
        {
            if (!chispaGOinPool.activeInHierarchy)
            {
                chispaGO = chispaGOinPool;
                break;
            }
        }

        if (chispaGO != null)
        {
            Vector3 posConShakeOmitida = new Vector3(contactoPos.x, contactoPos.y, -1f);
            chispaGO.transform.localPosition = miT.InverseTransformVector(posConShakeOmitida);
            chispaGO.SetActive(true);
        }
    }

    IEnumerator PierdeElControlUnRato()
    {
        miRB.isKinematic = false;
        miRB.gravityScale = 0;

        posibleSegundaColision = false;

        // Every 0.5 s, a hit since the last check keeps the car loose; a quiet window ends it.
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

        miRB.isKinematic = true;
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

        // The loop stops with i just under 1, so the exact upright rotation is set here.
        miT.rotation = Quaternion.identity;

        miRB.angularVelocity = 0;
        miRB.velocity = Vector3.zero;

        miSP.color = miColorInicial;
    }

}
