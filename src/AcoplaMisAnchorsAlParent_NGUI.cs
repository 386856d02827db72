using UnityEngine;

[ExecuteInEditMode]
public class AcoplaMisAnchorsAlParent_NGUI : MonoBehaviour {
	UIRect miUIRect;
	public UIRect.AnchorUpdate ejecutarloEn;  //una vez base start, always

	void Awake () {
		miUIRect = this.GetComponent<UIRect>();
	}

	void OnEnable() {  //Me aseguro de que tengo una buena ruta relativa (siempre que manejo NGUI la ruta absoluta te hace trabajar aunque en una escena no sea el panel padre de los sprites, y me sucedió)
		Transform panelPadre = null;
		// Looks up to four levels above for the first parent with a UIPanel.
		if(transform.parent != null && transform.parent.GetComponent<UIPanel>() != null) {  //el sprite tiene un panel de layer superior
			panelPadre = transform.parent;
		} else if (transform.parent?.transform.parent?.transform != null && transform.parent.transform.parent.transform.GetComponent<UIPanel>() != null) {  //el sprite tiene una estructura de item + panel de layer superior
			panelPadre = transform.parent.transform.parent.transform;
		} else if (transform.parent?.transform.parent?.transform.parent?.transform != null && transform.parent.transform.parent.transform.parent.transform.GetComponent<UIPanel>() != null) {  //el sprite tiene una jerarquía de spriteNGUI + item + panel de layer superior
			panelPadre = transform.parent.transform.parent.transform.parent.transform;
		} else if (transform.parent?.transform.parent?.transform.parent?.transform.parent?.transform != null && transform.parent.transform.parent.transform.parent.transform.parent.transform.GetComponent<UIPanel>() != null) {  //el sprite tiene una jerarquía de spriteNGUI + item + slot + panel de layer superior
			panelPadre = transform.parent.transform.parent.transform.parent.transform.parent.transform;
		}
		// With no panel found, the anchors are left unchanged.
		AcoplarseA(panelPadre, ejecutarloEn);
	}

	void AcoplarseA(Transform t, UIRect.AnchorUpdate cuandoEjecutarse){
		if(t == null) {
			return;  //salgo sin mover ningún ancla si el t es null
		}

		// OnStart sets the anchors once; moving items would need OnUpdate.
		miUIRect.updateAnchors = cuandoEjecutarse;  //lo suyo es un "every update" para cajas que se mueven de escena (ej: items de listados), al menos al mover su panel/bounds

		miUIRect.leftAnchor.target = t;
		miUIRect.rightAnchor.target = t;
		miUIRect.topAnchor.target = t;
		miUIRect.bottomAnchor.target = t;

		// Absolute 0 on every side stretches the rect to exactly fill the target.
		miUIRect.leftAnchor.absolute = 0;
		miUIRect.rightAnchor.absolute = 0;
		miUIRect.bottomAnchor.absolute = 0;
		miUIRect.topAnchor.absolute = 0;

		// Reset and update apply the new targets now rather than on the next anchor pass.
		miUIRect.ResetAnchors();
		miUIRect.UpdateAnchors();
	}

	//Versión de AcoplarseA en la que si no me dan el updateAnchors, se entiende OnStart
	void AcoplarseA(Transform t){
		if (t != null) {
			AcoplarseA (t, UIRect.AnchorUpdate.OnStart);
		}
	}

}
