using UnityEngine;

public class Exit : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Escape is also the Android back button, so back quits the app.
		if (Input.GetKeyUp(KeyCode.Escape)) Application.Quit();
	}

}
