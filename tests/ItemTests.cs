/*
 * Checks the item registry and the player's inventory. Items are registered with Items, laid in
 * the level with Lying or handed over with Give, then read back through Count, the bag's slots and
 * the boxes the inventory screen draws.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : LevelTests
{
    /// <summary>
    /// Count is 0 before the walk, so the pickup comes from stepping on the item rather than from
    /// creating it.
    /// </summary>
    [Fact]
    public void StepOnItemPutsItIntoTheInventoryAndHidesIt()
    {
        Items(Item("Key", usable: true, collectable: true));
        PlayerControl player = Player(Vector3.zero);
        WorldItem key = Lying("Key", new Vector3(10, 0, 0));
        Host.RunFrames();
        Assert.Equal(0u, Count(player, "Key"));

        Walk(player, new Vector3(10, 0, 0));

        Assert.Equal(1u, Count(player, "Key"));
        Assert.False(key.gameObject.activeSelf);
    }

    /// <summary>
    /// Ids are positions in the list, so Nut is 1. Lookup by name is case-sensitive and gives -1
    /// when nothing matches, and with two items, id 2 does not exist.
    /// </summary>
    [Fact]
    public void ListedItemsGetTheirPlacesAsIdsAndFlagsFromTheirBools()
    {
        ItemMaster master = Items(Item("Key", usable: true, collectable: true), Item("Nut", collectable: true, ignoreWeight: true));
        Host.RunFrames();

        Assert.Equal(1, master.GetItemByName("Nut"));
        Assert.Equal(-1, master.GetItemByName("nut"));
        Assert.Equal("Nut", master.GetItemByID(1).itemCodeName);
        Assert.Equal(ItemFlag.COLLECTABLE | ItemFlag.IGNORE_WEIGHT, master.GetItemByID(1).flags);
        Assert.Equal(ItemFlag.USABLE | ItemFlag.COLLECTABLE, master.GetItemByID(0).flags);
        Assert.False(master.HaveItemWithID(2));
    }

    /// <summary>
    /// The Gem lies in the level before it is registered; registering it afterwards returns its id
    /// and still lets the player pick it up.
    /// </summary>
    [Fact]
    public void ItemRegisteredAtRunTimeCanBePickedUp()
    {
        Items(Item("Key"));
        PlayerControl player = Player(Vector3.zero);
        WorldItem gem = Lying("Gem", new Vector3(10, 0, 0));
        Host.RunFrames();

        int id = ItemMaster.instance.RegItemDescription(Item("Gem", collectable: true));
        Walk(player, gem.transform.position);

        Assert.Equal(ItemFlag.COLLECTABLE, ItemMaster.instance.GetItemByID(id).flags);
        Assert.Equal(1u, Count(player, "Gem"));
        Assert.False(gem.gameObject.activeSelf);
    }

    /// <summary>
    /// Worked case with a limit of 2: both nuts stack in one slot for a count of 2, the key is then
    /// refused, and the Gem, which no registered item names, is left lying.
    /// </summary>
    [Fact]
    public void CollectablesStackTheWeightLimitRefusesAndUnknownNamesStayLying()
    {
        Items(Item("Nut", collectable: true), Item("Key", usable: true));
        PlayerControl player = Player(Vector3.zero);
        Bag(player).maxInventoryWeight = 2;
        WorldItem[] lying = { Lying("Nut", new Vector3(10, 0, 0)), Lying("Nut", new Vector3(20, 0, 0)),
            Lying("Key", new Vector3(30, 0, 0)), Lying("Gem", new Vector3(40, 0, 0)) };
        Host.RunFrames();

        foreach (WorldItem item in lying) Walk(player, item.transform.position);

        Assert.Single(Bag(player).itemList);
        Assert.Equal(2u, Count(player, "Nut"));
        Assert.Equal(new[] { false, false, true, true }, lying.Select(item => item.gameObject.activeSelf));
    }

    /// <summary>
    /// Slot 0 holds 2. Asking for 3 returns false and leaves both, while asking for 2 returns true
    /// and removes the slot.
    /// </summary>
    [Fact]
    public void RemovingMoreThanASlotHoldsChangesNothing()
    {
        Items(Item("Nut", collectable: true));
        PlayerControl player = Player(Vector3.zero);
        Host.RunFrames();
        Give(player, "Nut", 2);

        Assert.False(Bag(player).RemoveItemFromSlot(0, 3));
        Assert.Equal(2u, Count(player, "Nut"));
        Assert.True(Bag(player).RemoveItemFromSlot(0, 2));
        Assert.Empty(Bag(player).itemList);
    }

    [Fact]
    public void InventoryScreenShowsRowsAndUsesTheRowChosenWithDown()
    {
        Items(Item("Key", usable: true, collectable: true), Item("Battery", usable: true));
        PlayerControl player = Player(Vector3.zero);
        Bag(player).sndUseItem = new AudioClip { name = "use" };
        Host.RunFrames();
        Give(player, "Key", 2);
        Give(player, "Battery");

        Press(KeyCode.I);
        Assert.True(Drawn("Инвентарь: 3 / 20"));
        Assert.Contains(("2 X Key", Color.yellow), Host.Drawn);
        Assert.Contains(("1 X Battery", Color.white), Host.Drawn);
        Assert.Contains(Host.Drawn, box => box.text.EndsWith("Key description"));

        Press(KeyCode.DownArrow);
        Assert.Contains(("1 X Battery", Color.yellow), Host.Drawn);
        Host.TakeSounds();
        Press(KeyCode.E);

        Assert.Equal(0u, Count(player, "Battery"));
        Assert.Equal(2u, Count(player, "Key"));
        Assert.Equal(new[] { "use" }, Host.TakeSounds());
        Press(KeyCode.I);
        Assert.Empty(Host.Drawn);
    }

    /// <summary>
    /// Six items in a five-row window, so A to E show first. Five presses of Down select F, and the
    /// window scrolls by one to show B to F.
    /// </summary>
    [Fact]
    public void InventoryListScrollsPastFiveRows()
    {
        string[] names = { "A", "B", "C", "D", "E", "F" };
        Items(names.Select(name => Item(name)).ToArray());
        PlayerControl player = Player(Vector3.zero);
        Host.RunFrames();
        foreach (string name in names) Give(player, name);
        Press(KeyCode.I);
        Assert.True(Drawn("1 X E") && !Drawn("1 X F"));

        for (int n = 0; n < 5; n++) Press(KeyCode.DownArrow);

        Assert.True(Drawn("1 X B") && !Drawn("1 X A"));
        Assert.Contains(("1 X F", Color.yellow), Host.Drawn);
    }
}
