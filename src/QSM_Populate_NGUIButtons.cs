using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NGUI version of the button populator: sizes come from a UISprite or UI2DSprite on the same
/// object.
/// </summary>
public class QSM_Populate_NGUIButtons : MonoBehaviour {

    public static void Populate () {        
        // a veces no carga bien el SQSScriptable cuando se reinicia el juego y toca ejecutar este programa...
        if (QSM.qsmScriptable == null) QSM.CargaQSMScriptable ();
        
        List <GameObject> buscaEntreLosGO = new List<GameObject> ();
        
        // Miramos TODOS los botones NGUI buttons, buscamos los componentes "UISprite" o "UI2DSprite"
        
        UIButton[] botonesNGUI = FindObjectsOfType (typeof (UIButton)) as UIButton[];
        // QSM_Button_NGUI objects are collected too, so an object with both components is added to
        // the list twice.
        QSM_Button_NGUI[] botonesQSM_NGUI = FindObjectsOfType (typeof (QSM_Button_NGUI)) as QSM_Button_NGUI[];
        
        if (botonesNGUI.Length == 0 && botonesQSM_NGUI.Length == 0) {
            if (QSM.qsmScriptable.debugQSM) Debug.Log ("No NGUI Buttons found.");
            return;
        }
        
        // los QSMPlaySounds ya asignados, los quitamos de la lista de los que tenemos que comparar sizes
        foreach (UIButton mb in botonesNGUI) {
            if (mb.GetComponent<QSM_PlaySound>() == null) buscaEntreLosGO.Add (mb.gameObject);
        }
        foreach (QSM_Button_NGUI mb in botonesQSM_NGUI) {
            if (mb.GetComponent<QSM_PlaySound>() == null) buscaEntreLosGO.Add (mb.gameObject);
        }
        
        if (buscaEntreLosGO.Count == 0) {
            // The counts are added before the string is joined, so this prints the total number of
            // buttons.
            if (QSM.qsmScriptable.debugQSM) Debug.Log (botonesNGUI.Length + botonesQSM_NGUI.Length + " NGUI Buttons found. 0 QSM_PlaySound added.");
            return;
        }
        
        // 1. buscamos el button más grande y pequeño entre los que quedan
        float elMayor = 0f, elMenor = 0f;
        bool primero = true;
        foreach (GameObject btnGO in buscaEntreLosGO) {
            float areaRT;
            UISprite botonSP = btnGO.GetComponent <UISprite>();
            if (botonSP != null) 
                areaRT = botonSP.localSize.x * botonSP.localSize.y;
            else {
                UI2DSprite botonUI2DSprite = btnGO.GetComponent <UI2DSprite>();
                if (botonUI2DSprite != null) {
                    areaRT = botonUI2DSprite.localSize.x * botonUI2DSprite.localSize.y;
                }
                else continue;
            }
            
            if (primero) {
                elMayor = areaRT;
                elMenor = areaRT;
                primero = false;
            } else if (areaRT > elMayor) elMayor = areaRT;
            else if (areaRT < elMenor) elMenor = areaRT;
        }
        // Midpoint of the range; with a low of 1000 and a high of 5000, areas from 3000 up count as
        // big.
        float mitadDeAmbos = (elMayor - elMenor) / 2 + elMenor;
        
        // 2. buscamos el size de cada uno, y a los mayores de media (mitadDeAmbos) le añadimos el sonido!
        foreach (GameObject btnGO in buscaEntreLosGO) {
            float areaRT;
            UISprite botonSP = btnGO.GetComponent <UISprite>();
            if (botonSP != null) 
                areaRT = botonSP.localSize.x * botonSP.localSize.y;
            else {
                UI2DSprite botonUI2DSprite = btnGO.GetComponent <UI2DSprite>();
                if (botonUI2DSprite != null) {
                    areaRT = botonUI2DSprite.localSize.x * botonUI2DSprite.localSize.y;
                }
                else continue;
            }
            // A GameObject listed twice gets two QSM_PlaySound components.
            QSM_PlaySound qsmPS = btnGO.AddComponent<QSM_PlaySound>();
            qsmPS.lista = QSM_PlaySound.Lista.Buttons;
            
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
