using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The sound manager and its components, on objects built here.</summary>
public class PruebasSonido : Entorno
{
    static AudioClip Clip(string nombre) => Resources.Load("Sonidos/" + nombre, typeof(AudioClip)) as AudioClip;
    int Veces(string texto) => salida.ToString().Split(texto).Length - 1;

    static T Con<T>(string nombre = "Objeto") where T : Component
    {
        GameObject go = new GameObject(nombre);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        return c;
    }

    [Fact]
    public void InicializaFuentesPoolYDiccionariosYAplicaLoGuardado()
    {
        AudioListener otro = new GameObject("Camara").AddComponent<AudioListener>();
        QSM.Initialize();
        Assert.False(otro.enabled);
        Assert.True(QSM.miAudioListener.enabled);
        Assert.True(QSM.menuMusicAS && QSM.gameMusicAS && QSM.oneShotAS);
        Assert.Equal(10, QSM.poolManager.pooledGOList.Count);
        Assert.Equal(new[] { "voice1", "voice2", "mec", "coin", "bubble", "diamond" }, QSM.oneShotDict.Keys);
        Assert.Equal(new[] { "house1", "engine", "conteoDistancia", "conteoPuntos" }, QSM.loopsDict.Keys);
        Assert.Equal(new[] { "steps1", "steps2", "steps3" }, QSM.random3Dict["steps"].Select(c => c.name));
        Assert.Equal(2, QSM.gameMusicFinalList.Count);
        Assert.Equal(1f, PlayerPrefs.GetFloat("QSM_soundVolume"));
        Assert.Equal(1, PlayerPrefs.GetInt("QSM_music"));

        PlayerPrefs.SetInt("QSM_music", 0);
        PlayerPrefs.SetInt("QSM_sound", 0);
        PlayerPrefs.SetFloat("QSM_soundVolume", 0.5f);
        PlayerPrefs.SetFloat("QSM_musicVolume", 0.25f);
        PlayerPrefs.Save();
        Host.Reinicia(typeof(QSM).Assembly);
        QSM.Initialize();
        Assert.False(QSM.music);
        Assert.False(QSM.gameMusicAS.enabled);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0.5f, QSM.loopsDict["engine"].volume);
        Assert.Equal(0.25f, QSM.gameMusicAS.volume);
    }

    [Fact]
    public void TocaUnoSueltoUnBucleYUnoDeTresConVolumenTonoOPosicion()
    {
        QSM.Play("coin");
        Assert.Contains("Suena coin (OneShotAS)", salida.ToString());
        QSM.Play("engine", 0.5f);
        Assert.True(QSM.IsLoopPlaying("engine"));
        Assert.Equal(0.5f, QSM.loopsDict["engine"].volume);
        QSM.Play("steps");
        Assert.Matches(@"Suena steps[123] \(OneShotAS\)", salida.ToString());

        QSM.Play("voice1", 1f, 1.5f);
        AudioSource agudo = QSM.poolManager.pooledGOList[0].GetComponent<AudioSource>();
        Assert.Equal(1.5f, agudo.pitch);
        Assert.Equal(0f, agudo.spatialBlend);
        var donde = new Vector3(5, 0, 0);
        QSM.Play("house1", donde);
        AudioSource enSitio = QSM.poolManager.pooledGOList[1].GetComponent<AudioSource>();
        Assert.True(enSitio.isPlaying && enSitio.loop);
        Assert.Equal(1f, enSitio.spatialBlend);
        Assert.Equal(donde, enSitio.transform.position);
        Host.Espera(2.1f);
        Assert.False(agudo.gameObject.activeSelf);
        QSM.Stop("house1", donde);
        Assert.False(enSitio.gameObject.activeSelf);
        QSM.Stop("engine");
        Assert.False(QSM.IsLoopPlaying("engine"));

        Assert.Equal(1f, QSM.SoundLength("voice1"));
        QSM.Play("nada");
        Assert.Contains("Aviso: The name nada doesn't exist in Q Sound Manager", salida.ToString());
    }

    [Fact]
    public void PlayOnceDejaCaerLasRepeticionesDentroDelSolape()
    {
        QSM.PlayOnce("diamond");
        QSM.PlayOnce("diamond");
        Host.Espera(0.05f);
        QSM.PlayOnce("diamond");
        Assert.Equal(1, Veces("Suena diamond"));
        Host.Espera(0.05f);
        QSM.PlayOnce("diamond");
        Assert.Equal(2, Veces("Suena diamond"));

        QSM.PlayOnceIfNotPlaying("voice2");
        Host.Espera(1.1f);
        QSM.PlayOnceIfNotPlaying("voice2");
        Assert.Equal(1, Veces("Suena voice2"));
        Host.Espera(0.2f);
        QSM.PlayOnceIfNotPlaying("voice2");
        Assert.Equal(2, Veces("Suena voice2"));
    }

    [Fact]
    public void CargarUnaEscenaParaLosEfectosPeroNoLaMusica()
    {
        Host.AgregaEscena("Otra", () => new GameObject("Suelo"));
        QSM.PlayGameMusic(Clip("juego1"));
        QSM.Play("house1");
        Host.Espera(0.1f);
        SceneManager.LoadScene("Otra");
        Host.Espera(0.1f);
        Assert.True(QSM.gameMusicAS.isPlaying);
        Assert.False(QSM.IsLoopPlaying("house1"));
    }

    [Fact]
    public void ElTonoDeLosBuclesSubeBajaYSeApagaComoUnVinilo()
    {
        QSM.VinylStart("house1");
        Host.Espera(0.25f);
        Assert.Equal(0.5f, QSM.loopsDict["house1"].pitch, 0.05f);
        Host.Espera(0.3f);
        Assert.Equal(1f, QSM.loopsDict["house1"].pitch);
        QSM.LoopPitchUp("house1");
        Host.Espera(0.55f);
        Assert.Equal(1.1f, QSM.loopsDict["house1"].pitch, 0.001f);
        QSM.LoopPitchDown("house1");
        Host.Espera(0.55f);
        Assert.Equal(1f, QSM.loopsDict["house1"].pitch, 0.001f);
        QSM.SetPitch("house1", 2f);
        QSM.ChangePitch("house1", 1f, 1f);
        Host.Espera(0.5f);
        Assert.Equal(1.5f, QSM.loopsDict["house1"].pitch, 0.05f);
        Host.Espera(0.55f);
        QSM.VinylStop("house1");
        Host.Espera(0.7f);
        Assert.True(QSM.IsLoopPlaying("house1"));
        Host.Espera(0.15f);
        Assert.False(QSM.loopsDict["house1"].gameObject.activeSelf);

        QSM.PlayLoopWithFadeIn("engine", 1f);
        Host.Espera(0.5f);
        Assert.Equal(0.5f, QSM.loopsDict["engine"].volume, 0.05f);
        QSM.StopLoopWithFadeOut("engine", 0.5f);
        Host.Espera(0.55f);
        Assert.False(QSM.IsLoopPlaying("engine"));
    }

    [Fact]
    public void LaMusicaCambiaConFundidoYRetomaDondeSeQuedo()
    {
        QSM_Menu menu = Con<QSM_Menu>("Menu");
        menu.songAlAzar = false;
        menu.song = Clip("menu1");
        menu.gameObject.SetActive(true);
        Host.Espera(0.5f);
        Assert.Equal(QSM.Where.Menu, QSM.where);
        Assert.InRange(QSM.menuMusicAS.volume, 0.2f, 0.8f);
        Host.Espera(1.5f);

        QSM_Game_OnClick juego = Con<QSM_Game_OnClick>("Jugar");
        juego.songAlAzar = false;
        juego.song = Clip("juego1");
        juego.gameObject.SetActive(true);
        juego.SendMessage("OnClick");
        Host.Espera(0.5f);
        Assert.InRange(QSM.menuMusicAS.volume, 0.2f, 0.8f);
        Host.Espera(0.6f);
        Assert.False(QSM.menuMusicAS.isPlaying);
        Assert.Equal("juego1", QSM.gameMusicAS.clip.name);
        Assert.Equal(1f, QSM.gameMusicAS.volume);

        QSM_Menu_OnClick vuelve = Con<QSM_Menu_OnClick>("Volver");
        vuelve.songAlAzar = false;
        vuelve.song = Clip("menu1");
        vuelve.gameObject.SetActive(true);
        vuelve.SendMessage("OnClick");
        Host.Espera(0.1f);
        Assert.InRange(QSM.menuMusicAS.time, 2.9f, 3.3f);

        QSM_OtherMusic otra = Con<QSM_OtherMusic>("Otra");
        otra.song = Clip("menu2");
        otra.gameObject.SetActive(true);
        Assert.Equal(QSM.Where.OtherMusic, QSM.where);
        Host.Espera(0.1f);
        Assert.Equal("menu2", QSM.menuMusicAS.clip.name);
        QSM.StopMusic();
        Assert.False(QSM.menuMusicAS.isPlaying || QSM.gameMusicAS.isPlaying);
    }

    [Fact]
    public void ConAleatorioCadaCancionQueAcabaDaPasoAOtraYCambiarSalta()
    {
        QSM_Game juego = Con<QSM_Game>("Juego");
        juego.gameObject.SetActive(true);
        Host.Espera(30f);
        // Each song prints as it starts; the first prints twice, as PlayMusic starts it again a frame later.
        var oidas = salida.ToString().Split('\n').Where(l => l.EndsWith("(GameMusicAS)")).Skip(1).ToList();
        Assert.True(oidas.Count >= 6);
        for (int i = 1; i < oidas.Count; i++) Assert.NotEqual(oidas[i - 1], oidas[i]);

        Button cambia = Con<Button>("Cambiar");
        cambia.gameObject.AddComponent<QSM_ChangeSong>();
        cambia.gameObject.SetActive(true);
        string antes = QSM.gameMusicAS.clip.name;
        cambia.onClick.Invoke();
        Assert.NotEqual(antes, QSM.gameMusicAS.clip.name);

        QSM.StopMusicWithFadeOut();
        Host.Espera(1.1f);
        Assert.False(QSM.gameMusicAS.isPlaying);
        QSM_Restart reinicia = Con<QSM_Restart>("Reiniciar");
        reinicia.gameObject.AddComponent<Button>();
        reinicia.gameObject.SetActive(true);
        reinicia.GetComponent<Button>().onClick.Invoke();
        Host.Espera(0.1f);
        Assert.True(QSM.gameMusicAS.isPlaying);
    }
}
