/*
 * Models a socket that either holds a battery item or lacks one. When the player stands in its
 * trigger and presses use, the battery moves between the socket and the player's inventory.
 * haveBattery is the state other scripts read, for example AutoDoor uses it to decide its lock.
 * UpdateBatteryStatus mirrors haveBattery onto the battery object and the two status sprites every
 * frame.
 */
using UnityEngine;

public class BatteryBase : MonoBehaviour {

    public bool haveBattery;
    public GameObject battery;
    public SpriteRenderer batteryStatusNone;
    public SpriteRenderer batteryStatusFull;
    public string itemCodeName;

    PlayerControl player;
    Inventory playerInventory;
    int itemBatteryIndex;

    void Start()
    {
        player = PlayerControl.PC;
        playerInventory = player.GetComponent<Inventory>();
        UpdateBatteryStatus();
    }

    void UpdateBatteryStatus()
    {
        battery.SetActive(haveBattery);
        if(haveBattery)
        {
            batteryStatusNone.enabled = false;
            batteryStatusFull.enabled = true;
        }
        else
        {
            batteryStatusNone.enabled = true;
            batteryStatusFull.enabled = false;
        }
    }
    void Update()
    {
        UpdateBatteryStatus();
    }
    public void OnUse()
    {
        // Looked up by code name on each use. GetItemByName returns -1 if the name is not
        // registered.
        itemBatteryIndex = ItemMaster.instance.GetItemByName(itemCodeName);
        if (haveBattery)
        {
            // Taking the battery out succeeds only if the inventory accepts it, for example when
            // it is not at its weight limit.
            if(playerInventory.AddItem(itemBatteryIndex))
            {
                haveBattery = false;
            }
        }
        else
        {
            // Inserting a battery needs a slot holding that item, and one unit is taken from that
            // slot.
            int slotContainBattery = playerInventory.ItemAlreadyExist(itemBatteryIndex);
            if(slotContainBattery != -1)
            {
                playerInventory.RemoveItemFromSlot(slotContainBattery);
                haveBattery = true;
            }
        }

        UpdateBatteryStatus();
    }

    void OnTriggerStay(Collider collider)
    {
        if (player.gameObject == collider.gameObject)
        {
            if (PlayerControl.PC.isActionUse())
            {
                OnUse();
            }
        }
    }
}
