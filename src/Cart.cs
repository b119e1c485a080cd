/*
 * Moves a cart toward the target point of its current TerminalCart and carries the player by
 * parenting them to the cart while they are inside its trigger. SetTerminal assigns a destination
 * and clears the arrival flag when the destination changes. Update steps each axis toward the
 * target until the positions match, and runs the audio source only while the cart is moving. After
 * arrival, the player's use press moves the cart on to the terminal's terminalNext, and OnGUI
 * shows a prompt above the cart when a next terminal exists.
 */
using UnityEngine;

public class Cart : MonoBehaviour {

    TerminalCart terminal;
    bool isArrived;
    public PlayerControl localPlayer;

    public float maxSpeed = 1.0f;
    AudioSource audioSource;
    bool playerInside = false;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        localPlayer = GameObject.FindObjectOfType<PlayerControl>();
    }

    /// <summary>
    /// Returns whether the cart has reached termcart. A null terminal reports true and keeps the
    /// current destination unchanged.
    /// </summary>
    public bool SetTerminal(TerminalCart termcart)
    {
        if (termcart == null)
            return true;
        if (terminal != termcart)
            isArrived = false;
        terminal = termcart;

        return isArrived;
    }

    public void OnUse()
    {
        if(isArrived)
        {
            // A null terminalNext leaves the cart where it is, because SetTerminal ignores null.
            SetTerminal(terminal.terminalNext);
        }
    }
    void Update ()
    {
        if (!isArrived)
        {
            if (terminal != null)
            {
                // Each axis moves independently by at most Time.deltaTime * maxSpeed. Diagonal
                // travel can therefore exceed maxSpeed: with maxSpeed 1 and movement on two axes,
                // the cart covers about 1.41 units per second.
                transform.position = new Vector3(
                    Mathf.MoveTowards(transform.position.x, terminal.targetToMove.position.x, Time.deltaTime * maxSpeed),
                    Mathf.MoveTowards(transform.position.y, terminal.targetToMove.position.y, Time.deltaTime * maxSpeed),
                    Mathf.MoveTowards(transform.position.z, terminal.targetToMove.position.z, Time.deltaTime * maxSpeed)
                    );

                // Unity's Vector3 equality tolerates tiny differences, and MoveTowards lands
                // exactly on the target once it is within one step.
                isArrived = transform.position == terminal.targetToMove.position;

                if (audioSource != null) audioSource.enabled = true;
            }
            else
            {
                if (audioSource != null) audioSource.enabled = false;
            }
        }
        else
        {
            if (audioSource != null) audioSource.enabled = false;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject == localPlayer.gameObject)
        {
            // Parenting makes the player ride along with the cart's movement.
            collider.transform.parent = this.transform;
            playerInside = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject == localPlayer.gameObject)
        {
            collider.transform.parent = null;
            playerInside = false;
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            if(PlayerControl.PC.isActionUse())
            {
                OnUse();
            }
        }
    }
    void OnGUI()
    {
        if(isArrived && playerInside)
        {
            if (terminal != null)
            {
                if(terminal.terminalNext != null)
                {
                    Vector3 pos = Camera.main.WorldToScreenPoint(transform.position + Vector3.up);
                    // Screen y is flipped because GUI coordinates start at the top of the screen.
                    GUI.Box(new Rect(pos.x - 50, Screen.height - pos.y - 60, 100, 40), "Ехать\n(Е)");
                }
            }
        }
    }
}
