using UnityEngine;

public class IrAURLDelPackage : MonoBehaviour {

    /// <summary>
    /// Acts on press down, not on release.
    /// </summary>
    void OnPress(bool presionado){
        if (!presionado)
            return;

        string bundleID = "market://details?id=" + Application.identifier;
        Application.OpenURL(bundleID);
        Debug.Log("Iría a " + bundleID);
    }   
}
