using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Adds a big or small button click sound to every Unity UI Button that has no QSM_PlaySound yet,
/// comparing the RectTransform areas.
/// </summary>
public class QSM_Populate_UnityButtons : MonoBehaviour {

    public static void Populate () {        
        // a veces no carga bien el SQSScriptable cuando se reinicia el juego y toca ejecutar este programa...
        if (QSM.qsmScriptable == null) QSM.CargaQSMScriptable ();
        
        List <GameObject> buscaEntreLosGO = new List<GameObject> ();
        
        // Miramos TODOS los botones Unity buttons, buscamos los componentes
        
        Button[] unityButtons = FindObjectsOfType (typeof (Button)) as Button[];
        
        if (unityButtons.Length == 0) {
            if (QSM.qsmScriptable.debugQSM) Debug.Log ("No Unity Buttons found.");
            return;
        }
        
        // los QSMPlaySounds ya asignados, los quitamos de la lista de los que tenemos que comparar sizes
        foreach (Button mb in unityButtons) {
            // Buttons that already have a QSM_PlaySound keep it and are left out of the size
            // comparison.
            if (mb.GetComponent<QSM_PlaySound>() == null) buscaEntreLosGO.Add (mb.gameObject);
        }
        
        if (buscaEntreLosGO.Count == 0) {
            if (QSM.qsmScriptable.debugQSM) Debug.Log (unityButtons.Length + " Unity Buttons found. 0 QSM_PlaySound added.");
            return;
        }
        
        // 1. buscamos el button más grande y pequeño entre los que quedan
        float elMayor = 0f, elMenor = 0f;
        bool primero = true;
        foreach (GameObject btnGO in buscaEntreLosGO) {
            RectTransform perfectRT = btnGO.GetComponent <RectTransform>();
            // Area uses sizeDelta, so stretched anchors can give zero or negative sizes here.
            float areaRT = perfectRT.sizeDelta.x * perfectRT.sizeDelta.y;
            
            if (primero) {
                elMayor = areaRT;
                elMenor = areaRT;
                primero = false;
            } else if (areaRT > elMayor) elMayor = areaRT;
            else if (areaRT < elMenor) elMenor = areaRT;
        }
        // Midpoint of the range: with a low of 100 and a high of 300, buttons with area 200 or more
        // count as big.
        float mitadDeAmbos = (elMayor - elMenor) / 2 + elMenor;
        
        // 2. buscamos el size de cada uno, y a los mayores de media (mitadDeAmbos) le añadimos el sonido!
        foreach (GameObject btnGO in buscaEntreLosGO) {
            RectTransform perfectRT = btnGO.GetComponent <RectTransform>();
            float areaRT = perfectRT.sizeDelta.x * perfectRT.sizeDelta.y;
            
            QSM_PlaySound qsmPS = btnGO.AddComponent<QSM_PlaySound>();
            qsmPS.lista = QSM_PlaySound.Lista.Buttons;
            
            // Equal areas fall on the big side; if all areas are 0, every button gets the big
            // sound.
            if (areaRT >= mitadDeAmbos) {
                qsmPS.nombre = QSM.sonidosBoton [1];
                if (QSM.qsmScriptable.debugQSM) Debug.Log ("Added QSM_PlaySound (Big Buttons) to " + btnGO.gameObject.name, btnGO.gameObject);
            } else {
                qsmPS.nombre = QSM.sonidosBoton [2];
                if (QSM.qsmScriptable.debugQSM) Debug.Log ("Added QSM_PlaySound (Small Buttons) to " + btnGO.gameObject.name, btnGO.gameObject);
            }
        }
    }
	
}
