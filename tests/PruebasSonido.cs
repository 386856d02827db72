/*
 * Exercises the sound manager QSM and the components around it by building scene objects in code,
 * stepping simulated time with Host.Espera and single frames with Host.Cuadro, and then reading
 * QSM's static state. That state includes its music and one-shot sources, its named loop and clip
 * dictionaries, its pool of pooled sources and the PlayerPrefs keys it saves. Played sounds are
 * checked through the lines printed to salida, in the form "Suena name (Source)". Each test gets
 * its components from Con and sets their fields before calling SetActive(true), so the enable and
 * start logic reads the configured values.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The sound manager and its components, on objects built here.</summary>
public class PruebasSonido : Entorno
{
    /// <summary>
    /// Loads a clip from the "Sonidos/" resources folder. The as-cast gives null when the path is
    /// missing or when the asset is not an AudioClip.
    /// </summary>
    static AudioClip Clip(string nombre) => Resources.Load("Sonidos/" + nombre, typeof(AudioClip)) as AudioClip;
    /// <summary>
    /// Counts how often texto occurs in the printed output, as the number of pieces after splitting
    /// minus one. For example, "Suena coin\nSuena coin" splits into three pieces, giving 2.
    /// </summary>
    int Veces(string texto) => salida.ToString().Split(texto).Length - 1;

    [Fact]
    public void InicializaFuentesPoolYDiccionariosYAplicaLoGuardado()
    {
        // A second listener is created before Initialize to check that the manager turns off any
        // other AudioListener and keeps only its own.
        AudioListener otro = new GameObject("Camara").AddComponent<AudioListener>();
        QSM.Initialize();
        Assert.False(otro.enabled);
        Assert.True(QSM.miAudioListener.enabled);
        Assert.True(QSM.menuMusicAS && QSM.gameMusicAS && QSM.oneShotAS);
        // The pool starts with ten pooled objects. Pooled plays take entries in order, and other
        // tests rely on those indices.
        Assert.Equal(10, QSM.poolManager.pooledGOList.Count);
        Assert.Equal(new[] { "voice1", "voice2", "mec", "coin", "bubble", "diamond" }, QSM.oneShotDict.Keys);
        Assert.Equal(new[] { "house1", "engine", "conteoDistancia", "conteoPuntos" }, QSM.loopsDict.Keys);
        // Names ending in 1 to 3 are grouped under their shared stem, so playing "steps" picks one
        // of the three clips.
        Assert.Equal(new[] { "steps1", "steps2", "steps3" }, QSM.random3Dict["steps"].Select(c => c.name));
        Assert.Equal(2, QSM.gameMusicFinalList.Count);
        // With nothing saved yet, Initialize writes the defaults: full sound volume and music on.
        Assert.Equal(1f, PlayerPrefs.GetFloat("QSM_soundVolume"));
        Assert.Equal(1, PlayerPrefs.GetInt("QSM_music"));

        // Music and sound are stored as off, with sound volume 0.5 and music volume 0.25. The
        // manager is then set up again, and it must apply all four stored values.
        PlayerPrefs.SetInt("QSM_music", 0);
        PlayerPrefs.SetInt("QSM_sound", 0);
        PlayerPrefs.SetFloat("QSM_soundVolume", 0.5f);
        PlayerPrefs.SetFloat("QSM_musicVolume", 0.25f);
        PlayerPrefs.Save();
        Host.Reinicia(typeof(QSM).Assembly);
        QSM.Initialize();
        Assert.False(QSM.music);
        Assert.False(QSM.gameMusicAS.enabled);
        // Sound off is applied through the global listener volume rather than through each source.
        Assert.Equal(0f, AudioListener.volume);
        // Loop sources take the saved sound volume, so engine plays at 0.5.
        Assert.Equal(0.5f, QSM.loopsDict["engine"].volume);
        Assert.Equal(0.25f, QSM.gameMusicAS.volume);
    }

    [Fact]
    public void TocaUnoSueltoUnBucleYUnoDeTresConVolumenTonoOPosicion()
    {
        // A bare name plays on the shared one-shot source with no pool entry. A float after the
        // name sets the volume of a loop.
        QSM.Play("coin");
        Assert.Contains("Suena coin (OneShotAS)", salida.ToString());
        QSM.Play("engine", 0.5f);
        Assert.True(QSM.IsLoopPlaying("engine"));
        Assert.Equal(0.5f, QSM.loopsDict["engine"].volume);
        QSM.Play("steps");
        Assert.Matches(@"Suena steps[123] \(OneShotAS\)", salida.ToString());

        // The third argument is pitch. A one-shot with pitch and no position uses the first pool
        // entry and stays 2D, with spatialBlend 0.
        QSM.Play("voice1", 1f, 1.5f);
        AudioSource agudo = QSM.poolManager.pooledGOList[0].GetComponent<AudioSource>();
        Assert.Equal(1.5f, agudo.pitch);
        Assert.Equal(0f, agudo.spatialBlend);
        var donde = new Vector3(5, 0, 0);
        // A position makes the sound fully 3D, with spatialBlend 1, on the next pool entry. A loop
        // name keeps loop set on that pooled source.
        QSM.Play("house1", donde);
        AudioSource enSitio = QSM.poolManager.pooledGOList[1].GetComponent<AudioSource>();
        Assert.True(enSitio.isPlaying && enSitio.loop);
        Assert.Equal(1f, enSitio.spatialBlend);
        Assert.Equal(donde, enSitio.transform.position);
        // Pooled sounds keep their volume: a one-shot scales it, a loop's source takes it times the sound volume.
        QSM.Play("steps", donde, 0.3f);
        Assert.Matches(@"Suena steps[123] \(PooledAS\) x0\.3", salida.ToString());
        QSM.SoundVolume(0.5f);
        QSM.Play("engine", donde, 0.3f);
        // Pool index 3 follows voice1, house1 and steps at 0 to 2. The pooled engine loop gets 0.3
        // times the sound volume 0.5, which is 0.15.
        Assert.Equal(0.15f, QSM.poolManager.pooledGOList[3].GetComponent<AudioSource>().volume, 0.001f);
        // After 2.1 s the one-second voice1 clip is done, and its pool entry has been deactivated
        // for reuse.
        Host.Espera(2.1f);
        Assert.False(agudo.gameObject.activeSelf);
        // Stopping a positioned loop needs the same name and position it was started with.
        QSM.Stop("house1", donde);
        Assert.False(enSitio.gameObject.activeSelf);
        QSM.Stop("engine");
        Assert.False(QSM.IsLoopPlaying("engine"));

        Assert.Equal(1f, QSM.SoundLength("voice1"));
        // An unknown name plays nothing and only prints a warning that carries the name.
        QSM.Play("nada");
        Assert.Contains("Aviso: The name nada doesn't exist in Q Sound Manager", salida.ToString());
    }

    [Fact]
    public void PlayOnceDejaCaerLasRepeticionesDentroDelSolape()
    {
        // Two PlayOnce calls at the same moment and a third 0.05 s later produce one sound. After
        // 0.1 s in total the next call plays, so the drop window ends between 0.05 and 0.1 s.
        QSM.PlayOnce("diamond");
        QSM.PlayOnce("diamond");
        Host.Espera(0.05f);
        QSM.PlayOnce("diamond");
        Assert.Equal(1, Veces("Suena diamond"));
        Host.Espera(0.05f);
        QSM.PlayOnce("diamond");
        Assert.Equal(2, Veces("Suena diamond"));

        // PlayOnceIfNotPlaying skips while the previous voice2 is still sounding. It is still
        // sounding at 1.1 s and over by 1.3 s, when a new call plays.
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
        // Registers a second scene so a scene load can be triggered in the middle of the test.
        Host.AgregaEscena("Otra", () => new GameObject("Suelo"));
        QSM.PlayGameMusic(Clip("juego1"));
        QSM.Play("house1");
        // An eleventh pooled sound grows the pool of ten: the new source follows the sound volume and stops too.
        QSM.SoundVolume(0.5f);
        // Ten positioned engine loops fill every existing pool entry, which forces the next pooled
        // play to create entry 10.
        for (int i = 0; i < 10; i++) QSM.Play("engine", new Vector3(i + 1, 0, 0));
        QSM.Play("voice1", new Vector3(11, 0, 0));
        AudioSource nueva = QSM.poolManager.pooledGOList[10].GetComponent<AudioSource>();
        Assert.Equal(0.5f, nueva.volume);
        QSM.SoundVolume(0.25f);
        Assert.Equal(0.25f, nueva.volume);
        // After the scene load, the game music keeps playing while the non-positioned house1 loop
        // and the pooled source both stop.
        Host.Espera(0.1f);
        SceneManager.LoadScene("Otra");
        Host.Espera(0.1f);
        Assert.True(QSM.gameMusicAS.isPlaying);
        Assert.False(QSM.IsLoopPlaying("house1"));
        Assert.False(nueva.gameObject.activeSelf);

        // Disabled, the manager no longer hears scene loads.
        QSM.qsm.enabled = false;
        QSM.Play("house1");
        SceneManager.LoadScene("Otra");
        Host.Espera(0.1f);
        Assert.True(QSM.IsLoopPlaying("house1"));
    }

    [Fact]
    public void ElTonoDeLosBuclesSubeBajaYSeApagaComoUnVinilo()
    {
        // The asserts fit a pitch ramp from 0 up to 1 over about half a second: about 0.5 at 0.25
        // s and 1 at 0.55 s.
        QSM.VinylStart("house1");
        Host.Espera(0.25f);
        Assert.Equal(0.5f, QSM.loopsDict["house1"].pitch, 0.05f);
        Host.Espera(0.3f);
        Assert.Equal(1f, QSM.loopsDict["house1"].pitch);
        // Pitch up and pitch down each move the loop's pitch by 0.1 over roughly half a second.
        QSM.LoopPitchUp("house1");
        Host.Espera(0.55f);
        Assert.Equal(1.1f, QSM.loopsDict["house1"].pitch, 0.001f);
        QSM.LoopPitchDown("house1");
        Host.Espera(0.55f);
        Assert.Equal(1f, QSM.loopsDict["house1"].pitch, 0.001f);
        // ChangePitch(name, target, seconds) glides from the current pitch of 2 to 1 over one
        // second, so it is about 1.5 halfway.
        QSM.SetPitch("house1", 2f);
        QSM.ChangePitch("house1", 1f, 1f);
        Host.Espera(0.5f);
        Assert.Equal(1.5f, QSM.loopsDict["house1"].pitch, 0.05f);
        Host.Espera(0.55f);
        // VinylStop keeps the loop playing while its pitch winds down. The loop is still on at 0.7
        // s and its object is deactivated by 0.85 s.
        QSM.VinylStop("house1");
        Host.Espera(0.7f);
        Assert.True(QSM.IsLoopPlaying("house1"));
        Host.Espera(0.15f);
        Assert.False(QSM.loopsDict["house1"].gameObject.activeSelf);

        QSM.Stop("engine");
        // A one-second fade-in is at about half volume after 0.5 s. A 0.5 s fade-out ends with the
        // loop stopped just after.
        QSM.PlayLoopWithFadeIn("engine", 1f);
        Host.Espera(0.5f);
        Assert.True(QSM.IsLoopPlaying("engine"));
        Assert.Equal(0.5f, QSM.loopsDict["engine"].volume, 0.05f);
        QSM.StopLoopWithFadeOut("engine", 0.5f);
        Host.Espera(0.55f);
        Assert.False(QSM.IsLoopPlaying("engine"));
    }

    [Fact]
    public void LaMusicaCambiaConFundidoYRetomaDondeSeQuedo()
    {
        QSM_Menu menu = Con<QSM_Menu>("Menu");
        // songAlAzar is turned off so the fixed song set below is used instead of a random pick.
        menu.songAlAzar = false;
        menu.song = Clip("menu1");
        menu.gameObject.SetActive(true);
        Host.Espera(0.5f);
        // Enabling the menu component sets where to Menu and fades the menu music in. At 0.5 s its
        // volume is part way, between 0.2 and 0.8.
        Assert.Equal(QSM.Where.Menu, QSM.where);
        Assert.InRange(QSM.menuMusicAS.volume, 0.2f, 0.8f);
        Host.Espera(1.5f);

        QSM_Game_OnClick juego = Con<QSM_Game_OnClick>("Jugar");
        juego.songAlAzar = false;
        juego.song = Clip("juego1");
        juego.gameObject.SetActive(true);
        // The click cross-fades from menu to game music. The menu source is still fading at 0.5 s,
        // stopped by 1.1 s, and the game song is at full volume.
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
        // The menu song resumes where it stopped. It played 2 s, plus about 1 s of fade-out, plus
        // 0.1 s now, which gives a time near 3.1 s.
        Assert.InRange(QSM.menuMusicAS.time, 2.9f, 3.3f);

        QSM_OtherMusic otra = Con<QSM_OtherMusic>("Otra");
        otra.song = Clip("menu2");
        otra.gameObject.SetActive(true);
        // OtherMusic plays its song on the menu source, replacing menu1 with menu2.
        Assert.Equal(QSM.Where.OtherMusic, QSM.where);
        Host.Espera(0.1f);
        Assert.Equal("menu2", QSM.menuMusicAS.clip.name);
        // StopMusic stops both music sources at once, with no fade.
        QSM.StopMusic();
        Assert.False(QSM.menuMusicAS.isPlaying || QSM.gameMusicAS.isPlaying);

        // From the game, the other music fades in on the menu source while the game song fades out.
        juego.SendMessage("OnClick");
        Host.Espera(1.1f);
        // The object is switched off and on so its enable logic runs again, now while the game
        // music plays.
        otra.gameObject.SetActive(false);
        otra.gameObject.SetActive(true);
        Host.Espera(0.5f);
        Assert.True(QSM.gameMusicAS.isPlaying);
        Assert.InRange(QSM.gameMusicAS.volume, 0.2f, 0.8f);
        Assert.InRange(QSM.menuMusicAS.volume, 0.2f, 0.8f);
        Host.Espera(0.6f);
        Assert.False(QSM.gameMusicAS.isPlaying);
        // Once the cross-fade ends, the other music sits at the stored music volume.
        Assert.Equal(QSM.musicVol, QSM.menuMusicAS.volume);
    }

    [Fact]
    public void ConAleatorioCadaCancionQueAcabaDaPasoAOtraYCambiarSalta()
    {
        QSM_Game juego = Con<QSM_Game>("Juego");
        // Without a fixed song, the game component picks songs at random. The test lets 30 s pass
        // to collect several song changes.
        juego.gameObject.SetActive(true);
        Host.Espera(30f);
        // Each song prints as it starts; the first prints twice, as PlayMusic starts it again a frame later.
        var oidas = salida.ToString().Split('\n').Where(l => l.EndsWith("(GameMusicAS)")).Skip(1).ToList();
        Assert.True(oidas.Count >= 6);
        // Each song differs from the one just before it, so the random pick never repeats back to
        // back.
        for (int i = 1; i < oidas.Count; i++) Assert.NotEqual(oidas[i - 1], oidas[i]);

        Button cambia = Con<Button>("Cambiar");
        // Adding QSM_ChangeSong to a button makes its click switch straight to a different game
        // song.
        cambia.gameObject.AddComponent<QSM_ChangeSong>();
        cambia.gameObject.SetActive(true);
        string antes = QSM.gameMusicAS.clip.name;
        cambia.onClick.Invoke();
        Assert.NotEqual(antes, QSM.gameMusicAS.clip.name);

        // After a fade-out stops the music, a QSM_Restart button's click starts the game music
        // again.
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

    [Fact]
    public void LosBotonesDeMusicaYSonidoCambianGuardanYMuestranElEstado()
    {
        // In a menu scene, music back on starts the menu's music again.
        Con<QSM_Menu>("Menu").gameObject.SetActive(true);
        QSM_MusicOnOff musica = Con<QSM_MusicOnOff>("Musica");
        Button boton = musica.gameObject.AddComponent<Button>();
        Image imagen = musica.gameObject.AddComponent<Image>();
        musica.offButtonGO = new GameObject("MusicaApagada");
        musica.gameObject.SetActive(true);
        // One frame lets the component read the saved state. Music is on, so the off marker is
        // hidden.
        Host.Cuadro(1f / 60f);
        Assert.False(musica.offButtonGO.activeSelf);
        // Turning music off disables the game music source, saves 0, dims the image to 0.7 red and
        // shows the off marker.
        boton.onClick.Invoke();
        Assert.False(QSM.music);
        Assert.False(QSM.gameMusicAS.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("QSM_music"));
        Assert.Equal(0.7f, imagen.color.r, 0.001f);
        Assert.True(musica.offButtonGO.activeSelf);

        // The NGUI-named variant reacts to an OnClick message instead of a Button listener. It
        // starts dimmed because music is currently off.
        QSM_MusicOnOff_NGUI musicaNGUI = Con<QSM_MusicOnOff_NGUI>("MusicaNGUI");
        UI2DSprite sprite = musicaNGUI.gameObject.AddComponent<UI2DSprite>();
        musicaNGUI.offButtonGO = new GameObject("MusicaNGUIApagada");
        musicaNGUI.gameObject.SetActive(true);
        Host.Cuadro(1f / 60f);
        Assert.Equal(0.7f, sprite.color.r, 0.001f);
        musicaNGUI.SendMessage("OnClick");
        Assert.True(QSM.music);
        Assert.Equal(1, PlayerPrefs.GetInt("QSM_music"));
        Assert.Equal(Color.white, sprite.color);
        // The menu music restarts one frame after music is turned back on.
        Host.Cuadro(1f / 60f);
        Assert.True(QSM.menuMusicAS.isPlaying);

        QSM_SoundOnOff sonido = Con<QSM_SoundOnOff>("Sonido");
        Button botonSonido = sonido.gameObject.AddComponent<Button>();
        sonido.gameObject.AddComponent<Image>();
        sonido.offButtonGO = new GameObject("SonidoApagado");
        sonido.gameObject.SetActive(true);
        // Sound off saves 0 and silences the whole listener.
        botonSonido.onClick.Invoke();
        Assert.False(QSM.sound);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("QSM_sound"));

        QSM_SoundOnOff_NGUI sonidoNGUI = Con<QSM_SoundOnOff_NGUI>("SonidoNGUI");
        sonidoNGUI.gameObject.AddComponent<UI2DSprite>();
        sonidoNGUI.offButtonGO = new GameObject("SonidoNGUIApagado");
        sonidoNGUI.gameObject.SetActive(true);
        sonidoNGUI.SendMessage("OnClick");
        Assert.True(QSM.sound);
        Assert.Equal(1f, AudioListener.volume);
        // Turning sound off waits for the button's own click sound, here coin's 0.4 s.
        QSM_PlaySound clic = sonidoNGUI.gameObject.AddComponent<QSM_PlaySound>();
        clic.nombre = "coin";
        sonidoNGUI.SendMessage("OnClick");
        // At 0.35 s sound is still on and at 0.45 s it is off, which brackets coin's 0.4 s length.
        Host.Espera(0.35f);
        Assert.True(QSM.sound);
        Host.Espera(0.1f);
        Assert.False(QSM.sound);
        Assert.False(sonidoNGUI.GetComponent<UI2DSprite>().color == Color.white);
    }

    [Fact]
    public void LosDeslizadoresDeVolumenAplicanAlMoverYGuardan()
    {
        // Initialize is called first so the volume components start from the default of full
        // volume.
        QSM.Initialize();
        QSM_MusicVolume musica = Con<QSM_MusicVolume>("VolumenMusica");
        Slider deslizador = musica.gameObject.AddComponent<Slider>();
        musica.gameObject.SetActive(true);
        Host.Cuadro(1f / 60f);
        Assert.Equal(1f, deslizador.value);
        // Moving the slider applies the value at once, but nothing is stored until SaveVolume.
        deslizador.value = 0.4f;
        Assert.Equal(0.4f, QSM.musicVol);
        Assert.Equal(0.4f, QSM.menuMusicAS.volume);
        Assert.Equal(1f, PlayerPrefs.GetFloat("QSM_musicVolume"));
        musica.SaveVolume();
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("QSM_musicVolume"), 0.001f);

        QSM_SoundVolume sonido = Con<QSM_SoundVolume>("VolumenSonido");
        Slider deslizadorSonido = sonido.gameObject.AddComponent<Slider>();
        sonido.gameObject.SetActive(true);
        Host.Cuadro(1f / 60f);
        deslizadorSonido.value = 0.6f;
        Assert.Equal(0.6f, QSM.loopsDict["engine"].volume);
        sonido.SaveVolume();
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("QSM_soundVolume"), 0.001f);

        // The NGUI-style slider picks up the unsaved 0.4 music volume from the manager. It stores
        // a new value only on release, when OnPress is false.
        QSM_MusicVolume_NGUI musicaNGUI = Con<QSM_MusicVolume_NGUI>("VolumenMusicaNGUI");
        UISlider barra = musicaNGUI.gameObject.AddComponent<UISlider>();
        musicaNGUI.gameObject.SetActive(true);
        Host.Cuadro(1f / 60f);
        Assert.Equal(0.4f, barra.value, 0.001f);
        barra.value = 0.2f;
        Assert.Equal(0.2f, QSM.gameMusicAS.volume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("QSM_musicVolume"), 0.001f);
        musicaNGUI.SendMessage("OnPress", false);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("QSM_musicVolume"), 0.001f);

        QSM_SoundVolume_NGUI sonidoNGUI = Con<QSM_SoundVolume_NGUI>("VolumenSonidoNGUI");
        UISlider barraSonido = sonidoNGUI.gameObject.AddComponent<UISlider>();
        sonidoNGUI.gameObject.SetActive(true);
        Host.Cuadro(1f / 60f);
        barraSonido.value = 0.9f;
        // The one-shot source follows the sound volume as well, here 0.9.
        Assert.Equal(0.9f, QSM.oneShotAS.volume);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("QSM_soundVolume"), 0.001f);
        sonidoNGUI.SendMessage("OnPress", false);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("QSM_soundVolume"), 0.001f);
    }

    [Fact]
    public void LosComponentesDeSonidoTocanCuandoTocaYParanSusBucles()
    {
        QSM_PlaySound alClic = Con<QSM_PlaySound>("AlClic");
        Button boton = alClic.gameObject.AddComponent<Button>();
        alClic.nombre = "mec";
        alClic.gameObject.SetActive(true);
        // With the default autoPlay, activation alone plays nothing. Both a Button click and an
        // OnClick message play the sound.
        Assert.Equal(0, Veces("Suena mec"));
        boton.onClick.Invoke();
        alClic.SendMessage("OnClick");
        Assert.Equal(2, Veces("Suena mec"));
        // Turned off and on, it takes off only its own click handler, not the game's.
        int juego = 0;
        boton.onClick.AddListener(() => juego++);
        alClic.enabled = false;
        alClic.enabled = true;
        boton.onClick.Invoke();
        Assert.Equal(1, juego);
        Assert.Equal(3, Veces("Suena mec"));

        QSM_PlaySound alEmpezar = Con<QSM_PlaySound>("AlEmpezar");
        alEmpezar.autoPlay = QSM_PlaySound.AutoPlay.OnStart;
        alEmpezar.lista = QSM_PlaySound.Lista.Buttons;
        // Index 1 of sonidosBoton is printed as botonGrande. The Buttons list makes nombre refer
        // to that list.
        alEmpezar.nombre = QSM.sonidosBoton[1];
        alEmpezar.gameObject.SetActive(true);
        Host.Cuadro(1f / 60f);
        Assert.Contains("Suena botonGrande", salida.ToString());

        QSM_PlaySoundByString alActivar = Con<QSM_PlaySoundByString>("AlActivar");
        Button botonActivar = alActivar.gameObject.AddComponent<Button>();
        alActivar.autoPlay = QSM_PlaySoundByString.AutoPlay.OnEnable;
        alActivar.soundName = "bubble";
        alActivar.gameObject.SetActive(true);
        // The game's listener survives the object being switched off and on. OnEnable autoplay
        // plays bubble once per activation.
        botonActivar.onClick.AddListener(() => juego++);
        alActivar.gameObject.SetActive(false);
        alActivar.gameObject.SetActive(true);
        Assert.Equal(2, Veces("Suena bubble"));
        botonActivar.onClick.Invoke();
        Assert.Equal(2, juego);

        PlaySound_Delayed tarde = Con<PlaySound_Delayed>("Tarde");
        tarde.delay = 0.5f;
        tarde.sonidoDeQSM = "voice2";
        tarde.gameObject.SetActive(true);
        // The delayed sound has not played at 0.45 s and has played by 0.55 s.
        Host.Espera(0.45f);
        Assert.Equal(0, Veces("Suena voice2"));
        Host.Espera(0.1f);
        Assert.Equal(1, Veces("Suena voice2"));

        GameObject puerta = new GameObject("Puerta");
        // The door is a 2D trigger, and the ball gets a kinematic Rigidbody2D because 2D trigger
        // callbacks need a rigidbody on one side.
        puerta.AddComponent<BoxCollider2D>().isTrigger = true;
        puerta.AddComponent<SoundOnTriggerExit>();
        GameObject bola = new GameObject("Bola");
        bola.transform.position = new Vector3(5, 0, 0);
        bola.AddComponent<BoxCollider2D>();
        bola.AddComponent<Rigidbody2D>().isKinematic = true;
        Host.Cuadro(1f / 60f);
        // The ball is moved onto the door between two frames, and coin plays once.
        bola.transform.position = Vector3.zero;
        Host.Cuadro(1f / 60f);
        Assert.Equal(1, Veces("Suena coin"));

        StopQSMLoops_OnDisable paraBucles = Con<StopQSMLoops_OnDisable>("Bucles");
        paraBucles.nombres = new[] { "engine", "house1" };
        paraBucles.gameObject.SetActive(true);
        QSM.Play("engine");
        QSM.Play("house1");
        // Deactivating the object stops every loop named in nombres.
        paraBucles.gameObject.SetActive(false);
        Assert.False(QSM.IsLoopPlaying("engine") || QSM.IsLoopPlaying("house1"));
    }

    [Fact]
    public void ElBotonNGUIEjecutaSusDelegadosYDestellaSuColor()
    {
        QSM_Button_NGUI boton = Con<QSM_Button_NGUI>("Boton");
        UISprite sprite = boton.gameObject.AddComponent<UISprite>();
        sprite.width = 120; sprite.height = 60;
        sprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        int llamadas = 0;
        EventDelegate.Add(boton.onClick, () => llamadas++);
        boton.gameObject.SetActive(true);
        // The button sizes its BoxCollider to the sprite's 120 by 60.
        Assert.Equal(new Vector3(120, 60, 0), boton.GetComponent<BoxCollider>().size);
        boton.SendMessage("OnClick");
        Assert.Equal(1, llamadas);
        // One frame after the click, the grey 0.5 colour has dipped to around 0.4 red.
        Host.Cuadro(1f / 60f);
        Assert.InRange(sprite.color.r, 0.35f, 0.45f);
        // A click during the flash flashes again from the button's own colour.
        boton.SendMessage("OnClick");
        Host.Espera(0.5f);
        // After 0.5 s the sprite is back to its own colour and the TweenColor is disabled.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), sprite.color);
        Assert.False(boton.GetComponent<TweenColor>().enabled);
        // A white button flashes darker, as it cannot show brighter.
        sprite.color = Color.white;
        boton.SendMessage("OnClick");
        Host.Cuadro(1f / 60f);
        Assert.InRange(sprite.color.r, 0.85f, 0.95f);
    }

    [Fact]
    public void PopulateDaUnSonidoGrandeOPequenoACadaBotonSinUno()
    {
        QSM.Initialize();
        // The areas run from 12400 to 20000: 16000 is below the midpoint, 16200.
        foreach (var (nombre, ancho, alto) in new[] { ("Grande", 200f, 100f), ("Medio", 160f, 100f), ("Pequeno", 124f, 100f) })
        {
            GameObject go = new GameObject(nombre, typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(ancho, alto);
            go.AddComponent<Button>();
        }
        foreach (var (nombre, ancho, alto) in new[] { ("GrandeNGUI", 200, 100), ("MedioNGUI", 160, 100), ("PequenoNGUI", 124, 100) })
        {
            GameObject go = new GameObject(nombre);
            UISprite s = go.AddComponent<UISprite>();
            s.width = ancho; s.height = alto;
            go.AddComponent<UIButton>();
        }
        GameObject yaTiene = new GameObject("YaTiene");
        yaTiene.AddComponent<UIButton>();
        yaTiene.AddComponent<QSM_PlaySound>().nombre = "coin";

        // Adding the populator gives each button without a QSM_PlaySound one from the Buttons
        // list: index 1 for larger areas and 2 for smaller ones, whether the button is UI or
        // NGUI-sized.
        new GameObject("Poblador").AddComponent<QSM_PopulateButtonSound>();
        Assert.Equal(QSM.sonidosBoton[1], GameObject.Find("Grande").GetComponent<QSM_PlaySound>().nombre);
        Assert.Equal(QSM.sonidosBoton[2], GameObject.Find("Medio").GetComponent<QSM_PlaySound>().nombre);
        Assert.Equal(QSM.sonidosBoton[2], GameObject.Find("MedioNGUI").GetComponent<QSM_PlaySound>().nombre);
        Assert.Equal(QSM.sonidosBoton[1], GameObject.Find("GrandeNGUI").GetComponent<QSM_PlaySound>().nombre);
        Assert.Equal(QSM_PlaySound.Lista.Buttons, GameObject.Find("PequenoNGUI").GetComponent<QSM_PlaySound>().lista);
        Assert.Equal(QSM.sonidosBoton[2], GameObject.Find("PequenoNGUI").GetComponent<QSM_PlaySound>().nombre);
        // A button that already has a QSM_PlaySound does not get a second one.
        Assert.Single(yaTiene.GetComponents<QSM_PlaySound>());
    }

    /// <summary>
    /// Two scenes with one marker object each let a test tell which scene is loaded by looking for
    /// EnA or EnB.
    /// </summary>
    static void DosEscenas()
    {
        Host.AgregaEscena("A", () => new GameObject("EnA"));
        Host.AgregaEscena("B", () => new GameObject("EnB"));
        Host.Inicia("A");
    }

    /// <summary>
    /// Builds a scene loader aimed at B with the chosen fader and progress bar options, and clicks
    /// it at once to start loading.
    /// </summary>
    static QSM_LoadScene Cargador(bool fundido, bool barra)
    {
        QSM_LoadScene c = Con<QSM_LoadScene>("Cargar");
        c.gameObject.AddComponent<Button>();
        c.scene = "B";
        c.screenFader = fundido;
        c.progressBar = barra;
        c.gameObject.SetActive(true);
        c.GetComponent<Button>().onClick.Invoke();
        return c;
    }

    /// <summary>
    /// Reads the alpha of the first item drawn by GUI, or -1 when nothing was drawn.
    /// </summary>
    static float Opacidad => GUI.Dibujado.Count > 0 ? GUI.Dibujado[0].color.a : -1f;

    [Fact]
    public void CargarConFundidoYBarraPasaPorLaPantallaDeCarga()
    {
        DosEscenas();
        Cargador(true, true);
        // The loading screen turns on at the click, and the fader is at about half opacity by 0.25
        // s.
        Assert.True(QSM.loadingScreenGO.activeSelf);
        Host.Espera(0.25f);
        Assert.InRange(Opacidad, 0.4f, 0.6f);
        var textos = new System.Collections.Generic.List<string>();
        // Frames are stepped until B appears, with a limit of 60, while every progress text drawn
        // is collected.
        while (GameObject.Find("EnB") == null && textos.Count < 60)
        {
            Host.Cuadro(1f / 60f);
            textos.AddRange(GUI.Dibujado.Where(d => d.texto != null).Select(d => d.texto));
        }
        Assert.Equal(new[] { "0%", "30%", "60%" }, textos);
        Assert.NotNull(GameObject.Find("EnB"));
        Assert.Null(GameObject.Find("EnA"));
        // Once B is loaded the progress texts are gone, the screen fades back out, and the loading
        // screen turns off.
        Host.Espera(0.25f);
        Assert.InRange(Opacidad, 0.3f, 0.7f);
        Assert.DoesNotContain(GUI.Dibujado, d => d.texto != null);
        Host.Espera(0.3f);
        Assert.False(QSM.loadingScreenGO.activeSelf);
    }

    [Theory]
    [InlineData(true, false, 0.55f)]
    [InlineData(false, true, 0.05f)]
    [InlineData(false, false, 0.02f)]
    public void CargarConFundidoConBarraOSinNadaLlegaALaOtraEscena(bool fundido, bool barra, float tarda)
    {
        DosEscenas();
        Cargador(fundido, barra);
        // The loading screen turns on only when a fader or a bar is used. The scene is in place
        // after 0.55 s with the fader, 0.05 s with the bar, or 0.02 s with neither.
        Assert.Equal(fundido || barra, QSM.loadingScreenGO.activeSelf);
        Host.Espera(tarda);
        Assert.NotNull(GameObject.Find("EnB"));
        Host.Espera(0.6f);
        Assert.False(QSM.loadingScreenGO.activeSelf);
    }

    [Fact]
    public void ElFundidoDePantallaCambiaLasListasEntreSubidaYBajada()
    {
        QSM_ScreenFade fundido = Con<QSM_ScreenFade>("Fundido");
        Button boton = fundido.gameObject.AddComponent<Button>();
        GameObject sale = new GameObject("Sale"), entra = new GameObject("Entra");
        entra.SetActive(false);
        fundido.deactivate = new[] { sale };
        // A null entry in activate is skipped. The fade is red with alpha 255.
        fundido.activate = new[] { null, entra };
        fundido.fadeColor = new Color32(255, 0, 0, 255);
        fundido.stillDuration = 0.3f;
        fundido.gameObject.SetActive(true);
        boton.onClick.Invoke();
        Host.Espera(0.2f);
        Assert.InRange(Opacidad, 0.4f, 0.6f);
        Assert.Equal(1f, GUI.Dibujado[0].color.r);
        Assert.True(sale.activeSelf);
        // At full opacity, after 0.5 s, the deactivate list is turned off and the activate list
        // on. The screen then holds for stillDuration before fading down.
        Host.Espera(0.3f);
        Assert.Equal(1f, Opacidad);
        Assert.False(sale.activeSelf);
        Assert.True(entra.activeSelf);
        Host.Espera(0.4f);
        Assert.InRange(Opacidad, 0.4f, 0.9f);
        Host.Espera(0.4f);
        Assert.False(QSM.screenFaderGO.activeSelf);
    }

    [Fact]
    public void Demo1TocaBuclesAleatoriosYSueltosComoDicen()
    {
        QSM.PlayGameMusic(Clip("juego1"));
        Demo1 demo = Con<Demo1>("Demo1");
        demo.gameObject.SetActive(true);
        // Activating Demo1 stops the game music that was started just before.
        Assert.False(QSM.gameMusicAS.isPlaying);
        demo.PlayMyLoop();
        Host.Espera(0.55f);
        Assert.Equal(1f, QSM.loopsDict["house1"].pitch);
        demo.PicthUp();
        Host.Espera(0.55f);
        demo.PicthDown();
        Host.Espera(0.55f);
        // One step up and two steps down, each about 0.5 s apart, leave the pitch at about 0.9.
        demo.PicthDown();
        Host.Espera(0.55f);
        Assert.Equal(0.9f, QSM.loopsDict["house1"].pitch, 0.02f);
        demo.StopMyLoop();
        Host.Espera(0.85f);
        Assert.False(QSM.IsLoopPlaying("house1"));
        demo.PlayMyRandom3();
        demo.PlayMySound();
        Assert.Matches(@"Suena steps[123]", salida.ToString());
        Assert.Equal(1, Veces("Suena voice1"));

        // PlaySomeSounds sends voice1 again within about a second, plays mec once, and plays
        // diamond within about 4 s.
        demo.PlaySomeSounds();
        Host.Espera(1.05f);
        Assert.Equal(2, Veces("Suena voice1"));
        Assert.Equal(1, Veces("Suena mec"));
        Host.Espera(3f);
        Assert.Equal(1, Veces("Suena diamond"));

        // Over 5.1 s the repeated clips play 40 to 70 times. The once variant goes through the
        // PlayOnce drop window and plays at least 10 fewer.
        demo.PlayRepeatedClips();
        Host.Espera(5.1f);
        int repetidos = Veces("Suena diamond") - 1;
        demo.PlayRepeatedClipsOnce();
        Host.Espera(5.1f);
        int unaVez = Veces("Suena diamond") - 1 - repetidos;
        Assert.InRange(repetidos, 40, 70);
        Assert.InRange(unaVez, 20, repetidos - 10);
    }

    [Fact]
    public void Demo4TocaSonidosEnPosicionesYUnBucleQueSePara()
    {
        QSM.PlayGameMusic(Clip("juego1"));
        Host.Espera(1.1f);
        Demo4_3DSounds demo = Con<Demo4_3DSounds>("Demo4");
        demo.gameObject.SetActive(true);
        Host.Espera(0.55f);
        // Demo4 also stops game music that has been playing for a while.
        Assert.False(QSM.gameMusicAS.isPlaying);

        demo.PlayOneShots();
        Host.Espera(3f);
        // PlayOneShots sends ten sounds through the pool. PlayRandom3s sends ten steps variants
        // the same way.
        Assert.Equal(10, salida.ToString().Split('\n').Count(l => l.StartsWith("Suena") && l.EndsWith("(PooledAS)")));
        demo.PlayRandom3s();
        Host.Espera(3f);
        Assert.Equal(10, salida.ToString().Split('\n').Count(l => l.StartsWith("Suena steps") && l.EndsWith("(PooledAS)")));

        demo.PlayMyLoop();
        // Exactly one active pooled source is a loop: the engine, played in 3D, which StopMyLoop
        // deactivates.
        AudioSource bucle = QSM.poolManager.pooledGOList.Select(g => g.GetComponent<AudioSource>()).Single(a => a.gameObject.activeSelf && a.loop);
        Assert.Equal("engine", bucle.clip.name);
        Assert.Equal(1f, bucle.spatialBlend);
        demo.StopMyLoop();
        Assert.False(bucle.gameObject.activeSelf);
    }
}
