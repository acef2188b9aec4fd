/*
 * Tests PlayerStatus and the timed conditions on the player: damage through a shield, knock-back
 * and invincibility, death and revival at the checkpoint, the speed, slow and poison conditions,
 * and pickups. Stage starts a run with a chosen HP and builds a floor, a CheckPointManager and the
 * player. Pickup places a trigger box at height 1 with the given scripts, so the player collects
 * it by overlapping it. Conditions are added with Buffer.Buff(player, type, time, value), and the
 * tests check both their effect and that they end.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J6: hits, shield, knock-back and invincibility; death and revive; timed conditions; pickups.</summary>
public class StatusTests : EngineTest
{
    // A stage with a checkpoint manager whose start point is (2, 1); the player stands at (5, 1).
    static PlayerStatus Stage(float hp = 100)
    {
        StaticData.Instance.NewRun();
        // HP is set on the run's data before the player is built, so PlayerStatus starts with it.
        StaticData.Instance.hp = hp;
        OptionData.data.shootType = ShootType.touch;
        Scenes.Make("Floor", null, go => { go.tag = "Floor"; go.transform.position = new Vector3(0, -0.5f); Scenes.Box(go, new Vector2(200, 1)); });
        Transform start = Scenes.Make("StartPoint", null, go => go.transform.position = new Vector3(2, 1)).transform;
        Scenes.Make<CheckPointManager>("CheckPointManager", m => m.StartPoint = start);
        return Scenes.Player(new Vector3(5, 1)).GetComponent<PlayerStatus>();
    }

    static GameObject Pickup(string name, float x, params Type[] scripts) =>
        Scenes.Make(name, null, go => { go.transform.position = new Vector3(x, 1); Scenes.Box(go, Vector2.one, true); }, scripts);

    [Fact]
    public void AHitTakesTheShieldThenHpAndKnockBackAndInvincibilityFollow()
    {
        PlayerStatus status = Stage();
        PlayerMove move = status.GetComponent<PlayerMove>();
        Host.Frame();
        // A shield that lasts 5 s and takes up to 10 damage.
        Buffer.Buff(status.gameObject, typeof(Shild), 5, 10);

        status.Hit(30);                             // 10 on the shield, 20 on HP
        Assert.Equal(80f, status.Hp);
        Assert.True(status.invincibility);
        Assert.True(move.knuckBack);
        // The first hit left the player invincible, so this second 30 changes nothing.
        status.Hit(30);
        Assert.Equal(80f, status.Hp);

        float x = status.transform.position.x;
        Host.Run(0.2f);
        // The shield spent all of its 10 on the first hit, and its component is gone.
        Assert.Null(status.GetComponent<Shild>());
        Assert.InRange(status.transform.position.x, x - 0.25f, x - 0.15f);     // pushed back while facing right

        // Knock-back ends within 0.4 s, but invincibility lasts until some time between 0.4 and
        // 1.1 s after the hit. When it ends, colorAlpha is back at 1.
        Host.Run(0.2f);
        Assert.False(move.knuckBack);
        Assert.True(status.invincibility);
        Host.Run(0.7f);
        Assert.False(status.invincibility);
        Assert.Equal(1f, status.colorAlpha);

        status.Hit(30);
        Assert.Equal(50f, status.Hp);
        // At 50 of 100 HP the red channel is 0.5, which matches the HP fraction.
        Assert.Equal(0.5f, status.renderers[0].color.r, 3);     // darker with less HP
        SceneManager.LoadScene("Main");                           // knocked back as the scene goes
        Host.Frame();
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AtZeroHpThePlayerFadesThenRevivesAtTheCheckpointWithOneLifeLess()
    {
        PlayerStatus status = Stage(70);
        // The heal sits where the player stands, so it is used on the first frame.
        GameObject heal = Pickup("Heal", 5, typeof(Heal));
        Host.Frame();
        Assert.Equal(100f, status.Hp);              // 70 carried in, 30 healed
        Assert.False(heal.activeSelf);
        // A 30 s speed condition is added so the revival can be seen to remove it.
        Buffer.Buff(status.gameObject, typeof(Speed), 30);

        status.Hit(100);
        // A 100-point hit from 100 HP kills the player. Half a second later the fade is at about
        // 0.5 alpha and the arm is hidden.
        Host.Run(0.5f);
        Assert.True(status.die);
        Assert.InRange(status.colorAlpha, 0.4f, 0.6f);
        Assert.InRange(status.renderers[0].color.a, 0.4f, 0.6f);
        Assert.False(ShootAngle.instance.arm.activeSelf);

        // By 1.1 s the player has revived: one life is spent, HP and alpha are full, the player is
        // back at the start point and conditions are gone.
        Host.Run(0.6f);
        Assert.False(status.die);
        Assert.Equal(1, status.life);
        Assert.Equal("X 1", status.lifeText.text);
        Assert.Equal(100f, status.Hp);
        Assert.Equal(1f, status.colorAlpha);
        Assert.Equal(new Vector3(2, 1), status.transform.position);
        Assert.Null(status.GetComponent<Condition>());
        Assert.Equal(1f, status.GetComponent<PlayerMove>().speedMagnification);
        // The used heal is switched on again and taken off resItem, so a pickup taken before the
        // death comes back.
        Assert.True(heal.activeSelf);
        Assert.Empty(status.resItem);
        ShootAngle aim = ShootAngle.instance;
        Assert.True(aim.arm.activeSelf && aim.head.activeSelf && aim.leftArm.activeSelf && aim.shootingArm.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABuffItemsSpeedAppliesUntilItsTimeRunsOut()
    {
        PlayerStatus status = Stage();
        // BuffItem with time 0.5 gives its Speed to the player for 0.5 s when it is picked up.
        GameObject item = Pickup("SpeedItem", 7, typeof(Speed), typeof(BuffItem));
        item.GetComponent<Speed>().item = true;
        item.GetComponent<BuffItem>().time = 0.5f;
        Transform player = status.transform;

        Input.SetAxis("Horizontal", 1);
        Host.Run(0.4f);                             // picked up after about 0.25 s
        Assert.False(item.activeSelf);
        Assert.Contains(item, status.resItem);
        float x = player.position.x;
        Host.Run(0.2f);
        // 1.5 units in 0.2 s is 7.5 a second, against 5 a second once the speed ends.
        Assert.Equal(x + 1.5f, player.position.x, 2);

        Host.Run(0.4f);
        // Picked up at about 0.25 s, the Speed has expired by 1.0 s and its component is gone.
        Assert.Null(status.GetComponent<Speed>());
        x = player.position.x;
        Host.Run(0.2f);
        Assert.Equal(x + 1f, player.position.x, 2);
    }

    [Fact]
    public void SlowStacksSlowsTheWalkEndsOnAHitOrItsTimeAndKillsAtThree()
    {
        PlayerStatus status = Stage();
        PlayerMove move = status.GetComponent<PlayerMove>();
        Host.Frame();
        Buffer.Buff(status.gameObject, typeof(Slow), 10f);      // a web hit
        Buffer.Buff(status.gameObject, typeof(Slow), 10f);
        // Each Slow buff adds one stack that lasts 10 s.
        Assert.Equal(2, move.slow);

        Input.SetAxis("Horizontal", 1);
        float x = status.transform.position.x;
        Host.Run(0.2f);
        Assert.Equal(x + 0.4f, status.transform.position.x, 2);  // speed x 0.4
        Input.SetAxis("Horizontal", 0);

        status.Hit(10);
        Host.Frame();
        // Any hit clears every slow stack.
        Assert.Equal(0, move.slow);

        Host.Run(1.1f);
        Buffer.Buff(status.gameObject, typeof(Slow), 10f);
        Host.Run(9.8f);
        // A stack added at that moment is still there 9.8 s later and gone by 10.2 s.
        Assert.Equal(1, move.slow);
        Host.Run(0.4f);
        Assert.Equal(0, move.slow);

        // Reaching three stacks kills the player at once.
        for (int i = 0; i < 3; i++) Buffer.Buff(status.gameObject, typeof(Slow), 10f);
        Assert.True(status.die);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PickupsHealUpToFullAddALifeAndAStar()
    {
        PlayerStatus status = Stage(90);
        // All four pickups overlap the player at x = 5 and are taken on the first frame.
        GameObject heal = Pickup("Heal", 5, typeof(Heal)), life = Pickup("Life", 5, typeof(Life)),
            star = Pickup("Star", 5, typeof(BigStar)), item = Pickup("Item", 5, typeof(Item));
        Host.Frame();

        // 90 is healed only to 100, because healing stops at full.
        Assert.Equal(100f, status.Hp);
        Assert.Equal(3, status.life);
        Assert.Equal("X 3", status.lifeText.text);
        Assert.Equal(1, StaticData.Instance.Star);
        // The first star icon turns white for the one star collected, and the second stays black.
        Assert.Equal(Color.white, status.StarImage[0].color);
        Assert.Equal(Color.black, status.StarImage[1].color);
        Assert.False(heal.activeSelf);
        // The life, star and plain items are destroyed on pickup, while the heal is only hidden so
        // it can come back.
        Assert.True(life == null && star == null && item == null);
        Assert.Equal(new[] { heal }, status.resItem);  // only the heal comes back after a death
    }

    [Fact]
    public void InkPoisonTakesHpEachSecondWithoutKnockBackAndEndsSoonAfterLeavingIt()
    {
        PlayerStatus status = Stage();
        // A BlackColor trigger at the player's spot is ink that poisons the player while touched.
        GameObject ink = Pickup("Ink", 5, typeof(BlackColor));

        Host.Run(1f);
        Assert.InRange(status.Hp, 89.5f, 90.6f);    // damage 10 a second
        Assert.NotNull(status.GetComponent<Poison>());
        // Poison damage sets neither invincibility nor knock-back, unlike Hit.
        Assert.False(status.invincibility);
        Assert.False(status.GetComponent<PlayerMove>().knuckBack);

        ink.SetActive(false);
        Host.Run(0.3f);
        // With the ink gone, the Poison ends within 0.3 s and HP then stays where it is.
        Assert.Null(status.GetComponent<Poison>());
        float hp = status.Hp;
        Host.Run(0.5f);
        Assert.Equal(hp, status.Hp);
        Assert.Empty(Host.exceptions);
    }
}
