/*
 * Tests of a race, each starting from the race scene that the constructor launches after Entorno
 * has reset the engine and the data folder. A test plays through Partida's presses, commands and
 * clicks. It lets game time pass with Host.Espera, or frame by frame with Host.Cuadro, then checks
 * the components found with Busca, objects found by name, and the lines the game printed into
 * salida, such as its sounds. SinTrafico switches off the spawner and its traffic cars and keeps
 * the spawner in a field that PonCoche reads, so PonCoche needs SinTrafico, or that field set,
 * first. Empieza presses and lifts the finger; a bare Partida.Pulsa leaves it down.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>The race jobs, through the start's scene and its commands.</summary>
public class PruebasCarrera : Entorno
{
    /// <summary>
    /// The base constructor runs first, so every test gets a fresh data folder and engine before
    /// this launch.
    /// </summary>
    public PruebasCarrera() => LanzaCarrera();
    /// <summary>
    /// Looked up on each read, so it always refers to the car of the scene currently loaded.
    /// </summary>
    static Transform Coche => Busca<MiCoche>().transform;

    /// <summary>The first press closes the tutorial; the finger lifts again.</summary>
    static void Empieza(float x = 360)
    {
        // The default x of 360 is half the stub's Screen.width of 720, the middle of the screen.
        Partida.Pulsa(x);
        UICamera.Suelta();
    }

    /// <summary>No traffic comes, so a test can place the car it needs.</summary>
    void SinTrafico()
    {
        // PonCoche reads this field, so it must be set before any car is placed.
        spawner = Busca<CochesSpawner>();
        // The spawner's object and every pooled traffic car are switched off, so only cars placed
        // by the test move on the road.
        spawner.gameObject.SetActive(false);
        foreach (GameObject c in spawner.cochesTrafico) c.SetActive(false);
    }
    CochesSpawner spawner;

    /// <summary>A traffic car put on the road as the spawner puts one.</summary>
    CocheTrafico PonCoche(string nombre, float x, float y, float velo)
    {
        // First throws InvalidOperationException when no pooled car has that name.
        GameObject go = spawner.cochesTrafico.First(c => c.name == nombre);
        go.SetActive(true);
        // The position is local, and the speed is written straight into miVelo, skipping whatever
        // value the spawner would pick.
        go.transform.localPosition = new Vector3(x, y, 0);
        go.GetComponent<CocheTrafico>().miVelo = velo;
        return go.GetComponent<CocheTrafico>();
    }

    [Fact]
    public void LaPrimeraPulsacionQuitaElTutorialYEmpiezaLaCarrera()
    {
        // Before any press the scene only waits on the tutorial, which is what Partida.Espera's
        // answer ends with.
        Assert.EndsWith("tutorial", Partida.Espera(0.5f));
        AudioLowPassFilter filtro = GameObject.Find("musicAS").GetComponent<AudioLowPassFilter>();
        Assert.True(filtro.enabled);

        Partida.Pulsa(90);
        // Assert.False on a GameObject relies on its implicit bool conversion, which is false for
        // the null that Find gives when the object is gone.
        Assert.False(GameObject.Find("TutoInicial"));
        Assert.True(CarreraCoches.jugando);
        // A race starts with 30 seconds on the clock and no damage.
        Assert.Equal(30f, Busca<TiempoDisponible>().tiempoQueda, 0.05f);
        Assert.Equal(0f, Busca<CocheDamage>().damage);
        Assert.False(filtro.enabled);
        Host.Espera(0.5f);
        // Half a second after the start, at least one traffic car is already active.
        Assert.Contains(Busca<CochesSpawner>().cochesTrafico, c => c.activeSelf);
    }

    [Fact]
    public void AcelerarGirarYFrenar()
    {
        SinTrafico();
        // A held press at 600 is right of the centre at 360; after 2.5 s the car sits at x 240,
        // which is 600 − 360.
        Partida.Pulsa(600);
        float uvLento = Busca<Carretera>().GetComponent<UITexture>().uvRect.y;
        Host.Espera(2.5f);
        Assert.Equal(1000f, ConducirCoche.veloPlayer, 1f);
        Assert.Equal(-150f, Coche.localPosition.y, 1f);
        Assert.Equal(240f, Coche.localPosition.x, 1f);
        Assert.Equal(2.5f, GameObject.Find("motorAS").GetComponent<AudioSource>().pitch, 0.01f);

        // At full speed the road texture scrolls 0.375 of its height per second, so 0.1875 in this
        // half second.
        float uv = Busca<Carretera>().GetComponent<UITexture>().uvRect.y;
        Host.Espera(0.5f);
        float avanceRapido = Busca<Carretera>().GetComponent<UITexture>().uvRect.y - uv;
        Assert.Equal(0.375f * 0.5f, avanceRapido, 0.01f);

        float distancia = Busca<ConducirCoche>().distanciaRecorrida;
        // Entorno sets the invariant culture, so "F2" and the label agree on a dot as the decimal
        // mark.
        Assert.Equal(distancia.ToString("F2"), Busca<ConducirCoche>().distanciaL.text);
        Assert.InRange(distancia, 0.1f, 0.3f);

        // Releasing brakes the car back to about speed 10 and position y −300 within 1.05 s, and
        // the brake sound is printed.
        Partida.Ejecuta("suelta");
        Host.Espera(1.05f);
        Assert.Equal(10f, ConducirCoche.veloPlayer, 0.5f);
        Assert.Equal(-300f, Coche.localPosition.y, 1f);
        Assert.Contains("Suena frenazo", salida.ToString());
    }

    [Fact]
    public void ElTraficoOcupaLosCarrilesConSusVelocidadesYVuelveAlDepositoAlPasar()
    {
        // Traffic already runs behind the tutorial; the first press starts it again.
        Host.Espera(1f);
        Empieza();
        // Lanes and speeds go by index: a car at x −205 must run at 350, one at x 200 at 10.
        float[] carriles = { -205f, -68f, 68f, 200f };
        float[] velocidades = { 350f, 250f, 120f, 10f };
        bool vistoVolver = false;
        var pasados = new System.Collections.Generic.HashSet<GameObject>();
        // For each lane, the number of consecutive frames in which more than one car sits in its
        // spawn area.
        int[] dobles = new int[4];
        GameObject[] trafico = Busca<CochesSpawner>().cochesTrafico;
        // 60 steps of 6 frames at 1/60 s each cover 6 seconds of play.
        for (int s = 0; s < 60; s++)
        {
            // Holds on, pressing again whenever a hit took control away.
            if (ConducirCoche.controla && !ConducirCoche.acelerando) Partida.Pulsa(360);
            for (int f = 0; f < 6; f++)
            {
                Host.Cuadro(1f / 60f);
                // Becomes true once any car already seen past y −700 is inactive again, that is,
                // returned to the pool.
                vistoVolver |= pasados.Any(c => !c.activeSelf);
                // Two cars in one lane of the spawn trigger last no longer than the frame the spawner needs.
                for (int i = 0; i < 4; i++)
                {
                    // Lane x is compared with ==, so a car counts only when it sits exactly on the
                    // lane's value, and only within 190 of spawnPosY.
                    int enTrigger = trafico.Count(c => c.activeSelf && c.CompareTag("coche")
                        && c.transform.localPosition.x == carriles[i] && Mathf.Abs(c.transform.localPosition.y - CochesSpawner.spawnPosY) < 190);
                    // A second consecutive frame with two cars in one lane fails the test; one
                    // frame is allowed for the spawner to react.
                    dobles[i] = enTrigger > 1 ? dobles[i] + 1 : 0;
                    Assert.True(dobles[i] <= 1, "dos coches en el carril " + i);
                }
            }
            var activos = trafico.Where(c => c.activeSelf).ToList();
            foreach (GameObject c in activos)
            {
                // IndexOf uses exact equality and gives −1 for any x that is not one of the four
                // lanes.
                int fila = System.Array.IndexOf(carriles, c.transform.localPosition.x);
                Assert.True(fila >= 0, "un coche fuera de carril: " + c.transform.localPosition.x);
                Assert.Equal(velocidades[fila], c.GetComponent<CocheTrafico>().miVelo);
            }
            // Cars below y −700 have passed the player; later steps watch them go inactive.
            pasados.UnionWith(activos.Where(c => c.transform.localPosition.y < -700));
            // Every oncoming car found in the scene must stay at x −345.
            foreach (CocheEnContra e in Object.FindObjectsOfType(typeof(CocheEnContra)))
                Assert.Equal(-345f, e.transform.localPosition.x);
        }
        Assert.True(vistoVolver);
    }

    [Fact]
    public void ChocarConUnCocheYConLaBarrera()
    {
        SinTrafico();
        Empieza();
        // At x 40 and y −300 the placed car overlaps the player's car, so two frames bring a hit:
        // 3 damage and control taken away.
        CocheTrafico otro = PonCoche("Coche0", 40, -300, 120);
        Host.Espera(2f / 60f);
        Assert.Equal(3f, Busca<CocheDamage>().damage);
        Assert.False(ConducirCoche.controla);
        // The spark shows at the contact point, within the car, and goes off on its own.
        Transform chispa = Assert.Single(GameObject.Find("Chispas").GetComponentsInChildren<Transform>().Skip(1));
        Assert.InRange(chispa.position.x - Coche.position.x, -45f, 45f);
        Assert.InRange(chispa.position.y - Coche.position.y, -90f, 90f);
        Assert.Contains("Suena choque", salida.ToString());
        // The hit car gets a positive gravity scale.
        Assert.True(otro.GetComponent<Rigidbody2D>().gravityScale > 0);
        // Pushed aside by the hit, as the engine's physics would.
        Coche.rotation = Quaternion.Euler(0, 0, 25);
        Coche.localPosition = new Vector3(-150, -300, 0);
        otro.transform.rotation = Quaternion.Euler(0, 0, -30);
        otro.transform.localPosition = new Vector3(100, -300, 0);

        // After 1.5 s the spark is off, control is back and the player's car is straight again.
        Host.Espera(1.5f);
        Assert.False(chispa.gameObject.activeSelf);
        Assert.True(ConducirCoche.controla);
        Assert.True(Coche.rotation == Quaternion.identity);
        Host.Espera(2.5f);
        Assert.True(otro.transform.rotation == Quaternion.identity);
        // The other car straightens and returns to lane 68, the lane nearest its x of 100 (32
        // away, against 100 to lane 200).
        Assert.Equal(68f, otro.transform.localPosition.x);

        otro.gameObject.SetActive(false);
        // A held press at the right edge, 720, steers into the barrier, which raises damage from 3
        // to 8, so 5 per barrier hit.
        Partida.Pulsa(720);
        Host.Espera(1.5f);
        Assert.Equal(8f, Busca<CocheDamage>().damage);
        Assert.True(GameObject.Find("ChispasBarrera"));
        Assert.Contains("Suena choqueBarrera", salida.ToString());
    }

    [Fact]
    public void UnCocheDeTiempoExtraSumaLosSegundosDeSuEtiqueta()
    {
        SinTrafico();
        Empieza();
        Busca<ConducirCoche>().distanciaRecorrida = 50f;
        CocheTiempoExtra extra = PonCoche("CocheTiempoExtra0", 0, 400, 10).GetComponent<CocheTiempoExtra>();
        // int.Parse throws if the label holds anything but a whole number.
        int segundos = int.Parse(extra.tiempoExtraL.text);
        Assert.InRange(segundos, 2, 8);
        float antes = Busca<TiempoDisponible>().tiempoQueda;
        extra.transform.localPosition = new Vector3(0, -300, 0);
        Host.Espera(2f / 60f);
        // The countdown also ran during the two frames, hence the 2/60 taken off; with 30 left and
        // a label of 5, about 34.97.
        Assert.Equal(antes + segundos - 2f / 60f, Busca<TiempoDisponible>().tiempoQueda, 0.05f);
        Assert.False(extra.gameObject.activeSelf);
    }

    [Fact]
    public void ElDanioLlenaLaBarraEchaHumoYExplotaAlCien()
    {
        Empieza();
        CocheDamage damage = Busca<CocheDamage>();
        // The bar's fill is damage divided by 100: 80 gives 0.8.
        damage.SumaDamage(80);
        Assert.Equal(0.8f, damage.GetComponent<UISprite>().fillAmount, 0.001f);
        Assert.False(damage.humoDamageGO.activeSelf);
        // Smoke is off at 80 and on at 84; at 100 the car explodes and the race is finished.
        damage.SumaDamage(4);
        Assert.True(damage.humoDamageGO.activeSelf);
        damage.SumaDamage(16);
        Assert.True(damage.explotaDamageGO.activeSelf);
        Assert.True(CarreraCoches.carreraFinalizada);
        Assert.Contains("Suena explosion", salida.ToString());
    }

    [Fact]
    public void LaCuentaAtrasBajaYAlLlegarACeroTerminaLaCarrera()
    {
        Empieza();
        // After 10 of the 30 seconds the label reads 20.0" and the bar is filled 20/30, about
        // 0.667.
        Host.Espera(10f);
        TiempoDisponible tiempo = Busca<TiempoDisponible>();
        Assert.Equal("20.0\"", tiempo.tiempoL.text);
        Assert.Equal(2f / 3f, tiempo.GetComponent<UISprite>().fillAmount, 0.01f);
        // A further 20.1 s passes zero, and the game reaches its result.
        Assert.Contains("resultado", Partida.Espera(20.1f));
        Assert.True(CarreraCoches.carreraFinalizada);
    }

    [Fact]
    public void AlTerminarCuentaLaDistanciaYSubeLaPuntuacion()
    {
        SinTrafico();
        // Pressed without lifting, so the car keeps accelerating and covers some distance before
        // the crash.
        Partida.Pulsa(360);
        Host.Espera(3f);
        Busca<CocheDamage>().SumaDamage(100);
        CarreraCoches carrera = Busca<CarreraCoches>();
        Assert.False(ConducirCoche.controla);
        Assert.False(carrera.marcadoresJuegoGO.activeSelf);
        Assert.True(carrera.ResultadoFinalGO.activeSelf);
        Assert.Contains("Suena gameOver", salida.ToString());
        Host.Espera(0.5f);
        // Half a second after the end the car is still braking, somewhere between speeds 11 and
        // 999.
        Assert.InRange(ConducirCoche.veloPlayer, 11f, 999f);
        // The final distance label counts up and stands between 40% and 60% of the final value at
        // this point.
        Assert.InRange(float.Parse(carrera.distanciaFinalL.text), carrera.distanciaFinal * 0.4f, carrera.distanciaFinal * 0.6f);
        Host.Espera(0.6f);
        // By 1.1 s the label shows the full distance and the car has slowed to about 10.
        Assert.Equal(carrera.distanciaFinal.ToString("F2"), carrera.distanciaFinalL.text);
        Assert.Equal(10f, ConducirCoche.veloPlayer, 0.5f);
        // The score sent is the distance times 100, truncated: 1.234 would give 123.
        Assert.Equal((int)(carrera.distanciaFinal * 100), PlayGamesPlatform.Instance.Marcadores["YOUR_LEADERBOARD_ID"]);

        Host.Espera(0.3f);
        // The leaderboard button is clicked only after a further 0.3 s, once the result panel has
        // its buttons back.
        Partida.Clic("Lideres");
        Assert.Contains("Marcador YOUR_LEADERBOARD_ID: " + (int)(carrera.distanciaFinal * 100), salida.ToString());
    }

    [Fact]
    public void LaPrivacidadApagaLaCamaraYAlCerrarLaVuelveAEncender()
    {
        GameObject camara = GameObject.Find("Camara");
        Assert.Null(Partida.Clic("Privacidad"));
        Assert.False(camara.activeSelf);
        Assert.True(GameObject.Find("PrivacidadMensaje_UI(Clone)"));
        Assert.Null(Partida.Clic("Cerrar"));
        Assert.True(camara.activeSelf);
        Assert.Null(GameObject.Find("PrivacidadMensaje_UI(Clone)"));
    }

    [Fact]
    public void EscapeTerminaYGuardaFMuestraLosCarriles()
    {
        // A typing slip answers one line, and the run goes on.
        Assert.Equal("Tecla desconocida: Space", Partida.Ejecuta("tecla Space"));
        Assert.Equal("Número no válido: abc", Partida.Ejecuta("espera abc"));
        // With no number, the message ends with the empty text after the colon.
        Assert.Equal("Número no válido: ", Partida.Ejecuta("pulsa"));
        Partida.Ejecuta("tecla F");
        // Key F prints four lines, each 0 or 1.
        Assert.Equal(4, salida.ToString().Split('\n').Count(l => l.Trim() == "0" || l.Trim() == "1"));
        // Escape asks to quit; the stub's Application.Quit saves PlayerPrefs, so the file on disk
        // already counts this first launch.
        Partida.Ejecuta("tecla Escape");
        Assert.True(Host.SalidaPedida);
        Assert.Contains("\"Q.appUsos\":1", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
    }

    [Fact]
    public void RecargarVuelveAEmpezarLaCarreraTrasElFundido()
    {
        Empieza();
        // Damage of 100 ends the race; the reload button appears only after the result panel's
        // delay, so the test waits 1.3 s.
        Busca<CocheDamage>().SumaDamage(100);
        CarreraCoches vieja = Busca<CarreraCoches>();
        Host.Espera(1.3f);
        Assert.Null(Partida.Clic("Reload"));
        Host.Espera(0.3f);
        // Partway through the fade the loading screen is shown and the first thing drawn is partly
        // transparent.
        Assert.True(QSM.loadingScreenGO.activeSelf);
        Assert.InRange(GUI.Dibujado[0].color.a, 0.5f, 0.9f);
        Host.Espera(0.3f);
        // A different CarreraCoches means the scene was loaded anew.
        Assert.NotSame(vieja, Busca<CarreraCoches>());
        // The new race waits on the tutorial again, with damage back at 0.
        Assert.EndsWith("tutorial", Partida.Espera(0.7f));
        Assert.False(QSM.loadingScreenGO.activeSelf);
        Assert.Equal(0f, Busca<CocheDamage>().damage);
    }

    [Fact]
    public void ElSpawnerQuitaElSegundoCocheDeUnCarrilYElQueLlegaFueraDeCarril()
    {
        spawner = Busca<CochesSpawner>();
        // Stopping the spawner's own routine leaves only the cars placed below in the spawn area.
        spawner.StopCoroutine("TraficoSpawner");
        CocheTrafico uno = PonCoche("Coche0", 68, CochesSpawner.spawnPosY, 120);
        CocheTrafico dos = PonCoche("Coche1", 68, CochesSpawner.spawnPosY, 120);
        Host.Cuadro(1f / 60f);
        // Lane 68 is carriles[2]; after one frame it counts one car, and exactly one of the two
        // placed cars is still active.
        Assert.Equal(1, spawner.cochesEnTriggerFila[2]);
        Assert.True(uno.gameObject.activeSelf ^ dos.gameObject.activeSelf);
        // x 100 is no lane, so this car is switched off and the lane's count stays at 1.
        CocheTrafico fuera = PonCoche("Coche2", 100, CochesSpawner.spawnPosY, 120);
        Host.Cuadro(1f / 60f);
        Assert.False(fuera.gameObject.activeSelf);
        Assert.Equal(1, spawner.cochesEnTriggerFila[2]);
    }

    [Fact]
    public void UnCocheQueQuedaMirandoAtrasNoVuelveASuCarril()
    {
        SinTrafico();
        Empieza();
        CocheTrafico otro = PonCoche("Coche0", 40, -300, 120);
        Host.Espera(2f / 60f);
        Coche.localPosition = new Vector3(-150, -300, 0);
        // Turned 150 degrees, the car faces backwards; after 4 s it keeps its gravity, its x of
        // 100 and its angle, where the 30-degree case went back to lane 68.
        otro.transform.rotation = Quaternion.Euler(0, 0, 150);
        otro.transform.localPosition = new Vector3(100, -300, 0);
        Host.Espera(4f);
        Assert.True(otro.GetComponent<Rigidbody2D>().gravityScale > 0);
        Assert.Equal(100f, otro.transform.localPosition.x);
        Assert.Equal(150f, otro.transform.localEulerAngles.z, 0.1f);
    }
}
