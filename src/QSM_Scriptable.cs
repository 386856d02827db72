/*
 * Holds the sound manager's settings as a ScriptableObject asset: button clicks, music fading and
 * shuffling, listener handling and the lists of music and sound entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QSM_Scriptable : ScriptableObject {
	public bool changeMusicOnReload = false;
	public bool debugQSM;
	
    public AudioClip botonesGrandes;
    public AudioClip botonesPequenos;
    public bool createAudioListener = true;
    public bool disableOtherAudioListeners = true;
    
    public bool musicFade = true;
	public float musicFadeTime = 1;
	public bool shuffle = true;

	/// <summary>
	/// QSM_PoolManager creates this many hidden AudioSources in its Awake before any Spawn call.
	/// </summary>
	public int pooledAudioSources = 10;

	public float defaultOverlapping = 0.08f;

	public List <MenuMusicClass> menuMusicList = new List <MenuMusicClass> (1);
	public List <GameMusicClass> gameMusicList = new List <GameMusicClass> (1);
	public List <OneShotClass> oneShotList = new List <OneShotClass> (1);
	public List <LoopsClass> loopsList = new List <LoopsClass> (1);
	public List <Random3Class> random3List = new List <Random3Class> (1);
}
