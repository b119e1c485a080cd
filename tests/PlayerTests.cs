/*
 * Checks the player: HUD bars, movement from input axes, jumping, attacks on enemies and
 * power-ups. A test sets an input axis through the host, runs frames, and then reads the
 * rigidbody, the transforms, the animator or the HUD texts. Floor places a solid surface at y -1
 * for the tests that jump.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : LevelTests
{
    static GameObject Floor() => Thing("Floor", new Vector3(0, -1, 0), trigger: false);

    /// <summary>
    /// The fill sprite starts at an x scale of 2, the full width that the HUD test expects for a
    /// full bar.
    /// </summary>
    static InterfaceBar Bar(string name)
    {
        InterfaceBar bar = new GameObject(name).AddComponent<InterfaceBar>();
        bar.text = Child(bar.gameObject, "Text").AddComponent<TextMesh>();
        bar.sprite = Child(bar.gameObject, "Fill").AddComponent<SpriteRenderer>();
        bar.sprite.transform.localScale = new Vector3(2, 1, 1);
        return bar;
    }

    static EnemyControl Enemy(Vector3 position)
    {
        EnemyControl enemy = Thing("Enemy", position, tag: "Enemy").AddComponent<EnemyControl>();
        enemy.anim = enemy.gameObject.AddComponent<Animator>();
        enemy.health = 2;
        return enemy;
    }

    /// <summary>
    /// Fire1 is held for exactly one frame and then released.
    /// </summary>
    static void Attack()
    {
        Host.SetAxis("Fire1", 1);
        Host.RunFrames();
        Host.SetAxis("Fire1", 0);
    }

    /// <summary>
    /// Worked numbers: full health of 14/14 keeps the fill width at 2, an empty shield of 0/0 gives
    /// width 0, and the three nuts given show as 3.
    /// </summary>
    [Fact]
    public void HudShowsHealthShieldAndNuts()
    {
        Items(Item("Nut", collectable: true, ignoreWeight: true));
        PlayerControl player = Player(Vector3.zero);
        InterfaceGUI hud = new GameObject("HUD").AddComponent<InterfaceGUI>();
        (hud.barHealth, hud.barShield, hud.barNuts) = (Bar("Health"), Bar("Shield"), Bar("Nuts"));
        Host.RunFrames();
        Give(player, "Nut", 3);
        Host.RunFrames();

        Assert.Equal("14/14", hud.barHealth.text.text);
        Assert.Equal(2, hud.barHealth.sprite.transform.localScale.x);
        Assert.Equal("0/0", hud.barShield.text.text);
        Assert.Equal(0, hud.barShield.sprite.transform.localScale.x);
        Assert.Equal("3", hud.barNuts.text.text);
    }

    /// <summary>
    /// With Horizontal at 1, the velocity is capped at maxSpeed 4 and the player faces -x. At y 5,
    /// holding Jump gives no upward velocity; back at the floor, the player launches at sqrt(2 × 5
    /// × 9.81) ≈ 9.90, the speed that rises 5 units under gravity 9.81, and x drops to 2, half the
    /// capped 4.
    /// </summary>
    [Fact]
    public void AxesGiveCappedVelocityAndFacingAndJumpLaunches()
    {
        Floor();
        PlayerControl player = Player(Vector3.zero);
        player.canJump = true;
        Host.SetAxis("Horizontal", 1);
        Host.RunFrames(3);

        Assert.Equal(new Vector3(4, 0, 0), player.GetComponent<Rigidbody>().velocity);
        Near(new Vector3(-1, 0, 0), player.transform.forward);

        Walk(player, new Vector3(0, 5, 0), 1);
        Host.SetAxis("Jump", 1);
        Host.RunFrames();
        Assert.Equal(0, player.GetComponent<Rigidbody>().velocity.y);

        Walk(player, Vector3.zero, 1);
        Vector3 velocity = player.GetComponent<Rigidbody>().velocity;
        Assert.Equal(Mathf.Sqrt(2 * 5 * 9.81f), velocity.y, 3);
        Assert.Equal(2, velocity.x);
    }

    /// <summary>
    /// 60 frames let the level settle first. One attack takes health from 2 to 1 however long it
    /// lasts. The second sets bDie, and the enemy, tested through its bool conversion, is still
    /// there 141 frames later but gone after 20 more.
    /// </summary>
    [Fact]
    public void AttackHitsOncePerAttackAndTheEnemyDiesThenGoes()
    {
        PlayerControl player = Player(Vector3.zero);
        EnemyControl enemy = Enemy(Vector3.zero);
        Host.RunFrames(60);

        Attack();
        Host.RunFrames(55);
        Assert.Equal(1, enemy.health);

        Attack();
        Host.RunFrames();
        Assert.True(enemy.anim.GetBool("bDie"));
        Host.RunFrames(140);
        Assert.True(enemy);
        Host.RunFrames(20);
        Assert.False(enemy);
    }

    /// <summary>
    /// The weapon effect is on 3 frames into the attack, and the enemy at 10 is hit when the player
    /// reaches it then; 15 frames later, the effect is off.
    /// </summary>
    [Fact]
    public void EnemyTouchedAFewStepsAfterTheAttackStartsIsHit()
    {
        PlayerControl player = Player(Vector3.zero);
        EnemyControl enemy = Enemy(new Vector3(10, 0, 0));
        Host.RunFrames(60);

        Attack();
        Host.RunFrames(3);
        Assert.True(player.goWeaponFx.activeSelf);
        Walk(player, enemy.transform.position);

        Assert.Equal(1, enemy.health);
        Walk(player, Vector3.zero, 15);
        Assert.False(player.goWeaponFx.activeSelf);
    }

    /// <summary>
    /// Jump is held throughout. Before any power-up, the player gets no upward velocity and the
    /// thorns at z 30 switch their block on. After the jump power-up, the player rises; after the
    /// walk power-up, the thorns leave the block off. Both power-ups are hidden once taken.
    /// </summary>
    [Fact]
    public void PowerUpsGrantJumpingAndThornWalking()
    {
        Floor();
        PlayerControl player = Player(Vector3.zero);
        PlayerPowerUp jump = Thing("JumpUp", new Vector3(0, 0, 10)).AddComponent<PlayerPowerUp>();
        jump.playerUpJump = true;
        PlayerPowerUp walk = Thing("WalkUp", new Vector3(0, 0, 20)).AddComponent<PlayerPowerUp>();
        walk.playerUpWalk = true;
        Thorn thorn = Thing("Thorns", new Vector3(0, 0, 30)).AddComponent<Thorn>();
        thorn.childCollider = Child(thorn.gameObject, "Block");
        thorn.childCollider.SetActive(false);
        Host.SetAxis("Jump", 1);
        Host.RunFrames();
        Assert.Equal(0, player.GetComponent<Rigidbody>().velocity.y);

        Walk(player, new Vector3(0, 0, 30));
        Assert.True(thorn.childCollider.activeSelf);

        Walk(player, jump.transform.position);
        Walk(player, Vector3.zero);
        Assert.True(player.GetComponent<Rigidbody>().velocity.y > 0);
        Walk(player, walk.transform.position);
        Walk(player, new Vector3(0, 0, 30));

        Assert.False(jump.gameObject.activeSelf || walk.gameObject.activeSelf);
        Assert.False(thorn.childCollider.activeSelf);
    }
}
