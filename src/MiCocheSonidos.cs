using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the player car's engine loop and one-shot effects; the engine pitch follows
/// ConducirCoche.veloPlayer between normal and accelerating speed.
/// </summary>
public class MiCocheSonidos : MonoBehaviour {
	public ConducirCoche conducirCoche;

	public AudioClip engineLoopSound;
	public AudioClip noControlaSound;
	public AudioClip[] choqueSounds;
	public AudioClip[] frenazoSounds;
	public AudioClip choqueBarreraSound;
	public AudioClip tiempoExtraSound;
	public AudioClip explosionSound;
	public AudioClip gameOverSound;

	private AudioSource motorAS;
	private AudioSource shotsAS;

	private AudioSource musicAS;
	private AudioLowPassFilter filtroLowPass;
	
	void Awake () {
		motorAS = transform.Find("motorAS").GetComponent<AudioSource>();
		shotsAS = transform.Find("shotsAS").GetComponent<AudioSource>();
		musicAS = transform.Find("musicAS").GetComponent<AudioSource>();
		filtroLowPass = transform.Find("musicAS").GetComponent<AudioLowPassFilter>();

		// Started in Awake so the engine is heard before the player first accelerates.
		motorAS.clip = engineLoopSound;  //asigno el loop del coche, el más contínuo.
		motorAS.Play();

		// Starts with the music muffled by the low-pass filter until MusicaJugando is called.
		MusicaNoJugando();
	}

	public void MusicaNoJugando() {
		filtroLowPass.enabled = true;
	}

	public void MusicaJugando() {
		filtroLowPass.enabled = false;
	}

	private bool usandoAcelera = false;
	public void Acelera () {
		// The flag keeps a second pitch loop from starting while one is still running.
		if(usandoAcelera == false && ConducirCoche.controla == true) {
			usandoAcelera = true;
			StartCoroutine("Acelera_IE");
		}
	}

	private IEnumerator Acelera_IE(){
		motorAS.clip = engineLoopSound;  //asigno el loop del coche, el más contínuo.
		motorAS.Play();

		while(ConducirCoche.controla == true) {
			float valoracion = Mathf.InverseLerp(conducirCoche.veloPlayerNormal, conducirCoche.veloPlayerAcelerando, ConducirCoche.veloPlayer);  //calculo el pitch según la velocidad del coche
			// Maps speed to pitch 1..2.5; e.g. halfway between normal and accelerating speed gives
			// 1 + 0.5*1.5 = 1.75.
			motorAS.pitch = Mathf.Clamp(1 + (valoracion * 1.5f), 1f, 2.5f);
			yield return null;
		}
		// Cleared only when control is lost, so Acelera can start the loop again afterwards.
		usandoAcelera = false;
	}
 
	private bool usandoNoControla = false;
	public void NoControla () {
		if(usandoNoControla == false && ConducirCoche.controla == false){
			usandoNoControla = true;
			StartCoroutine("NoControla_IE");
		}
	}

	private IEnumerator NoControla_IE(){
		// Exact float equality: any speed other than exactly veloPlayerNormal counts as
		// accelerated.
		if(ConducirCoche.veloPlayer == conducirCoche.veloPlayerNormal) {  //Si el coche no estaba acelerado no hacemos nada
			usandoNoControla = false;
			yield break;
		}
		
		motorAS.clip = noControlaSound;
		motorAS.pitch = 1f;  //lo dejo en "1" que como sólo lo uso al estar parado, pues no me interesa que gire rápido
		motorAS.Play();
		while(ConducirCoche.controla == false) { //espero a que se recupere el control del coche
			yield return null;
		}
		// Once control returns the speed is forced back to normal, which ends the accelerated
		// state.
		ConducirCoche.veloPlayer = conducirCoche.veloPlayerNormal;
		usandoNoControla = false;
	}

	public void ColisionContraCoche() {
		// Random.Range with ints excludes the upper bound, so every clip in the array can be
		// picked; an empty array throws.
		shotsAS.PlayOneShot(choqueSounds[Random.Range(0,choqueSounds.Length)]);
	}

	public void ColisionContraBarrera() {
		shotsAS.PlayOneShot(choqueBarreraSound);
	}

	public void TiempoExtra() {
		shotsAS.PlayOneShot(tiempoExtraSound);
	}

	public void Frenazo() {
		shotsAS.PlayOneShot(frenazoSounds[Random.Range(0,frenazoSounds.Length)]);
	}

	public void SonidoExplosion() {
		shotsAS.PlayOneShot(explosionSound);
	}

	public void SonidoGameOver() {
		shotsAS.PlayOneShot(gameOverSound);
	}

	public void DesaceleraSonidoAlFinalizarJuego() {
		// Stopping first keeps two pitch loops from writing the pitch at once.
		StopCoroutine("DesaceleraSonidoAlFinalizarJuego_IE");
		StartCoroutine("DesaceleraSonidoAlFinalizarJuego_IE");
	}

	public IEnumerator DesaceleraSonidoAlFinalizarJuego_IE(){
		motorAS.clip = engineLoopSound;  //asigno el loop del coche, el más contínuo.
		motorAS.Play();

		// Runs only while the race stays finished; if the flag is already false the clip restarts
		// but the pitch is left as it was.
		while(CarreraCoches.carreraFinalizada == true) {
			float valoracion = Mathf.InverseLerp(conducirCoche.veloPlayerNormal, conducirCoche.veloPlayerAcelerando, ConducirCoche.veloPlayer);  //calculo el pitch según la velocidad del coche
			motorAS.pitch = Mathf.Clamp(1 + (valoracion * 1.5f), 1f, 2.5f);
			yield return null;
		
		}
	}
}
