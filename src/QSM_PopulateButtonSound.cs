using UnityEngine;
using UnityEngine.UI;

// This script "populates" all the buttons that will play a button sound with a QSM_PlaySound
// script so that the sounds will also play.

public class QSM_PopulateButtonSound : MonoBehaviour
{
	public void Awake(){
		PopulateRuntime();
	}
	
	public static void PopulateRuntime(){		// For populating buttons, only called during runtime
		
		QSM_Populate_UnityButtons.Populate();
		// The type is looked up by name, so this compiles when no such class exists. GetType
		// returns null then and the step is skipped. Populate must be static and parameterless.
		if (System.Type.GetType("QSM_Populate_NGUIButtons") != null){
			System.Type.GetType("QSM_Populate_NGUIButtons").GetMethod("Populate").Invoke(null, null);
		}
	}

	/// <summary>
	/// Same steps as PopulateRuntime.
	/// </summary>
	public static void Populate(){				// For populating buttons.
	
		QSM_Populate_UnityButtons.Populate();
		
		if (System.Type.GetType("QSM_Populate_NGUIButtons") != null){
			System.Type.GetType("QSM_Populate_NGUIButtons").GetMethod("Populate").Invoke(null, null);
		}
	}

}
