using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NGUI button that runs its onClick delegates, then flashes the sprite colour back to its current
/// value.
/// </summary>
public class QSM_Button_NGUI : MonoBehaviour {

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public float duracion = .4f;
    public float claridad = .15f;

    public static QSM_Button_NGUI current;
    TweenColor miTC;
    UISprite miSP;
    Color fromColor, toColor;

    void Awake () {
        // If qsmScriptable is null, create a new one.
        if (QSM.qsm == null) QSM.Initialize ();
                
		miSP = GetComponent <UISprite> ();
		
		// The flash offset must be positive; the branches below choose whether to add or subtract
		// it.
		claridad = Mathf.Abs (claridad);
		
		if (!GetComponent<Collider> ()) {	// si no es trigger es un error, a C# le pasa algo porque si hago un Add aquí me divide por 2 el tamaño del boton/trigger.
			BoxCollider botonTrigger = transform.gameObject.AddComponent<BoxCollider>();
			botonTrigger.isTrigger = true;
			NGUITools.UpdateWidgetCollider (botonTrigger, true);	// me lo hace del mimso tamaño del button.
		}
	}

	void OnClick () {
        // The static current guard stops a click from re-entering while delegates run, and lets
        // delegates read the button that fired.
        if (current != null) return;
        current = this;
        EventDelegate.Execute (onClick);
        current = null;
        
        if (duracion != 0) {
            // A click during a flash starts again from the button's own colour, not the mid-flash one.
            if (miTC != null && miTC.enabled) { miTC.enabled = false; miSP.color = toColor; }
            // Near-white sprites cannot show a brighter flash, so they flash darker, as all others
            // do.
            if (miSP.color.r > .95f && miSP.color.g > .95f & miSP.color.b > .95f) {
				fromColor = new Color (miSP.color.r - claridad, miSP.color.g - claridad, miSP.color.b - claridad, 1);
				toColor = miSP.color;
			} else {
				fromColor = new Color (miSP.color.r - claridad, miSP.color.g - claridad, miSP.color.b - claridad, 1);
				toColor = miSP.color;
			}
			// The tween ends on the button's own colour, so repeated clicks do not drift the tint.
			miTC = TweenColor.Begin (gameObject, duracion, toColor);
			miTC.from = fromColor;
			miTC.method = UITweener.Method.EaseOut;
			miTC.style = UITweener.Style.Once;
			miTC.eventReceiver = gameObject;
            miTC.callWhenFinished = "OnTweenCompletado";
        }
	}
    
	void OnTweenCompletado () {
        miSP.color = toColor;
        miTC.enabled = false;
    }
}
