/*
 * Tests the stage gimmicks by building each one with Scenes.Make and running the engine with
 * Host.Run or Host.Frame. The checks cover colliders, transforms, activity and the clips recorded
 * in Animator.played. Player places a player with a frozen body, Solid adds floors, and Gimmick
 * configures a component before it wakes. Clip-end events are fired by hand through
 * AnimationEvent, so each test decides when a platform's return timer starts or when a flower
 * moves the player.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J10: keys and doors, crumbling platforms, springs, flowers, pulleys, growing and spinning parts.</summary>
public class GimmickTests : EngineTest
{
    /// <summary>The host's player, its body frozen in place (PlayerMove moves it and sets its constraints).</summary>
    static PlayerMove Player(Vector3 at)
    {
        StaticData.Instance.NewRun();
        GameObject player = Scenes.Player(at);
        player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        return player.GetComponent<PlayerMove>();
    }

    /// <summary>
    /// The object is tagged Floor so the player stands on it; any extra component types go on the
    /// same object.
    /// </summary>
    static GameObject Solid(string name, Vector3 at, Vector2 size, params System.Type[] parts) =>
        Scenes.Make(name, null, go => { go.tag = "Floor"; go.transform.position = at; Scenes.Box(go, size); }, parts);

    /// <summary>A solid, animated gimmick set up before it wakes.</summary>
    static T Gimmick<T>(string name, Vector3 at, Vector2 size, System.Action<T> init) where T : Component =>
        Scenes.Make(name, null, go =>
        {
            go.transform.position = at;
            Scenes.Box(go, size);
            init(go.GetComponent<T>());
        }, typeof(T), typeof(Animator)).GetComponent<T>();

    /// <summary>An animation event: the engine calls the named method at the end of a clip.</summary>
    static void AnimationEvent(Component c, string method) =>
        c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(c, null);

    [Fact]
    public void WalkingIntoAKeyHidesItsDoorsAndTheKey()
    {
        Solid("Floor", Vector3.zero, new Vector2(40, 1));
        Player(new Vector3(0, 1.5f));
        GameObject door1 = Solid("Door1", new Vector3(9, 2), new Vector2(1, 3), typeof(DoorObj));
        GameObject door2 = Solid("Door2", new Vector3(12, 2), new Vector2(1, 3), typeof(DoorObj));
        KeyObj key = Scenes.Make<KeyObj>("Key", k =>
        {
            k.transform.position = new Vector3(2, 1.5f);
            Scenes.Box(k.gameObject, Vector2.one, true);
            k.doors = new[] { door1, door2 };
        });
        // The key and both doors stay active while the player stands still.
        Host.Run(0.2f);
        Assert.True(key.gameObject.activeSelf && door1.activeSelf);

        // Walking right reaches the key at x 2 within 0.5 s, which deactivates the key and every
        // door in its list.
        Input.SetAxis("Horizontal", 1);
        Host.Run(0.5f);
        Assert.False(key.gameObject.activeSelf);
        Assert.False(door1.activeSelf || door2.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void APlatformCrumblesAfterItsBrokenTimeUnderThePlayerAndReturnsAfterItsReturnTime()
    {
        Solid("Pit", new Vector3(0, -5), new Vector2(40, 1));
        PlayerMove player = Player(new Vector3(0, 1.5f));
        DisaObj platform = Gimmick<DisaObj>("Platform", Vector3.zero, new Vector2(3, 1), d => { d.brokenTime = 0.5f; d.returnTime = 1; });
        Animator look = platform.GetComponent<Animator>();
        BoxCollider2D box = platform.GetComponent<BoxCollider2D>();

        // brokenTime 0.5 is checked in steps. There is no Broken clip at 0.4 s, Broken has played
        // by 0.7 s with the collider still on, the collider is off by 1.0 s, and the player is
        // below y 0 by 1.5 s.
        Host.Run(0.4f);
        Assert.DoesNotContain("Broken", look.played);
        Host.Run(0.3f);
        Assert.Contains("Broken", look.played);
        Assert.True(box.enabled);
        Host.Run(0.3f);
        Assert.False(box.enabled);
        Host.Run(0.5f);
        Assert.True(player.transform.position.y < 0);

        // The return timer counts from this clip-end event. The collider is still off 0.8 s later
        // and back on by 1.1 s, with Idle as the last clip.
        AnimationEvent(platform, "DisappearThis");
        Host.Run(0.8f);
        Assert.False(box.enabled);
        Host.Run(0.3f);
        Assert.True(box.enabled);
        Assert.Equal("Idle", look.played[^1]);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AFastPlatformBreaksAtOnceAndReturnsButAShotNoReturnOneStaysGone()
    {
        Solid("Pit", new Vector3(0, -5), new Vector2(40, 1));
        Player(new Vector3(0, 1.5f));
        // The isFast platform breaks under the player at once and plays at speed 1.5. The second
        // platform is set to break from a shot and never return.
        DisaObj fast = Gimmick<DisaObj>("Fast", Vector3.zero, new Vector2(3, 1), d => { d.isFast = true; d.returnTime = 0.5f; });
        DisaObj gone = Gimmick<DisaObj>("Gone", new Vector3(8, 0), new Vector2(3, 1), d => { d.isHit = d.noReturn = true; d.brokenTime = 0.2f; });
        // A kinematic trigger prefab tagged Bullet, spawned near the Gone platform, is the shot
        // that breaks it.
        GameObject bullet = Host.Prefab("Bullet", typeof(Bullet), typeof(Animator), typeof(Rigidbody2D));
        bullet.tag = "Bullet";
        bullet.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Scenes.Box(bullet, new Vector2(0.3f, 0.3f), true);
        Object.Instantiate(bullet, new Vector3(6, 0), Quaternion.identity);

        Host.Run(0.2f);
        Assert.False(fast.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1.5f, fast.GetComponent<Animator>().speed);
        AnimationEvent(fast, "DisappearThis");
        Host.Run(0.6f);
        Assert.True(fast.GetComponent<BoxCollider2D>().enabled);

        Assert.False(gone.GetComponent<BoxCollider2D>().enabled);
        // Even after its clip-end event, a noReturn platform keeps its collider off for the next 2
        // s.
        AnimationEvent(gone, "DisappearThis");
        Host.Run(2f);
        Assert.False(gone.GetComponent<BoxCollider2D>().enabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ASpringLaunchesThePlayerLandingOnIt()
    {
        PlayerMove player = Player(new Vector3(0, 3));
        JumpObj spring = Gimmick<JumpObj>("Spring", Vector3.zero, new Vector2(2, 1), j => j.jumpPower = 20);

        // The player drops from y 3 onto the spring. The highest point over 60 frames must pass 8,
        // and the spring must have played Jump.
        float top = 0;
        for (int i = 0; i < 60; i++) { Host.Frame(); top = Mathf.Max(top, player.transform.position.y); }
        Assert.Contains("Jump", spring.GetComponent<Animator>().played);
        Assert.True(top > 8);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AWhiteFlowerSendsThePlayerToItsLinkedFlower()
    {
        Solid("Floor", Vector3.zero, new Vector2(60, 1));
        PlayerMove player = Player(new Vector3(0, 1.5f));
        // Each flower gets the color components and a trigger box, and the two are linked to each
        // other both ways.
        WhiteFlower Flower(string name, float x) => Scenes.Make(name, null, go =>
        {
            go.transform.position = new Vector3(x, 1.5f);
            Scenes.Box(go, new Vector2(1, 2), true);
        }, typeof(ColorController), typeof(WhiteFlower), typeof(WhiteColor), typeof(Animator), typeof(SpriteRenderer)).GetComponent<WhiteFlower>();
        WhiteFlower from = Flower("FlowerA", 3), to = Flower("FlowerB", 20);
        from.flower = to.transform;
        to.flower = from.transform;

        Input.SetAxis("Horizontal", 1);
        // The player walks right until the far flower is flagged as the destination; the 50-frame
        // cap ends the loop if that never happens.
        for (int i = 0; i < 50 && !to.otherFlower; i++) Host.Frame();
        Input.SetAxis("Horizontal", 0);
        Assert.Contains("PotalFrom", from.GetComponent<Animator>().played);
        Assert.Contains("OtherWhite", to.GetComponent<Animator>().played);
        Assert.False(player.GetComponent<CapsuleCollider2D>().enabled);

        // The clip-end event moves the player straight to the linked flower's position. The
        // collider comes back within 30 frames and the destination flag clears.
        AnimationEvent(from, "PotalPlayer");
        Assert.Equal(new Vector3(20, 1.5f), player.transform.position);
        for (int i = 0; i < 30 && !player.GetComponent<CapsuleCollider2D>().enabled; i++) Host.Frame();
        Assert.True(player.GetComponent<CapsuleCollider2D>().enabled);
        Assert.False(to.otherFlower);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void APulleyBoardSinksUnderThePlayerWhileTheOtherSideRises()
    {
        // Each side gets an Anchor child 2 units below it, firstSize 1 and speed 0.5.
        PullyObj Side(string name, float x) => Scenes.Make<PullyObj>(name, p =>
        {
            p.transform.position = new Vector3(x, 3);
            p.firstSize = 1;
            p.speed = 0.5f;
            Scenes.Make("Anchor", p.transform, a => a.transform.localPosition = new Vector3(0, -2));
        });
        PullyObj left = Side("PulleyLeft", 10), right = Side("PulleyRight", 16);
        left.otherPully = right;
        right.otherPully = left;
        PullyBoardObj board = Scenes.Make<PullyBoardObj>("Board", b => { b.thisPully = left; Scenes.Box(b.gameObject, new Vector2(2, 0.5f)); });
        PlayerMove player = Player(new Vector3(10, 1));
        // 0.3 s lets the player land on the board over the left side.
        Host.Run(0.3f);
        Assert.True(left.onPlayer);
        float boardY = board.transform.position.y, rightY = right.transform.position.y;
        float leftSize = left.transform.localScale.x, rightSize = right.transform.localScale.x;

        // Over 1 s at speed 0.5, the left side's x scale grows by 0.5 and the right's shrinks by
        // 0.5. The board sinks 0.75 and the right side rises 0.75. The player stays 1.25 above the
        // board: the board's half height 0.25 plus the player's pivot height 1.
        Host.Run(1f);
        Assert.Equal(boardY - 0.75f, board.transform.position.y, 1);
        Assert.Equal(rightY + 0.75f, right.transform.position.y, 1);
        Assert.Equal(leftSize + 0.5f, left.transform.localScale.x, 1);
        Assert.Equal(rightSize - 0.5f, right.transform.localScale.x, 1);
        Assert.Equal(board.transform.position.y + 1.25f, player.transform.position.y, 0.05f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AutoGrowGrowsPastFullSizeThenHidesAndResets()
    {
        // The plain beam starts at zero width and 0.05 height, and the hiding one at zero width
        // and full height. Both must return to these scales once hidden.
        AutoGrow grow = Scenes.Make<AutoGrow>("Beam", g => g.transform.localScale = new Vector3(0, 0.05f, 1));
        AutoGrow hiding = Scenes.Make<AutoGrow>("HidingBeam", g => { g.isHide = true; g.transform.localScale = new Vector3(0, 1, 1); });
        grow.Start_Grow();
        hiding.Start_Grow();
        Host.Run(0.3f);
        Assert.True(grow.transform.localScale.x > 1);
        Assert.True(grow.gameObject.activeSelf);

        // By 1.3 s the plain beam has hidden and reset to its start scale while the hiding beam is
        // still shrinking. By 1.5 s the hiding beam is also hidden and reset.
        Host.Run(1f);
        Assert.False(grow.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0.05f, 1), grow.transform.localScale);
        Assert.True(hiding.gameObject.activeSelf && hiding.transform.localScale.x < 1);     // shrinking back
        Host.Run(0.2f);
        Assert.False(hiding.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 1, 1), hiding.transform.localScale);
    }

    [Fact]
    public void AnInkedGearKeepsSpinningWithItsBlackGearsSpeed()
    {
        ColorController gear = Scenes.Make("Gear", null, go =>
        {
            var c = go.GetComponent<ColorController>();
            // The gear starts black with isStay set, so BlackGear is enabled and the gear has
            // turned within 0.5 s.
            c.isBlack = true;
            c.changeTime = 5;
            c.returnTime = 100;
            go.GetComponent<BlackGear>().isStay = true;
            go.GetComponent<BlackGear>().maxSpeed = 3;
        }, typeof(ColorController), typeof(BlackGear), typeof(WhiteGear), typeof(BlackColor), typeof(WhiteColor), typeof(SpriteRenderer))
            .GetComponent<ColorController>();
        Host.Run(0.5f);
        Assert.True(gear.GetComponent<BlackGear>().enabled);
        Assert.NotEqual(0f, gear.transform.eulerAngles.z);

        // An ink hit switches to WhiteGear, yet the test expects the gear to keep turning at
        // BlackGear's rotateSpeedUp minus 2.
        gear.InkHit();
        Host.Run(0.3f);
        Assert.True(gear.GetComponent<WhiteGear>().enabled && !gear.GetComponent<BlackGear>().enabled);
        float speed = gear.GetComponent<BlackGear>().rotateSpeedUp - 2;
        float angle = gear.transform.eulerAngles.z;
        Host.Run(0.2f);
        // Adding 360 before the modulo keeps the step positive when eulerAngles.z wraps past 360
        // to 0.
        Assert.Equal(speed * 0.2f, (gear.transform.eulerAngles.z - angle + 360) % 360, 1);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ATurnedHidingBeamShrinksBackAlongItsOwnLengthAndHides()
    {
        AutoGrow hiding = Scenes.Make<AutoGrow>("UpBeam", g =>
        {
            g.isHide = true;
            g.transform.localScale = new Vector3(0, 1, 1);
            // Turned 90 degrees, the beam still shrinks back along its own x and ends at its start
            // scale.
            g.transform.eulerAngles = new Vector3(0, 0, 90);
        });
        hiding.Start_Grow();
        Host.Run(1.5f);
        Assert.False(hiding.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 1, 1), hiding.transform.localScale);
    }

    [Fact]
    public void ATrapWallLoweredRisesAgainWhenTheTrapIsSetOffOnceMore()
    {
        Player(new Vector3(-10, 1.5f));
        Scenes.Make<MonsterSound>("MonsterSound", m => m.sounds = new AudioClip[0]);
        TrapWall wall = null;
        TrapWallController room = Scenes.Make("TrapRoom", null, go =>
        {
            go.GetComponent<TrapWallController>().generMon = new GenerTrapMonster[0];
            wall = Scenes.Make<TrapWall>("Wall", w => w.maxY = 2, go.transform);
        }, typeof(TrapWallController), typeof(SoundController), typeof(AudioSource)).GetComponent<TrapWallController>();
        Host.Frame();
        room.GoUpWall();
        Host.Run(0.5f);
        room.DownWall();
        Host.Run(0.5f);
        Assert.True(wall.transform.position.y <= 0);

        // A lowered wall must rise to maxY 2 again on a second GoUpWall, and the room must report
        // isUp.
        room.GoUpWall();
        Host.Run(0.5f);
        Assert.True(wall.transform.position.y >= 2);
        Assert.True(room.isUp);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void APulleySideShrunkToItsLeastSizeStillSinksWhenThePlayerStandsOnIt()
    {
        PullyObj Side(string name, float size) => Scenes.Make<PullyObj>(name, p => { p.firstSize = size; p.speed = 2; });
        PullyObj left = Side("PulleyLeft", 1.5f), right = Side("PulleyRight", 0.5f);
        left.otherPully = right;
        right.otherPully = left;
        left.onPlayer = true;
        // The expected 2 and 0.1 are the limits the sides stop at. The shrunk side must still grow
        // once the player moves onto it.
        Host.Run(0.5f);
        Assert.Equal(2f, left.transform.localScale.x);
        Assert.Equal(0.1f, right.transform.localScale.x);

        left.onPlayer = false;
        right.onPlayer = true;
        Host.Run(0.3f);
        Assert.True(right.transform.localScale.x > 0.5f);
        Assert.True(left.transform.localScale.x < 1.5f);
    }

    [Fact]
    public void TestRotTurnsItsUpTowardsThePlayer()
    {
        // The target is tagged Player at (5, 0), so after one frame the pointer at the origin
        // faces it with its up vector along +x.
        Scenes.Make("Target", null, go => { go.tag = "Player"; go.transform.position = new Vector3(5, 0); });
        TestRot rot = Scenes.Make<TestRot>("Pointer");
        Host.Frame();
        Assert.Equal(1f, rot.transform.up.x, 3);
    }
}
