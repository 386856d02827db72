/*
 * Tests the game's UI helpers by building their objects in code, switching them on, advancing time
 * through Host and then checking positions, scales, alpha, labels and logged text. Each test sets
 * a component's fields before SetActive(true), so any code the component runs on enable sees those
 * values. Time moves in longer steps with Host.Espera and in single frames with Host.Cuadro.
 * Clicks arrive as an OnClick message through Clic, through Button.onClick, as OnPress messages or
 * through UICamera.Toca. Sounds and opened links are checked as text in salida, and the inventory
 * tests share the two-item database built by Base.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Receives a tween's finish callback.</summary>
public class Receptor : MonoBehaviour
{
    /// <summary>
    /// Counts how many times Terminado has run, so a test can tell how many finish callbacks
    /// reached this object.
    /// </summary>
    public int veces;
    /// <summary>
    /// Private and called only by name: the tween tests pass the string "Terminado" as the finish
    /// method, so renaming it breaks them silently.
    /// </summary>
    void Terminado() => veces++;
}

/// <summary>The UI helpers, on objects built here as a scene would hold them.</summary>
public class PruebasUI : Entorno
{
    /// <summary>
    /// SendMessage calls OnClick on every script on c's GameObject, not only on c, so components
    /// added beside it react too.
    /// </summary>
    static void Clic(Component c) => c.SendMessage("OnClick");

    /// <summary>
    /// The checks sample the hand mid-move and again after the repeats, then one second later, to
    /// show that motion stops at 120 and does not start a fourth pass.
    /// </summary>
    [Fact]
    public void DedoMueveRecorreSuCurvaYRepiteTresVeces()
    {
        DedoMueve dedo = Con<DedoMueve>("Mano");
        dedo.objetoAMoverT = dedo.transform;
        dedo.cuandoMoverme = DedoMueve.CuandoMoverme.OnEnable;
        dedo.cuantoMover = new Vector3(120, 0, 0);
        dedo.repetirVeces = 3;
        dedo.gameObject.SetActive(true);
        Transform mano = dedo.transform;

        // After 0.5 s the hand sits about halfway along the 120-unit move, and after 1.25 s it is
        // about a quarter of the way along.
        Host.Espera(0.5f);
        Assert.InRange(mano.localPosition.x, 58f, 62f);
        Host.Espera(0.75f);
        Assert.InRange(mano.localPosition.x, 28f, 32f);
        Host.Espera(2f);
        Assert.Equal(120f, mano.localPosition.x, 0.01f);
        Host.Espera(1f);
        Assert.Equal(120f, mano.localPosition.x, 0.01f);
    }

    /// <summary>
    /// With posLocal off, desde and hasta are world positions, so the target's local position must
    /// absorb its parent's offset of 100 on x.
    /// </summary>
    [Fact]
    public void DedoMueveAlClicEnElMundoYSeApagaAlAcabar()
    {
        GameObject padre = Objeto("Padre");
        padre.transform.position = new Vector3(100, 0, 0);
        GameObject objetivo = Objeto("Objetivo", padre.transform);
        objetivo.SetActive(false);
        DedoMueve dedo = Con<DedoMueve>("Boton");
        dedo.objetoAMoverT = objetivo.transform;
        dedo.desdePosActual = false;
        dedo.posLocal = false;
        dedo.desde = new Vector3(0, 0, 0);
        dedo.hasta = new Vector3(0, 200, 0);
        dedo.desactivarAlFinalizar = true;
        dedo.gameObject.SetActive(true);
        // cuandoMoverme keeps its default here, so enabling the button alone must not move or show
        // the target; only the click does.
        Host.Espera(0.5f);
        Assert.False(objetivo.activeSelf);
        Clic(dedo);
        Assert.True(objetivo.activeSelf);
        Host.Espera(0.5f);
        // Halfway through the move the world y is 100, half of 200, and the local x is 0 - 100 =
        // -100 because the parent stands at x = 100.
        Assert.Equal(100f, objetivo.transform.position.y, 4f);
        Assert.Equal(-100f, objetivo.transform.localPosition.x, 0.01f);
        // By 1.05 s the move has ended, and desactivarAlFinalizar has switched the target off.
        Host.Espera(0.55f);
        Assert.False(objetivo.activeSelf);

        // From where it stands: in the world, as posLocal is off.
        DedoMueve vuelve = Con<DedoMueve>("Vuelve");
        vuelve.objetoAMoverT = objetivo.transform;
        vuelve.posLocal = false;
        vuelve.cuantoMover = new Vector3(0, -200, 0);
        vuelve.gameObject.SetActive(true);
        Clic(vuelve);
        Host.Espera(1.05f);
        Assert.Equal(0f, objetivo.transform.position.x, 0.01f);
        Assert.Equal(0f, objetivo.transform.position.y, 0.01f);
    }

    /// <summary>
    /// Each CreaTween_* component snaps to its first value on enable, and each click turns it
    /// toward the other value, starting from wherever it is at that moment.
    /// </summary>
    [Fact]
    public void LosCreaTweenSaltanAlPrimerValorYCadaClicVaAlOtroDesdeDondeEsta()
    {
        UIWidget ventana = Objeto("Ventana").AddComponent<UIWidget>();
        Receptor receptor = Objeto("Receptor").AddComponent<Receptor>();
        CreaTween_Alpha alpha = Con<CreaTween_Alpha>("Alpha");
        alpha.ventanaGO = ventana.gameObject;
        alpha.alpha1 = 0.2f; alpha.alpha2 = 1f;
        // Paso1 names the method run on receptor when the tween reaches alpha2; Paso2 is left
        // empty, so arriving back at alpha1 calls nothing.
        alpha.alFinalizar = new CreaTween_Alpha.AlFinalizar { alFinalizarGO = receptor.gameObject, alFinalizarPaso1Void = "Terminado", alFinalizarPaso2Void = "" };
        alpha.gameObject.SetActive(true);
        Assert.Equal(0.2f, ventana.alpha);
        Clic(alpha);
        Host.Espera(0.5f);
        // The expected value follows a sine ease: 0.2 + 0.8 × sin(π/4) ≈ 0.766 after half of the
        // one-second tween.
        Assert.Equal(0.2f + 0.8f * Mathf.Sin(Mathf.PI / 4), ventana.alpha, 0.02f);
        Host.Espera(0.55f);
        Assert.Equal(1f, ventana.alpha);
        Assert.Equal(1, receptor.veces);
        // The second click heads back toward 0.2. The third click, 0.5 s later, turns it around
        // from about 1 - 0.8 × 0.707 ≈ 0.43, which is inside the 0.3–0.6 range checked below.
        Clic(alpha);
        Host.Espera(0.5f);
        Clic(alpha);
        float desde = ventana.alpha;
        Host.Espera(1.05f);
        Assert.InRange(desde, 0.3f, 0.6f);
        Assert.Equal(1f, ventana.alpha);
        // Two calls match the two arrivals at alpha2; the interrupted return toward 0.2 adds none
        // here.
        Assert.Equal(2, receptor.veces);

        CreaTween_Escala escala = Con<CreaTween_Escala>("Escala");
        escala.ventanaGO = ventana.gameObject;
        escala.escala1 = Vector3.one; escala.escala2 = new Vector3(2, 2, 1);
        escala.metodo = UITweener.Method.Linear;
        escala.alFinalizar = new CreaTween_Escala.AlFinalizar();
        escala.gameObject.SetActive(true);
        Clic(escala);
        Host.Espera(0.5f);
        // With a linear method, half of a one-second tween from 1 to 2 gives 1.5 on x and y, while
        // z stays 1.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), ventana.transform.localScale);
        // This click reverses from 1.5, and by 1.05 s the scale has reached escala1 again.
        Clic(escala);
        Host.Espera(1.05f);
        Assert.Equal(Vector3.one, ventana.transform.localScale);

        CreaTween_Posicion posicion = Con<CreaTween_Posicion>("Posicion");
        posicion.ventanaGO = ventana.gameObject;
        posicion.pos1 = Vector3.zero; posicion.pos2 = new Vector3(0, 300, 0);
        posicion.metodo = UITweener.Method.Linear;
        posicion.alFinalizar = new CreaTween_Posicion.AlFinalizar();
        posicion.gameObject.SetActive(true);
        Clic(posicion);
        Host.Espera(1.05f);
        Assert.Equal(new Vector3(0, 300, 0), ventana.transform.localPosition);

        CreaTween_Rotacion rotacion = Con<CreaTween_Rotacion>("Rotacion");
        rotacion.miGO = ventana.gameObject;
        // Only rot2 is set, so the tween runs from the z angle it starts with to 90. A linear half
        // puts z at 45.
        rotacion.rot2 = new Vector3(0, 0, 90);
        rotacion.metodo = UITweener.Method.Linear;
        rotacion.alFinalizar = new CreaTween_Rotacion.AlFinalizar();
        rotacion.gameObject.SetActive(true);
        Clic(rotacion);
        Host.Espera(0.5f);
        Assert.Equal(45f, ventana.transform.localEulerAngles.z, 0.5f);
        Host.Espera(0.55f);
        Assert.Equal(90f, ventana.transform.localEulerAngles.z, 0.01f);
    }

    /// <summary>
    /// Both end actions share the same open, close and sound timing; only the final state of the
    /// dialog differs.
    /// </summary>
    [Theory]
    [InlineData(ApareceDesapareceFX.DestruirODesactivar.desactivar)]
    [InlineData(ApareceDesapareceFX.DestruirODesactivar.destruir)]
    public void LaVentanaApareceConSonidoYSeCierraTrasElRetraso(ApareceDesapareceFX.DestruirODesactivar final)
    {
        ApareceDesapareceFX fx = Con<ApareceDesapareceFX>("Dialogo");
        fx.ventanaGO = Objeto("Ventana", fx.transform);
        fx.fondoNegroGO = Objeto("Fondo", fx.transform);
        UIWidget fondo = fx.fondoNegroGO.AddComponent<UIWidget>();
        fx.cerrarGO = Objeto("Cerrar", fx.transform);
        fx.cerrarDelay = 0.3f;
        fx.accionFinal = final;
        fx.apareceSonidoQsm = "bubble";
        fx.desapareceSonidoQsm = "mec";
        fx.gameObject.SetActive(true);
        // The opening sound is logged as soon as the dialog is enabled, before any frame runs.
        Assert.Contains("Suena bubble", salida.ToString());
        Host.Cuadro(1f / 60f);
        // One frame after enabling, the window has barely begun to scale up from near zero.
        Assert.InRange(fx.ventanaGO.transform.localScale.x, 0f, 0.1f);
        Host.Espera(0.1f - 1f / 60f);
        // At 0.1 s the black backdrop is at 0.375, half of the 0.75 it settles at by 0.25 s, when
        // the window scale reaches (1, 1, 0).
        Assert.Equal(0.375f, fondo.alpha, 0.02f);
        Host.Espera(0.15f);
        Assert.Equal(new Vector3(1, 1, 0), fx.ventanaGO.transform.localScale);
        Assert.Equal(0.75f, fondo.alpha);

        // In the deactivate case the dialog is switched off and on first, and closing must still
        // work after that.
        if (final == ApareceDesapareceFX.DestruirODesactivar.desactivar)
        {
            fx.gameObject.SetActive(false);
            fx.gameObject.SetActive(true);
        }
        // cerrarDelay is 0.3 s, so the closing sound must be absent at 0.25 s and logged exactly
        // once by 0.35 s.
        UICamera.Toca(fx.cerrarGO);
        Host.Espera(0.25f);
        Assert.DoesNotContain("Suena mec", salida.ToString());
        Host.Espera(0.1f);
        // Splitting on the phrase and skipping the first piece leaves one piece per occurrence, so
        // Single means it was logged exactly once. The check is repeated later to make sure the
        // sound does not play again.
        Assert.Single(salida.ToString().Split("Suena mec").Skip(1));
        Host.Espera(0.45f);
        Assert.Single(salida.ToString().Split("Suena mec").Skip(1));
        Assert.Equal(Vector3.zero, fx.ventanaGO.transform.localScale);
        // Unity's overloaded == makes a destroyed component compare equal to null.
        if (final == ApareceDesapareceFX.DestruirODesactivar.destruir) Assert.True(fx == null);
        else Assert.False(fx.gameObject.activeSelf);
    }

    /// <summary>
    /// The first run checks that the tween finishes at 100 and disables itself. Toggling the object
    /// must then put it back at from immediately and run again: 50 after half a second.
    /// </summary>
    [Fact]
    public void ResetUITweenerVuelveAEmpezarSusTweensAlActivarse()
    {
        GameObject go = Objeto("Aviso");
        go.SetActive(false);
        TweenPosition tween = go.AddComponent<TweenPosition>();
        tween.from = Vector3.zero; tween.to = new Vector3(100, 0, 0);
        go.AddComponent<ResetUITweener_OnEnable>();
        go.SetActive(true);
        Host.Espera(1.1f);
        Assert.Equal(new Vector3(100, 0, 0), go.transform.localPosition);
        Assert.False(tween.enabled);
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(Vector3.zero, go.transform.localPosition);
        Host.Espera(0.5f);
        Assert.Equal(50f, go.transform.localPosition.x, 1f);
    }

    /// <summary>
    /// The long case goes past int range, which is why a separate number type exists. Each final
    /// text shows the format expected: grouped thousands, and two decimals for float.
    /// </summary>
    [Theory]
    [InlineData(ContarPuntuacionFX.Numero._int, "1500", "0", "1,500")]
    [InlineData(ContarPuntuacionFX.Numero._float, "12.5", "0.00", "12.50")]
    [InlineData(ContarPuntuacionFX.Numero._long, "9000000000", "0", "9,000,000,000")]
    public void ContarPuntuacionCuentaDesdeElInicioHastaLoQueDecíaLaEtiqueta(ContarPuntuacionFX.Numero numero, string texto, string inicio, string final)
    {
        ContarPuntuacionFX cuenta = Con<ContarPuntuacionFX>("Puntos");
        cuenta.gameObject.AddComponent<UILabel>().text = texto;
        cuenta.numero = numero;
        cuenta.gameObject.SetActive(true);
        // After one frame the label already shows the starting value, replacing the number it
        // held.
        Host.Cuadro(1f / 60f);
        Assert.Equal(inicio, cuenta.GetComponent<UILabel>().text);
        Host.Espera(0.7f);
        // While counting, the looped sound "conteoPuntos" is playing, and intermediate text has a
        // decimal point exactly when the final text does.
        Assert.True(QSM.IsLoopPlaying("conteoPuntos"));
        string contando = cuenta.GetComponent<UILabel>().text;
        Assert.NotEqual(inicio, contando);
        Assert.Equal(final.Contains('.'), contando.Contains('.'));
        Host.Espera(0.6f);
        // By about 1.3 s the count has ended at the label's original number and the loop has
        // stopped.
        Assert.Equal(final, cuenta.GetComponent<UILabel>().text);
        Assert.False(QSM.IsLoopPlaying("conteoPuntos"));
        // Turned off mid-count, its looped sound stops with it.
        cuenta.gameObject.SetActive(false);
        // The label now holds formatted text, so the original digits are restored before the
        // second run.
        cuenta.GetComponent<UILabel>().text = texto;
        cuenta.gameObject.SetActive(true);
        Host.Espera(0.7f);
        cuenta.gameObject.SetActive(false);
        Assert.False(QSM.IsLoopPlaying("conteoPuntos"));
    }

    /// <summary>
    /// The widget's parent is Nivel2, so the panel is its fourth ancestor. Despite the offsets of
    /// (10, 20) at each level, the widget must end up on the panel's position at 720 × 1280.
    /// </summary>
    [Fact]
    public void AcoplaAnclasSeEstiraAlPanelMasCercanoHastaCuatroNivelesArriba()
    {
        GameObject panel = Objeto("Panel");
        panel.AddComponent<UIPanel>();
        Transform t = panel.transform;
        for (int i = 0; i < 3; i++) { t = Objeto("Nivel" + i, t).transform; t.localPosition = new Vector3(10, 20, 0); }
        UIWidget widget = Con<UIWidget>("Widget", t);
        widget.gameObject.AddComponent<AcoplaMisAnchorsAlParent_NGUI>().ejecutarloEn = UIRect.AnchorUpdate.OnUpdate;
        widget.gameObject.SetActive(true);
        Assert.Equal(new Vector2(720, 1280), widget.localSize);
        Assert.Equal(panel.transform.position, widget.transform.position);
        // ejecutarloEn is copied into the widget's updateAnchors.
        Assert.Equal(UIRect.AnchorUpdate.OnUpdate, widget.updateAnchors);

        // Here the fourth ancestor is Caja0 and only Raiz lies above it, with no panel anywhere,
        // so the widget keeps its 100 × 100 size and no anchor target.
        Transform sinPanel = Objeto("Raiz").transform;
        for (int i = 0; i < 4; i++) sinPanel = Objeto("Caja" + i, sinPanel).transform;
        UIWidget suelto = Con<UIWidget>("Suelto", sinPanel);
        suelto.gameObject.AddComponent<AcoplaMisAnchorsAlParent_NGUI>();
        suelto.gameObject.SetActive(true);
        Assert.Equal(new Vector2(100, 100), suelto.localSize);
        Assert.Null(suelto.leftAnchor.target);
        // With no parent, or one parent and no panel, nothing is anchored either.
        UIWidget sinPadre = Con<UIWidget>("SinPadre"), corto = Con<UIWidget>("Corto", Objeto("Caja").transform);
        foreach (UIWidget w in new[] { sinPadre, corto }) { w.gameObject.AddComponent<AcoplaMisAnchorsAlParent_NGUI>(); w.gameObject.SetActive(true); }
        Assert.Null(sinPadre.leftAnchor.target);
        Assert.Null(corto.leftAnchor.target);
    }

    /// <summary>
    /// All four anchors follow marco, a 300 × 200 rect centred at the origin. The right anchor is
    /// pulled in by 20.
    /// </summary>
    [Fact]
    public void ActualizaMisAnclasLasRecalculaUnCuadroDespuesDeEmpezar()
    {
        UIWidget marco = Objeto("Marco").AddComponent<UIWidget>();
        marco.width = 300; marco.height = 200;
        UIWidget widget = Con<UIWidget>("Widget");
        widget.gameObject.AddComponent<ActualizaMisAnchors>();
        foreach (UIRect.AnchorPoint a in new[] { widget.leftAnchor, widget.rightAnchor, widget.bottomAnchor, widget.topAnchor }) a.target = marco.transform;
        widget.rightAnchor.absolute = -20;
        widget.gameObject.SetActive(true);
        Host.Cuadro(1f / 60f);
        // After the first frame the width is still 100, so the anchors have not yet been applied.
        Assert.Equal(100, widget.width);
        Host.Cuadro(1f / 60f);
        // After the second frame the left edge is at -150 and the right at 150 - 20 = 130. That
        // gives a width of 280, a height of 200 and a centre of (-150 + 130) / 2 = -10.
        Assert.Equal(new Vector2(280, 200), widget.localSize);
        Assert.Equal(-10f, widget.transform.localPosition.x);
    }

    [Fact]
    public void MovimientosGirosParticulasYVisor()
    {
        GameObject caja = new GameObject("Caja", typeof(RectTransform));
        caja.SetActive(false);
        PingPongMove vaiven = caja.AddComponent<PingPongMove>();
        vaiven.puntoB = new Vector3(200, 0, 0);
        RotacionConstante giro = caja.AddComponent<RotacionConstante>();
        giro.eje = RotacionConstante.Eje.z;
        giro.velocidad = 90;
        ParticleSystem chispas = caja.AddComponent<ParticleSystem>();
        chispas.emitiendo = false;
        caja.AddComponent<DetenerEmisionPS>();
        caja.SetActive(true);
        Assert.True(chispas.emission.enabled);
        Host.Espera(0.5f);
        // At 0.5 s and again at 1.5 s the box is at x ≈ 100, halfway toward puntoB at 200, once
        // going out and once coming back.
        Assert.Equal(100f, caja.transform.localPosition.x, 2f);
        // At 90 degrees per second, z reads 45 after 0.5 s and 135 after 1.5 s.
        Assert.Equal(45f, caja.transform.localEulerAngles.z, 1f);
        Host.Espera(1f);
        Assert.Equal(100f, caja.transform.localPosition.x, 2f);
        Assert.Equal(135f, caja.transform.localEulerAngles.z, 1f);
        Host.Espera(1.05f);
        // Emission was on right after activation and is off by 2.55 s.
        Assert.False(chispas.emission.enabled);

        Camera principal = Objeto("Principal").AddComponent<Camera>();
        principal.orthographicSize = 640;
        UIViewport visor = Con<UIViewport>("Visor");
        Camera camara = visor.gameObject.AddComponent<Camera>();
        visor.sourceCamera = principal;
        visor.topLeft = Objeto("ArribaIzquierda").transform;
        // The corners span 360 × 640 world units around the origin, and the expected rect is the
        // middle half of the screen on both axes.
        visor.topLeft.position = new Vector3(-180, 320, 0);
        visor.bottomRight = Objeto("AbajoDerecha").transform;
        visor.bottomRight.position = new Vector3(180, -320, 0);
        visor.fullSize = 2;
        visor.gameObject.SetActive(true);
        Host.Cuadro(1f / 60f);
        Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), camara.rect);
        // The result of 1 equals the rect's 0.5 height fraction times fullSize 2.
        Assert.Equal(1f, camara.orthographicSize);
        // With a corner inactive, the viewport camera is disabled on the next frame.
        visor.topLeft.gameObject.SetActive(false);
        Host.Cuadro(1f / 60f);
        Assert.False(camara.enabled);
    }

    [Fact]
    public void BotonesQueActivanDesactivanReenvianAbrenEInstancian()
    {
        GameObject objetivo = Objeto("Objetivo");
        ActivateGO_OnClick activa = Con<ActivateGO_OnClick>("Activa");
        Button botonActiva = activa.gameObject.AddComponent<Button>();
        activa.thisGameObject = objetivo;
        DeactivateGO_OnClick desactiva = Con<DeactivateGO_OnClick>("Desactiva");
        Button botonDesactiva = desactiva.gameObject.AddComponent<Button>();
        desactiva.thisGameObject = objetivo;
        activa.gameObject.SetActive(true);
        desactiva.gameObject.SetActive(true);
        // Both helpers act on the same object through their Button's onClick, so their order shows
        // each one working.
        botonDesactiva.onClick.Invoke();
        Assert.False(objetivo.activeSelf);
        botonActiva.onClick.Invoke();
        Assert.True(objetivo.activeSelf);

        DeactivateGameObjects_OnAwake alDespertar = Con<DeactivateGameObjects_OnAwake>("AlDespertar");
        alDespertar.gameObjects = new[] { objetivo };
        // Enabling the holder alone deactivates the listed objects.
        alDespertar.gameObject.SetActive(true);
        Assert.False(objetivo.activeSelf);

        IrAURL web = Con<IrAURL>("Web");
        web.url = "https://example.org/ayuda";
        OnClick_EnEsteGO reenvia = Con<OnClick_EnEsteGO>("Reenvia");
        reenvia.go = web.gameObject;
        web.gameObject.SetActive(true);
        reenvia.gameObject.SetActive(true);
        // The click lands on reenvia and is passed on to web's object, whose IrAURL logs the link
        // it opens.
        Clic(reenvia);
        Assert.Contains("Abre https://example.org/ayuda", salida.ToString());

        GameObject prefab = Objeto("Panel");
        prefab.SetActive(false);
        prefab.AddComponent<UIPanel>();
        Objeto("mitexto", prefab.transform).AddComponent<UILabel>();
        // The prefab is registered under "Panel". The search below looks for the clone's name,
        // because the inactive prefab object is also named Panel.
        Host.RegistraPrefab("Panel", prefab);
        InstanciaPrefab instancia = Con<InstanciaPrefab>("Instancia");
        instancia.prefab = "Panel";
        instancia.gameObject.SetActive(true);
        // A release (false) creates nothing; only a press (true) creates a copy.
        instancia.SendMessage("OnPress", false);
        Assert.Null(GameObject.Find("Panel(Clone)"));
        instancia.SendMessage("OnPress", true);
        Assert.NotNull(GameObject.Find("Panel(Clone)"));

        GameObject camara = Objeto("Camara");
        camara.AddComponent<Camera>();
        camara.AddComponent<UICamera>();
        FF ff = Objeto("FF").AddComponent<FF>();
        GameObject sinTexto = ff.InstPanel("Panel");
        GameObject conTexto = ff.InstPanel("Panel", "Hola");
        Assert.Same(camara.transform, sinTexto.transform.parent);
        Assert.Equal(new Vector3(0, 0, 10), conTexto.transform.localPosition);
        Assert.Equal("Hola", conTexto.transform.Find("mitexto").GetComponent<UILabel>().text);
        Assert.Equal("", sinTexto.transform.Find("mitexto").GetComponent<UILabel>().text);
    }

    [Fact]
    public void DesactivarAlEmpezarSoloJustoTrasCargarUnaEscena()
    {
        // Aviso is created as part of loading Menu, and GameObject.Find skips inactive objects, so
        // null means it was switched off.
        Host.AgregaEscena("Menu", () => Objeto("Aviso").AddComponent<DeactivateGO_OnStart>());
        Host.Inicia("Menu");
        Host.Cuadro(1f / 60f);
        Assert.Null(GameObject.Find("Aviso"));
        Host.Espera(1f);
        // An object added a second after the load keeps itself active.
        GameObject tarde = Objeto("Tarde");
        tarde.AddComponent<DeactivateGO_OnStart>();
        Host.Cuadro(1f / 60f);
        Assert.True(tarde.activeSelf);
        // Loading Menu again creates a new Aviso, which is switched off within two frames.
        SceneManager.LoadScene("Menu");
        Host.Cuadro(1f / 60f);
        Host.Cuadro(1f / 60f);
        Assert.Null(GameObject.Find("Aviso"));
    }

    /// <summary>
    /// Two items: the sword draws its level from 3 to 5, and the shield's level is fixed at 1.
    /// </summary>
    static InvDatabase Base()
    {
        InvDatabase db = Objeto("Base").AddComponent<InvDatabase>();
        db.items.Add(new InvBaseItem { id16 = 1, name = "Espada", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 });
        db.items.Add(new InvBaseItem { id16 = 2, name = "Escudo", slot = InvBaseItem.Slot.Shield, minItemLevel = 1, maxItemLevel = 1 });
        return db;
    }

    [Fact]
    public void EquipItemsEquipaSusIdsYSeQuita()
    {
        Base();
        EquipItems equipa = Con<EquipItems>("Heroe");
        // ID 7 is not in the database, so it is reported with a warning while 1 and 2 are still
        // equipped.
        equipa.itemIDs = new[] { 1, 2, 7 };
        equipa.gameObject.SetActive(true);
        Host.Cuadro(1f / 60f);
        InvEquipment equipo = equipa.GetComponent<InvEquipment>();
        Assert.Equal("Espada", equipo.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
        Assert.InRange(equipo.GetItem(InvBaseItem.Slot.Weapon).itemLevel, 3, 5);
        Assert.Equal(1, equipo.GetItem(InvBaseItem.Slot.Shield).itemLevel);
        Assert.Contains("Aviso: Can't resolve the item ID of 7", salida.ToString());
        // One frame later EquipItems has removed itself from the object.
        Host.Cuadro(1f / 60f);
        Assert.Null(equipo.GetComponent<EquipItems>());
    }

    [Fact]
    public void LasRanurasMuestranSuObjetoYUnClicLoCambiaPorElDeLaMano()
    {
        InvDatabase db = Base();
        InvEquipment equipo = Objeto("Heroe").AddComponent<InvEquipment>();
        EquipRandomItem azar = Objeto("Azar").AddComponent<EquipRandomItem>();
        azar.equipment = equipo;
        Clic(azar);
        // The random pick may land in either slot, so the check accepts whichever is filled.
        Assert.NotNull(equipo.GetItem(InvBaseItem.Slot.Weapon) ?? equipo.GetItem(InvBaseItem.Slot.Shield));

        UIEquipmentSlot ranura = Con<UIEquipmentSlot>("Ranura");
        ranura.equipment = equipo;
        ranura.slot = InvBaseItem.Slot.Weapon;
        ranura.label = ranura.gameObject.AddComponent<UILabel>();
        UIItemStorage mochila = Objeto("Mochila").AddComponent<UIItemStorage>();
        UIStorageSlot hueco = Con<UIStorageSlot>("Hueco");
        hueco.storage = mochila;
        hueco.slot = 2;
        hueco.label = hueco.gameObject.AddComponent<UILabel>();
        ranura.gameObject.SetActive(true);
        hueco.gameObject.SetActive(true);
        InvGameItem espada = new InvGameItem(1, db.items[0]);
        equipo.Replace(InvBaseItem.Slot.Weapon, espada);
        // One frame after the replacement, the equipment slot's label shows the sword's name.
        Host.Cuadro(1f / 60f);
        Assert.Equal(espada.name, ranura.label.text);

        // Clicking the equipment slot takes the sword out and clears the label. The next click on
        // storage slot 2 drops that same sword there.
        Clic(ranura);
        Assert.Null(equipo.GetItem(InvBaseItem.Slot.Weapon));
        Assert.Equal("", ranura.label.text);
        Clic(hueco);
        Assert.Same(espada, mochila.GetItem(2));
        Assert.Equal(espada.name, hueco.label.text);
    }
}
