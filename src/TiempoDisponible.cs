using UnityEngine;
using System.Collections;

public class TiempoDisponible : MonoBehaviour {
	// en la propia escena, y lo ponemos como componente de la propia escena
	public UILabel tiempoL;
	public float tiempoMax = 30; //tiempo máximo de juego. En la tuya, quizás sea distinto
	public CarreraCoches carreraCoches;

	private UISprite tiempoSP;
	public float tiempoQueda;

	/// <summary>
	/// Every enable restarts the countdown from tiempoMax.
	/// </summary>
	void OnEnable() {
		tiempoSP = this.GetComponent<UISprite>();
		Resetea();
	}

	public void Resetea() {
		tiempoL.text = "0\"";
		StopCoroutine ("CuentaAtras");
		StartCoroutine ("CuentaAtras");
	}

	private IEnumerator CuentaAtras() {
		// The countdown resets here rather than in Resetea, so a restarted coroutine always starts
		// full.
		tiempoQueda = tiempoMax;
		tiempoSP.fillAmount = 1;
		// If jugando is false when this starts, nothing is counted and the race is never ended
		// from here.
		while(CarreraCoches.jugando == true){
			tiempoQueda -= Time.deltaTime;  //puedo usar deltatime porque confío en que el tiempo de carrera sea de segundos enteros.
			tiempoSP.fillAmount = tiempoQueda/tiempoMax;
			tiempoL.text = tiempoQueda.ToString("F1") + "\"";
			// The carreraFinalizada check keeps the race from being finished twice.
			if(tiempoQueda <= 0 && CarreraCoches.carreraFinalizada == false) {
				carreraCoches.CarreraFinalizada();
				break;
			}
			yield return null;
		}
	}

}
