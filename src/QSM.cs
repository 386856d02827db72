/*
 * A persistent audio manager that builds itself on first use. Initialize loads the
 * QSM_ScriptableObject resource, builds one hidden GameObject that survives scene loads, and fills
 * it with a loading screen, a screen fader, an optional listener, a pool manager and fixed
 * AudioSources. It also indexes the configured clips by name into three dictionaries. Most static
 * methods call Initialize when the root object is missing, then route a name to the one-shot, loop
 * or three-clip random path, on shared sources or, for calls with a position or pitch, on pooled
 * sources run by coroutines on the single instance. Music uses two looping sources, menu and game,
 * which fade into each other, resume from a saved sample position and shuffle playlists while the
 * static where value stays on their side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class QSM : MonoBehaviour
{
    /// <summary>
    /// Most static entry points test this for null and call Initialize, while Initialize itself
    /// tests qsm. Both are assigned early in Initialize, so the toggle and volume calls made from
    /// inside it through LeeRegistro do not re-enter it.
    /// </summary>
    public static GameObject qsmGO;
    public static QSM qsm;

    /// <summary>
    /// Settings asset read by almost everything here: clip lists, the shuffle, musicFade and
    /// listener flags, the fade time, the PlayOnce default window and the button clips.
    /// </summary>
    public static QSM_Scriptable qsmScriptable;

    public static GameObject loadingScreenGO;
    public static QSM_LoadingScreen loadingScreen;

    public static GameObject screenFaderGO;
    public static QSM_ScreenFader screenFader;

    public static GameObject poolManagerGO;
    public static QSM_PoolManager poolManager;
    /// <summary>
    /// The fade and playlist coroutines keep running only while where matches their side or is
    /// Pause, and OtherMusic counts as the menu side. In this file where is only written, as
    /// NoMusicHere, by the StopMusic methods.
    /// </summary>
    public enum Where { NoMusicHere, Menu, Game, Pause, OtherMusic };
    public static Where where;

    /// <summary>
    /// Null unless createAudioListener is set; CheckAudioListeners keeps this one enabled and
    /// disables every other active listener.
    /// </summary>
    public static AudioListener miAudioListener;
    /// <summary>
    /// Last applied volumes, already clamped to 0..1. The fade-in coroutines use them as their
    /// ceiling, and pooled loops scale by soundVol when they start.
    /// </summary>
    public static float musicVol;
    public static float soundVol;
    //los Fade Out/In de los Loops se hacen usando AudioFadeIn, AmbienceFadeIn y StopLoopWithFadeOut
    //las AudioSources de efectos (OneShot, Loop, Stinger y Random3) usan soundVolume
    //las AudioSource de la musica (menuMusicAS, gameMusicAS) usan musicVolume

    public static AudioSource menuMusicAS;
    public static AudioSource gameMusicAS;
    public static AudioSource oneShotAS;
    public static AudioSource playUnicoAS;
    /// <summary>
    /// Sample positions saved when a music source fades out and written back by FadeInMusic_IE, so
    /// a returning song resumes where it stopped instead of from the start.
    /// </summary>
    public static int menuMusicTimeSamples;
    public static int gameMusicTimeSamples;
    public static int otherMusicTimeSamples;
    public static AudioSource[] todasLasAudioSources;//Deberemos actualizarla cada vez que metamos o saquemos una audiosource en caliente

    public static Transform miT;
    public static Transform audioSourcesT;

    /// <summary>
    /// Only entries 1 and 2 make PlayButton play a clip; "No Sound" and any other string do
    /// nothing.
    /// </summary>
    public static readonly string[] sonidosBoton = new string[] { "No Sound", "Big Buttons", "Small Buttons" };
    public static bool music = true;
    public static bool sound = true;

    /// <summary>
    /// Index of the last song EligeSong chose for each playlist; 99999 matches no real index, so
    /// the first pick is never shifted.
    /// </summary>
    public static int menuLastPlayedNum = 99999;
    public static int gameLastPlayedNum = 99999;

    /// <summary>
    /// Playlists with null clips removed, filled by Initialize in reverse inspector order.
    /// </summary>
    public static List<AudioClip> menuMusicFinalList = new List<AudioClip>(0);
    public static List<AudioClip> gameMusicFinalList = new List<AudioClip>(0);
    /// <summary>
    /// Names are unique keys: when the asset repeats a name the first entry wins, and entries with
    /// an empty name are left out of all three maps.
    /// </summary>
    public static Dictionary<string, AudioClip> oneShotDict = new Dictionary<string, AudioClip>(1);
    public static Dictionary<string, AudioSource> loopsDict = new Dictionary<string, AudioSource>(1);
    public static Dictionary<string, AudioClip[]> random3Dict = new Dictionary<string, AudioClip[]>(1);


    /// <summary>
    /// Names still inside their PlayOnce window; PlayOnce drops a call for a name while it is
    /// listed here.
    /// </summary>
    private List<string> reproduciendoList = new List<string>(1);


    //---------------------------------------------Initialize
    public static void CargaQSMScriptable()
    {
        // Loads only the settings asset and builds no objects or sources; Initialize loads it
        // again regardless of this.
        if (qsmScriptable == null)
        {
            qsmScriptable = (QSM_Scriptable)Resources.Load("QSM_ScriptableObject", typeof(QSM_Scriptable));
        }
    }

    public static void Initialize()
    {
        // A second call returns at once, so the sources and dictionaries are built only once per
        // run.
        if (qsm != null)
        {
            return;
        }

        // Clears the global listener pause so sounds started after initialization are heard.
        AudioListener.pause = false;

        qsmScriptable = (QSM_Scriptable)Resources.Load("QSM_ScriptableObject", typeof(QSM_Scriptable));

        //Creamos la instancia
        qsmGO = new GameObject("Q Sound Manager");
        miT = qsmGO.transform;
        miT.position = new Vector3(0, 10000, 0);//la metemos en un lugar la mar de raro
        qsm = qsmGO.AddComponent<QSM>();
        // Keeps the whole tree, its sources and the coroutines running on the instance alive
        // across scene loads; OnEscenaCargada then resets the effect sources on each load.
        DontDestroyOnLoad(qsmGO);
        if (!qsmScriptable.debugQSM)
        {
            // The tree is hidden from the hierarchy window unless debugQSM is set in the asset.
            qsmGO.hideFlags = HideFlags.HideInHierarchy;
        }

        //Creamos el LoadingScreen
        loadingScreenGO = new GameObject("LoadingScreen");
        loadingScreenGO.transform.parent = miT;
        loadingScreen = loadingScreenGO.AddComponent<QSM_LoadingScreen>();
        loadingScreenGO.SetActive(false);

        //Creamos el ScreenFader
        screenFaderGO = new GameObject("ScreenFader");
        screenFaderGO.transform.parent = miT;
        screenFader = screenFaderGO.AddComponent<QSM_ScreenFader>();
        screenFaderGO.SetActive(false);//Esta desactivado por defecto.

        //Creamos el AudioListener
        if (qsmScriptable.createAudioListener)
        {
            GameObject miAudioListenerGO = new GameObject("AudioListener");
            miAudioListenerGO.transform.parent = miT;
            miAudioListener = miAudioListenerGO.AddComponent<AudioListener>();
        }

        //Creamos AudioSources
        GameObject audioSourcesTGO = new GameObject("AudioSources");
        audioSourcesT = audioSourcesTGO.transform;
        audioSourcesT.parent = miT;

        //Creamos el Pool Manager
        poolManagerGO = new GameObject("PoolManager");
        poolManagerGO.transform.parent = miT;
        poolManager = poolManagerGO.AddComponent<QSM_PoolManager>();
        // Swaps the pool manager with the AudioSources object in the child order. As a sibling
        // rather than a child of audioSourcesT, its pooled sources stay out of
        // todasLasAudioSources, so SoundVolume and StopAllSounds do not reach them.
        poolManagerGO.transform.SetSiblingIndex(poolManagerGO.transform.GetSiblingIndex() - 1);

        //---------------------------Música
        //Creamos el control de Música - Sólo hay 2 Audio Sources para música, y éstas se comprueban .isPlaying
        //para saber si hay que iniciar una nueva canción o no.
        GameObject menuMusicGO = new GameObject("MenuMusicAS");
        menuMusicGO.transform.parent = audioSourcesT;
        menuMusicAS = menuMusicGO.AddComponent<AudioSource>();
        menuMusicAS.playOnAwake = false;
        menuMusicAS.loop = true;
        menuMusicAS.bypassEffects = true;
        menuMusicAS.bypassListenerEffects = true;
        menuMusicAS.bypassReverbZones = true;
        // ignoreListenerVolume makes music ignore AudioListener.volume, which Sound sets to 0 or
        // 1. The Sound toggle therefore mutes effects but not music, which has its own switch in
        // Music.
        menuMusicAS.ignoreListenerVolume = true;

        GameObject gameMusicGO = new GameObject("GameMusicAS");
        gameMusicGO.transform.parent = audioSourcesT;
        gameMusicAS = gameMusicGO.AddComponent<AudioSource>();
        gameMusicAS.playOnAwake = false;
        gameMusicAS.loop = true;
        gameMusicAS.bypassEffects = true;
        gameMusicAS.bypassListenerEffects = true;
        gameMusicAS.bypassReverbZones = true;
        gameMusicAS.ignoreListenerVolume = true;

        //Creamos OneShotAS (IMPORTANTE)
        GameObject oneShotGO = new GameObject("OneShotAS");
        oneShotGO.transform.parent = audioSourcesT;
        oneShotAS = oneShotGO.AddComponent<AudioSource>();
        oneShotAS.playOnAwake = false;
        oneShotAS.loop = false;
        oneShotAS.bypassEffects = true;
        oneShotAS.bypassListenerEffects = true;
        // Unlike the music sources this one follows listener volume. One-shots, PlayRandom and
        // PlayButton all share it, and PlayOneShot layers overlapping clips on it.
        oneShotAS.bypassReverbZones = true;

        //--------------------------Metemos los AudioClips y nombres en los diccionarios
        //MenuMusic - Eliminachica de los null's.
        if (qsmScriptable.menuMusicList.Count != 0)
        {
            // Walks backwards so RemoveAt never shifts entries not yet visited. Example: [A, null,
            // B] gives i=2 adds B, i=1 removes the null, i=0 adds A, so the final list is [B, A]
            // and the asset list is left as [A, B].
            for (int i = qsmScriptable.menuMusicList.Count - 1; i > -1; i--)
            {
                if (qsmScriptable.menuMusicList[i].clip == null)
                {
                    qsmScriptable.menuMusicList.RemoveAt(i);
                }
                else
                {
                    menuMusicFinalList.Add(qsmScriptable.menuMusicList[i].clip);
                }
            }
        }

        //GameMusic - Eliminachica de los null's.
        if (qsmScriptable.gameMusicList.Count != 0)
        {
            // Same backward pass for the game playlist, with the same reversed order in
            // gameMusicFinalList.
            for (int i = qsmScriptable.gameMusicList.Count - 1; i > -1; i--)
            {
                if (qsmScriptable.gameMusicList[i].clip == null)
                {
                    qsmScriptable.gameMusicList.RemoveAt(i);
                }
                else
                {
                    gameMusicFinalList.Add(qsmScriptable.gameMusicList[i].clip);
                }
            }
        }

        //OneShots
        foreach (OneShotClass unClip in qsmScriptable.oneShotList)
        {
            // Entries with an empty name are skipped and a repeated name keeps its first clip; a
            // null clip is not filtered out at this point.
            if (unClip.nombre != "")
            {
                if (!oneShotDict.ContainsKey(unClip.nombre))
                {
                    oneShotDict.Add(unClip.nombre, unClip.clip);
                }
            }
        }

        //Loops - N Audiosources
        int cuantosLoops = 1;
        // The counter only names the objects, "LoopAS 001", "LoopAS 002" and so on. Each distinct
        // non-empty name gets its own looping source that holds its clip for the whole run.
        foreach (LoopsClass unClip in qsmScriptable.loopsList)
        {
            if (unClip.nombre != "")
            {
                if (!loopsDict.ContainsKey(unClip.nombre))
                {
                    GameObject loopGO = new GameObject("LoopAS " + cuantosLoops.ToString("000"));
                    loopGO.transform.parent = audioSourcesT;
                    AudioSource miLoopAS = loopGO.AddComponent<AudioSource>();
                    miLoopAS.clip = unClip.clip;
                    miLoopAS.playOnAwake = false;
                    miLoopAS.loop = true;
                    miLoopAS.bypassEffects = true;
                    miLoopAS.bypassListenerEffects = true;
                    miLoopAS.bypassReverbZones = true;
                    loopsDict.Add(unClip.nombre, miLoopAS);
                    cuantosLoops++;
                }
            }
        }

        //Random 3
        int cuantosR3 = 0;
        // This first pass counts non-empty names to size the jagged array. Repeated names are
        // counted too, so with duplicates the last slots stay null.
        foreach (Random3Class unClip in qsmScriptable.random3List)
        {
            if (unClip.nombre != "")
            {
                cuantosR3++;
            }
        }

        AudioClip[][] clipsClase = new AudioClip[cuantosR3][];
        int cuantosR3b = 0;
        foreach (Random3Class unClip in qsmScriptable.random3List)
        {
            if (unClip.nombre != "")
            {
                if (!random3Dict.ContainsKey(unClip.nombre))
                {
                    // Each name gets a three-slot array in clip1, clip2, clip3 order. Null clips
                    // are kept here and stepped over at play time.
                    clipsClase[cuantosR3b] = new AudioClip[3];
                    clipsClase[cuantosR3b][0] = unClip.clip1;
                    clipsClase[cuantosR3b][1] = unClip.clip2;
                    clipsClase[cuantosR3b][2] = unClip.clip3;
                    random3Dict.Add(unClip.nombre, clipsClase[cuantosR3b]);
                    cuantosR3b++;
                }
            }
        }
        //----------------------------------

        //Actualizamos las AudioSources
        todasLasAudioSources = audioSourcesTGO.GetComponentsInChildren<AudioSource>(true);

        // todasLasAudioSources was just collected with inactive objects included, so loop sources
        // deactivated later are still reached. LeeRegistro must run after it, because it applies
        // the saved toggles and volumes to these sources.
        qsm.CheckAudioListeners();
        qsm.LeeRegistro();
    }
    //---------------------------------------------Fin de Initialize

    //--------------------------Input/Output de Escenas
    void OnEnable()
    {
        // The instance is never destroyed, so this subscription lasts for the whole game;
        // OnDisable removes it.
        SceneManager.sceneLoaded += OnEscenaCargada;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnEscenaCargada;
    }

    void OnEscenaCargada(Scene escena, LoadSceneMode modo)
    {
        // On each scene load, listeners brought in by the new scene are disabled again and every
        // effect sound is stopped; music keeps playing.
        qsm.CheckAudioListeners();
        StopAllSounds();
    }
    //--------------------------Fin de Input/Output

    void CheckAudioListeners()
    {
        // Acts only when the manager made its own listener and the asset asks to disable others.
        // FindObjectsOfType finds only active objects, so a listener activated later stays enabled
        // until the next scene load.
        if (qsmScriptable.createAudioListener)
        {
            if (qsmScriptable.disableOtherAudioListeners)
            {
                AudioListener[] todosAudioListeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

                foreach (AudioListener unAudioListener in todosAudioListeners)
                {
                    if (unAudioListener != miAudioListener)
                    {
                        unAudioListener.enabled = false;
                    }
                }
            }
        }
    }

    void LeeRegistro()
    {
        //la primera vez los pone por defecto pero ya lo tendremos que tener configurado en Awake
        if (!PlayerPrefs.HasKey("QSM_soundVolume"))
        {
            // The sound-volume key marks that defaults exist. On the first run all four keys are
            // written as on and full volume, then saved.
            PlayerPrefs.SetInt("QSM_music", 1);//1 = true
            PlayerPrefs.SetInt("QSM_sound", 1);
            PlayerPrefs.SetFloat("QSM_musicVolume", 1f);
            PlayerPrefs.SetFloat("QSM_soundVolume", 1f);
            PlayerPrefs.Save();
        }

        music = (PlayerPrefs.GetInt("QSM_music") == 1) ? true : false;
        sound = (PlayerPrefs.GetInt("QSM_sound") == 1) ? true : false;
        // The stored flags go through the public toggles, so Music may start music right away for
        // the current where.
        Music(music);
        Sound(sound);

        musicVol = PlayerPrefs.GetFloat("QSM_musicVolume");
        soundVol = PlayerPrefs.GetFloat("QSM_soundVolume");

        // Passing false applies the stored volumes to the sources without writing them back to
        // PlayerPrefs.
        MusicVolume(musicVol, false);
        SoundVolume(soundVol, false);
    }

    /// <summary>
    /// Both music sources are skipped. Every other collected source is stopped and, except the
    /// shared oneShotAS, deactivated; PlayLoop and the pitch methods reactivate loop objects when
    /// needed.
    /// </summary>
    public static void StopAllSounds()
    {
        foreach (AudioSource unAS in todasLasAudioSources)
        {
            if (unAS != menuMusicAS && unAS != gameMusicAS)
            {
                unAS.Stop();
                if (unAS != oneShotAS)
                {
                    unAS.gameObject.SetActive(false);
                }
            }
        }
    }

    //-----------------------------------Play
    public static void Play(string t)
    {
        // Lookup order is one-shot, loop, Random3, so a name in more than one map only plays as
        // the first match. This overload and the one with vol use the shared sources, not the
        // pool.
        if (qsmGO == null)
        {
            Initialize();
        }

        //Reproducimos
        if (oneShotDict.ContainsKey(t))
        {
            qsm.PlayShot(t, 1);
        }
        else if (loopsDict.ContainsKey(t))
        {
            qsm.PlayLoop(t, 1);
        }
        else if (random3Dict.ContainsKey(t))
        {
            qsm.PlayRandom(t, 1);
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
        }
    }

    /// <summary>
    /// For one-shots and Random3, vol is the PlayOneShot scale on top of soundVol, for example 0.8
    /// × 0.5 = 0.4. For loops it replaces the loop source's volume directly.
    /// </summary>
    public static void Play(string t, float vol)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        //Reproducimos
        if (oneShotDict.ContainsKey(t))
        {
            qsm.PlayShot(t, vol);
        }
        else if (loopsDict.ContainsKey(t))
        {
            qsm.PlayLoop(t, vol);
        }
        else if (random3Dict.ContainsKey(t))
        {
            qsm.PlayRandom(t, vol);
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
        }
    }

    /// <summary>
    /// Giving a pitch switches to a pooled source. Vector3.zero is passed as the position, which
    /// the pooled coroutines treat as 2D playback.
    /// </summary>
    public static void Play(string t, float vol, float pitch)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (oneShotDict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayShotPooled_IE(t, Vector3.zero, vol, pitch));
        }
        else if (loopsDict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayLoopPooled_IE(t, Vector3.zero, vol, pitch));
        }
        else if (random3Dict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayRandomPooled_IE(t, Vector3.zero, vol, pitch));
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
        }
    }

    /// <summary>
    /// Positional overloads always use the pool. A pos equal to Vector3.zero, by Unity's
    /// approximate vector comparison, plays 2D; any other pos plays fully 3D.
    /// </summary>
    public static void Play(string t, Vector3 pos)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (oneShotDict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayShotPooled_IE(t, pos, 1, 1));
        }
        else if (loopsDict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayLoopPooled_IE(t, pos, 1, 1));
        }
        else if (random3Dict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayRandomPooled_IE(t, pos, 1, 1));
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
        }
    }

    /// <summary>
    /// Same pooled path at pitch 1, with vol as the volume value.
    /// </summary>
    public static void Play(string t, Vector3 pos, float vol)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (oneShotDict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayShotPooled_IE(t, pos, vol, 1));
        }
        else if (loopsDict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayLoopPooled_IE(t, pos, vol, 1));
        }
        else if (random3Dict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayRandomPooled_IE(t, pos, vol, 1));
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
        }
    }

    /// <summary>
    /// Full form; the shorter overloads pass 1 for a missing volume or pitch and Vector3.zero for a
    /// missing position.
    /// </summary>
    public static void Play(string t, Vector3 pos, float vol, float pitch)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (oneShotDict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayShotPooled_IE(t, pos, vol, pitch));
        }
        else if (loopsDict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayLoopPooled_IE(t, pos, vol, pitch));
        }
        else if (random3Dict.ContainsKey(t))
        {
            qsm.StartCoroutine(qsm.PlayRandomPooled_IE(t, pos, vol, pitch));
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
        }
    }
    //-----------------------------------Fin de Play
    //-----------------------------------Stop
    public static void Stop(string t)
    {
        // Only loop names can be stopped this way; one-shot and Random3 names log the same
        // not-found warning as unknown names.
        if (qsmGO == null)
        {
            Initialize();
        }

        if (loopsDict.ContainsKey(t))
        {
            qsm.StopLoop(t);
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
        }
    }

    public static void Stop(string t, Vector3 pos)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // Stops a single pooled sound, identified by its name and the position it was started at.
        qsm.StopPooled(t, pos);
    }
    //---------------------------------Fin de Stop

    //---------------------------------OneShot
    public void PlayShot(string t, float vol)
    {
        // The scale multiplies oneShotAS.volume, which SoundVolume keeps at soundVol.
        oneShotAS.PlayOneShot(oneShotDict[t], vol);
    }

    public IEnumerator PlayShotPooled_IE(string t, Vector3 pos, float vol, float pitch)
    {
        // Loop, pitch and spatial blend are all set because a pooled object may keep them from an
        // earlier use. The object is deactivated once the clip length plus one second has passed.
        GameObject spawnedASGO = poolManager.Spawn();
        spawnedASGO.transform.position = pos;
        AudioSource unAS = spawnedASGO.GetComponent<AudioSource>();
        unAS.loop = false;
        unAS.pitch = pitch;
        if (pos == Vector3.zero)
        {
            unAS.spatialBlend = 0;
        }
        else
        {
            unAS.spatialBlend = 1;
        }
        unAS.PlayOneShot(oneShotDict[t], vol);


        yield return new WaitForSeconds(oneShotDict[t].length + 1f);

        spawnedASGO.SetActive(false);
    }
    //---------------------------------Fin de OneShot

    //---------------------------------Loop
    public void PlayLoop(string t)
    {
        // The object is activated first because StopAllSounds and StopLoop deactivate it. Stop
        // followed by Play rewinds a loop that is already playing. Pitch is left as it was.
        loopsDict[t].gameObject.SetActive(true);
        loopsDict[t].volume = 1f;
        loopsDict[t].Stop();
        loopsDict[t].Play();
    }

    public void PlayLoop(string t, float vol)
    {
        loopsDict[t].gameObject.SetActive(true);
        // vol is written as the source volume as is, replacing the soundVol value SoundVolume set.
        loopsDict[t].volume = vol;
        loopsDict[t].Stop();
        loopsDict[t].Play();
    }

    public IEnumerator PlayLoopPooled_IE(string t, Vector3 pos, float vol, float pitch)
    {
        // Copies the clip from the named loop source onto a pooled object and starts it looping.
        // Nothing in this coroutine ends it; StopPooled deactivates it by matching position and
        // clip.
        GameObject spawnedASGO = poolManager.Spawn();
        spawnedASGO.transform.position = pos;
        AudioSource unAS = spawnedASGO.GetComponent<AudioSource>();
        unAS.loop = true;
        unAS.pitch = pitch;
        if (pos == Vector3.zero)
        {
            unAS.spatialBlend = 0;
        }
        else
        {
            unAS.spatialBlend = 1;
        }
        unAS.clip = loopsDict[t].clip;
        // Scales the sound volume by vol, as PlayOneShot does for the pooled one-shots.
        unAS.volume = vol * soundVol;
        unAS.Stop();
        unAS.Play();

        yield break;
    }
    //---------------------------------Fin de Loop

    //---------------------------------Random3
    public void PlayRandom(string t)
    {
        // Full-volume form of PlayRandom.
        PlayRandom(t, 1f);
    }

    public void PlayRandom(string t, float vol)
    {
        // Integer Random.Range excludes 3, giving 0, 1 or 2. A null slot is stepped over forward
        // with wrap-around, at most twice. For example, clips [A, null, null] with a pick of 1 try
        // 2, then 0, and play A; with all three null nothing plays.
        int miRandom = Random.Range(0, 3);
        AudioClip unAC = random3Dict[t][miRandom];

        if (unAC == null)
        {
            miRandom++;
            if (miRandom > 2)
            {
                miRandom = 0;
            }
            unAC = random3Dict[t][miRandom];

            if (unAC == null)
            {
                miRandom++;
                if (miRandom > 2)
                {
                    miRandom = 0;
                }
                unAC = random3Dict[t][miRandom];
            }
        }

        if (unAC != null)
        {
            oneShotAS.PlayOneShot(unAC, vol);
        }
    }

    public IEnumerator PlayRandomPooled_IE(string t, Vector3 pos, float vol, float pitch)
    {
        // Same pooled setup and clip choice as PlayShotPooled_IE and PlayRandom. The wait uses the
        // length of the slot finally chosen, plus one second, before the object is deactivated.
        GameObject spawnedASGO = poolManager.Spawn();
        spawnedASGO.transform.position = pos;
        AudioSource unAS = spawnedASGO.GetComponent<AudioSource>();
        unAS.loop = false;
        unAS.pitch = pitch;
        if (pos == Vector3.zero)
        {
            unAS.spatialBlend = 0;
        }
        else
        {
            unAS.spatialBlend = 1;
        }

        int miRandom = Random.Range(0, 3);
        AudioClip unAC = random3Dict[t][miRandom];

        if (unAC == null)
        {
            miRandom++;
            if (miRandom > 2)
            {
                miRandom = 0;
            }
            unAC = random3Dict[t][miRandom];

            if (unAC == null)
            {
                miRandom++;
                if (miRandom > 2)
                {
                    miRandom = 0;
                }
                unAC = random3Dict[t][miRandom];
            }
        }

        if (unAC != null)
        {
            unAS.PlayOneShot(unAC, vol);
        }

        yield return new WaitForSeconds(random3Dict[t][miRandom].length + 1f);

        spawnedASGO.SetActive(false);
    }
    //---------------------------------Fin de Random3


    //---------------------------------Stop Loops
    public void StopLoop(string t)
    {
        // Stopping and deactivating keeps the loop object in the same state StopAllSounds leaves
        // it; the play and pitch methods turn it back on.
        loopsDict[t].Stop();
        loopsDict[t].gameObject.SetActive(false);
    }

    /// <summary>
    /// Scans the pool in list order for an active object at pos whose source clip is the name's
    /// clip, deactivates only the first match and returns. For Random3, any of its three clips
    /// counts as a match. When nothing matches nothing happens; only an unknown name logs a
    /// warning.
    /// </summary>
    public void StopPooled(string t, Vector3 pos)
    {
        AudioClip clipAEliminar;

        if (oneShotDict.ContainsKey(t))
        {
            clipAEliminar = oneShotDict[t];

            for (int i = 0; i < poolManager.pooledGOList.Count; i++)
            {
                if (poolManager.pooledGOList[i].activeInHierarchy)
                {
                    if (poolManager.pooledGOList[i].transform.position == pos)
                    {
                        if (poolManager.pooledGOList[i].GetComponent<AudioSource>().clip == clipAEliminar)
                        {
                            poolManager.pooledGOList[i].SetActive(false);
                            return;
                        }
                    }
                }
            }
        }
        else if (loopsDict.ContainsKey(t))
        {
            clipAEliminar = loopsDict[t].clip;

            for (int i = 0; i < poolManager.pooledGOList.Count; i++)
            {
                if (poolManager.pooledGOList[i].activeInHierarchy)
                {
                    if (poolManager.pooledGOList[i].transform.position == pos)
                    {
                        if (poolManager.pooledGOList[i].GetComponent<AudioSource>().clip == clipAEliminar)
                        {
                            poolManager.pooledGOList[i].SetActive(false);
                            return;
                        }
                    }
                }
            }
        }
        else if (random3Dict.ContainsKey(t))
        {
            AudioClip unClip1 = random3Dict[t][0];
            AudioClip unClip2 = random3Dict[t][1];
            AudioClip unClip3 = random3Dict[t][2];

            for (int i = 0; i < poolManager.pooledGOList.Count; i++)
            {
                if (poolManager.pooledGOList[i].activeInHierarchy)
                {
                    if (poolManager.pooledGOList[i].transform.position == pos)
                    {
                        if (poolManager.pooledGOList[i].GetComponent<AudioSource>().clip == unClip1
                        ||
                        poolManager.pooledGOList[i].GetComponent<AudioSource>().clip == unClip2
                        ||
                        poolManager.pooledGOList[i].GetComponent<AudioSource>().clip == unClip3)
                        {
                            poolManager.pooledGOList[i].SetActive(false);
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
        }
    }
    //---------------------Fin de Stop Loops

    //--------------------- Loops Management
    public static void SetPitch(string t, float newPitch)
    {
        // Sets the loop's pitch at once, first activating and starting the loop if it is idle; a
        // loop that is already playing is not restarted.
        if (qsmGO == null)
        {
            Initialize();
        }

        if (!loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return;
        }

        if (!loopsDict[t].gameObject.activeInHierarchy)
        {
            loopsDict[t].gameObject.SetActive(true);
        }

        AudioSource audioLoop = loopsDict[t];

        if (!audioLoop.isPlaying)
        {
            audioLoop.Play();
        }

        audioLoop.pitch = newPitch;
    }

    public static void ChangePitch(string t, float newPitch, float duration)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (!loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return;
        }

        // Starts ChangePitch_IE, which gradually moves the pitch to newPitch over duration
        // seconds.
        qsm.StartCoroutine(qsm.ChangePitch_IE(t, newPitch, duration));
    }

    public IEnumerator ChangePitch_IE(string t, float newPitch, float duration)
    {
        if (!loopsDict[t].gameObject.activeInHierarchy)
        {
            loopsDict[t].gameObject.SetActive(true);
        }

        AudioSource audioLoop = loopsDict[t];

        if (!audioLoop.isPlaying)
        {
            audioLoop.Play();
        }

        // Linear ramp from the pitch at start: t2 grows by deltaTime/duration each frame and Lerp
        // clamps it, so the last frame lands on newPitch. Example: 1 to 0 over 0.8 s at 60 fps
        // takes about 48 frames, about 0.021 lower each frame.
        float pitchInicial = audioLoop.pitch;

        float t2 = 0f;
        float rate = 1f / duration;

        while (t2 < 1f)
        {
            t2 += Time.deltaTime * rate;
            audioLoop.pitch = Mathf.Lerp(pitchInicial, newPitch, t2);
            yield return null;
        }
    }
    //--------------------Loops Management

    //-------------------Loops Especial Vinyl
    public static void VinylStart(string t)
    {
        // An idle loop is started at pitch 0 and ramped to 1 over 0.5 s, a spin-up; a loop already
        // playing ramps from its current pitch to 1.
        if (qsmGO == null)
        {
            Initialize();
        }

        if (!loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return;
        }

        if (!loopsDict[t].gameObject.activeInHierarchy)
        {
            loopsDict[t].gameObject.SetActive(true);
        }

        AudioSource audioLoop = loopsDict[t];

        if (!audioLoop.isPlaying)
        {
            audioLoop.pitch = 0f;
            audioLoop.Play();
        }

        ChangePitch(t, 1f, 0.5f);
    }

    public static void VinylStop(string t)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (!loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return;
        }

        // Spin-down runs as a coroutine so the deactivation can wait for the ramp.
        qsm.StartCoroutine(qsm.VinylStop_IE(t));
    }

    /// <summary>
    /// Starts an idle loop at pitch 1, yields on a 0.8 s ramp down to 0 until it ends, then
    /// deactivates the object, which ends playback. The pitch stays at 0 afterwards.
    /// </summary>
    public IEnumerator VinylStop_IE(string t)
    {
        if (!loopsDict[t].gameObject.activeInHierarchy)
        {
            loopsDict[t].gameObject.SetActive(true);
        }

        AudioSource audioLoop = loopsDict[t];

        if (!audioLoop.isPlaying)
        {
            audioLoop.pitch = 1f;
            audioLoop.Play();
        }

        yield return qsm.StartCoroutine(qsm.ChangePitch_IE(t, 0f, 0.8f));
        loopsDict[t].gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises the pitch by 0.1 over 0.5 s relative to its current value, for example 1.0 to 1.1. An
    /// idle loop is started at pitch 0 first, so that first step ends at 0.1.
    /// </summary>
    public static void LoopPitchUp(string t)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (!loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return;
        }

        if (!loopsDict[t].gameObject.activeInHierarchy)
        {
            loopsDict[t].gameObject.SetActive(true);
        }

        AudioSource audioLoop = loopsDict[t];

        if (!audioLoop.isPlaying)
        {
            audioLoop.pitch = 0f;
            audioLoop.Play();
        }

        qsm.StartCoroutine(qsm.PitchLerp_IE(t, 0.1f, 0.5f));
    }

    /// <summary>
    /// Mirror of LoopPitchUp, lowering by 0.1; from an idle start at 0 the pitch ends at -0.1.
    /// </summary>
    public static void LoopPitchDown(string t)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (!loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return;
        }

        if (!loopsDict[t].gameObject.activeInHierarchy)
        {
            loopsDict[t].gameObject.SetActive(true);
        }

        AudioSource audioLoop = loopsDict[t];

        if (!audioLoop.isPlaying)
        {
            audioLoop.pitch = 0f;
            audioLoop.Play();
        }

        qsm.StartCoroutine(qsm.PitchLerp_IE(t, -0.1f, 0.5f));
    }

    public IEnumerator PitchLerp_IE(string t, float quantity, float duration)
    {
        if (!loopsDict[t].gameObject.activeInHierarchy)
        {
            loopsDict[t].gameObject.SetActive(true);
        }

        AudioSource audioLoop = loopsDict[t];

        if (!audioLoop.isPlaying)
        {
            audioLoop.Play();
        }

        // The target is fixed from the pitch read when this coroutine starts. A second call made
        // mid-ramp therefore adds 0.1 to the partly changed value, not to the first call's target.
        float pitchInicial = audioLoop.pitch;
        float pitchFinal = pitchInicial + quantity;

        float t2 = 0f;
        float rate = 1f / duration;

        while (t2 < 1f)
        {
            t2 += Time.deltaTime * rate;
            audioLoop.pitch = Mathf.Lerp(pitchInicial, pitchFinal, t2);
            yield return null;
        }
    }
    //-------------------Fin de Loops Especial Vinyl

    public static void PlayButton(string n)
    {
        // Does not call Initialize; it reads qsmScriptable and oneShotAS directly, so
        // initialization must already have happened. The chosen clip plays at full scale on
        // oneShotAS.
        if (n == sonidosBoton[1])//Big
        {
            if (qsmScriptable.botonesGrandes == null)
            {
                Debug.LogWarning("Big Buttons sound not assigned.");
                return;
            }
            oneShotAS.PlayOneShot(qsmScriptable.botonesGrandes);
        }
        else if (n == sonidosBoton[2])//Little
        {
            if (qsmScriptable.botonesPequenos == null)
            {
                Debug.LogWarning("Small Buttons sound not assigned.");
                return;
            }
            oneShotAS.PlayOneShot(qsmScriptable.botonesPequenos);
        }
    }

    /// <summary>
    /// Uses the sound's own length as its PlayOnce window, so repeats are ignored until the first
    /// sound could have ended. The maps are checked before any Initialize, so before initialization
    /// this only logs the not-found warning.
    /// </summary>
    public static void PlayOnceIfNotPlaying(string t)//PLAYONCEIFNOT
    {
        //La idea es que no se pueda llamar varias veces seguidas para poner muchos sonidos de golpe.
        if (oneShotDict.ContainsKey(t))
        {
            PlayOnce(t, oneShotDict[t].length);
        }
        //En Random3 lo que aquí llamamos nombre (y que NO se pueda reproducir de golpe) es el clip1.
        else if (random3Dict.ContainsKey(t))
        {
            // For Random3 the window is the length of the first non-null slot, whichever clip then
            // plays. With all three slots null nothing happens and nothing is logged.
            if (random3Dict[t][0] != null)//clip1
            {
                PlayOnce(t, random3Dict[t][0].length);
            }
            else if (random3Dict[t][1] != null)//clip2
            {
                PlayOnce(t, random3Dict[t][1].length);
            }
            else if (random3Dict[t][2] != null)//clip3
            {
                PlayOnce(t, random3Dict[t][2].length);
            }
            //si no ponemos el nombre de alguno de estos tres cuando lo llamemos, no se reproducirá.
        }
        else if (loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("Loops can't use PlayOnce");
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
        }
    }

    public static void PlayOnce(string t)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // The window comes from defaultOverlapping in the settings asset.
        PlayOnce(t, qsmScriptable.defaultOverlapping);
    }

    public static void PlayOnce(string t, float segundos)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // Only one-shot and Random3 names are accepted here.
        if (!oneShotDict.ContainsKey(t) && !random3Dict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager (OneShot/Random3)");
            return;
        }

        // A name still inside its window is dropped, not queued. Example: PlayOnce("x", 0.3)
        // called at 0 s, 0.1 s and 0.35 s plays at 0 s and 0.35 s; the 0.1 s call is lost.
        if (qsm.reproduciendoList.Contains(t))
        {
            return;
        }

        qsm.StartCoroutine(qsm.PlayOnce_IE(t, segundos));
    }

    public IEnumerator PlayOnce_IE(string t, float segundos)
    {
        // The name is listed before playing and removed after segundos, no matter how long the
        // sound itself lasts; playback goes through Play(t) at full volume.
        reproduciendoList.Add(t);
        Play(t);

        yield return new WaitForSeconds(segundos);

        reproduciendoList.Remove(t);
    }
    //--------------------- Fin de PlayOnce


    //------------------------Playlist
    public static void PlayMenuMusic()
    {
        // Plays the menu playlist on the menu source; PlayMusic handles the fade of the game side
        // and the shuffle.
        if (qsmGO == null)
        {
            Initialize();
        }

        qsm.PlayMusic(menuMusicAS, null, false);
    }

    /// <summary>
    /// With a clip given, that clip loops on the menu source and the playlist is skipped.
    /// </summary>
    public static void PlayMenuMusic(AudioClip cancionDirecta)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        qsm.PlayMusic(menuMusicAS, cancionDirecta, false);
    }

    public static void PlayGameMusic()
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        qsm.PlayMusic(gameMusicAS, null, false);
    }

    public static void PlayGameMusic(AudioClip cancionDirecta)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        qsm.PlayMusic(gameMusicAS, cancionDirecta, false);
    }

    //Solo puede reproducir musica en el Where
    public void PlayMusic(AudioSource miAS, AudioClip cancionDirecta, bool forzarNoFade)//La llama el boton de empezar en el Menu. Lo llama el cambio de escena Menu/Game
    {
        //comprobamos que no se esté reproduciendo la otra AudioSource por mucho que se hayan llamado a los Play(s) "a la vez".
        AudioSource theOtherAS;
        // Only menuMusicAS selects the menu side; any other source passed in is treated as the
        // game side, with the menu source as its partner.
        List<AudioClip> misClipsList;
        if (miAS == menuMusicAS)
        {
            theOtherAS = gameMusicAS;
            misClipsList = menuMusicFinalList;
        }
        else
        {
            theOtherAS = menuMusicAS;
            misClipsList = gameMusicFinalList;
        }

        //Hacemos Fade de la contraria
        if (theOtherAS.isPlaying)
        {
            // The other side fades through FadeOutMusic_IE when musicFade is on and forzarNoFade
            // is false; otherwise it stops at once.
            if (qsmScriptable.musicFade && !forzarNoFade)
            {
                StartCoroutine(FadeOutMusic_IE(theOtherAS));
            }
            else
            {
                theOtherAS.Stop();
            }
        }

        if (cancionDirecta != null)
        {
            //Si se pone una canción directa reproducimos esa
            miAS.clip = cancionDirecta;
            // A direct clip always loops, whatever the shuffle setting.
            miAS.loop = true;
        }
        else
        {
            int cuantosSongs = misClipsList.Count;
            // With an empty playlist the method returns here, after the other side has already
            // been faded or stopped, so no music starts on either side.
            if (cuantosSongs == 0)
            {
                //si no hay canciones no hacemos nada
                return;
            }
            if (cuantosSongs == 1 || !qsmScriptable.shuffle)
            {
                //si solo hay 1 canción o no hay casualidad elegimos una y la reproducimos en bucle
                int miRandom = Random.Range(0, misClipsList.Count);
                // Even with shuffle off, the one song that loops is picked at random from the
                // whole list; with a single song it is index 0.
                miAS.clip = misClipsList[miRandom];
                miAS.loop = true;
            }
            else
            {
                //si hay casualidad, elegiremos la primera al azar y luego seguiremos con lo que haya en el inspector.
                StopCoroutine("EligeSong");
                // Started by name so StopCoroutine("EligeSong") here and in ChangeSong can end an
                // earlier playlist loop. StartCoroutine runs EligeSong at once up to its first
                // wait, so when where is this side or Pause the first song is already set and
                // playing. Otherwise no clip is chosen here.
                StartCoroutine("EligeSong", miAS);
            }
        }

        //fade in del volumen
        if (qsmScriptable.musicFade && !forzarNoFade)
        {
            StartCoroutine(FadeInMusic_IE(miAS));
        }
        else
        {
            // Without a fade the volume jumps straight to musicVol.
            miAS.volume = musicVol;
        }

        // Every path ends here: the source is stopped now and played again next frame, including a
        // song EligeSong just started.
        StartCoroutine(PlayRetardado(miAS));
    }

    IEnumerator PlayRetardado(AudioSource miAS)// refrescamos AudioSource.stop()/play() para darle soporte a WebGL
    {
        // Play in the next frame starts whatever clip miAS holds at that moment.
        miAS.Stop();
        yield return null;
        miAS.Play();
    }

    IEnumerator FadeOutMusic_IE(AudioSource theOtherAS)
    {
        // This names the side being switched to: fading out menu music belongs to Game, and fading
        // out game music belongs to Menu.
        Where dondeEmpiezoElFadeOut;

        if (theOtherAS == menuMusicAS)
        {
            menuMusicTimeSamples = menuMusicAS.timeSamples;//Para cuando se reactive esta música se reproducirá en el momento exacto por el que se quedó
            dondeEmpiezoElFadeOut = Where.Game;
        }
        else
        if (theOtherAS == gameMusicAS)
        {
            gameMusicTimeSamples = gameMusicAS.timeSamples;//Para cuando se reactive esta música se reproducirá en el momento exacto por el que se quedó
            dondeEmpiezoElFadeOut = Where.Menu;
        }
        else
        {
            yield break;//si llega alguna otra cosa que no es música salimos
        }

        // Linear fade from the current volume to 0 over musicFadeTime; for example, 0.8 over 2 s
        // is 0.4 after 1 s. If where moves away from the expected side, the loop quits early and
        // leaves the volume partly lowered.
        float fadeTime = qsmScriptable.musicFadeTime;
        float desdeVolumen = theOtherAS.volume;

        float t = 0f;
        float rate = 1f / fadeTime;

        //Esta música la paramos cuando llegamos a t=1 (donde va a volume=0) con lo que debe continuar mientras estemos en el where o estemos en Pause
        //OtherMusic suena en la AudioSource del menú, así que cuenta como el where del menú
        while (t < 1f && (where == dondeEmpiezoElFadeOut || where == Where.Pause || (where == Where.OtherMusic && dondeEmpiezoElFadeOut == Where.Menu)))
        {
            t += Time.deltaTime * rate;
            theOtherAS.volume = Mathf.Lerp(desdeVolumen, 0, t);
            yield return null;
        }

        // The source is stopped, with its position saved again, only if where is not its own side.
        // A quick return to that side keeps it playing, so the matching fade-in can raise it
        // again.
        if (theOtherAS == menuMusicAS)
        {
            if (where != Where.Menu)//vuelve a confirmar si el volumen está 0, y para, usando esto soluciono un bug que teniamos
            {
                menuMusicTimeSamples = menuMusicAS.timeSamples;//Para cuando se reactive esta música se reproducirá en el momento exacto por el que se quedó
                theOtherAS.Stop();
            }
        }
        else
        if (theOtherAS == gameMusicAS)
        {
            if (where != Where.Game)
            {
                gameMusicTimeSamples = gameMusicAS.timeSamples;//Para cuando se reactive esta música se reproducirá en el momento exacto por el que se quedó
                theOtherAS.Stop();
            }
        }
        else//si llega aqui es que es música pero otra que no es ninguna de estas dos y se la carga
        {
            theOtherAS.Stop();
        }
    }

    IEnumerator FadeInMusic_IE(AudioSource miAS)
    {
        // Writes back the saved sample position, then ramps from the current volume, or from 0 if
        // idle, up to musicVol over musicFadeTime. Raising stops as soon as where leaves the side,
        // keeping whatever level was reached.
        Where dondeEmpiezoElFadeIn;

        if (miAS == menuMusicAS)
        {
            dondeEmpiezoElFadeIn = Where.Menu;
            menuMusicAS.timeSamples = menuMusicTimeSamples;
        }
        else
        if (miAS == gameMusicAS)
        {
            gameMusicAS.timeSamples = gameMusicTimeSamples;
            dondeEmpiezoElFadeIn = Where.Game;
        }
        else
        {
            yield break;//si llega alguna otra cosa que no es música salimos
        }

        float fadeTime = qsmScriptable.musicFadeTime;
        float desdeVolumen;

        if (miAS.isPlaying)
        {
            desdeVolumen = miAS.volume;
        }
        else
        {
            desdeVolumen = 0;
        }

        float hastaVolumen = musicVol;

        float t = 0f;
        float rate = 1f / fadeTime;

        //Esta música se sube mientras estemos en el where o estemos en Pause (OtherMusic cuenta como el del menú)
        while (t < 1f && (where == dondeEmpiezoElFadeIn || where == Where.Pause || (where == Where.OtherMusic && dondeEmpiezoElFadeIn == Where.Menu)))
        {
            t += Time.deltaTime * rate;
            miAS.volume = Mathf.Lerp(desdeVolumen, hastaVolumen, t);
            yield return null;
        }
    }

    public static void ChangeSong()//se llama desde el Menu(ClickButtons) y desde el OnSceneChanged
    {
        // The menu source is used only when where is Menu; every other value, Pause included,
        // restarts shuffling on the game source. EligeSong does nothing with fewer than two songs.
        if (where == Where.Menu)
        {
            qsm.StopCoroutine("EligeSong");
            qsm.StartCoroutine("EligeSong", menuMusicAS);
        }
        else
        {
            qsm.StopCoroutine("EligeSong");
            qsm.StartCoroutine("EligeSong", gameMusicAS);
        }
    }

    IEnumerator EligeSong(AudioSource miAS)
    {
        Where dondeEmpiezoACambiarCanciones;
        List<AudioClip> misClipsList;
        // The last index is read into a local here and the static copy is updated on every pick,
        // so the no-repeat rule holds across restarts.
        int miLastPlayedNum;

        if (miAS == menuMusicAS)
        {
            dondeEmpiezoACambiarCanciones = Where.Menu;
            misClipsList = menuMusicFinalList;
            miLastPlayedNum = menuLastPlayedNum;
        }
        else
        {
            dondeEmpiezoACambiarCanciones = Where.Game;
            misClipsList = gameMusicFinalList;
            miLastPlayedNum = gameLastPlayedNum;
        }

        int cuantasSongs = misClipsList.Count;
        if (cuantasSongs < 2)//comprobamos que haya por lo menos 2 canciones sino no hacemos nada
        {
            yield break;
        }

        // Keeps choosing while where stays on this side or is Pause. After a change the current
        // song plays to its end, since loop is off, and the next check ends the coroutine.
        while (dondeEmpiezoACambiarCanciones == where || where == Where.Pause)//si me he movido de donde empecé dejo de eligir canciones
        {
            int miRandom = Random.Range(0, cuantasSongs);

            // An immediate repeat is avoided by stepping to the next index with wrap-around.
            // Example with 3 songs: last 2 and pick 2 gives 0; last 0 and pick 0 gives 1.
            if (miRandom == miLastPlayedNum)
            {
                if (miRandom + 1 < cuantasSongs)
                {
                    miRandom++;
                }
                else
                {
                    miRandom = 0;
                }
            }
            miLastPlayedNum = miRandom;

            if (miAS == menuMusicAS)
            {
                menuLastPlayedNum = miRandom;
            }
            else
            {
                gameLastPlayedNum = miRandom;
            }

            miAS.Stop();
            miAS.loop = false;
            miAS.clip = misClipsList[miRandom];
            miAS.Play();
            // WaitForSeconds uses scaled game time, so the next song is chosen one clip length
            // later in scaled time.
            yield return new WaitForSeconds(miAS.clip.length);
        }

    }
    //------------------------Fin de Playlist 


    //--------------------------Loops management
    public static void StopMusic()
    {
        // Setting where to NoMusicHere makes running fade and playlist coroutines end at their
        // next check; both music sources stop immediately.
        if (qsmGO == null)
        {
            Initialize();
        }

        where = Where.NoMusicHere;
        menuMusicAS.Stop();
        gameMusicAS.Stop();
    }

    public static void StopMusicWithFadeOut()
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        where = Where.NoMusicHere;

        // Only the menu source fades if it is playing, otherwise the game source; the overload
        // taking seconds fades both. After the fade, AudioFadeOut_IE stops the source because
        // where no longer matches its side.
        if (menuMusicAS.isPlaying)
        {
            AudioFadeOut(menuMusicAS, qsmScriptable.musicFadeTime);
            return;
        }
        if (gameMusicAS.isPlaying)
        {
            AudioFadeOut(gameMusicAS, qsmScriptable.musicFadeTime);
            return;
        }
    }

    public static void StopMusicWithFadeOut(float seconds)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        where = Where.NoMusicHere;

        if (menuMusicAS.isPlaying)
        {
            AudioFadeOut(menuMusicAS, seconds);
        }
        if (gameMusicAS.isPlaying)
        {
            AudioFadeOut(gameMusicAS, seconds);
        }
    }

    public static void PlayLoopWithFadeIn(string t, float duracion)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (!loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return;
        }

        // The loop object is activated and restarted, then faded from 0 up to soundVol over
        // duracion.
        AudioSource unLoopAS = loopsDict[t];
        unLoopAS.gameObject.SetActive(true);
        unLoopAS.Stop();
        unLoopAS.Play();
        qsm.StartCoroutine(qsm.AudioFadeIn_IE(unLoopAS, duracion));
    }

    public static void AudioFadeIn(AudioSource miAS, float duracion)
    {
        qsm.StartCoroutine(qsm.AudioFadeIn_IE(miAS, duracion));
    }

    public IEnumerator AudioFadeIn_IE(AudioSource miAS, float duracion)
    {
        float hastaVolumen;

        // The target is musicVol for the two music sources and soundVol for every other source.
        if ((miAS == menuMusicAS) || (miAS == gameMusicAS))
        {
            hastaVolumen = musicVol;
        }
        else
        {
            hastaVolumen = soundVol;
        }

        miAS.Play();
        // Volume is set to 0 right after Play so the ramp starts silent. Example: duracion 2 s
        // gives a rate of 0.5 per second; at 60 fps t rises about 0.0083 per frame and reaches the
        // target after about 120 frames.
        miAS.volume = 0;

        float t = 0f;
        float rate = 1f / duracion;

        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            miAS.volume = Mathf.Lerp(0, hastaVolumen, t);
            yield return null;
        }
    }

    public static void AudioFadeIn(AudioSource miAS, float duracion, float hastaVolumen)
    {
        qsm.StartCoroutine(qsm.AudioFadeIn_IE(miAS, duracion, hastaVolumen));
    }

    public IEnumerator AudioFadeIn_IE(AudioSource miAS, float duracion, float hastaVolumen)
    {
        // The requested level is capped by the current setting: 0.9 with soundVol 0.6 fades only
        // to 0.6, while lower values are kept.
        if ((miAS == menuMusicAS) || (miAS == gameMusicAS))
        {
            if (hastaVolumen > musicVol)
            {
                hastaVolumen = musicVol;
            }
        }
        else
        {
            if (hastaVolumen > soundVol)
            {
                hastaVolumen = soundVol;
            }
        }

        miAS.Play();
        miAS.volume = 0;

        float t = 0f;
        float rate = 1f / duracion;

        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            miAS.volume = Mathf.Lerp(0, hastaVolumen, t);
            yield return null;
        }
    }

    public static void StopLoopWithFadeOut(string t, float duracion)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        if (!loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return;
        }

        AudioSource unLoopAS = loopsDict[t];

        // An idle loop is started so the fade has something to lower. When the fade ends at 0,
        // AudioFadeOut_IE stops the source but leaves its object active.
        if (!unLoopAS.isPlaying)
        {
            unLoopAS.Play();
        }

        qsm.StartCoroutine(qsm.AudioFadeOut_IE(unLoopAS, duracion, 0f));
    }

    public static void AudioFadeOut(AudioSource miAS, float duracion)
    {
        qsm.StartCoroutine(qsm.AudioFadeOut_IE(miAS, duracion, 0f));
    }

    public static void AudioFadeOut(AudioSource miAS, float duracion, float hastaVolumen)
    {
        qsm.StartCoroutine(qsm.AudioFadeOut_IE(miAS, duracion, hastaVolumen));
    }

    public IEnumerator AudioFadeOut_IE(AudioSource miAS, float duracion, float hastaVolumen)
    {
        // The fade goes from the volume at start to hastaVolumen.
        float desdeVolumen = miAS.volume;

        float t = 0f;
        float rate = 1 / duracion;

        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            miAS.volume = Mathf.Lerp(desdeVolumen, hastaVolumen, t);
            yield return null;
        }

        // Music sources stop only if where has left their side. Any other source is stopped even
        // when hastaVolumen is above 0, so AudioFadeOut(loop, 1, 0.3) ends at 0.3 and then stops.
        if (miAS == menuMusicAS)
        {
            if (where != Where.Menu)//Comprobamos que estamos en Where y paramos
            {
                miAS.Stop();
            }
        }
        else
        if (miAS == gameMusicAS)
        {
            if (where != Where.Game)
            {
                miAS.Stop();
            }
        }
        else
        {
            miAS.Stop();//Si ha llegado aquí es que no estamos en ningún sitio con lo que paramos cualquier cosa.
        }
    }
    //--------------------------Fin de Loops Management

    public static bool IsLoopPlaying(string t)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // An unknown name logs and returns false, the same value a stopped loop gives.
        if (!loopsDict.ContainsKey(t))
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return false;
        }

        if (loopsDict[t].isPlaying)
        {
            return true;
        }

        return false;
    }

    public static float SoundLength(string t)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // Returns the clip length in seconds for one-shots and loops. Random3 and unknown names
        // return 0 with a warning, so 0 does not tell a missing name from an empty clip.
        if (oneShotDict.ContainsKey(t))
        {
            return oneShotDict[t].length;
        }
        else if (loopsDict.ContainsKey(t))
        {
            return loopsDict[t].clip.length;
        }
        else if (random3Dict.ContainsKey(t))
        {
            Debug.LogWarning("SoundLength is not available for Random3");
            return 0f;
        }
        else
        {
            Debug.LogWarning("The name " + t + " doesn't exist in Q Sound Manager");
            return 0f;
        }
    }

    //Estos van siempre conectados a los Toggles
    public static void Music(bool estado)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // Disabling the components silences both music sources; enabling them does not by itself
        // start music.
        menuMusicAS.enabled = estado;
        gameMusicAS.enabled = estado;

        // The flag is stored without PlayerPrefs.Save; a later Save, such as the ones in the
        // volume setters, writes it to disk.
        PlayerPrefs.SetInt("QSM_music", (music) ? 1 : 0);

        if (estado)
        {
            // When turned on and the current side's source is idle, music restarts without a fade.
            // A scene object's fixed song is used when songAlAzar is off and a song is set;
            // otherwise the playlist plays. An active QSM_Game or QSM_Menu object is expected in
            // the scene for this path.
            if (where == Where.Game && !gameMusicAS.isPlaying)
            {
                //Buscamos la canción del QSM_Game si tiene una asignada
                QSM_Game miGameScriptObj = FindObjectOfType(typeof(QSM_Game)) as QSM_Game;
                if (!miGameScriptObj.songAlAzar)//Comprobamos que no tenga canciones al azar
                {
                    if (miGameScriptObj.song != null)//Comprobamos que tenga alguna canción concreta asignada
                    {
                        qsm.PlayMusic(gameMusicAS, miGameScriptObj.song, true);
                    }
                    else
                    {
                        qsm.PlayMusic(gameMusicAS, null, true);
                    }
                }
                else
                {
                    qsm.PlayMusic(gameMusicAS, null, true);
                }
            }
            else if (where == Where.Menu && !menuMusicAS.isPlaying)
            {
                QSM_Menu miMenuScriptObj = FindObjectOfType(typeof(QSM_Menu)) as QSM_Menu;
                if (!miMenuScriptObj.songAlAzar)
                {
                    if (miMenuScriptObj.song != null)
                    {
                        qsm.PlayMusic(menuMusicAS, miMenuScriptObj.song, true);
                    }
                    else
                    {
                        qsm.PlayMusic(menuMusicAS, null, true);
                    }
                }
                else
                {
                    qsm.PlayMusic(menuMusicAS, null, true);
                }
            }
        }
    }

    public static void Sound(bool estado)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // Muting goes through the global AudioListener.volume, which the music sources ignore, so
        // only effects go silent; the flag is stored without Save.
        if (estado)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }

        PlayerPrefs.SetInt("QSM_sound", (sound) ? 1 : 0);
    }

    public void MusicVolume(float v)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // Instance overload that always persists the value.
        MusicVolume(v, true);
    }

    public static void MusicVolume(float v, bool guardar)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // Clamp01 keeps the value in 0..1, so 1.4 becomes 1 and -0.2 becomes 0. Both music sources
        // and musicVol get the clamped value, and guardar decides whether it is saved to
        // PlayerPrefs.
        v = Mathf.Clamp01(v);
        menuMusicAS.volume = v;
        gameMusicAS.volume = v;

        musicVol = v;

        if (guardar)
        {
            PlayerPrefs.SetFloat("QSM_musicVolume", v);
            PlayerPrefs.Save();
        }
    }

    public static void SoundVolume(float v)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        // Static overload that always persists the value.
        SoundVolume(v, true);
    }

    public static void SoundVolume(float v, bool guardar)
    {
        if (qsmGO == null)
        {
            Initialize();
        }

        v = Mathf.Clamp01(v);

        // Writes the clamped value to every non-music source collected in Initialize, loops and
        // oneShotAS included; pooled sources are not in that array.
        foreach (AudioSource unAS in todasLasAudioSources)
        {
            if (unAS != menuMusicAS && unAS != gameMusicAS)
            {
                unAS.volume = v;
            }
        }

        soundVol = v;
        if (guardar)
        {
            PlayerPrefs.SetFloat("QSM_soundVolume", v);
            PlayerPrefs.Save();
        }
    }
} // Fin de QSM
