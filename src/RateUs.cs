using UnityEngine;
using System.Collections;

public class RateUs : MonoBehaviour {
	public bool enCualquierMomento = true;
	public float segundosPrimerUso = 300;
	public int cadaCuantosUsos = 3;

	void Awake() {
		Q.rateUs = this;
	}

	/// <summary>
	/// Shows the prompt on a timer: after segundosPrimerUso on the first run, then after 60 s on
	/// every cadaCuantosUsos-th run.
	/// </summary>
	IEnumerator Start() { //entra aqui y sale inmediatamente si no es momento de preguntar
		if(enCualquierMomento == false) {
			yield break;
		}
		// Waits one frame so Reset.Awake has already updated appUsos.
		yield return null;
		if(PlayerPrefs.GetInt("RateUs_NoVolverAPreguntar") == 0) {
			if(Q.appUsos == 1) { //Primer uso, a los segundosPrimerUso segundos 
				yield return new WaitForSeconds(segundosPrimerUso);
				if(PlayerPrefs.GetInt("RateUs_NoVolverAPreguntar") == 0) Q.ff.InstPanel("RateUs"); //un "nunca" durante la espera también cuenta
			} else if(Q.appUsos % cadaCuantosUsos == 0) { //Resto de usos, a los 60 segundos
				yield return new WaitForSeconds(60);
				if(PlayerPrefs.GetInt("RateUs_NoVolverAPreguntar") == 0) Q.ff.InstPanel("RateUs");
			}
		}
	}

	/// <summary>
	/// Returns true only when it did show the prompt, so the caller can skip the ad.
	/// </summary>
	public bool MostrarRateUs_SiProcede() {
		if(PlayerPrefs.GetInt("RateUs_NoVolverAPreguntar") == 0 && Q.appUsos % cadaCuantosUsos == 0) { 
			Q.ff.InstPanel("RateUs");
			return true;
		} else {
			return false;
		}
	}
}
