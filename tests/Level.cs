/*
 * Base class for the level tests. Its constructor clears the host's static state so each test
 * starts empty. Its helpers build objects, drive the player by moving it and running frames, and
 * read results back from the inventory and the drawn text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its own small level, with the values an inspector would hold.
public abstract class LevelTests
{
    protected LevelTests() => Host.Clear();

    /// <summary>
    /// Every thing gets a collider, which is a trigger unless trigger is false; the player and
    /// solid props such as barrels pass false.
    /// </summary>
    protected static GameObject Thing(string name, Vector3 position, bool trigger = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        go.AddComponent<Collider>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// The display name equals the code name, and the description is the code name followed by "
    /// description", which the inventory screen test looks for.
    /// </summary>
    protected static ItemDesc Item(string codeName, bool usable = false, bool collectable = false, bool ignoreWeight = false) =>
        new ItemDesc { itemCodeName = codeName, nameItem = codeName, description = codeName + " description",
            bItemUsable = usable, bItemCollectable = collectable, bItemIgnoreWeight = ignoreWeight };

    protected static ItemMaster Items(params ItemDesc[] items)
    {
        ItemMaster master = new GameObject("ItemMaster").AddComponent<ItemMaster>();
        master.itemList.AddRange(items);
        return master;
    }

    /// <summary>
    /// maxSpeed 4 is the cap the movement test expects in the velocity; the weapon effect object
    /// hangs under the player.
    /// </summary>
    protected static PlayerControl Player(Vector3 position)
    {
        GameObject go = Thing("Player", position, false, "Player");
        go.AddComponent<Rigidbody>();
        go.AddComponent<Inventory>();
        PlayerControl player = go.AddComponent<PlayerControl>();
        player.maxSpeed = 4;
        player.goWeaponFx = new GameObject("WeaponFx");
        player.goWeaponFx.transform.parent = go.transform;
        return player;
    }

    /// <summary>
    /// Calls AddItem once per item, count times, with the id found by code name.
    /// </summary>
    protected static void Give(PlayerControl player, string codeName, int count = 1)
    {
        for (int n = 0; n < count; n++) Bag(player).AddItem(ItemMaster.instance.GetItemByName(codeName));
    }

    /// <summary>
    /// The parent is set first, and since that setter keeps the world position, the local position
    /// is set afterwards so it is taken relative to the parent.
    /// </summary>
    protected static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// The follow script starts disabled with smooth 50, and the cut-in tests expect it to be
    /// disabled again once a cut-in ends.
    /// </summary>
    protected static FollowObject MainCamera()
    {
        GameObject go = new GameObject("Camera") { tag = "MainCamera" };
        go.AddComponent<Camera>();
        FollowObject follow = go.AddComponent<FollowObject>();
        follow.smooth = 50;
        follow.enabled = false;
        return follow;
    }

    protected static bool Drawn(string text) => Host.Drawn.Any(box => box.text == text);

    /// <summary>
    /// Passes when the two points are closer than within, which is 0.05 by default.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.05f) =>
        Assert.True(Vector3.Distance(expected, actual) < within, $"expected {expected}, got {actual}");

    protected static Inventory Bag(PlayerControl player) => player.GetComponent<Inventory>();

    protected static uint Count(PlayerControl player, string codeName)
    {
        Bag(player).GetItemCount(ItemMaster.instance.GetItemByName(codeName), out uint count);
        return count;
    }

    protected static WorldItem Lying(string codeName, Vector3 position)
    {
        WorldItem item = Thing(codeName, position).AddComponent<WorldItem>();
        item.itemCodeName = codeName;
        return item;
    }

    // Stands for walking there: the host puts the player at the spot, then frames run.
    protected static void Walk(PlayerControl player, Vector3 position, int frames = 2)
    {
        player.transform.position = position;
        Host.RunFrames(frames);
    }

    protected static void Press(KeyCode key)
    {
        Host.Press(key);
        Host.RunFrames();
    }
}
