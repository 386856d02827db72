/*
 * On press-down, opens this app's own store page through a market URL built from its package
 * identifier.
 */
using UnityEngine;

public class IrAURLDelPackage : MonoBehaviour {

    void OnPress(bool presionado){
        if (!presionado)
            return;

        string url = "market://details?id=" + Application.identifier;
        Application.OpenURL(url);
        Debug.Log("Iría a " + url);
    }   
}
