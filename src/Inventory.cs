using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InventorySlot {
    public int itemID;
    public uint count;
}

public class Inventory : MonoBehaviour {

    public List<InventorySlot> itemList;
    /// <summary>
    /// Number of slots shown at once. scroll is the index of the first visible slot.
    /// </summary>
    int maxDisplayItems = 5;
    public int maxInventoryWeight = 20;

    private ItemMaster itemDatabase;
    /// <summary>
    /// Counts units of items without the ignore-weight setting, and is compared against
    /// maxInventoryWeight in AddItem.
    /// </summary>
    private uint currentInventoryWeight = 0;
    int currentSelectedSlot = 0;
    int scroll = 0;
    bool showInventory = false;
    string descriptionText = string.Empty;
    string itemstatText = string.Empty;
    public GUISkin skin;
    public AudioClip sndSelectionChange;
    public AudioClip sndUseItem;

    void Start ()
    {
        // Start replaces any list assigned in the inspector, so the inventory begins empty.
        itemList = new List<InventorySlot>();
        itemDatabase = ItemMaster.instance;
    }

    /// <summary>
    /// Returns true if inventory is VISIBLE and false otherwise.
    /// </summary>
    public bool IsVisible()
    {
        return showInventory;
    }

    /// <summary>
    /// Rebuilds the weight from scratch by summing the counts of slots whose item is registered and
    /// not weight-exempt. Slots with ID -1 or an unknown item add nothing. It reads
    /// bItemIgnoreWeight directly, while AddItem reads the flags derived from it.
    /// </summary>
    void RecalculateWeight()
    {
        currentInventoryWeight = 0;
        ItemDesc item = null;
        for (int n = 0; n < itemList.Count; n++)
        {
            if (itemList[n].itemID != -1)
            {
                item = ItemMaster.instance.GetItemByID(itemList[n].itemID);
                if(item != null && !item.bItemIgnoreWeight)
                {
                    currentInventoryWeight += itemList[n].count;
                }
            }
        }
    }

    /// <summary>
    /// Get count item by itemID
    /// </summary>
    public bool GetItemCount(int itemID, out uint count)
    {
        count = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].itemID == itemID)
            {
                count = itemList[i].count;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the slot of the item with id == itemID, or -1 if it is not in inventory.
    /// </summary>
    public int ItemAlreadyExist(int itemID)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].itemID == itemID) return i;
        }

        return -1;
    }
    /// <summary>
    /// Add item in inventory. Return true if item was add
    /// </summary>
    public bool AddItem(int itemID)
    {
        // The weight check comes first and applies to every item. At 20 of 20 nothing is added,
        // but at 19 any item fits and brings the weight to 20.
        if (currentInventoryWeight >= maxInventoryWeight)
        {
            return false;
        }

        int n = ItemAlreadyExist(itemID);
        ItemDesc itemDesc = itemDatabase.GetItemByID(itemID);
        // Only collectable items stack. Other items get a new slot even when a slot with the same
        // ID already exists.
        if ((n != -1) && ((itemDesc.flags & ItemFlag.COLLECTABLE) == ItemFlag.COLLECTABLE))
        {
            itemList[n].count++;
        }
        else
        {
            InventorySlot slot = new InventorySlot();
            slot.itemID = itemID;
            slot.count = 1;

            itemList.Add(slot);
        }

        // Weight-exempt items add nothing to the weight.
        if((itemDesc.flags & ItemFlag.IGNORE_WEIGHT) != ItemFlag.IGNORE_WEIGHT)
            currentInventoryWeight += 1;

        return true;
    }

    /// <summary>
    /// Removes count units from a slot and deletes the slot when it empties. It fails without any
    /// change if the index is out of range or the slot holds fewer than count units. On success,
    /// weight is recomputed and the selection is clamped to the new list length.
    /// </summary>
    public bool RemoveItemFromSlot(int item_slot, int count = 1)
    {
        if (item_slot >= 0 && item_slot < itemList.Count)
        {
            if(itemList[item_slot].count < (uint)count)
            {
                return false;
            }
            else
            {
                if (itemList[item_slot].count == count)
                    itemList.RemoveAt(item_slot);
                else
                    itemList[item_slot].count -= (uint)count;
            }

            RecalculateWeight();

            currentSelectedSlot = Mathf.Clamp(currentSelectedSlot, 0, itemList.Count - 1);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Does nothing unless the panel is open and the selected slot's item is registered. A usable
    /// item loses one unit and a sound plays at the world origin, while other items are left as
    /// they are.
    /// </summary>
    public void UseSelectedItem(PlayerControl pc)
    {
        if (!showInventory)
        {
            return;
        }

        if ((itemList.Count == 0) || (!itemDatabase.HaveItemWithID(itemList[currentSelectedSlot].itemID)))
        {
            return;
        }

        ItemDesc item = itemDatabase.GetItemByID(itemList[currentSelectedSlot].itemID);
        if((item.flags & ItemFlag.USABLE) == ItemFlag.USABLE)
        {
            RemoveItemFromSlot(currentSelectedSlot);

            AudioSource.PlayClipAtPoint(sndUseItem, Vector3.zero);
        }
    }

    void Update () {
	    if(Input.GetKeyDown(KeyCode.I))
        {
            showInventory = !showInventory;
        }

        if(showInventory)
        {
            if(itemList.Count > 0)
            {
                // Up lowers the index, moving toward the top of the list, and Down raises it. The
                // result is then clamped to the list bounds.
                float vAxis = Input.GetKeyDown(KeyCode.UpArrow) ? 1 : Input.GetKeyDown(KeyCode.DownArrow) ? -1 : 0;
                if (vAxis > 0) currentSelectedSlot--;
                else if (vAxis < 0) currentSelectedSlot++;

                if (vAxis != 0)
                    AudioSource.PlayClipAtPoint(sndSelectionChange, Vector3.zero);
                currentSelectedSlot = Mathf.Clamp(currentSelectedSlot, 0, itemList.Count-1);
            }
        }
	}

    /// <summary>
    /// Appends one stat line colored by sign, with a "+" before positive values. A zero stat adds
    /// only the blank lines.
    /// </summary>
    void ItemstatTextAppend(int item_stat, string stat_name)
    {
        if(item_stat != 0)
        {
            if (item_stat < 0)
            {
                itemstatText += "<color=#ff1111>";
            }
            else if (item_stat > 0)
            {
                itemstatText += "<color=#11ff11>+";
            }

            itemstatText += item_stat.ToString() + "</color> " + stat_name;
        }
        itemstatText += "\n\n";
    }
    void OnGUI ()
    {
        GUI.skin = skin;

        if (showInventory)
        {
            ItemDesc item = null;
            
            Rect boxRect = new Rect(Screen.width - 300, 10, 290, Screen.height - 210);
            GUI.Box(boxRect, "Инвентарь: " + currentInventoryWeight.ToString() + " / " + maxInventoryWeight.ToString());

            boxRect.yMin += 30;
            boxRect.xMin += 10;
            boxRect.xMax -= 10;
            if (itemList.Count > 0)
            {
                
                GUILayout.BeginArea(boxRect);
                GUILayout.BeginVertical();

                // Scroll moves one slot per OnGUI call until the selection falls inside the
                // visible window. For example, selecting slot 6 with scroll 0 takes two calls to
                // reach scroll 2.
                if(currentSelectedSlot < scroll)
                {
                    scroll--;
                }
                else if(currentSelectedSlot >= scroll + maxDisplayItems)
                {
                    scroll++;
                }

                scroll = Mathf.Clamp(scroll, 0, itemList.Count);

                // End of the visible range, cut at the list length so fewer slots are drawn near
                // the end of the list.
                int maxEnum = Mathf.Clamp(scroll + maxDisplayItems, 0, itemList.Count);

                for (int n = scroll; n < maxEnum; n++)
                {
                    // Slots whose ID is not registered are skipped rather than drawn.
                    if (!itemDatabase.HaveItemWithID(itemList[n].itemID))
                        continue;

                    item = itemDatabase.GetItemByID(itemList[n].itemID);
                    if (currentSelectedSlot == n)
                    {
                        GUI.color = Color.yellow;
                    }
                    else
                    {
                        GUI.color = Color.white;
                    }
                    GUILayout.Box((itemList[n].count).ToString() + " X " + item.nameItem);
                }

                GUILayout.EndVertical();
                GUILayout.EndArea();
            }

            // Restores the tint so the boxes below are not drawn in the selection color.
            GUI.color = Color.white;

            descriptionText = string.Empty;

            itemstatText = string.Empty;

            if ((itemList.Count > 0) && (itemDatabase.HaveItemWithID(itemList[currentSelectedSlot].itemID)))
            {
                item = itemDatabase.GetItemByID(itemList[currentSelectedSlot].itemID);
                descriptionText = item.description;
            }

            GUI.Box(new Rect(Screen.width - 300, Screen.height - 200, 290, 190), "<color=#ffffff><b>Описание:</b></color> \n" + descriptionText);

            GUI.Box(new Rect(Screen.width - 500, Screen.height - 300, 200, 150), "<b>E</b> - использовать предмет\n<b>Up/Down</b> - выбор предмета");
			
            GUI.Box(new Rect(Screen.width - 465, Screen.height - 120, 160, 110), itemstatText);
        }
    }
}
