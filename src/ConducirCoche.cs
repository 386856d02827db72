/*
 * Drives the player car: pressing accelerates and steers toward the touch point, and releasing
 * brakes. ControlaVelocidad polls the input flag each frame and launches curve-driven coroutines.
 * These move the shared static veloPlayer between veloPlayerNormal and veloPlayerAcelerando and
 * the car's y between two rest heights, each guarded by a flag so only one runs. The road, traffic
 * and oncoming cars read veloPlayer, and DistanciaRecorrida integrates it into the shown distance.
 * Update removes control while MiCoche is colliding or not kinematic, and the first press hides
 * the tutorial and starts the race.
 */
using UnityEngine;
using System.Collections;

public class ConducirCoche : MonoBehaviour
{

    public MiCocheSonidos miCocheSonidos;
    public CarreraCoches carreraCoches;
    public UILabel distanciaL;

    public Transform cocheT;
    Vector2 cocheTLocalPosInicial;
    public AnimationCurve curveAcelera;
    public AnimationCurve curveFrena;

    bool miLerpAceleracionIniciado;
    bool miLerpDesaceleracionIniciado;

    public GameObject panelTutoGO;
    bool panelTutoActivo = true;

    /// <summary>
    /// Reassigned every frame in Update from MiCoche's state.
    /// </summary>
    public static bool controla;
    public static float veloPlayer;
    public float veloPlayer_Debug;
    public float distanciaRecorrida;
    public float veloPlayerAcelerando = 1000f;
    public float veloPlayerNormal = 10f;
    float velocidadLateral;
    bool moviendoLateralmente;

    public float frenandoPosY = -300f;
    public float acelerandoPosY;

    public static bool acelerando;

    void OnEnable()
    {
        // Captured before Resetea, which moves the car back to this position.
        cocheTLocalPosInicial = cocheT.localPosition;
        Resetea();
    }

    public void Resetea()
    {
        cocheT.localPosition = cocheTLocalPosInicial;
        controla = true;
        veloPlayer = veloPlayerNormal;
        distanciaRecorrida = 0;
        acelerando = false;
        moviendoLateralmente = false;

        StartCoroutine("ControlaVelocidad");
        // This loop runs only while CarreraCoches.jugando is true, so it counts distance only once
        // NuevoJuego has set that flag.
        StartCoroutine("DistanciaRecorrida");
        distanciaL.text = "0";
    }

    /// <summary>
    /// UICamera sends OnPress(true) on touch down and OnPress(false) on release.
    /// </summary>
    void OnPress(bool presionado)
    {
        if (!controla)
        {
            return;
        }

        if (presionado)
        {
            if (panelTutoActivo)
            {
                DesactivaPanelTutoYEmpiezaAJugar();
            }

            acelerando = true;

            StopCoroutine("MueveCocheLateralmente_IE");
            StartCoroutine("MueveCocheLateralmente_IE");

            miCocheSonidos.Acelera();

            return;
        }
        // On release, the steering loop ends and ControlaVelocidad starts braking.
        acelerando = false;

    }

    void OnDrag()
    {
        if (!controla)
        {
            return;
        }

        // The steering coroutine ends as soon as acelerando is false, so dragging without a press
        // steers nothing.
        if (!moviendoLateralmente)
        {
            StopCoroutine("MueveCocheLateralmente_IE");
            StartCoroutine("MueveCocheLateralmente_IE");
        }
    }

    IEnumerator MueveCocheLateralmente_IE()
    {
        moviendoLateralmente = true;

        while (acelerando)
        {
            MueveCocheLateralmente_HastaDedo();

            yield return null;
        }

        moviendoLateralmente = false;

    }

    void MueveCocheLateralmente_HastaDedo()
    {
        Vector2 localPos = cocheT.InverseTransformVector(cocheT.position);
        // Only x follows the touch: the screen point is turned into a ray from the UI camera, and
        // its origin is converted into the car's space.
        localPos.x = cocheT.InverseTransformVector(UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition).origin).x;

        //CONTROLA QUE NADIE ESTE FUERA DE LA CARRETERA
        if (localPos.x > +250f)
        {
            localPos.x = +250f;
        }
        else if (localPos.x < -233f)
        {
            localPos.x = -233f;
        }

        // VELOCIDAD TRANSVERSAL

        CalculaVelocidadLateral();

        // MoveTowards moves at most deltaTime times velocidadLateral per frame, so the car may
        // stop short of the target.
        cocheT.localPosition = Vector3.MoveTowards(cocheT.localPosition, localPos, Time.deltaTime * velocidadLateral);

        // CONTROLA ESTAR FUERA DE LA CARRETERA, YA QUE EL METODO ANTERIOR, SIEMPRE VA A UN PUNTO INTERMEDIO

        Vector3 playertL = cocheT.localPosition;

        if (playertL.x > 260f)
        {
            playertL.x = 260f;
            cocheT.localPosition = playertL;
        }
        else if (playertL.x < -233f)
        {
            playertL.x = -233f;
            cocheT.localPosition = playertL;
        }

    }

    void CalculaVelocidadLateral()
    {
        // InverseLerp clamps to 0..1: speed 10 gives 200 units per second sideways, 505 gives 400,
        // and 1000 gives 600.
        float acceleratedRate = Mathf.InverseLerp(veloPlayerNormal, veloPlayerAcelerando, veloPlayer);
        velocidadLateral = 400f * acceleratedRate + 200;
    }

    IEnumerator ControlaVelocidad()
    {
        while (!CarreraCoches.carreraFinalizada)
        {
            if (!controla)
            {
                yield return null;
            }


            if (acelerando)
            {
                if (veloPlayer < veloPlayerAcelerando)
                {
                    if (!miLerpAceleracionIniciado)
                    {
                        miLerpAceleracionIniciado = true;
                        StopCoroutine("MiLerpAceleracion");
                        StartCoroutine("MiLerpAceleracion");
                    }
                }
            }
            else
            {
                if (veloPlayer > veloPlayerNormal)
                {
                    if (!miLerpDesaceleracionIniciado)
                    {

                        miLerpDesaceleracionIniciado = true;
                        StopCoroutine("MiLerpDesaceleracion");
                        StartCoroutine("MiLerpDesaceleracion");


                        // The screech plays only when braking starts above 500.
                        if (veloPlayer > 500)
                        {
                            miCocheSonidos.Frenazo();
                        }
                    }
                }

            }

            yield return null;
        }
    }

    /// <summary>
    /// Eases veloPlayer from its current value to veloPlayerNormal, and the car's y to
    /// frenandoPosY, along curveFrena over one second. It quits early if acceleration resumes.
    /// Clearing the flag at the end lets ControlaVelocidad start it again.
    /// </summary>
    IEnumerator MiLerpDesaceleracion()
    {
        float duracion = 1.0f;
        float rate = 1.0f / duracion;

        float velocidadDesde = veloPlayer;
        float cocheTPosYDesde = cocheT.localPosition.y;

        float i = 0.0f;

        float t = 0.0f;
        while (i < 1.0f && !acelerando)
        {
            t += Time.deltaTime;
            float t_Normalizado = t / duracion;

            float curveEvaluada = curveFrena.Evaluate(t_Normalizado);

            veloPlayer = Mathf.Lerp(velocidadDesde, veloPlayerNormal, curveEvaluada);

            cocheT.localPosition = new Vector3(cocheT.localPosition.x, Mathf.Lerp(cocheTPosYDesde, frenandoPosY, curveEvaluada), 0);

            i += rate * Time.deltaTime;

            yield return null;
        }

        miLerpDesaceleracionIniciado = false;
    }

    /// <summary>
    /// Same scheme over 2.5 seconds toward veloPlayerAcelerando and acelerandoPosY along
    /// curveAcelera, quitting on release; for example, from 10 a curve value of 0.5 gives 505.
    /// </summary>
    IEnumerator MiLerpAceleracion()
    {
        float duracion = 2.5f;
        float rate = 1.0f / duracion;

        float velocidadDesde = veloPlayer;
        float cocheTPosYDesde = cocheT.localPosition.y;

        float i = 0.0f;

        float t = 0.0f;
        while (i < 1.0f && acelerando)
        {
            t += Time.deltaTime;
            float t_Normalizado = t / duracion;

            float curveEvaluada = curveAcelera.Evaluate(t_Normalizado);

            veloPlayer = Mathf.Lerp(velocidadDesde, veloPlayerAcelerando, curveEvaluada);

            cocheT.localPosition = new Vector3(cocheT.localPosition.x, Mathf.Lerp(cocheTPosYDesde, acelerandoPosY, curveEvaluada), 0);

            i += rate * Time.deltaTime;

            yield return null;
        }

        miLerpAceleracionIniciado = false;
    }

    public void DesaceleraAlFinalizarJuego()
    {
        // Started directly rather than through ControlaVelocidad, whose loop stops once
        // carreraFinalizada is true. Since acelerando was already cleared, it runs its full
        // second.
        miLerpDesaceleracionIniciado = true;
        StopCoroutine("MiLerpDesaceleracion");
        StartCoroutine("MiLerpDesaceleracion");
    }

    IEnumerator DistanciaRecorrida()
    {
        while (CarreraCoches.jugando)
        {
            // Below 100, speed counts ten times as much per unit: at 99 distance grows 0.099 per
            // second, at 100 only 0.01, and at 1000 it grows 0.1.
            if (veloPlayer < 100f)
            {
                distanciaRecorrida += (veloPlayer / 1000f) * Time.deltaTime;
            }
            else
            {
                distanciaRecorrida += (veloPlayer / 10000f) * Time.deltaTime;
            }

            distanciaL.text = distanciaRecorrida.ToString("F2");
            yield return null;
        }
    }

    void Update()
    {
        veloPlayer_Debug = veloPlayer;

        //SI ESTA COLISIONANDO O BIEN ESTA EN EL PROCESO QUE HACE INVULNERABLE, SE PARA Y NO PUEDE CONDUCIR
        if (MiCoche.colisionando || !MiCoche.miRB.isKinematic)
        {
            controla = false;
            acelerando = false;
            miCocheSonidos.NoControla();
        }
        else
        {
            controla = true;
        }
    }

    void DesactivaPanelTutoYEmpiezaAJugar()
    {
        panelTutoGO.SetActive(false);
        panelTutoActivo = false;
        // NuevoJuego calls Resetea on this component again.
        carreraCoches.NuevoJuego();
    }

}
