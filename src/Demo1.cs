/*
 * Demo buttons that drive the QSM sound manager by clip name. Enabling stops any music. Public
 * methods start or stop the "house1" loop, shift its pitch, and play single sounds or timed
 * sequences through coroutines.
 */
using UnityEngine;
using System.Collections;

public class Demo1 : MonoBehaviour {
	
	void OnEnable () {
		QSM.StopMusic ();
	}
	
	public void PlayMyLoop() {
		QSM.VinylStart ("house1");
	}
	
	public void StopMyLoop() {
		QSM.VinylStop ("house1");
	}
	
	public void PicthUp() {
		QSM.LoopPitchUp ("house1");
	}
	
	public void PicthDown() {
		QSM.LoopPitchDown ("house1");
	}
	
	public void PlayMyRandom3() {
		QSM.Play ("steps");
	}
	
	public void PlayMySound() {
		QSM.Play ("voice1");
	}
	
	public void PlaySomeSounds() {
		StartCoroutine (UsePlaySomeSounds());
	}
	public IEnumerator UsePlaySomeSounds() {
		string[] clips = { "voice1", "mec", "coin", "voice2", "bubble", "diamond" };
		foreach ( string clip in clips ) {
			QSM.Play (clip);
			// Waiting each clip's length plays the six clips back to back rather than all at once.
			yield return new WaitForSeconds ( QSM.SoundLength (clip) );
		}
	}
	
	public void PlayRepeatedClips() {
		StartCoroutine (Usa_PlayRepeatedClips());
	}
	public IEnumerator Usa_PlayRepeatedClips() {
		float timeFinal = Time.time + 5f;
		// Plays "diamond" every 0 to 0.2 s until 5 s have passed, which averages about 50 plays at
		// a 0.1 s gap.
		while ( timeFinal > Time.time ) {
			QSM.Play ("diamond");
			yield return new WaitForSeconds ( Random.Range (0f, 0.2f) );
		}
	}
	
	public void PlayRepeatedClipsOnce() {
		StartCoroutine (Usa_PlayRepeatedClipsOnce());
	}
	/// <summary>
	/// Same 5-second burst as Usa_PlayRepeatedClips, but through PlayOnce with 0.1f, so the two can
	/// be compared.
	/// </summary>
	public IEnumerator Usa_PlayRepeatedClipsOnce() {
		float timeFinal = Time.time + 5f;
		while ( timeFinal > Time.time ) {
			QSM.PlayOnce ("diamond", 0.1f);
			yield return new WaitForSeconds ( Random.Range (0f, 0.2f) );
		}
	}
}
