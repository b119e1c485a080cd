/*
 * Checks the level's props: a turning platform, cart terminals, camera cut-ins, wooden tips, a
 * portal, a random replacer and a robot fish. Helpers place each prop with its inspector fields;
 * the tests move the player or call a method and run frames, then assert on positions, enabled
 * flags and drawn prompts. Line builds a camera, a cart at the origin and two chained terminals
 * whose targets sit at 0 and 20 on the x axis.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : LevelTests
{
    /// <summary>
    /// targetToMove is where the cart ends up for this terminal, and the Status text child is what
    /// the call test reads through textMesh.
    /// </summary>
    static TerminalCart Terminal(Vector3 position, Cart cart, Vector3 target)
    {
        TerminalCart terminal = Thing("Terminal", position).AddComponent<TerminalCart>();
        terminal.cart = cart;
        terminal.targetToMove = new GameObject("Target").transform;
        terminal.targetToMove.position = target;
        Child(terminal.gameObject, "Status").AddComponent<TextMesh>();
        return terminal;
    }

    /// <summary>
    /// The first terminal points to the second through terminalNext, and the second points nowhere,
    /// so the cart stays there in the ride test.
    /// </summary>
    static (Cart, TerminalCart, TerminalCart) Line()
    {
        MainCamera();
        Cart cart = Thing("Cart", Vector3.zero).AddComponent<Cart>();
        cart.transform.GetComponent<Collider>().size = new Vector3(2, 1, 2);
        cart.maxSpeed = 5;
        TerminalCart first = Terminal(new Vector3(0, 0, -5), cart, Vector3.zero);
        TerminalCart second = Terminal(new Vector3(20, 0, -5), cart, new Vector3(20, 0, 0));
        first.terminalNext = second;
        return (cart, first, second);
    }

    /// <summary>
    /// The show point sits one unit above the terminal, and the cut-in tests expect the camera to
    /// travel to it.
    /// </summary>
    static TerminalActivator CutIn(Vector3 position, bool needsAction)
    {
        TerminalActivator terminal = Thing("CutIn", position).AddComponent<TerminalActivator>();
        terminal.isNeedActive = needsAction;
        terminal.transformShowPoint = new GameObject("ShowPoint").transform;
        terminal.transformShowPoint.position = position + Vector3.up;
        return terminal;
    }

    /// <summary>
    /// angularSpeed 90 over 50 frames moves the player from (1, 0, 0) to near (0, 0, -1) and turns
    /// the platform's forward from +z to +x, both a quarter turn about y, while the player keeps
    /// facing +z.
    /// </summary>
    [Fact]
    public void TurningPlatformCarriesThePlayerRoundUpright()
    {
        PlayerControl player = Player(new Vector3(1, 0, 0));
        PropRoter platform = Thing("Platform", Vector3.zero).AddComponent<PropRoter>();
        platform.GetComponent<Collider>().size = new Vector3(4, 1, 4);
        platform.angularSpeed = 90;

        Host.RunFrames(50);

        Near(new Vector3(0, 0, -1), player.transform.position, 0.1f);
        Near(Vector3.forward, player.transform.forward);
        Near(new Vector3(1, 0, 0), platform.transform.forward);
    }

    /// <summary>
    /// The player waits at the second terminal, away from the cart at the origin. Calling the cart
    /// shows the waiting status until it stops exactly on the target at 20.
    /// </summary>
    [Fact]
    public void ETerminalCallsTheCartWhichWaitsThereTillArrival()
    {
        (Cart cart, TerminalCart first, TerminalCart second) = Line();
        PlayerControl player = Player(new Vector3(0, 0, 10));
        Walk(player, second.transform.position);
        Assert.True(Drawn("Вызвать\n(Е)"));

        Press(KeyCode.E);
        Host.RunFrames(10);
        Assert.Equal("Активен\nОжидайте", second.textMesh.text);

        Host.RunFrames(200);
        Assert.Equal(new Vector3(20, 0, 0), cart.transform.position);
        Assert.Equal("Активен\n", second.textMesh.text);
    }

    /// <summary>
    /// At the first terminal, E calls the cart that is already there. On the cart, the ride prompt
    /// shows, and the next E carries the cart and the player 20 units to the second terminal. With
    /// no terminal after that one, the prompt is gone and a further E leaves the cart in place.
    /// </summary>
    [Fact]
    public void CartCarriesThePlayerToTheNextTerminalAndStaysAtTheLast()
    {
        (Cart cart, TerminalCart first, TerminalCart second) = Line();
        PlayerControl player = Player(new Vector3(0, 0, -5));
        Host.RunFrames();
        Press(KeyCode.E);
        Walk(player, Vector3.zero);
        Assert.True(Drawn("Ехать\n(Е)"));

        Press(KeyCode.E);
        Host.RunFrames(250);
        Assert.Equal(new Vector3(20, 0, 0), cart.transform.position);
        Near(new Vector3(20, 0, 0), player.transform.position);
        Assert.False(Drawn("Ехать\n(Е)"));

        Press(KeyCode.E);
        Host.RunFrames(50);
        Assert.Equal(new Vector3(20, 0, 0), cart.transform.position);
    }

    /// <summary>
    /// The cut-in takes control and moves the camera to the show point within 250 frames. Within
    /// another 250, it brings the camera back to the player, returns control and disables the
    /// follow script. A second E does nothing and the prompt stays hidden, so the cut-in runs only
    /// once.
    /// </summary>
    [Fact]
    public void ECutInShowsThePointThenReturnsCameraAndControlOnce()
    {
        FollowObject camera = MainCamera();
        PlayerControl player = Player(Vector3.zero);
        TerminalActivator terminal = CutIn(new Vector3(10, 0, 0), needsAction: true);
        Walk(player, terminal.transform.position);
        Assert.True(Drawn("Использовать\n(Е)"));

        Press(KeyCode.E);
        Host.RunFrames(250);
        Assert.False(player.enabled);
        Near(terminal.transformShowPoint.position, camera.transform.position, 0.1f);

        Host.RunFrames(250);
        Near(player.transform.position, camera.transform.position, 0.1f);
        Assert.True(player.enabled);
        Assert.False(camera.enabled);

        Press(KeyCode.E);
        Host.RunFrames(50);
        Assert.True(player.enabled);
        Assert.False(camera.enabled || Drawn("Использовать\n(Е)"));
    }

    /// <summary>
    /// Calling OnUse directly counts as the single use: once it has run its course, stepping in
    /// shows no prompt and control stays with the player.
    /// </summary>
    [Fact]
    public void CutInStartedByAnotherClassIsUsedToo()
    {
        MainCamera();
        PlayerControl player = Player(Vector3.zero);
        TerminalActivator terminal = CutIn(new Vector3(10, 0, 0), needsAction: true);
        Host.RunFrames();

        terminal.OnUse();
        Host.RunFrames(500);
        Walk(player, terminal.transform.position);

        Assert.True(player.enabled);
        Assert.False(Drawn("Использовать\n(Е)"));
    }

    /// <summary>
    /// With isNeedActive false, stepping in is enough: control is taken and the camera targets the
    /// show point at once.
    /// </summary>
    [Fact]
    public void CutInWithoutActionStartsWhenThePlayerStepsIn()
    {
        FollowObject camera = MainCamera();
        PlayerControl player = Player(Vector3.zero);
        TerminalActivator terminal = CutIn(new Vector3(10, 0, 0), needsAction: false);

        Walk(player, terminal.transform.position);

        Assert.False(player.enabled);
        Assert.Same(terminal.transformShowPoint, camera.target);
    }

    /// <summary>
    /// The tip text comes from the wood's Text child. The displayer's panel is hidden after the
    /// first frame, shown while the player stands at the wood and hidden again once the player
    /// walks off.
    /// </summary>
    [Fact]
    public void WoodenTipShowsItsTextWhileThePlayerIsThere()
    {
        PlayerControl player = Player(Vector3.zero);
        WoodenTipDisplayer displayer = new GameObject("TipDisplayer").AddComponent<WoodenTipDisplayer>();
        displayer.panelTip = Child(displayer.gameObject, "Panel");
        Text shown = Child(displayer.panelTip, "Text").AddComponent<Text>();
        GameObject wood = Thing("Wood", new Vector3(10, 0, 0));
        wood.AddComponent<WoodenCommentAndTip>();
        Child(wood, "Tip").AddComponent<Text>().text = "Mind the gap";
        Host.RunFrames();
        Assert.False(displayer.panelTip.activeSelf);

        Walk(player, wood.transform.position);
        Assert.True(displayer.panelTip.activeSelf);
        Assert.Equal("Mind the gap", shown.text);

        Walk(player, Vector3.zero);
        Assert.False(displayer.panelTip.activeSelf);
    }

    /// <summary>
    /// The exit position is matched exactly, with no tolerance.
    /// </summary>
    [Fact]
    public void PortalPutsThePlayerAtItsPoint()
    {
        PlayerControl player = Player(Vector3.zero);
        PortalMomentum portal = Thing("Portal", new Vector3(10, 0, 0)).AddComponent<PortalMomentum>();
        portal.point = new GameObject("Exit").transform;
        portal.point.position = new Vector3(50, 0, 50);

        Walk(player, portal.transform.position);

        Assert.Equal(new Vector3(50, 0, 50), player.transform.position);
    }

    /// <summary>
    /// After one frame, the replacer is destroyed and the only object active in the hierarchy is
    /// the copy, which bears one of the two prefab names and sits at the replacer's position; the
    /// prefabs themselves do not count as active.
    /// </summary>
    [Fact]
    public void RandomReplacerIsReplacedByOneOfItsPrefabs()
    {
        RandObjectReplacer replacer = new GameObject("Replacer").AddComponent<RandObjectReplacer>();
        replacer.transform.position = new Vector3(5, 0, 0);
        replacer.instanceOf = new[] { Host.Prefab("Rock"), Host.Prefab("Bush") };

        Host.RunFrames();

        Assert.False(replacer);
        GameObject copy = Assert.Single(Host.Objects, o => o.activeInHierarchy);
        Assert.Contains(copy.name, new[] { "Rock", "Bush" });
        Assert.Equal(new Vector3(5, 0, 0), copy.transform.position);
    }

    /// <summary>
    /// maxYShiftMul 0 stops the bobbing, so the path stays on y 0. Within 50 frames, the target has
    /// moved back to the origin and the fish faces -x; ten frames later, the fish has moved toward
    /// smaller x.
    /// </summary>
    [Fact]
    public void RoboFishSwimsToItsTargetAndTurnsBack()
    {
        RoboFishBrain fish = new GameObject("Fish").AddComponent<RoboFishBrain>();
        fish.maxYShiftMul = 0;
        fish.target = new GameObject("FishTarget").transform;
        fish.target.position = new Vector3(4, 0, 0);

        Host.RunFrames(50);
        Assert.Equal(new Vector3(0, 0, 0), fish.target.position);
        Near(new Vector3(-1, 0, 0), fish.transform.forward);

        float turnedAt = fish.transform.position.x;
        Host.RunFrames(10);
        Assert.True(fish.transform.position.x < turnedAt);
    }

    /// <summary>
    /// Over 200 frames, the highest y reached equals maxYShiftMul to one decimal place, so that
    /// field sets how high the fish bobs.
    /// </summary>
    [Fact]
    public void RoboFishBobsByMaxYShiftMul()
    {
        RoboFishBrain fish = new GameObject("Fish").AddComponent<RoboFishBrain>();
        float highest = 0;
        for (int n = 0; n < 200; n++)
        {
            Host.RunFrames();
            highest = System.Math.Max(highest, fish.transform.position.y);
        }

        Assert.Equal(fish.maxYShiftMul, highest, 1);
    }
}
