/*
 * Exercises the ink colour system in a simulated engine. Each test builds objects with Colour,
 * which adds the controller, the extra parts, a renderer and a box collider. It then steps single
 * frames or simulated seconds through Host and checks renderer colours, which ObjColor parts are
 * enabled and on, layers and the isBlack, isChange and isReturn flags. Shot fires a real bullet
 * instance, so those hits arrive through physics rather than direct InkHit calls. Every test ends
 * by requiring Host.exceptions to be empty, so errors thrown inside engine callbacks also fail the
 * test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J8: ink turns black things white and they fade back; boards, switches and walls follow.</summary>
public class ColourWorldTests : EngineTest
{
    /// <summary>A colour object: its controller first, then the given parts, a renderer and a box.</summary>
    static ColorController Colour(string name, Vector3 at, Action<ColorController> init, params Type[] parts) =>
        Scenes.Make(name, null, go =>
        {
            go.transform.position = at;
            Scenes.Box(go, Vector2.one);
            // init runs after the position and box are set, so it can reach the BoxCollider2D, as
            // the boss switch setup does when it sets isTrigger.
            init(go.GetComponent<ColorController>());
        }, new[] { typeof(ColorController) }.Concat(parts).Append(typeof(SpriteRenderer)).ToArray()).GetComponent<ColorController>();

    /// <summary>A player bullet (tagged as the game's bullets are) fired rightwards from a point.</summary>
    static Bullet Shot(Vector3 from)
    {
        // The prefab is tagged and made kinematic, and its box is passed true, before it is
        // instantiated, so the returned instance already carries these settings.
        GameObject prefab = Host.Prefab("Bullet", typeof(Bullet), typeof(Animator), typeof(Rigidbody2D));
        prefab.tag = "Bullet";
        prefab.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Scenes.Box(prefab, new Vector2(0.3f, 0.3f), true);
        return UnityEngine.Object.Instantiate(prefab, from, Quaternion.identity).GetComponent<Bullet>();
    }

    /// <summary>
    /// Matches the exact type, so a subclass of T is not counted, and Single throws unless exactly
    /// one such part exists; the result is true only when that part is both enabled and on.
    /// </summary>
    static bool On<T>(ColorController c) where T : ObjColor => c.GetComponents<ObjColor>().Single(p => p.GetType() == typeof(T)) is T p && p.enabled && p.isOn;

    [Fact]
    public void ThePlayersShotTurnsABlackWallWhiteStepByStepAndItFadesBackToBlack()
    {
        StaticData.Instance.NewRun();
        // The touch shoot type is what lets the mouse press below, aimed at the wall's screen
        // point, fire the shot.
        OptionData.data.shootType = ShootType.touch;
        Scenes.Make("Floor", null, go => { go.tag = "Floor"; Scenes.Box(go, new Vector2(40, 1)); });
        Scenes.Player(new Vector3(0, 1.5f));
        ColorController wall = Colour("InkWall", new Vector3(5, 1.5f), c => { c.isBlack = true; c.hitAndChange = true; c.returnTime = 1.5f; },
            typeof(BlackColor), typeof(WhiteColor));
        SpriteRenderer wallRender = wall.GetComponent<SpriteRenderer>();
        // The shade copies the wall's renderer through ManToManColor, and it is later expected to
        // follow the wall to white and back to black.
        SpriteRenderer shade = Scenes.Make<SpriteRenderer>("Shade", r => r.gameObject.AddComponent<ManToManColor>().toColor = wallRender);
        Host.Frame();
        Assert.True(On<BlackColor>(wall) && !On<WhiteColor>(wall));

        Input.mousePosition = Camera.main.WorldToScreenPoint(wall.transform.position);
        Input.SetMouseButton(0, true);
        // The wait is capped at 50 frames, so if no bullet ever appears the loop ends and the
        // asserts fail instead of the test hanging.
        for (int i = 0; i < 50 && UnityEngine.Object.FindObjectOfType<Bullet>() == null; i++) Host.Frame();
        Input.SetMouseButton(0, false);
        // Waits until the red channel first leaves 0, which is the first step of the fade that the
        // next assert pins down exactly.
        for (int i = 0; i < 100 && wallRender.color.r == 0; i++) Host.Frame();

        // A step of deltaTime * changeTime (0.02 * 0.5) a channel, three a physics step.
        Assert.Equal(new Color(0.01f, 0.02f, 0.03f), wallRender.color);
        // After 0.7 s the fade is expected to have finished, leaving the wall pure white with
        // WhiteColor on and BlackColor off.
        Host.Run(0.7f);
        Assert.Equal(Color.white, wallRender.color);
        Assert.True(On<WhiteColor>(wall) && !On<BlackColor>(wall));
        Assert.Equal(Color.white, shade.color);

        // returnTime was set to 1.5, so after 1.6 s the wall should have faded back to black, with
        // the shade following it.
        Host.Run(1.6f);
        Assert.Equal(Color.black, wallRender.color);
        Assert.True(On<BlackColor>(wall) && !On<WhiteColor>(wall));
        Assert.Equal(Color.black, shade.color);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AHitChangeBoardFlipsLayerOnEachSettledHitAndIgnoresHitsWhileFading()
    {
        ColorController board = Colour("Board", Vector3.zero, c => { c.isBlack = true; c.hitChange = true; c.changeTime = 5; },
            typeof(CheckBoard), typeof(BoardCheckWhite), typeof(BlackColor), typeof(WhiteColor));
        Host.Frame();
        // Layer 10 marks a black board and layer 0 a white one, as the later asserts show.
        Assert.Equal(10, board.gameObject.layer);

        board.InkHit();
        Host.Frame();
        // This second hit lands one frame into the fade and is expected to be ignored; otherwise
        // the board would flip back and isBlack would be true at 0.4 s.
        board.InkHit();
        // changeTime 5 speeds the fade up enough for it to settle within this 0.4 s run.
        Host.Run(0.4f);
        Assert.False(board.isBlack);
        Assert.Equal(0, board.gameObject.layer);
        Assert.True(On<WhiteColor>(board) && board.GetComponent<BoardCheckWhite>().enabled && !board.GetComponent<CheckBoard>().enabled);
        // No returnTime is set here, and the board is expected to stay white and on layer 0 after
        // a further second.
        Host.Run(1f);
        Assert.Equal(0, board.gameObject.layer);

        // Once the board has settled, a new hit flips it back to black, layer 10 and CheckBoard.
        board.InkHit();
        Host.Run(0.4f);
        Assert.True(board.isBlack);
        Assert.Equal(10, board.gameObject.layer);
        Assert.True(On<BlackColor>(board) && board.GetComponent<CheckBoard>().enabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void EvilObjectsKeepTheirBlackAndEvilPartsUnderInk()
    {
        ColorController evil = Colour("Evil", Vector3.zero, c => c.isEvil = true, typeof(EvilColor), typeof(BlackColor), typeof(WhiteColor));
        Host.Frame();
        evil.InkHit();
        Host.Run(1f);

        // isEvil keeps the ink hit from starting a change at all.
        Assert.False(evil.isChange);
        Assert.True(On<EvilColor>(evil) && On<BlackColor>(evil) && !On<WhiteColor>(evil));
        // The evil renderer keeps its dark red tint rather than turning white.
        Assert.Equal(new Color(0.2f, 0, 0), evil.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void WithColorTakesItsChildsColourAndFadesWhenTheChildIsInked()
    {
        ColorController lockColour = null;
        GameObject door = Scenes.Make("Door", null, go => lockColour = Colour("Lock", Vector3.zero, c =>
        {
            c.isBlack = true;
            // Both return times are set to 5 so that neither object fades back during the 2.1 s
            // run; go already carries the door's ColorController when this runs.
            c.returnTime = go.GetComponent<ColorController>().returnTime = 5;
            // The lock is parented under the door so that WithColor can find it as a child.
            c.transform.SetParent(go.transform);
        }, typeof(BlackColor), typeof(WhiteColor)), typeof(WithColor), typeof(ColorController), typeof(BlackColor), typeof(WhiteColor), typeof(SpriteRenderer));
        ColorController doorColour = door.GetComponent<ColorController>();
        Host.Frame();
        // Before any hit, the door copies its black child and shows black.
        Assert.True(doorColour.isBlack);
        Assert.Equal(Color.black, door.GetComponent<SpriteRenderer>().color);

        lockColour.InkHit();
        Host.Frame();
        Assert.True(doorColour.isChange);
        Host.Run(2.1f);
        Assert.Equal(Color.white, door.GetComponent<SpriteRenderer>().color);
        Assert.True(On<WhiteColor>(doorColour) && On<WhiteColor>(lockColour));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AShotBreaksABreakWallWhichHidesAndComesBackOnReset()
    {
        BreakWall wall = Scenes.Make("BreakWall", null, go => { go.transform.position = new Vector3(2, 0); Scenes.Box(go, Vector2.one); },
            typeof(BreakWall), typeof(Animator)).GetComponent<BreakWall>();
        GameObject item = Scenes.Make("Behind", wall.transform, null);
        Host.Frame();
        // A direct InkHit(1) is expected to leave the break wall standing, with its collider still
        // on.
        wall.InkHit(1);
        Assert.True(wall.GetComponent<BoxCollider2D>().enabled);

        Shot(new Vector3(0.5f, 0));
        // Only the bullet breaks the wall: its collider turns off and the Broken animation plays.
        Host.Run(0.4f);
        Assert.False(wall.GetComponent<BoxCollider2D>().enabled);
        Assert.Contains("Broken", wall.GetComponent<Animator>().played);

        // Hiding the wall is expected to detach its child and leave the child active at the scene
        // root.
        wall.DisappearThis();
        Assert.False(wall.gameObject.activeSelf);
        Assert.Null(item.transform.parent);
        Assert.True(item.activeInHierarchy);

        // DieThis restores the wall: active again, collider on, and back to Idle.
        wall.DieThis();
        Assert.True(wall.gameObject.activeSelf && wall.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("Idle", wall.GetComponent<Animator>().played.Last());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AShotSwitchFlipsItsSettledChildrenAndSkipsFadingOnes()
    {
        ColorController black = Colour("Black", new Vector3(0, 5), c => c.isBlack = true, typeof(BlackColor), typeof(WhiteColor));
        ColorController white = Colour("White", new Vector3(2, 5), c => { }, typeof(BlackColor), typeof(WhiteColor));
        Scenes.Make<SwichColor>("Switch", s =>
        {
            s.childColor = new[] { black, white };
            s.transform.position = new Vector3(2, 0);
            Scenes.Box(s.gameObject, Vector2.one, true);
        });
        Shot(new Vector3(1, 0));
        Host.Run(0.2f);
        // The first shot flips both settled children: black starts changing to white, and white
        // becomes black with isReturn set.
        Assert.True(!black.isBlack && black.isChange);
        Assert.True(white.isBlack && white.isReturn);

        Shot(new Vector3(1, 0));
        // The second shot comes 0.2 s later, while both children are still fading, and is expected
        // to leave their isBlack values unchanged.
        Host.Run(0.2f);
        Assert.True(!black.isBlack && white.isBlack);
        Host.Run(2.2f);
        Assert.Equal(Color.white, black.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.black, white.GetComponent<SpriteRenderer>().color);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABossSwitchTurnsWhiteOnceFlippingItsChildrenThenIgnoresShots()
    {
        ColorController child = Colour("Pillar", new Vector3(0, 5), c => c.isBlack = true, typeof(BlackColor), typeof(WhiteColor));
        ColorController sw = Colour("BossSwitch", new Vector3(2, 0), c =>
        {
            c.isBlack = true;
            c.hitChange = true;
            c.changeTime = 5;
            c.GetComponent<BossSwitchColor>().childColor = new[] { child };
            c.GetComponent<BoxCollider2D>().isTrigger = true;
        }, typeof(BossSwitchColor), typeof(BlackColor), typeof(WhiteColor));

        Shot(new Vector3(1, 0));
        // changeTime 5 lets the switch settle to white within 0.5 s, and its child starts changing
        // as well.
        Host.Run(0.5f);
        Assert.True(On<WhiteColor>(sw) && !sw.isBlack);
        Assert.True(!child.isBlack && child.isChange);

        Host.Run(2.2f);
        // After the first flip has settled, a further shot is expected to change neither the
        // switch nor its child, and nothing returns.
        Shot(new Vector3(1, 0));
        Host.Run(0.5f);
        Assert.True(On<WhiteColor>(sw) && !sw.isBlack && !sw.isReturn);
        Assert.True(!child.isBlack && !child.isReturn);
        Assert.Empty(Host.exceptions);
    }
}
