/*
 * On press-down, asks Q.gpg to show one leaderboard, signing in first when needed.
 */
using UnityEngine;

public class MuestraLideresCarRacing : MonoBehaviour {

    void OnPress(bool presionado) {
        if (presionado) {
            Q.gpg.MostrarMarcadorGPG("YOUR_LEADERBOARD_ID");
            Debug.Log("Mostraria Marcador");
        }
    }
}
