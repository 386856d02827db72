/*
 * Demo buttons for positioned playback through QSM. Enabling fades music out over 0.5 s. Two
 * coroutines fire ten sounds 0.3 s apart at random positions, and an "engine" loop is started and
 * stopped at a stored position.
 */
using UnityEngine;
using System.Collections;

public class Demo4_3DSounds : MonoBehaviour {
	
	void OnEnable () {
		QSM.StopMusicWithFadeOut (0.5f);
	}
	
	public void PlayOneShots() {
		StartCoroutine (PlayOneShots_IE());
	}
	IEnumerator PlayOneShots_IE() {
		int veces = 0;
		while ( veces < 10 ) {
			string clip;
			// Range(0,10) excludes 10, so cases 0–4 each have a 1-in-10 chance and "bubble" takes
			// the remaining 5 in 10.
			switch ( Random.Range (0,10) ) {
			case 0:
				clip = "coin";
				break;
			case 1:
				clip = "mec";
				break;
			case 2:
				clip = "diamond";
				break;
			case 3:
				clip = "voice1";
				break;
			case 4:
				clip = "voice2";
				break;
			default:
				clip = "bubble";
				break;
			}
			// Integer Random.Range gives x and y in -50..49 and z in 0..4.
			QSM.Play (clip, new Vector3(Random.Range (-50,50), Random.Range (-50,50), Random.Range (0,5) ) );
			
			veces++;
			yield return new WaitForSeconds ( 0.3f );
		}
		
	}
	
	public void PlayRandom3s() {
		StartCoroutine (PlayRandom3s_IE());
	}
	IEnumerator PlayRandom3s_IE() {
		int veces = 0;
		while ( veces < 10 ) {
			QSM.Play ("steps",  new Vector3(Random.Range (-50,50), Random.Range (-50,50), Random.Range (0,5) ) );
			veces++;
			yield return new WaitForSeconds ( 0.3f );
		}
		
	}
	
	// Se puede posicionar cada emisor donde queramos. Aquí de momento no tengo ningún emisor, puesto que estamos en 2D.
	Vector3 loopPosition = Vector3.zero;
	
	/// <summary>
	/// Stops the running loop at its previous position before picking a new one, because the stop
	/// call takes the same position the loop was started with.
	/// </summary>
	public void PlayMyLoop() {
		QSM.Stop("engine", loopPosition);
		loopPosition = new Vector3(Random.Range (-50,50), Random.Range (-50,50), Random.Range (0,5) );
		QSM.Play ("engine", loopPosition);
	}
	
	public void StopMyLoop () {
		QSM.Stop ("engine", loopPosition);
	}	
}
