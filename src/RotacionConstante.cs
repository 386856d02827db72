/*
 * Spins the object each frame around the one local axis chosen by eje.
 */
using UnityEngine;

public class RotacionConstante : MonoBehaviour {
    private Transform miT;
    public float velocidad = 30;

    public enum Eje { x, y, z }
    public Eje eje;

    void Awake() {
        miT = this.transform;
    }
    // Update is called once per frame

    void Update () {
        switch (eje) {
            case(Eje.x) :
                // velocidad is in degrees per second; scaling by deltaTime keeps the spin
                // frame-rate independent, e.g. 30 at 60 fps turns 0.5 degrees per frame.
                miT.Rotate (velocidad * Time.deltaTime,0,0);
                break;

            case(Eje.y) :
                miT.Rotate (0,velocidad * Time.deltaTime,0);
                break;

            case(Eje.z) :
                miT.Rotate (0,0,velocidad * Time.deltaTime);
                break;
        }
    }
}
