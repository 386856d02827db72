/*
 * Builds the race scene and two prefabs in code and hands them to Host. Registra registers
 * Construye as the builder of the scene named Nombre, and the two prefab roots under their
 * resource names. Construye creates everything under a root that stays inactive until every public
 * field has been wired, and only then activates it. Because Unity defers Awake and OnEnable on
 * inactive objects, the race scripts see their references already set. The small helpers each make
 * one kind of object or component with fixed pixel sizes, in a 720 by 1280 layout centred on the
 * root.
 */
using UnityEngine;

/// <summary>
/// The race scene as the Unity editor would save it: every object and component that the race
/// scripts need, their public fields wired, built inactive and then activated. Also the prefabs
/// that the scripts load by name (RateUs, PrivacidadMensaje_UI).
/// </summary>
public static class EscenaCarrera
{
    public const string Nombre = "Carrera";
    /// <summary>Where the finger touches the driving area on screen (y from the bottom).</summary>
    public const float AlturaDedo = 400f;

    /// <summary>Adds the scene to the build list and registers the prefabs under their resource paths.</summary>
    public static void Registra()
    {
        Host.AgregaEscena(Nombre, Construye);
        Host.RegistraPrefab("RateUs", PrefabRateUs());
        Host.RegistraPrefab("PrivacidadMensaje_UI", PrefabPrivacidad());
    }

    /// <summary>
    /// SetParent with false keeps the local transform, and the position is then set locally, so x
    /// and y are always relative to padre and z is 0.
    /// </summary>
    static GameObject Crea(string nombre, Transform padre, float x = 0, float y = 0)
    {
        var go = new GameObject(nombre);
        go.transform.SetParent(padre, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Returns the added widget so callers can set text or keep a reference.
    /// </summary>
    static T Widget<T>(GameObject go, int ancho, int alto) where T : UIWidget
    {
        T w = go.AddComponent<T>();
        w.width = ancho; w.height = alto;
        return w;
    }

    /// <summary>
    /// Every button is a 200 by 80 sprite with a box collider of the same size and zero depth.
    /// </summary>
    static GameObject Boton(string nombre, Transform padre, float x, float y)
    {
        GameObject go = Crea(nombre, padre, x, y);
        Widget<UISprite>(go, 200, 80);
        go.AddComponent<BoxCollider>().size = new Vector3(200, 80, 0);
        return go;
    }

    /// <summary>
    /// A trigger reports overlaps without pushing. The spawner and despawner use triggers; the
    /// player's car, the traffic and the barrier are solid.
    /// </summary>
    static BoxCollider2D Caja(GameObject go, float ancho, float alto, bool disparador)
    {
        BoxCollider2D c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(ancho, alto);
        c.isTrigger = disparador;
        return c;
    }

    /// <summary>
    /// The clip has a length but no sample data. At 44100 Hz mono, 0.5 s gives 22050 samples; the
    /// cast truncates any fraction of a sample.
    /// </summary>
    static AudioClip Clip(string nombre, float segundos) => AudioClip.Create(nombre, (int)(segundos * 44100), 1, 44100, false);

    static AudioSource Fuente(string nombre, Transform padre)
    {
        AudioSource a = Crea(nombre, padre).AddComponent<AudioSource>();
        // Without this, every source would start playing when the root is activated.
        a.playOnAwake = false;
        return a;
    }

    static GameObject Camara(string nombre, Transform padre)
    {
        GameObject go = Crea(nombre, padre);
        Camera c = go.AddComponent<Camera>();
        // Orthographic size is half the visible height, so 640 shows 1280 units, the height of the
        // road and of the driving area.
        c.orthographicSize = 640;
        go.AddComponent<UICamera>();
        return go;
    }

    public static void Construye()
    {
        GameObject raiz = new GameObject("UI Root");
        // The root stays off until the end of Construye, so no script runs on a half-wired scene.
        raiz.SetActive(false);
        Transform r = raiz.transform;

        // The tag lets Camera.main return this camera.
        Camara("Camara", r).tag = "MainCamera";

        GameObject gestor = Crea("Gestor", r);
        // These eight scripts share one object and get no references here.
        gestor.AddComponent<Reset>();
        gestor.AddComponent<FF>();
        gestor.AddComponent<GPG>();
        gestor.AddComponent<Publi>();
        gestor.AddComponent<RateUs>();
        gestor.AddComponent<QTween>();
        gestor.AddComponent<QSM_Game>();
        gestor.AddComponent<Exit>();

        // The road, the player's car and the traffic share the root's space: screen x - 360.
        GameObject carreteraGO = Crea("Carretera", r);
        Widget<UITexture>(carreteraGO, 720, 1280);
        Carretera carretera = carreteraGO.AddComponent<Carretera>();

        GameObject zona = Crea("ZonaConduccion", r);
        Widget<UIWidget>(zona, 720, 1280);
        // The collider covers the whole 720 by 1280 area, so a finger anywhere on the screen lands
        // on ConducirCoche; Partida.Pulsa sends its press here.
        zona.AddComponent<BoxCollider>().size = new Vector3(720, 1280, 0);
        ConducirCoche conducir = zona.AddComponent<ConducirCoche>();
        carretera.conducirCoche = conducir;

        GameObject cocheGO = Crea("MiCoche", r, 0, -300);
        Widget<UISprite>(cocheGO, 90, 180);
        Rigidbody2D cuerpo = cocheGO.AddComponent<Rigidbody2D>();
        // Kinematic: the car is moved by script, not by forces. The body is kept so its collider
        // takes part in 2D contacts.
        cuerpo.isKinematic = true;
        cuerpo.gravityScale = 0;
        Caja(cocheGO, 90, 180, false);
        MiCoche miCoche = cocheGO.AddComponent<MiCoche>();
        // MiCoche places a spark with InverseTransformVector, with no translation: their parent stands
        // at the origin. Each is a one-shot particle system that turns itself off when played.
        miCoche.chispasFXParentGO = Crea("Chispas", r);
        for (int i = 0; i < 3; i++)
        {
            GameObject chispa = Crea("Chispa", miCoche.chispasFXParentGO.transform);
            // MainModule is a struct, but its setters write through to the particle system, so
            // changing this local copy is enough.
            ParticleSystem.MainModule principal = chispa.AddComponent<ParticleSystem>().main;
            principal.duration = 0.5f;
            principal.stopAction = ParticleSystemStopAction.Disable;
            chispa.SetActive(false);
        }
        // 45 is half of the car's 90-pixel width, so the sparks sit on its right side, which faces
        // the barrier at x 320.
        miCoche.chispasBarreraGO = Crea("ChispasBarrera", cocheGO.transform, 45, 0);
        GameObject humo = Crea("Humo", cocheGO.transform, 0, 60);
        GameObject explosion = Crea("Explosion", cocheGO.transform);

        GameObject sonidosGO = Crea("MiCocheSonidos", r);
        Fuente("motorAS", sonidosGO.transform).loop = true;
        Fuente("shotsAS", sonidosGO.transform);
        // The low-pass filter goes on the music source's own object, where Unity applies it to
        // that source's sound.
        Fuente("musicAS", sonidosGO.transform).gameObject.AddComponent<AudioLowPassFilter>();
        MiCocheSonidos sonidos = sonidosGO.AddComponent<MiCocheSonidos>();
        sonidos.conducirCoche = conducir;
        sonidos.engineLoopSound = Clip("motor", 1f);
        sonidos.noControlaSound = Clip("sinControl", 1f);
        sonidos.choqueSounds = new[] { Clip("choque1", 0.5f), Clip("choque2", 0.5f) };
        sonidos.frenazoSounds = new[] { Clip("frenazo1", 0.6f), Clip("frenazo2", 0.6f) };
        sonidos.choqueBarreraSound = Clip("choqueBarrera", 0.5f);
        sonidos.tiempoExtraSound = Clip("tiempoExtra", 0.4f);
        sonidos.explosionSound = Clip("explosion", 1f);
        sonidos.gameOverSound = Clip("gameOver", 1.5f);

        GameObject spawnerGO = Crea("CochesSpawner", r, 0, CochesSpawner.spawnPosY);
        Caja(spawnerGO, 720, 200, true);
        CochesSpawner spawner = spawnerGO.AddComponent<CochesSpawner>();
        // Lane centres in root space. With screen x equal to root x plus 360, lane 0 is at screen
        // x 155 and lane 3 at 560.
        float[] carriles = { -205f, -68f, 68f, 200f };
        for (int i = 0; i < 4; i++)
        {
            // Each ray sits at its lane's x, 150 below the spawner, and knows its lane index and
            // the spawner.
            RayoCheckSiHayCoches rayo = Crea("Rayo" + i, spawnerGO.transform, carriles[i], -150).AddComponent<RayoCheckSiHayCoches>();
            rayo.fila = i;
            rayo.cochesSpawnerSC = spawner;
        }
        GameObject trafico = Crea("Trafico", r);
        spawner.cochesTrafico = new GameObject[10];
        for (int i = 0; i < spawner.cochesTrafico.Length; i++)
        {
            // A pool of ten cars: indices 0 to 7 are plain traffic tagged coche; 8 and 9 carry
            // extra time and are tagged cocheTiempoExtra.
            bool extra = i >= 8;
            // For example, i = 9 gives CocheTiempoExtra1. y = -2000 is far below the screen's
            // bottom edge at -640.
            GameObject coche = Crea(extra ? "CocheTiempoExtra" + (i - 8) : "Coche" + i, trafico.transform, 0, -2000);
            coche.tag = extra ? "cocheTiempoExtra" : "coche";
            Widget<UISprite>(coche, 90, 180);
            coche.AddComponent<Rigidbody2D>().gravityScale = 0;
            Caja(coche, 90, 180, false);
            coche.AddComponent<CocheTrafico>();
            if (extra)
            {
                CocheTiempoExtra tiempoExtra = coche.AddComponent<CocheTiempoExtra>();
                tiempoExtra.conducirCoche = conducir;
                tiempoExtra.tiempoExtraL = Widget<UILabel>(Crea("TiempoExtraL", coche.transform), 60, 40);
            }
            coche.SetActive(false);
            spawner.cochesTrafico[i] = coche;
        }

        GameObject despawner = Crea("CochesDespawner", r, 0, -900);
        // At y -900 this trigger lies below the screen's bottom edge. At 1000 wide, it is wider
        // than the 720-pixel road.
        Caja(despawner, 1000, 100, true);
        despawner.AddComponent<CochesDespawner>();

        GameObject enContra = Crea("CochesEnContra", r);
        for (int i = 0; i < 2; i++)
        {
            // x -345 is screen x 15, the left edge; y 720 is just above the top edge at 640.
            GameObject coche = Crea("CocheEnContra" + i, enContra.transform, -345, 720);
            Widget<UISprite>(coche, 90, 180);
            coche.AddComponent<CocheEnContra>();
        }
        enContra.AddComponent<SpawnerCochesEnContra>();

        // Solid wall at screen x 680. It is 60 wide, spanning screen x 650 to 710 over the full
        // height.
        Caja(Crea("Barrera", r, 320, 0), 60, 1280, false);

        GameObject marcadores = Crea("Marcadores", r);
        // The scoreboard row sits at y 600, just under the top edge: time on the left, distance in
        // the middle, damage on the right.
        UILabel distanciaL = Widget<UILabel>(Crea("DistanciaL", marcadores.transform, 0, 600), 200, 50);
        GameObject tiempoGO = Crea("Tiempo", marcadores.transform, -250, 600);
        Widget<UISprite>(tiempoGO, 200, 30);
        TiempoDisponible tiempo = tiempoGO.AddComponent<TiempoDisponible>();
        tiempo.tiempoL = Widget<UILabel>(Crea("TiempoL", tiempoGO.transform), 100, 40);
        GameObject damageGO = Crea("Damage", marcadores.transform, 250, 600);
        Widget<UISprite>(damageGO, 200, 30);
        CocheDamage damage = damageGO.AddComponent<CocheDamage>();
        damage.humoDamageGO = humo;
        damage.explotaDamageGO = explosion;
        damage.miCocheSonidos = sonidos;

        GameObject tuto = Crea("TutoInicial", r);
        Widget<UISprite>(tuto, 600, 400);
        Widget<UILabel>(Crea("TutoL", tuto.transform), 500, 100).text = "Pulsa para acelerar";

        GameObject resultado = Crea("ResultadoFinal", r);
        // Partida.Estado reports the result only while this panel is active in the hierarchy.
        resultado.SetActive(false);
        UILabel distanciaFinalL = Widget<UILabel>(Crea("DistanciaFinalL", resultado.transform, 0, 200), 300, 80);
        GameObject recarga = Boton("Reload", resultado.transform, -150, -200);
        QSM_LoadScene cargador = recarga.AddComponent<QSM_LoadScene>();
        // Reload loads this same scene again by its name.
        cargador.scene = Nombre;
        GameObject lideres = Boton("Lideres", resultado.transform, 150, -200);
        lideres.AddComponent<MuestraLideresCarRacing>();
        PubliEnResultadoFinal publi = resultado.AddComponent<PubliEnResultadoFinal>();
        publi.botonReload = recarga;
        publi.botonLideres = lideres;

        Boton("Privacidad", r, 300, -600).AddComponent<InstanciaPrefab>();

        CarreraCoches carrera = Crea("CarreraCoches", r).AddComponent<CarreraCoches>();
        carrera.conducirCocheSC = conducir;
        carrera.cochesSpawner = spawner;
        carrera.miCocheSonidos = sonidos;
        carrera.ResultadoFinalGO = resultado;
        carrera.TutoInicialGO = tuto;
        carrera.tiempoDisponible = tiempo;
        carrera.cocheDamage = damage;
        carrera.distanciaFinalL = distanciaFinalL;
        carrera.marcadoresJuegoGO = marcadores;

        conducir.miCocheSonidos = sonidos;
        conducir.carreraCoches = carrera;
        conducir.distanciaL = distanciaL;
        conducir.cocheT = cocheGO.transform;
        conducir.curveAcelera = AnimationCurve.EaseInOut(0, 0, 1, 1);
        conducir.curveFrena = AnimationCurve.EaseInOut(0, 0, 1, 1);
        conducir.panelTutoGO = tuto;
        conducir.acelerandoPosY = -150;

        miCoche.cocheDamageSC = damage;
        miCoche.tiempoDisponibleSC = tiempo;
        miCoche.miCocheSonidos = sonidos;
        tiempo.carreraCoches = carrera;
        damage.carreraCoches = carrera;

        // Objects switched off one by one, such as the result panel, the traffic pool and the
        // sparks, stay inactive after the root comes on.
        raiz.SetActive(true);
    }

    static GameObject PrefabRateUs()
    {
        GameObject raiz = new GameObject("RateUs");
        // Kept inactive so the template's own scripts do not run while it waits to be
        // instantiated.
        raiz.SetActive(false);
        raiz.AddComponent<UIPanel>();
        Widget<UILabel>(Crea("Pregunta", raiz.transform, 0, 150), 500, 100).text = "¿Te gusta el juego?";
        Boton("Valorar", raiz.transform, 0, 0).AddComponent<IrAURLDelPackage>();
        GameObject nunca = Boton("Nunca", raiz.transform, 0, -100);
        nunca.AddComponent<RateUs_NoVolverAPreguntar>();
        // Unity remaps references inside an instantiated hierarchy to the copy, so both buttons
        // destroy their own window, not this template.
        nunca.AddComponent<RateUs_Destroy>().destruyeObj = raiz;
        Boton("MasTarde", raiz.transform, 0, -200).AddComponent<RateUs_Destroy>().destruyeObj = raiz;
        return raiz;
    }

    /// <summary>The privacy window brings a UI camera of its own, as an NGUI window with its own root
    /// does, so it can be touched while the game's camera is off.</summary>
    static GameObject PrefabPrivacidad()
    {
        GameObject raiz = new GameObject("PrivacidadMensaje_UI");
        raiz.SetActive(false);
        PrivacidadMensaje mensaje = raiz.AddComponent<PrivacidadMensaje>();
        Camara("CamaraPrivacidad", raiz.transform);
        Widget<UILabel>(Crea("Texto", raiz.transform, 0, 200), 600, 600).text = "Política de privacidad";
        UIButton cerrar = Boton("Cerrar", raiz.transform, 0, -400).AddComponent<UIButton>();
        // The delegate names a method and a target. In the NGUI stub it is looked up by reflection
        // at click time, so it calls DestruyeUIDePrivacidad on the window's own PrivacidadMensaje.
        cerrar.onClick.Add(new EventDelegate(mensaje, "DestruyeUIDePrivacidad"));
        return raiz;
    }
}
