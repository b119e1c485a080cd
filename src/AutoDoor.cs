/*
 * Keeps a door blocked until it is unlocked by keys from the player's inventory or by a linked
 * battery socket holding a battery. Update recomputes the lock state every frame from the key
 * count and the battery, sets the lock sprite, and switches colliderObject on only while the door
 * is locked. OnTriggerStay lets the player press use to pay or show keys through UnlockByKeys. The
 * enter and exit triggers play the opening and closing sounds for an unlocked door.
 */
using UnityEngine;

public class AutoDoor : MonoBehaviour
{
    public bool isLocked;
    public GameObject colliderObject;
    public AudioClip sndClosed;
    public AudioClip sndOpening;
    public SpriteRenderer sprRenderLock;
    public Sprite sprLock;
    public Sprite sprUnlock;
    /// <summary>
    /// Zero means no key requirement. Any positive value makes Update relock the door while fewer
    /// than this many keys have been counted.
    /// </summary>
    public int nKeyToUnlock=0;

    /// <summary>
    /// When true, keys are removed from the inventory and added to nKeyHave. When false, holding
    /// enough keys is sufficient and none are removed.
    /// </summary>
    public bool bTakenKaysForOpen = false;
    /// <summary>
    /// Keys counted so far toward nKeyToUnlock.
    /// </summary>
    int nKeyHave = 0;
	TextMesh strKeysNeed = null;
    public BatteryBase batteryToUnlock;
    AudioSource soundPoint;
    void Start ()
    {
		strKeysNeed = GetComponentInChildren<TextMesh>();
        soundPoint = GetComponent<AudioSource>();
    }

    public void Unlock()
    {
        isLocked = false;
        // Passing isLocked, which is now false, switches off the blocking collider object.
        colliderObject.SetActive(isLocked);
    }

    public bool UnlockByKeys()
    {
		// Already paid in full, so the inventory is not consulted.
		if (nKeyHave == nKeyToUnlock) {
			return true;
		}
        Inventory playerInv = PlayerControl.PC.gameObject.GetComponent<Inventory>();
        uint currentKeys;
        int keyIndex = ItemMaster.instance.GetItemByName("Key");
        if (playerInv.GetItemCount(keyIndex, out currentKeys))
        {
            if (bTakenKaysForOpen)
            {
                // Takes only what is still owed, capped by what the player holds. For example,
                // with 3 needed, 1 already paid and 5 held, 2 are taken. The method then returns
                // false, but Update sees nKeyHave equal to nKeyToUnlock and unlocks the door.
                int keysNeed = Mathf.Min((int)currentKeys, nKeyToUnlock - nKeyHave);
                int slotContainsKeys = playerInv.ItemAlreadyExist(keyIndex);
                if (playerInv.RemoveItemFromSlot(slotContainsKeys, keysNeed))
                    nKeyHave += keysNeed;
            }
            else
            {
                if ((int)currentKeys >= nKeyToUnlock)
                {
                    // Counted as had, so Update keeps the door open.
                    nKeyHave = nKeyToUnlock;
                    return true;
                }
            }
        }
        return false;
    }
    void Update ()
    {
		if (nKeyToUnlock > 0) {
			if (strKeysNeed != null) strKeysNeed.text = nKeyToUnlock.ToString();
			if (nKeyToUnlock > nKeyHave)
				isLocked = true;
		}

        // A linked battery overrides the key result: the door is locked exactly when the socket is
        // empty.
        if(batteryToUnlock != null)
        {
            isLocked = !batteryToUnlock.haveBattery;
        }

        if (isLocked)
        {

            if(sprRenderLock != null)
            {
                sprRenderLock.color = Color.red;
                sprRenderLock.sprite = sprLock;
            }

			if(nKeyToUnlock > 0)
			{
				if (nKeyToUnlock == nKeyHave)
					Unlock();
			}
        }
        else
        {
            if (sprRenderLock != null)
            {
                sprRenderLock.color = Color.green;
                sprRenderLock.sprite = sprUnlock;
            }
        }

        // The collider object is active only while the door is locked, so it blocks passage then.
        colliderObject.SetActive(isLocked);
    }

	private void OnTriggerStay(Collider collider)
    {
        if (isLocked)
        {
			// A key attempt needs a key requirement, the player inside the trigger, and the use
			// key registered in this physics step.
			if (nKeyToUnlock > 0 && collider.CompareTag ("Player") && PlayerControl.PC.isActionUse ()) {
				if (UnlockByKeys()) {
					isLocked = false;
				}
			}
        }
	}

	private void OnTriggerEnter (Collider collider)
	{
		if (!isLocked)
		{
			if (collider.gameObject.CompareTag("Player"))
			{
				if (soundPoint != null)
				{
					soundPoint.clip = sndOpening;
					soundPoint.Play();
				}
			}
		}
	}
    /// <summary>
    /// The closing sound plays when the player leaves an unlocked door; the opening one on entry.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        if (!isLocked)
        {
            if (collider.CompareTag("Player"))
            {
                if (soundPoint != null)
                {
                    soundPoint.clip = sndClosed;
                    soundPoint.Play();
                }
            }
        }
    }
}
