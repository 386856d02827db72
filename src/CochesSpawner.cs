/*
 * Spawns pooled traffic cars and limits them per lane. A coroutine, restarted by Resetea, picks a
 * weighted lane and speed every 0.1 to 0.3 seconds. It activates the first inactive car there, but
 * only when that lane's counter is zero or below. The trigger callbacks keep one counter per lane
 * by comparing a car's x exactly with filaPosX, so a car must sit exactly on a lane x to be
 * counted; CocheTrafico snaps back to such a value after a crash. Cars off every lane are
 * deactivated.
 */
using UnityEngine;
using System.Collections;

public class CochesSpawner : MonoBehaviour
{
    /// <summary>
    /// Cars currently inside this trigger, one entry per lane in filaPosX order.
    /// </summary>
    public int[] cochesEnTriggerFila = new int[4];
    public GameObject[] cochesTrafico;

    /// <summary>
    /// Static, filled in Awake, and read by CocheTrafico to find its way back to a lane.
    /// </summary>
    public static  float[] filaPosX = new float[4];
    /// <summary>
    /// CocheTrafico clamps its y to this value, so traffic never climbs above the spawn line.
    /// </summary>
    public const float spawnPosY = 1500f;

    int fila;
    float velo;

    void Awake()
    {
        filaPosX[0] = -205f;
        filaPosX[1] = -68f;
        filaPosX[2] = 68f;
        filaPosX[3] = 200f;
    }

    void OnEnable()
    {
        Resetea();
    }

    public void Resetea()
    {
        foreach (GameObject cocheGO in cochesTrafico)
        {
            cocheGO.SetActive(false);
        }

        cochesEnTriggerFila[0] = 0;
        cochesEnTriggerFila[1] = 0;
        cochesEnTriggerFila[2] = 0;
        cochesEnTriggerFila[3] = 0;

        StopCoroutine("TraficoSpawner");
        StartCoroutine("TraficoSpawner");
    }

    IEnumerator TraficoSpawner()
    {
        while (true)
        {
            // Range(0, 100) gives 0..99: lane 3 at speed 10 for 51..99 (49%), lane 2 for 21..50
            // (30%), lane 1 for 11..20 (10%), and lane 0 at speed 350 for 0..10 (11%).
            int randNum = UnityEngine.Random.Range(0, 100);

            if (randNum > 50)
            {
                fila = 3;
                velo = 10f;
            }
            else if (randNum > 20)
            {
                fila = 2;
                velo = 120f;
            }
            else if (randNum > 10)
            {
                fila = 1;
                velo = 250f;
            }
            else
            {
                fila = 0;
                velo = 350f;
            }

            if (cochesEnTriggerFila[fila] <= 0)
            {
                if (cochesEnTriggerFila[fila] < 0)
                {
                    cochesEnTriggerFila[fila] = 0;
                }

                // If every pooled car is active, this tick spawns nothing.
                foreach (GameObject miCocheTraficoGO in cochesTrafico)
                {
                    if (!miCocheTraficoGO.activeInHierarchy)
                    {
                        miCocheTraficoGO.SetActive(true);
                        // Set after SetActive(true); CocheTrafico.Circular waits one frame before
                        // reading it.
                        miCocheTraficoGO.transform.localPosition = new Vector3(filaPosX[fila], spawnPosY, 0);
                        miCocheTraficoGO.transform.rotation = Quaternion.identity;

                        CocheTrafico miCocheTraficoSC = miCocheTraficoGO.GetComponent<CocheTrafico>();
                        miCocheTraficoSC.miVelo = velo;
                        break;
                    }
                }
            }


            // A new roll comes every 0.1 to 0.3 seconds, even when nothing was spawned.
            yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
        }
    }

    void Update()
    {
        // Pressing F logs the four lane counters.
        if (Input.GetKeyDown(KeyCode.F))
        {
            for (int i = 0; i < 4; i++)
            {
                Debug.Log(cochesEnTriggerFila[i]);
            }
        }
    }

    /// AQUI SE HACE TODOS LOS CALCULOS PARA SABER SI EXISTE CRUCE EN LA CARRETERA O NO

    /// SI HAY 2 COCHES EN LA MISMA FILA AL MISMO TIEMPO SE DESACTIVA EL COCHE  MAS LEJANO, PARA NO PENALIZAR DE GOLPE AL JUGADOR,

    public void OnTriggerEnter2D(Collider2D cosa)
    {

        float cosaPosX = cosa.transform.localPosition.x;

      

        // Exact float comparison: a car knocked even slightly off its lane falls through to the
        // last branch.
        if (cosaPosX == filaPosX[0])
        {
            cochesEnTriggerFila[0]++;

            // The count is raised first, so a second car makes it 2; that newcomer is switched off
            // and the count goes back to 1.
            if (cochesEnTriggerFila[0] > 1)
            { 
                cosa.gameObject.SetActive(false);
                cochesEnTriggerFila[0]--;
                return;
            }
        }
        else if (cosaPosX == filaPosX[1])
        {
            cochesEnTriggerFila[1]++;

            if (cochesEnTriggerFila[1] > 1)
            { 
                cosa.gameObject.SetActive(false);
                cochesEnTriggerFila[1]--;
                return;
            }
        }
        else if (cosaPosX == filaPosX[2])
        {
            cochesEnTriggerFila[2]++;

            if (cochesEnTriggerFila[2] > 1)
            {
                cosa.gameObject.SetActive(false);
                cochesEnTriggerFila[2]--;
                return;
            }
        }
        else if (cosaPosX == filaPosX[3])
        {
            cochesEnTriggerFila[3]++;

            if (cochesEnTriggerFila[3] > 1)
            {
                cosa.gameObject.SetActive(false);
                cochesEnTriggerFila[3]--;
                return;
            }
        }
        else
        {
            //SI ACTIVA UNA FILA NO DESACTIVADA POR TANTO NO HAY OPCION DE ELIMINAR EL COCHE MAS LEJANO

            int filaMasCercana = FilaMasCercana(cosa.gameObject);
            cosa.gameObject.SetActive(false);
            // It was never counted on the way in, so no lane's count goes down.
        }

    }

    /// <summary>
    /// Returns the lane whose x is closest, with ties going to the lower index; for example, x 0 is
    /// 68 from both lanes 1 and 2 and returns 1.
    /// </summary>
    int FilaMasCercana(GameObject cocheGO)
    {
        int filaDevolver = 0;
        float cochePosX = cocheGO.transform.localPosition.x;

        float[] diferenciaArray = new float[4];
        diferenciaArray[0] = Mathf.Abs(cochePosX - filaPosX[0]);
        diferenciaArray[1] = Mathf.Abs(cochePosX - filaPosX[1]);
        diferenciaArray[2] = Mathf.Abs(cochePosX - filaPosX[2]);
        diferenciaArray[3] = Mathf.Abs(cochePosX - filaPosX[3]);

        float difFilaMin = Mathf.Min(diferenciaArray);
       
        if (difFilaMin == diferenciaArray[0])
        {
            filaDevolver = 0;
        }
        else if (difFilaMin == diferenciaArray[1])
        {
            filaDevolver = 1;
        }
        else if (difFilaMin == diferenciaArray[2])
        {
            filaDevolver = 2;
        }
        else if (difFilaMin == diferenciaArray[3])
        {
            filaDevolver = 3;
        }

        return filaDevolver;
    }


    public void OnTriggerExit2D(Collider2D cosa)
    {
        float cosaPosX = cosa.transform.localPosition.x;
       

        // A counted car lowers its lane's count only if it is still active when it leaves.
        if (cosaPosX == filaPosX[0])
        {
            if (cosa.gameObject.activeInHierarchy)
                cochesEnTriggerFila[0]--;
        }
        else if (cosaPosX == filaPosX[1])
        {
            if (cosa.gameObject.activeInHierarchy)
                cochesEnTriggerFila[1]--;
        }
        else if (cosaPosX == filaPosX[2])
        {
            if (cosa.gameObject.activeInHierarchy)
                cochesEnTriggerFila[2]--;
        }
        else if (cosaPosX == filaPosX[3])
        {
            if (cosa.gameObject.activeInHierarchy)
                cochesEnTriggerFila[3]--;
        }
        else
        {
            //CALCULAMOS LA FILA MAS CERCANA
            int filaMasCercana = 0;

            // Strict < keeps the lower index on ties, as FilaMasCercana does.
            for (int i = 0; i < filaPosX.Length; i++)
            {
                if (Mathf.Abs(filaPosX[i] - cosaPosX) < Mathf.Abs(filaPosX[filaMasCercana] - cosaPosX))
                {
                    filaMasCercana = i;
                }
            }

            // An off-lane car that is still active is switched off here, and its nearest lane's
            // count is lowered.
            if (cosa.gameObject.activeInHierarchy)
            {
                cosa.gameObject.SetActive(false);
                cochesEnTriggerFila[filaMasCercana]--;
            }
        }

    }


}
