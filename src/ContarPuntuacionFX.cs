/*
 * Runs a count-up effect on an NGUI label whose current text is taken as the final score. On
 * enable it waits one frame, parses the label text into the field for the chosen number type, and
 * shows the start value instead. After `delay` seconds, `ConteoFx` moves the shown value from
 * start to final over `duracion` seconds while a looping QSM sound plays. It then writes the exact
 * final value and stops the sound. The `PuntuacionInicial_*` setters let other scripts supply the
 * start value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContarPuntuacionFX : MonoBehaviour {

	/// <summary>
	/// Selects which start and final fields, which parse and which format every step uses; the
	/// three branches never mix.
	/// </summary>
	public enum Numero  {_int, _float, _long }
	[Header("Tipo de dato (int, float, long):")]
	public Numero numero;

	[Space(-10)]
	[Header("Haz clic en el label, para hacer la cuenta:")]
	public float delay = 0.2f;
	public float duracion = 1f;
	public float labelUpdateRate = 0.05f;

	[Tooltip("Puntuacion Actual que viene de otro script:")]
	public int numeroInicial_Int;
	[Tooltip("Decimales a del Puntuacion final (texto del label):")]
	public int decimales = 2;
	public float numeroInicial_Float;
	public long numeroInicial_Long;


	public string sonidoLoopQSM = "conteoPuntos";

	private UILabel miL;
	private int   puntuacionFinal_Int;
	private float puntuacionFinal_Float;
	private long puntuacionFinal_Long;

	void OnEnable () {
		StopCoroutine(Usa_OnEnable());
		StartCoroutine(Usa_OnEnable());
	}

	IEnumerator Usa_OnEnable() {
		miL = GetComponent<UILabel>();
		// Waits one frame before reading the label, so the parsed text is whatever the label holds
		// one frame after enabling.
		yield return null;
		if (numero == Numero._int) {
			// The label must hold a plain number. With the default style, int.Parse throws on text
			// such as "1,000", which ends this coroutine before the count starts.
			puntuacionFinal_Int = int.Parse(miL.text);
			// "#,0" groups thousands with no decimals: 12345 shows as "12,345" in a culture that
			// uses commas.
			miL.text = numeroInicial_Int.ToString("#,0");
		} else if (numero == Numero._float) {
			puntuacionFinal_Float = float.Parse(miL.text);
			miL.text = numeroInicial_Float.ToString("F"+decimales.ToString());
		} else if (numero == Numero._long) {
			puntuacionFinal_Long = long.Parse(miL.text);
			miL.text = numeroInicial_Long.ToString("#,0");
		}


		yield return new WaitForSeconds(delay);
		StopCoroutine(ConteoFx());
		StartCoroutine(ConteoFx());
	}

	IEnumerator ConteoFx() {
		// Turns the duration into progress per second. With duracion 2, rate is 0.5, so i reaches
		// 1 after about two seconds of frames. With duracion 0, the rate is infinite and the loop
		// ends after one frame.
		float rate = 1.0f / duracion;
		float i = 0.0f;

		if (sonidoLoopQSM != "") {QSM.Play(sonidoLoopQSM);}

		float ultimoLabelUpdate = Time.time;
		float floatLerp = 0f;

		while (i < 1.0) {
			if (numero == Numero._int) {
				// Mathf.Lerp interpolates in float, so the int and long values are converted to
				// float for every step.
				floatLerp = Mathf.Lerp (numeroInicial_Int, puntuacionFinal_Int, i);
			} else if (numero == Numero._float) {
				floatLerp = Mathf.Lerp (numeroInicial_Float, puntuacionFinal_Float, i);
			} else if (numero == Numero._long) {
				floatLerp = Mathf.Lerp (numeroInicial_Long, puntuacionFinal_Long, i);
			}

			// Throttles label writes. With labelUpdateRate 0.05, the text changes at most about 20
			// times a second, and the first change comes at least 0.05 s after the count starts.
			if (Time.time > ultimoLabelUpdate + labelUpdateRate) {
				ultimoLabelUpdate = Time.time;
				if (numero == Numero._int) {
					miL.text = floatLerp.ToString ("#,0");
				} else if (numero == Numero._float) {
					miL.text = floatLerp.ToString ("F" + decimales.ToString());
				} else if (numero == Numero._long) {
					miL.text = floatLerp.ToString ("#,0");
				}
			}

			i += rate * Time.deltaTime;
			yield return null;
		}

		// The last throttled write may show an intermediate value, so the exact final value is
		// written once the loop ends.
		if (numero == Numero._int) {
			miL.text = puntuacionFinal_Int.ToString ("#,0");
		} else if (numero == Numero._float) {
			miL.text = puntuacionFinal_Float.ToString ("F" + decimales.ToString());
		} else if (numero == Numero._long) {
			miL.text = puntuacionFinal_Long.ToString ("#,0");
		}

		if (sonidoLoopQSM != "") {QSM.Stop(sonidoLoopQSM);}

	}

	// Turning the label off ends the count's coroutine before it reaches its own Stop.
	void OnDisable () {
		if (sonidoLoopQSM != "") {QSM.Stop(sonidoLoopQSM);}
	}

	/// <summary>
	/// The start value is read one frame after enable and again throughout the count, so it must be
	/// set before then to take effect.
	/// </summary>
	public void PuntuacionInicial_Int( int puntuacionInicial) {
		numeroInicial_Int = puntuacionInicial;
	}
	public void PuntuacionInicial_Float( float puntuacionInicial) {
		numeroInicial_Float = puntuacionInicial;
	}
	public void PuntuacionInicial_Long( long puntuacionInicial) {
		numeroInicial_Long = puntuacionInicial;
	}
}
