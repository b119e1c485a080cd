/*
 * One-time pickup. When the player enters its trigger, it grants jumping and/or walking on thorns
 * according to its two flags, then deactivates itself so it cannot fire again.
 */
using UnityEngine;

public class PlayerPowerUp : MonoBehaviour {
    PlayerControl player;
    public bool playerUpJump;
    public bool playerUpWalk;

    // Use this for initialization
    void Start()
    {
        player = PlayerControl.PC;
    }
void OnTriggerEnter(Collider collider)
    {
        if (player.gameObject == collider.gameObject)
        {
            if (playerUpJump)
            {
                player.canJump = true;
            }
            if (playerUpWalk)
            {
                player.canWalkOnThorn = true;
            }
            gameObject.SetActive(false);
        }
    }

    void OnTriggerExit(Collider collider)
    {
    }
}
