using UnityEngine;
using System.Collections;

/// <summary>
/// Scene helper reached through Q.ff; only one per scene, as Awake overwrites the static.
/// </summary>
public class FF : MonoBehaviour {
	// Framework Functions (simple sistema de Framework)
	// EN CADA ESCENA:
	// 1º En Awake(), si es preciso, instanciará la escena en Q.ff
	// 2º Cualquier script de dicha escena será invocado desde... Q.ff.NombreScript.MétodoDelScript

	void Awake () {
		Q.ff = this;
	}

	public GameObject InstPanel(string panelString) {  //le envío el string de la ruta del prefab bajo la carpeta Resources
		//instancio el prefab y lo meto bajo el layer de la cámara que realmente se ve.
		GameObject w = NGUITools.AddChild(UICamera.list.buffer[0].gameObject, Resources.Load (panelString) as GameObject);
		// z = 10 puts the panel at a fixed depth in front of that camera.
		w.transform.localPosition = new Vector3(0, 0, 10);
		w.SetActive(true);
		return w;
	}

	public GameObject InstPanel(string panelString, string miTexto) {  //le envío el string de la ruta del prefab bajo la carpeta Resources
		//instancio el prefab y lo meto bajo el layer de la cámara que realmente se ve.
		GameObject w = NGUITools.AddChild(UICamera.list.buffer[0].gameObject, Resources.Load (panelString) as GameObject);
		w.transform.localPosition = new Vector3(0, 0, 10);
		w.SetActive(true);
		// The prefab needs a child named "mitexto" with a UILabel, otherwise this throws.
		w.transform.Find("mitexto").gameObject.GetComponent<UILabel>().text = miTexto;

		return w;
	}

	/// <summary>
	/// Animates fillAmount over duracion seconds, writing only after a rise of more than 0.02 to
	/// limit redraws.
	/// </summary>
	IEnumerator FillSP_IE(UISprite sp, float fillDesde, float fillHasta, float duracion) { 
		float i = 0.0f;
		float rate = 1.0f/duracion;
		float llenado = fillDesde;
		float llenadoOLD = fillDesde;
		while (i < 1.0){
			i += Time.deltaTime * rate;
			llenado = Mathf.Lerp(fillDesde, fillHasta, i);
			// Only increases are written, so falling fills jump straight to fillHasta at the end.
			if(llenado > llenadoOLD + 0.02) {
				sp.fillAmount = llenado;
				llenadoOLD = llenado;
			}
			yield return null;
		}
		// Sets the exact target, since the 0.02 step can stop short of it.
		sp.fillAmount = fillHasta;
	}

}
