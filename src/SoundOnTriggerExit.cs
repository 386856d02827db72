/*
 * Calls QSM.Play with "coin" whenever another 2D collider enters this object's trigger.
 */
using UnityEngine;

public class SoundOnTriggerExit : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D cosa)
    {
        QSM.Play("coin");
    }

}
