/*
 * Runs the start and end of a race. OnEnable shows the tutorial and hides the result. The first
 * press in ConducirCoche calls NuevoJuego, which resets the spawner, timer, damage and driving and
 * shows the HUD. CarreraFinalizada, called for example from CocheDamage, sets the static flags
 * other scripts poll, brakes the car and shows the result panel. It then animates the distance
 * label over one second and submits distance times 100 as an int score.
 */
using UnityEngine;
using System.Collections;

public class CarreraCoches : MonoBehaviour
{
    public ConducirCoche conducirCocheSC;
    public CochesSpawner cochesSpawner;
    public MiCocheSonidos miCocheSonidos;
    public GameObject ResultadoFinalGO;
    public GameObject TutoInicialGO;
    public TiempoDisponible tiempoDisponible;
    public CocheDamage cocheDamage;

    public UILabel distanciaFinalL;

    public GameObject marcadoresJuegoGO;

    /// <summary>
    /// Read by CocheDamage so the explosion ends the race only once, and by
    /// ConducirCoche.ControlaVelocidad, whose loop stops once it is true.
    /// </summary>
    public static bool carreraFinalizada;
    public static bool jugando;

    public float distanciaFinal;

    void OnEnable()
    {
        carreraFinalizada = false;
        ResultadoFinalGO.SetActive(false);
        TutoInicialGO.SetActive(true);
        jugando = false;
    }

    public void NuevoJuego()
    {
        carreraFinalizada = false;
        // Set before conducirCocheSC.Resetea below, because the distance coroutine that Resetea
        // starts loops only while jugando is true.
        jugando = true;
        ResultadoFinalGO.SetActive(false);
        cochesSpawner.Resetea();
        marcadoresJuegoGO.SetActive(true);
        tiempoDisponible.Resetea();
        cocheDamage.Resetea();
        conducirCocheSC.Resetea();
        miCocheSonidos.MusicaJugando();
    }

    public void CarreraFinalizada()
    {
        // Stopping by name first means a repeat call restarts the end sequence instead of running
        // two at once.
        StopCoroutine("CarreraFinalizada_IE");
        StartCoroutine("CarreraFinalizada_IE");
    }

    IEnumerator CarreraFinalizada_IE()
    {
        carreraFinalizada = true;
        jugando = false;

        ConducirCoche.controla = false;
        ConducirCoche.acelerando = false;
        conducirCocheSC.DesaceleraAlFinalizarJuego();
        miCocheSonidos.DesaceleraSonidoAlFinalizarJuego();
        miCocheSonidos.SonidoGameOver();
        miCocheSonidos.MusicaNoJugando();

        marcadoresJuegoGO.SetActive(false);
        ResultadoFinalGO.SetActive(true);

        
        distanciaFinal = conducirCocheSC.distanciaRecorrida;
        distanciaFinalL.text = "0.00";
        StopCoroutine("DistanciaRecuento_IE");
        StartCoroutine("DistanciaRecuento_IE", 1f);

        yield return new WaitForSeconds(1f);

        // The cast truncates: a distance of 3.456 gives 345.
        int finalScore= (int) (distanciaFinal*100);
        Q.gpg.SubeScore("YOUR_LEADERBOARD_ID", finalScore);

    }

    public IEnumerator DistanciaRecuento_IE(float duracion)
    {
        QSM.Play("conteoDistancia");

        float rate = 1.0f / duracion;
        float i = 0.0f;

        float miValor = 0;
        float conteoOLD = miValor;

        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            miValor = Mathf.Lerp(0, distanciaFinal, i);
            if (miValor > conteoOLD + 0.02)
            {
                distanciaFinalL.text = miValor.ToString("F2");
                conteoOLD = miValor;
            }

            yield return null;
        }

        distanciaFinalL.text = distanciaFinal.ToString("F2");

        QSM.Stop("conteoDistancia");
    }


}
