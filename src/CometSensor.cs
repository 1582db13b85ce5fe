/*
 * Logs a message when a 2D collider tagged "Comet" enters this object's trigger.
 */
using UnityEngine;

public class CometSensor : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Comet")
        {
            Debug.Log("Comet is passing");
        }
    }
}
