using UnityEngine;

/// <summary>
/// Stops the named QSM loops when this object is disabled, so they do not keep playing.
/// </summary>
public class StopQSMLoops_OnDisable : MonoBehaviour {
    public string[] nombres;

    void OnDisable () {
        foreach (string str in nombres) {
            if(QSM.qsm != null) {
                // este if evita un error en la consola cuando en una escena en la que instanciamos un pause... luego vamos a menu: cuando ejecuta esta función ya
                // no existe QSM.qsm y me daba error, si no pongo éste if
                QSM.Stop(str);
            }
        }
    }
}
