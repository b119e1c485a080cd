/*
 * Defines item descriptions and a registry that numbers them and persists across scene loads. In
 * Awake, ItemMaster renumbers every listed description by its list position and recomputes each
 * one's flag bits from its three booleans, so after Awake an item's ID equals its index in
 * itemList. Other scripts resolve code names to IDs with GetItemByName and turn IDs back into
 * descriptions with GetItemByID.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemDesc
{
    public string nameItem;
    public string description;
    public int itemID;
    public string itemCodeName;

    [SerializeField]
    public ItemFlag    flags = ItemFlag.NULL;

    CAttributes attrib;

    public bool bItemUsable;
    public bool bItemCollectable;
    public bool bItemIgnoreWeight;
    public GameObject worldItemPrefab;

    /// <summary>
    /// Rebuilds the flags from scratch, so clearing a boolean also clears its bit.
    /// </summary>
    public void recalcFlags()
    {
        flags = ItemFlag.NULL;
        if (bItemUsable) flags |= ItemFlag.USABLE;
        if (bItemCollectable) flags |= ItemFlag.COLLECTABLE;
        if (bItemIgnoreWeight) flags |= ItemFlag.IGNORE_WEIGHT;
    }
}

public class ItemMaster : MonoBehaviour {
    private static ItemMaster _instance;
    private int nextItemIndex = 0;

    public List<ItemDesc> itemList = new List<ItemDesc>();

    void Awake()
    {
        // The first instance to wake becomes the shared one and survives scene loads, while later
        // instances destroy their own game object.
        if(_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }

        RecalcItemsID();
    }

    public static ItemMaster instance
    {
        get
        {
            if (_instance == null)
            {
                // If the property is read before any Awake has run, the first ItemMaster found in
                // the scene is adopted.
                _instance = GameObject.FindObjectOfType<ItemMaster>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    /// <summary>
    /// Appends a description with the next ID and returns that ID. For example, it returns 4 when
    /// four items are already numbered.
    /// </summary>
    public int RegItemDescription(ItemDesc desc)
    {
        desc.itemID = nextItemIndex;
        desc.recalcFlags();
        itemList.Add(desc);
        nextItemIndex++;
        return nextItemIndex - 1;
    }

    void RecalcItemsID()
    {
        nextItemIndex = 0;
        foreach (ItemDesc item in itemList)
        {
            item.itemID = nextItemIndex;
            item.recalcFlags();
            nextItemIndex++;
        }
    }

    /// <summary>
    /// Returns the list index of the first matching code name, which serves as the ID because IDs
    /// are assigned by position. Returns -1 when no item matches.
    /// </summary>
    public int GetItemByName(string nameItem)
    {
        int n = 0;
        
        foreach (ItemDesc item in itemList)
        {
            if(string.Compare(item.itemCodeName, nameItem) == 0)
            {
                return n;
            }
            n++;
        }

        return -1;
    }

    public ItemDesc GetItemByID(int itemID)
    {
        foreach (ItemDesc item in itemList)
        {
            if (item.itemID == itemID)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Return true if we have item with id == Index.
    /// </summary>
    public bool HaveItemWithID(int itemID)
    {
        foreach (ItemDesc item in itemList)
        {
            if (item.itemID == itemID)
            {
                return true;
            }
        }

        return false;
    }
}
