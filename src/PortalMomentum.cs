/*
 * Teleports the player to point's position on entering the trigger, leaving their velocity
 * unchanged.
 */
using UnityEngine;

public class PortalMomentum : MonoBehaviour
{
    public Transform point;
    
    void OnTriggerEnter (Collider collider) {
        if(collider.CompareTag("Player"))
        {
            collider.transform.position = point.position;
        }
    }
}
