/*
 * Spins its object about its local Y axis at angularSpeed degrees per second and carries the
 * player by parenting them while they are in its trigger. A button turns the spin on or off by
 * enabling or disabling the component. With noRotatePlayer set, the player's rotation is reset
 * every trigger step so they ride without turning.
 */
using UnityEngine;

public class PropRoter : ButtonActivable
{
    PlayerControl player;
    public float angularSpeed = 15;
    public float amplitude = 2.5f;

    public bool noRotatePlayer = true;

    public override void ActiviteByButton(bool active)
    {
        // Disabling stops Update. Unity still sends trigger events to a disabled MonoBehaviour, so
        // the player is still parented.
        enabled = active;
    }

    void Awake()
    {
        player = GameObject.FindObjectOfType<PlayerControl>();
    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject == player.gameObject)
        {
            player.transform.parent = this.transform;

            if (noRotatePlayer)
            {
                player.transform.rotation = Quaternion.identity;
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject == player.gameObject)
        {
            player.transform.parent = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, angularSpeed * Time.deltaTime, 0));
    }
}
