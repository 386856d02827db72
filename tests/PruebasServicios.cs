/*
 * Tests of Play Games, ads, the Rate Us prompt, launch counting and language choice inside the
 * race scene. Unlike the race tests, each test launches the scene itself, so it can first set what
 * the launch reads, such as a refused sign-in or the LANG variable. Results are read from
 * PlayGamesPlatform.Instance's boards and achievements, from PlayerPrefs, and from lines in
 * salida, which Relanza does not clear, so counts of printed lines span every launch of one test.
 * Relanza saves PlayerPrefs, resets the engine and launches again, standing in for a second use on
 * the same phone.
 */
using System;
using System.Diagnostics;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>Play Games, ads, Rate Us, the launch count and the language, through the race scene
/// where they are in it.</summary>
public class PruebasServicios : Entorno
{
    static PlayGamesPlatform Juegos => PlayGamesPlatform.Instance;

    [Fact]
    public void GPGIdentificaAlEmpezarYMuestraSubeYCierra()
    {
        LanzaCarrera();
        Host.Espera(0.1f);
        // Sign-in runs at launch and is done within 0.1 s.
        Assert.True(Social.localUser.authenticated);
        Assert.True(Q.identificadoGPG);

        Q.gpg.SubeScore("tabla", 50);
        // A lower score does not replace a higher one: after 50 and 30 the board holds 50.
        Q.gpg.SubeScore("tabla", 30);
        Assert.Equal(50, Juegos.Marcadores["tabla"]);
        Q.gpg.SubeLogro("logro", 2);
        // Achievement steps add up: 2 then 3 give 5.
        Q.gpg.SubeLogro("logro", 3);
        Assert.Equal(5, Juegos.Logros["logro"]);

        Q.gpg.SignOutGPG();
        Assert.False(Social.localUser.authenticated);
        // Showing the boards while signed out signs in again before printing them.
        Q.gpg.MostrarMarcadoresGPG();
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("Marcador tabla: 50", salida.ToString());
        Q.gpg.SignOutGPG();
        Q.gpg.MostrarMarcadorSocialGPG("tabla");
        Assert.True(Q.identificadoGPG);
        // Splitting on the text and subtracting one counts its occurrences: two showings.
        Assert.Equal(2, salida.ToString().Split("Marcador tabla: 50").Length - 1);
    }

    [Fact]
    public void UnaIdentificacionRechazadaNoMuestraNadaYSeRecuerda()
    {
        // Set before launching, so the launch's own sign-in is refused.
        Juegos.RechazaIdentificacion = true;
        LanzaCarrera();
        Host.Espera(0.1f);
        Assert.False(Q.identificadoGPG);
        // The refusal is stored as 1, and nothing is shown while signed out.
        Assert.Equal(1, PlayerPrefs.GetInt("YaCanceloUnaVezGPGSignIn"));
        Q.gpg.MostrarMarcadorGPG("tabla");
        Assert.DoesNotContain("Marcador", salida.ToString());

        Relanza();
        Host.Espera(0.1f);
        // After a refusal, the next launch does not sign in by itself.
        Assert.False(Social.localUser.authenticated);
        Q.gpg.MostrarMarcadorGPG("tabla");
        // An explicit request still signs in and prints the board, which has no score yet, and the
        // stored refusal is cleared to 0.
        Assert.Contains("Marcador tabla: sin puntuación", salida.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("YaCanceloUnaVezGPGSignIn"));
    }

    [Fact]
    public void LaPubliSeMuestraUnaVezCadaTanto()
    {
        LanzaCarrera();
        // Ads are at least 2 s apart.
        Q.publi.segundosEntrePublis = 2;
        Host.Espera(0.1f);
        Q.publi.MostrarPubliNormal();
        Q.publi.MostrarPubliNormal();
        Host.Espera(1.5f);
        Q.publi.MostrarPubliNormal();
        // A Split length of 2 means one ad: shown at 0.1 s, with the second call at 0.1 s and the
        // one at 1.6 s both too soon.
        Assert.Equal(2, salida.ToString().Split("Anuncio mostrado: video").Length);
        Host.Espera(1f);
        Q.publi.MostrarPubliNormal();
        // At 2.6 s, 2.5 s after the first ad, the next one is shown.
        Assert.Equal(3, salida.ToString().Split("Anuncio mostrado: video").Length);
    }

    static void TerminaCarrera()
    {
        Host.Espera(0.1f);
        Busca<CocheDamage>().SumaDamage(100);
    }

    [Fact]
    public void ElResultadoEsconeLosBotonesYPruebaLaPubliOCadaTresUsosPideValorar()
    {
        LanzaCarrera();
        TerminaCarrera();
        // The result panel hides its buttons; the ad comes by 1.1 s and the buttons return by 1.3
        // s.
        Assert.Null(GameObject.Find("Reload"));
        Host.Espera(1.1f);
        Assert.Contains("Anuncio mostrado: video", salida.ToString());
        Assert.Null(GameObject.Find("Lideres"));
        Host.Espera(0.2f);
        Assert.NotNull(GameObject.Find("Reload"));
        Assert.NotNull(GameObject.Find("Lideres"));

        Relanza();
        Relanza();
        // Two relaunches make three uses.
        Assert.Equal(3, Q.appUsos);
        TerminaCarrera();
        Host.Espera(1.1f);
        Assert.NotNull(GameObject.Find("RateUs"));
        // Only the first race showed an ad; at the third use the Rate Us prompt appears instead.
        Assert.Equal(2, salida.ToString().Split("Anuncio mostrado").Length);
    }

    [Fact]
    public void LosLideresIdentificanSiHaceFaltaYMuestranLaPuntuacion()
    {
        LanzaCarrera();
        // Held for a second, so the final distance and the score above it are positive.
        Partida.Pulsa(360);
        Host.Espera(1f);
        TerminaCarrera();
        Host.Espera(1.4f);
        Q.gpg.SignOutGPG();
        // The leaderboard button signs in again after a sign-out and prints this race's score.
        Assert.Null(Partida.Clic("Lideres"));
        Assert.True(Social.localUser.authenticated);
        int puntos = (int)(Busca<CarreraCoches>().distanciaFinal * 100);
        Assert.True(puntos > 0);
        Assert.Contains("Marcador YOUR_LEADERBOARD_ID: " + puntos, salida.ToString());
    }

    [Fact]
    public void RateUsSaleEnElPrimerUsoYCadaTresSalvoSiSeDijoNunca()
    {
        LanzaCarrera();
        // The first use asks after 5 s: nothing at 4.9 s, the prompt by 5.1 s.
        Q.rateUs.segundosPrimerUso = 5;
        Host.Espera(4.9f);
        Assert.Null(GameObject.Find("RateUs"));
        Host.Espera(0.2f);
        Assert.Null(Partida.Clic("Valorar"));
        // Rating opens the store page for the app's identifier.
        Assert.Contains("Abre market://details?id=" + Application.identifier, salida.ToString());
        Assert.Null(Partida.Clic("MasTarde"));
        Host.Espera(0.1f);
        Assert.Null(GameObject.Find("RateUs"));

        Relanza();
        // The second launch gets no prompt even after 70 s; the third gets it between 59.9 and
        // 60.1 s.
        Host.Espera(70f);
        Assert.Null(GameObject.Find("RateUs"));
        Relanza();
        Host.Espera(59.9f);
        Assert.Null(GameObject.Find("RateUs"));
        Host.Espera(0.2f);
        Assert.Null(Partida.Clic("MasTarde"));

        // "Never" in the result panel's prompt while the timer waits stops the timed prompt too.
        Relanza();
        // Every 2 uses, so this fourth launch qualifies for the result panel's prompt.
        Q.rateUs.cadaCuantosUsos = 2;
        Host.Espera(30f);
        Assert.True(Q.rateUs.MostrarRateUs_SiProcede());
        Assert.Null(Partida.Clic("Nunca"));
        Host.Espera(0.1f);
        Assert.Null(GameObject.Find("RateUs"));
        // Never is stored, and the timed prompt 30 s later does not appear either.
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs_NoVolverAPreguntar"));
        Host.Espera(30f);
        Assert.Null(GameObject.Find("RateUs"));
        Assert.False(Q.rateUs.MostrarRateUs_SiProcede());
    }

    [Fact]
    public void ElArranqueCuentaLosUsosDeUnaEjecucionALaSiguiente()
    {
        string datos = Path.Combine(Path.GetTempPath(), "carreracoches-" + Guid.NewGuid().ToString("N"));
        for (int i = 0; i < 2; i++)
        {
            // The game runs as its own process with argument 1, and XDG_DATA_HOME points its data
            // into the temporary folder.
            var inicio = new ProcessStartInfo("dotnet", typeof(Partida).Assembly.Location + " 1") { RedirectStandardInput = true, RedirectStandardOutput = true };
            inicio.Environment["XDG_DATA_HOME"] = datos;
            using Process p = Process.Start(inicio);
            p.StandardInput.WriteLine("espera 0.5");
            // Closing standard input ends the commands; ReadToEnd returns only once the process
            // closes its output.
            p.StandardInput.Close();
            Assert.Contains("tutorial", p.StandardOutput.ReadToEnd());
            p.WaitForExit();
        }
        Assert.Contains("\"Q.appUsos\":2", File.ReadAllText(Path.Combine(datos, "carreracoches", "PlayerPrefs.json")));
        Directory.Delete(datos, true);
    }

    [Theory]
    [InlineData("eu_ES.UTF-8", "Espaol", 1)]
    [InlineData("fr_FR.UTF-8", "English", 2)]
    public void ElPrimerUsoGuardaVolumenesEIdiomaDelSistema(string lang, string idioma, int q)
    {
        string antes = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", lang);
        // LANG is read by the launch only, and finally restores it even if the launch throws.
        try { LanzaCarrera(); }
        finally { Environment.SetEnvironmentVariable("LANG", antes); }
        Assert.Equal(0.15f, PlayerPrefs.GetFloat("QSM_musicVolume"), 0.001f);
        Assert.Equal(1f, PlayerPrefs.GetFloat("QSM_soundVolume"));
        // Basque gives "Espaol" and index 1; French gives "English" and index 2.
        Assert.Equal(idioma, Localization.language);
        Assert.Equal(q, PlayerPrefs.GetInt("Q.idioma"));
    }

    [Fact]
    public void ElIdiomaElegidoEnConfiguraSeAplicaEnLosUsosSiguientes()
    {
        LanzaCarrera();
        GameObject boton = new GameObject("Ingles");
        // A button wired to Configura's English handler, tapped as a player would tap it.
        boton.AddComponent<UIButton>().onClick.Add(new EventDelegate(boton.AddComponent<Configura>(), "IdiomaInglesPulsado"));
        UICamera.Toca(boton);
        Assert.Equal("English", Localization.language);
        Assert.Equal(2, PlayerPrefs.GetInt("Q.idioma"));
        // The stored choice and the live language now disagree on purpose.
        PlayerPrefs.SetInt("Q.idioma", 1);
        Localization.language = "English";

        Relanza();
        Assert.Equal(1, Q.idioma);
        // After relaunch the stored index 1 wins over the English that was live before quitting.
        Assert.Equal("Espaol", Localization.language);
    }
}
