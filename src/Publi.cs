using UnityEngine;
using UnityEngine.Advertisements;

public class Publi : MonoBehaviour {
    public float segundosEntrePublis = 100;
    public float ultimaPubliTime;  //hora a la que mostré la última publi

    void Awake() {
        Q.publi = this;
        Advertisement.debugMode = false; //DEBUG HELPER: Si pongo en true, siempre me mostrará publi y se verá que pasa
    }

	public void MostrarPubliNormal() {
        // Zero means never shown, since a recorded unscaled time is only 0 at the very start.
        if (ultimaPubliTime == 0 || Time.unscaledTime - ultimaPubliTime > segundosEntrePublis) { //nunca se mostró o han pasado segundosEntrePublis desde la última que se mostró
            // The time is recorded before checking the ad is ready, so an unready ad still starts
            // the wait.
            ultimaPubliTime = Time.unscaledTime;
            VideoNormal();
        }
	}

	public void VideoNormal () {
        // If no ad is loaded nothing is shown and nothing is retried.
        if (Advertisement.IsReady("video")) {
            Advertisement.Show("video");
        }
	}
}
