/*
 * Checks doors, battery sockets and buttons by building each in a fresh level around a player,
 * walking the player there, pressing keys and running frames, then asserting on what the props
 * show. Door, Socket, Button and Platform fill in the fields an inspector would hold, and Shows
 * reads a door's lock state from its sprite, its colour and its blocking child. Each test starts
 * from PlayerWithKeys, which registers the Key and Battery items and hands out keys before the
 * props are built.
 */
using UnityEngine;
using Xunit;

public class DoorTests : LevelTests
{
    /// <summary>
    /// Shared sprite instances, so Shows can compare them by reference with Assert.Same.
    /// </summary>
    static readonly Sprite locked = new Sprite { name = "lock" }, unlocked = new Sprite { name = "unlock" };

    /// <summary>
    /// The door starts locked. nKeyToUnlock is the count needed, and bTakenKaysForOpen decides
    /// whether opening takes the keys or only checks them, as the key tests show. The first test
    /// expects the KeysNeed text to read "2".
    /// </summary>
    static AutoDoor Door(Vector3 position, int keys, bool takesKeys = true)
    {
        AutoDoor door = Thing("Door", position).AddComponent<AutoDoor>();
        door.nKeyToUnlock = keys;
        door.bTakenKaysForOpen = takesKeys;
        door.isLocked = true;
        door.colliderObject = Child(door.gameObject, "Block");
        door.colliderObject.AddComponent<Collider>();
        Child(door.gameObject, "KeysNeed").AddComponent<TextMesh>();
        door.sprRenderLock = Child(door.gameObject, "Lock").AddComponent<SpriteRenderer>();
        (door.sprLock, door.sprUnlock) = (locked, unlocked);
        return door;
    }

    /// <summary>
    /// Locked means red, the lock sprite and an active Block child; unlocked means green, the
    /// unlock sprite and Block switched off.
    /// </summary>
    static void Shows(AutoDoor door, bool locked)
    {
        Assert.Equal(locked ? Color.red : Color.green, door.sprRenderLock.color);
        Assert.Same(locked ? DoorTests.locked : unlocked, door.sprRenderLock.sprite);
        Assert.Equal(locked, door.colliderObject.activeSelf);
    }

    /// <summary>
    /// full sets haveBattery; None and Full are the two status sprites that the battery test
    /// expects to be switched in turn.
    /// </summary>
    static BatteryBase Socket(Vector3 position, bool full)
    {
        BatteryBase socket = Thing("Socket", position).AddComponent<BatteryBase>();
        socket.haveBattery = full;
        socket.itemCodeName = "Battery";
        socket.battery = Child(socket.gameObject, "Battery");
        socket.batteryStatusNone = Child(socket.gameObject, "None").AddComponent<SpriteRenderer>();
        socket.batteryStatusFull = Child(socket.gameObject, "Full").AddComponent<SpriteRenderer>();
        return socket;
    }

    /// <summary>
    /// The head sits 0.5 above the button and buttonHeadPushDepth 0 is where it sinks to, so the
    /// hold test expects a local y near 0 while the button is pressed and near 0.5 once it is
    /// released.
    /// </summary>
    static WorldButton Button(Vector3 position, GameObject target, bool hold)
    {
        WorldButton button = Thing("Button", position).AddComponent<WorldButton>();
        button.goTarget = target;
        button.bNeedHold = hold;
        button.buttonHead = Child(button.gameObject, "Head", new Vector3(0, 0.5f, 0));
        button.buttonHeadPushDepth = 0;
        return button;
    }

    /// <summary>
    /// Disabled at start, so a test can read a button's effect from enabled.
    /// </summary>
    static PropRoter Platform(Vector3 position)
    {
        PropRoter platform = Thing("Platform", position).AddComponent<PropRoter>();
        platform.enabled = false;
        return platform;
    }

    /// <summary>
    /// A frame runs before Give, which looks each item up by name through ItemMaster.instance.
    /// </summary>
    PlayerControl PlayerWithKeys(int keys)
    {
        Items(Item("Key", usable: true, collectable: true), Item("Battery", usable: true));
        PlayerControl player = Player(Vector3.zero);
        Host.RunFrames();
        Give(player, "Key", keys);
        return player;
    }

    /// <summary>
    /// Two needed and two held: one press unlocks the door, and a count of 0 afterwards shows that
    /// both keys were taken.
    /// </summary>
    [Fact]
    public void KeyDoorTakesTheKeysAndOpens()
    {
        PlayerControl player = PlayerWithKeys(2);
        AutoDoor door = Door(new Vector3(10, 0, 0), 2);
        Walk(player, door.transform.position);
        Assert.Equal("2", door.GetComponentInChildren<TextMesh>().text);
        Shows(door, locked: true);

        Press(KeyCode.E);
        Host.RunFrames(2);

        Assert.Equal(0u, Count(player, "Key"));
        Shows(door, locked: false);
    }

    /// <summary>
    /// Worked case: three are needed and one is held, so the first press takes that key and the
    /// door stays locked with two still missing. After three more keys are given, the second press
    /// takes only those two, leaving one key, and the door opens.
    /// </summary>
    [Fact]
    public void KeyDoorTakesOnlyTheKeysStillMissing()
    {
        PlayerControl player = PlayerWithKeys(1);
        AutoDoor door = Door(new Vector3(10, 0, 0), 3);
        Walk(player, door.transform.position);
        Press(KeyCode.E);
        Host.RunFrames(2);
        Assert.Equal(0u, Count(player, "Key"));
        Shows(door, locked: true);

        Give(player, "Key", 3);
        Press(KeyCode.E);
        Host.RunFrames(2);

        Assert.Equal(1u, Count(player, "Key"));
        Shows(door, locked: false);
    }

    /// <summary>
    /// With bTakenKaysForOpen false, one key needed and one held opens the door, and the key is
    /// still with the player after five frames.
    /// </summary>
    [Fact]
    public void CheckOnlyDoorOpensWithEnoughKeysAndLeavesThem()
    {
        PlayerControl player = PlayerWithKeys(1);
        AutoDoor door = Door(new Vector3(10, 0, 0), 1, takesKeys: false);
        Walk(player, door.transform.position);
        Press(KeyCode.E);
        Host.RunFrames(5);

        Assert.Equal(1u, Count(player, "Key"));
        Shows(door, locked: false);
    }

    /// <summary>
    /// Zero keys and isLocked false make the door open from the start. Sounds queued so far are
    /// taken first, so each check sees only the clip from one walk: in, then back out to the
    /// origin.
    /// </summary>
    [Fact]
    public void EnteringAnUnlockedDoorPlaysOpeningAndLeavingPlaysClosed()
    {
        PlayerControl player = PlayerWithKeys(0);
        AutoDoor door = Door(new Vector3(10, 0, 0), 0);
        door.isLocked = false;
        door.gameObject.AddComponent<AudioSource>();
        (door.sndOpening, door.sndClosed) = (new AudioClip { name = "opening" }, new AudioClip { name = "closed" });
        Host.TakeSounds();

        Walk(player, door.transform.position);
        Assert.Equal(new[] { "opening" }, Host.TakeSounds());
        Walk(player, Vector3.zero);
        Assert.Equal(new[] { "closed" }, Host.TakeSounds());
    }

    /// <summary>
    /// The player stands at the socket at 10 while the linked door is at 20, so the door learns of
    /// the battery only through batteryToUnlock. The empty socket keeps the door locked, the first
    /// E puts the battery in and unlocks it, and a second E takes it back and locks the door again.
    /// </summary>
    [Fact]
    public void BatteryMovesBetweenSocketAndInventoryAndLocksTheLinkedDoor()
    {
        PlayerControl player = PlayerWithKeys(0);
        Give(player, "Battery");
        BatteryBase socket = Socket(new Vector3(10, 0, 0), full: false);
        AutoDoor door = Door(new Vector3(20, 0, 0), 0);
        door.batteryToUnlock = socket;
        Walk(player, socket.transform.position);
        Shows(door, locked: true);
        Assert.True(socket.batteryStatusNone.enabled && !socket.batteryStatusFull.enabled);

        Press(KeyCode.E);
        Host.RunFrames();
        Assert.Equal(0u, Count(player, "Battery"));
        Assert.True(socket.battery.activeSelf && socket.batteryStatusFull.enabled && !socket.batteryStatusNone.enabled);
        Shows(door, locked: false);

        Press(KeyCode.E);
        Host.RunFrames();
        Assert.Equal(1u, Count(player, "Battery"));
        Assert.False(socket.battery.activeSelf);
        Shows(door, locked: true);
    }

    /// <summary>
    /// With maxInventoryWeight 1 and one key already held, the bag counts as full, so the battery
    /// is refused and the socket keeps it.
    /// </summary>
    [Fact]
    public void BatteryStaysInItsSocketWhenTheInventoryIsFull()
    {
        PlayerControl player = PlayerWithKeys(1);
        Bag(player).maxInventoryWeight = 1;
        BatteryBase socket = Socket(new Vector3(10, 0, 0), full: true);
        Walk(player, socket.transform.position);

        Press(KeyCode.E);

        Assert.True(socket.haveBattery);
        Assert.Equal(0u, Count(player, "Battery"));
    }

    /// <summary>
    /// Walking to the button runs 50 frames so the head has time to sink. The barrel, a solid
    /// HeavyItem placed at the head's height, keeps the button pressed after the player walks off;
    /// only when the barrel is switched off do the platform turn off and the head rise back within
    /// 50 frames.
    /// </summary>
    [Fact]
    public void HoldButtonSwitchesWhilePressedAndItsHeadSinksAndRises()
    {
        PlayerControl player = PlayerWithKeys(0);
        PropRoter platform = Platform(new Vector3(0, 0, 20));
        WorldButton button = Button(new Vector3(10, 0, 0), platform.gameObject, hold: true);

        Walk(player, button.transform.position, 50);
        Assert.True(platform.enabled);
        Assert.True(button.buttonHead.transform.localPosition.y < 0.01f);

        GameObject barrel = Thing("Barrel", new Vector3(10, 0.5f, 0), trigger: false, tag: "HeavyItem");
        Walk(player, Vector3.zero, 5);
        Assert.True(platform.enabled);

        barrel.SetActive(false);
        Host.RunFrames(50);
        Assert.False(platform.enabled);
        Assert.True(button.buttonHead.transform.localPosition.y > 0.49f);
    }

    /// <summary>
    /// Three buttons are checked together: a latching one stays on after the player leaves, a hold
    /// one at 30 is kept down by a barrel, and one whose battery socket is empty does nothing when
    /// the player steps on it.
    /// </summary>
    [Fact]
    public void LatchingButtonStaysOnHeavyItemsPressAndAnEmptySocketIgnoresPresses()
    {
        PlayerControl player = PlayerWithKeys(0);
        PropRoter latched = Platform(new Vector3(0, 0, 20)), pressed = Platform(new Vector3(0, 0, 40)), powerless = Platform(new Vector3(0, 0, 60));
        WorldButton latch = Button(new Vector3(10, 0, 0), latched.gameObject, hold: false);
        Button(new Vector3(30, 0, 0), pressed.gameObject, hold: true);
        Thing("Barrel", new Vector3(30, 0.5f, 0), trigger: false, tag: "HeavyItem");
        WorldButton unpowered = Button(new Vector3(50, 0, 0), powerless.gameObject, hold: false);
        unpowered.battery = Socket(new Vector3(50, 0, 20), full: false);

        Walk(player, latch.transform.position);
        Walk(player, unpowered.transform.position);
        Walk(player, Vector3.zero);

        Assert.True(latched.enabled);
        Assert.True(pressed.enabled);
        Assert.False(powerless.enabled);
    }
}
