using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a list of AudioSource GameObjects; an inactive object counts as free and Spawn marks it in
/// use by activating it.
/// </summary>
public class QSM_PoolManager : MonoBehaviour {

	public List<GameObject> pooledGOList;
	public bool crearNuevoSiNoQuedanLibres = true;
	
    /*/////////////////////////////////////////////////
    // PoolManager FUNCTIONS                                              
    /////////////////////////////////////////////////*/
	void Awake () {
		pooledGOList = new List<GameObject> ();
		// The starting pool size comes from pooledAudioSources in the scriptable settings, which
		// must already be loaded before this Awake runs.
		for (int i = 0; i < QSM.qsmScriptable.pooledAudioSources; i++) {
            CreaNuevo();
		}
	}

	/*/////////////////////////////////////////////////
    // SPAWN FUNCTION                                              
    /////////////////////////////////////////////////*/
    public GameObject Spawn () {
		// Returns the first free entry in list order. A destroyed entry is replaced in the same
		// slot, but CreaNuevo also appends the new object, so it ends up listed twice.
		for (int i = 0; i < pooledGOList.Count; i++) {
			if (pooledGOList[i] == null) {		// no debería ocurrir con esta versión del código. 
				pooledGOList[i] = CreaNuevo();
                pooledGOList[i].SetActive(true);
                return pooledGOList[i];
            }
			if (!pooledGOList [i].activeInHierarchy) {
				pooledGOList[i].SetActive(true);
				return pooledGOList [i];
			}
		}
		// When every entry is busy, this either grows the pool by one or returns null, so callers
		// must handle null when growth is off.
		if (crearNuevoSiNoQuedanLibres) {
			GameObject nuevoGO = CreaNuevo ();
			nuevoGO.SetActive (true);
			return nuevoGO;
		} else return null;
	}

    /*/////////////////////////////////////////////////
	// CREAGO NUEVO FUNCTION
	/////////////////////////////////////////////////*/
	GameObject CreaNuevo () {
		GameObject pooledGO = new GameObject ("PooledAS");
		AudioSource pooledAS = pooledGO.AddComponent<AudioSource>();
		pooledAS.playOnAwake = false;
		pooledAS.loop = false;
		pooledAS.bypassEffects = true;								// Filter effects are bypassed on this AudioSource. Low Cost Performance
		pooledAS.bypassListenerEffects = true;						// If set, the sound from this AudioSource will not be affected by 3D spatialization effects like Reverb filters and FIR. Low Cost Performance
		pooledAS.bypassReverbZones = true;
		// Fully 3D with linear rolloff, so volume depends on distance to the listener.
		pooledAS.spatialBlend = 1;
		pooledAS.rolloffMode = AudioRolloffMode.Linear;
		pooledAS.volume = QSM.soundVol;
        pooledGO.transform.parent = QSM.audioSourcesT;
		// QSM.todasLasAudioSources debe actualizarse con cada AudioSource que se añade en caliente.
		QSM.todasLasAudioSources = QSM.audioSourcesT.GetComponentsInChildren<AudioSource>(true);
		// Created inactive so it counts as free until Spawn hands it out.
		pooledGO.SetActive (false);
		pooledGOList.Add (pooledGO);
		
		return pooledGO;
	}
}
