// The example: does the host's part that the Unity engine does in the game. It builds one small
// level in code, with the values an inspector would hold, reads commands from standard input (see
// README.md) and prints what the last frame shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static PlayerControl player;

    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    static GameObject Zone(string name, float x, float z, string tag = "Untagged", bool trigger = true)
    {
        GameObject go = Make(name, new Vector3(x, 0, z));
        go.tag = tag;
        go.AddComponent<Collider>().isTrigger = trigger;
        return go;
    }

    static T Part<T>(GameObject parent, string name, float y = 0) where T : Component, new() =>
        Make(name, parent.transform.position + new Vector3(0, y, 0), parent.transform).AddComponent<T>();

    static ItemDesc Item(string code, string description, bool usable, bool collectable, bool ignoreWeight) =>
        new ItemDesc { itemCodeName = code, nameItem = code, description = description,
            bItemUsable = usable, bItemCollectable = collectable, bItemIgnoreWeight = ignoreWeight };

    static AutoDoor Door(string name, float x, int keys, bool takesKeys)
    {
        GameObject go = Zone(name, x, 15);
        go.AddComponent<AudioSource>();
        AutoDoor door = go.AddComponent<AutoDoor>();
        (door.isLocked, door.nKeyToUnlock, door.bTakenKaysForOpen) = (true, keys, takesKeys);
        door.colliderObject = Part<Collider>(go, "Block").gameObject;
        if (keys > 0) Part<TextMesh>(go, "KeysNeed", 2);
        door.sprRenderLock = Part<SpriteRenderer>(go, "Lock", 1);
        (door.sprLock, door.sprUnlock) = (new Sprite { name = "lock" }, new Sprite { name = "unlock" });
        (door.sndOpening, door.sndClosed) = (new AudioClip { name = "door-opening" }, new AudioClip { name = "door-closed" });
        return door;
    }

    static WorldButton Button(string name, float x, GameObject target, bool hold)
    {
        WorldButton button = Zone(name, x, 25).AddComponent<WorldButton>();
        (button.goTarget, button.bNeedHold) = (target, hold);
        button.buttonHead = Make("Head", new Vector3(x, 0.5f, 25), button.transform);
        button.buttonHeadPushDepth = 0;
        return button;
    }

    static TerminalCart Terminal(string name, float x, Cart cart)
    {
        TerminalCart terminal = Zone(name, x, 52).AddComponent<TerminalCart>();
        (terminal.cart, terminal.localPlayer) = (cart, player);
        terminal.targetToMove = Make(name + "Stop", new Vector3(x, 0, 45)).transform;
        terminal.textMesh = Part<TextMesh>(terminal.gameObject, "Status", 2);
        terminal.textMesh.text = "Отключен\n";
        return terminal;
    }

    static void Build()
    {
        GameObject master = Make("ItemMaster", Vector3.zero);
        master.AddComponent<ItemMaster>().itemList.AddRange(new[] {
            Item("Key", "Открывает двери", true, true, false),
            Item("Nut", "Просто гайка", false, true, true),
            Item("Battery", "Питает двери и кнопки", true, false, false) });

        GameObject floor = Zone("Floor", 0, 0, trigger: false);
        floor.transform.position = new Vector3(0, -1, 0);
        floor.GetComponent<Collider>().size = new Vector3(200, 1, 200);
        GameObject body = Zone("Player", 0, 0, "Player", trigger: false);
        body.AddComponent<Rigidbody>();
        Inventory inventory = body.AddComponent<Inventory>();
        (inventory.sndUseItem, inventory.sndSelectionChange) = (new AudioClip { name = "use-item" }, new AudioClip { name = "select" });
        player = body.AddComponent<PlayerControl>();
        player.maxSpeed = 4;
        player.goWeaponFx = Make("WeaponFx", Vector3.zero, body.transform);

        InterfaceGUI hud = Make("HUD", Vector3.zero).AddComponent<InterfaceGUI>();
        InterfaceBar Bar(string name)
        {
            InterfaceBar bar = Make(name, Vector3.zero, hud.transform).AddComponent<InterfaceBar>();
            bar.text = Part<TextMesh>(bar.gameObject, name + "Text");
            bar.sprite = Part<SpriteRenderer>(bar.gameObject, name + "Fill");
            return bar;
        }
        (hud.barHealth, hud.barShield, hud.barNuts) = (Bar("HealthBar"), Bar("ShieldBar"), Bar("NutsBar"));

        string[] lying = { "Key1", "Key2", "Key3", "Nut1", "Nut2", "Battery" };
        for (int n = 0; n < lying.Length; n++)
        {
            WorldItem item = Zone(lying[n], n * 5, 5).AddComponent<WorldItem>();
            item.itemCodeName = lying[n].TrimEnd('1', '2', '3');
            item.itemObject = Make(lying[n] + "Model", item.transform.position, item.transform);
            (item.itemRotateSpeed, item.itemWavePower, item.itemWaveSpeed) = (90, 0.5f, 2);
        }

        Door("TwoKeyDoor", 0, 2, true);
        Door("CheckDoor", 5, 1, false);
        AutoDoor batteryDoor = Door("BatteryDoor", 10, 0, false);
        BatteryBase socket = Zone("Socket", 15, 15).AddComponent<BatteryBase>();
        (socket.haveBattery, socket.itemCodeName) = (false, "Battery");
        socket.battery = Make("SocketBattery", new Vector3(15, 0.5f, 15), socket.transform);
        socket.batteryStatusNone = Part<SpriteRenderer>(socket.gameObject, "SocketEmpty", 1);
        socket.batteryStatusFull = Part<SpriteRenderer>(socket.gameObject, "SocketFull", 1);
        batteryDoor.batteryToUnlock = socket;

        PropRoter platform = Zone("Platform", 0, 35).AddComponent<PropRoter>();
        platform.GetComponent<Collider>().size = new Vector3(4, 1, 4);
        platform.enabled = false;
        Button("HoldButton", 0, platform.gameObject, true);

        Cart cart = Zone("Cart", 40, 45).AddComponent<Cart>();
        cart.GetComponent<Collider>().size = new Vector3(2, 1, 2);
        cart.maxSpeed = 10;
        TerminalCart terminalA = Terminal("TerminalA", 20, cart), terminalB = Terminal("TerminalB", 40, cart);
        (terminalA.terminalNext, terminalB.terminalNext) = (terminalB, terminalA);
        terminalB.enabled = false;
        Button("LatchButton", 10, terminalB.gameObject, false);

        TerminalActivator cutIn = Zone("CutIn", 0, 60).AddComponent<TerminalActivator>();
        cutIn.transformShowPoint = Make("ShowPoint", new Vector3(0, 0.75f, 60)).transform;
        Part<TextMesh>(cutIn.gameObject, "CutInStatus", 2);
        cutIn.clipUse = new AudioClip { name = "cut-in" };
        GameObject camera = Make("MainCamera", cutIn.transformShowPoint.position);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        FollowObject follow = camera.AddComponent<FollowObject>();
        (follow.smooth, follow.enabled) = (50, false);

        Zone("JumpUp", 0, 70).AddComponent<PlayerPowerUp>().playerUpJump = true;
        Zone("WalkUp", 5, 70).AddComponent<PlayerPowerUp>().playerUpWalk = true;
        Thorn thorn = Zone("Thorns", 10, 70).AddComponent<Thorn>();
        thorn.childCollider = Part<Collider>(thorn.gameObject, "ThornBlock").gameObject;

        EnemyControl enemy = Zone("Enemy", 0, 80, "Enemy").AddComponent<EnemyControl>();
        enemy.anim = enemy.gameObject.AddComponent<Animator>();
        Zone("Portal", 10, 80).AddComponent<PortalMomentum>().point = Make("PortalExit", new Vector3(50, 0, 80)).transform;
        RandObjectReplacer replacer = Make("Replacer", new Vector3(20, 0, 80)).AddComponent<RandObjectReplacer>();
        replacer.instanceOf = new[] { Host.Prefab("Rock"), Host.Prefab("Bush") };
        foreach (GameObject prefab in replacer.instanceOf) prefab.AddComponent<MeshRenderer>();

        RoboFishBrain fish = Make("RoboFish", new Vector3(0, 3, 90)).AddComponent<RoboFishBrain>();
        fish.target = Make("FishTarget", new Vector3(10, 3, 90)).transform;

        GameObject signpost = Zone("Signpost", 20, 90);
        signpost.AddComponent<WoodenCommentAndTip>();
        Part<Text>(signpost, "SignpostText").text = "Жёлтая кнопка включает терминал вагонетки";
        WoodenTipDisplayer tips = Make("TipDisplayer", Vector3.zero).AddComponent<WoodenTipDisplayer>();
        tips.panelTip = Make("TipPanel", Vector3.zero, tips.transform);
        Part<Text>(tips.panelTip, "TipText");
    }

    static string PathOf(GameObject o) => o.transform.parent is null ? o.name : PathOf(o.transform.parent.gameObject) + "/" + o.name;

    static string Shows(GameObject o)
    {
        string shown = "";
        if (o.transform.forward != Vector3.forward) shown += " facing " + o.transform.forward;
        if (o.GetComponent<TextMesh>() is TextMesh mesh) shown += " text \"" + mesh.text?.Replace("\n", "\\n") + "\"";
        if (o.GetComponent<Text>() is Text text) shown += " text \"" + text.text + "\"";
        if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.enabled)
            shown += " sprite " + (sprite.sprite is null ? "" : sprite.sprite.name + " ") + sprite.color + " width " + o.transform.localScale.x;
        if (o.GetComponent<Animator>() is Animator animator) shown += " bDie=" + animator.GetBool("bDie");
        return shown;
    }

    static void Print(string command)
    {
        Console.WriteLine("== " + command);
        foreach ((string text, Color color) in Host.Drawn)
            Console.WriteLine("box \"" + text.Replace("\n", "\\n") + "\"" + (color.Equals(Color.white) ? "" : " " + color));
        foreach (string sound in Host.TakeSounds()) Console.WriteLine("sound " + sound);
        foreach (GameObject o in Host.Objects.Where(o => o.activeInHierarchy))
            Console.WriteLine(PathOf(o) + " " + o.transform.position + Shows(o));
    }

    static void Main()
    {
        Build();
        Host.RunFrames();
        Print("start");
        string[] axes = { "Horizontal", "Vertical", "Fire1", "Jump" };
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0) continue;
            if (word.Length == 2 && word[0] == "goto")
            {
                GameObject place = Host.Objects.Where(o => o.name == word[1]).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
                if (place is null) { Console.WriteLine("unknown name: " + word[1]); continue; }
                player.transform.position = place.transform.position;
                Host.RunFrames();
            }
            else if (word.Length == 2 && word[0] == "press" && Enum.TryParse(word[1], out KeyCode key) && !int.TryParse(word[1], out _))
            {
                Host.Press(key);
                Host.RunFrames();
            }
            else if (word.Length == 3 && word[0] == "set" && axes.Contains(word[1])
                && float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                Host.SetAxis(word[1], value);
                Host.RunFrames();
            }
            else if (word.Length == 2 && word[0] == "wait" && int.TryParse(word[1], out int frames) && frames >= 0)
                Host.RunFrames(frames);
            else
            {
                Console.WriteLine("unknown command: " + line);
                continue;
            }
            Print(line);
        }
    }
}
