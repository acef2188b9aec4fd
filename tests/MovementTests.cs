using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>J4: the player walks, turns, jumps, lands, stops at walls and climbs ropes; the camera follows.</summary>
public class MovementTests : EngineTest
{
    // The player stands on a floor whose top is y = 0; PlayerMove keeps it pivotHight (1) above.
    static PlayerMove Stage(float x = 5)
    {
        StaticData.Instance.NewRun();
        OptionData.data.shootType = ShootType.touch;
        Scenes.Make("Floor", null, go => { go.tag = "Floor"; go.transform.position = new Vector3(0, -0.5f); Scenes.Box(go, new Vector2(200, 1)); });
        PlayerMove move = Scenes.Player(new Vector3(x, 1)).GetComponent<PlayerMove>();
        Host.Run(0.1f);
        return move;
    }

    static GameObject Crate(string name, Vector3 position, Vector2 size, System.Type script) =>
        Scenes.Make(name, null, go => { go.transform.position = position; Scenes.Box(go, size); }, typeof(Rigidbody2D), script);

    static PointerEventData At(float x, float y) => new PointerEventData { position = new Vector2(x, y) };

    [Fact]
    public void WalkingMovesAndTurnsThePlayerAndTheCameraFollows()
    {
        PlayerMove move = Stage();
        Transform player = move.transform, cam = Camera.main.transform, back = GameObject.FindWithTag("Background").transform;

        Input.SetAxis("Horizontal", 1);
        Host.Run(1f);

        Assert.InRange(player.position.x, 9.9f, 10.1f);
        Assert.Equal(1f, player.position.y, 3);
        Assert.Equal(1f, player.right.x, 3);
        Assert.InRange(cam.position.x, player.position.x + 3, player.position.x + 5);
        Assert.Equal((cam.position.x - 5) * 0.5f, back.position.x, 3);   // the background takes half of each camera step

        GameObject.Find("CameraLimitHigh").transform.position = new Vector3(12, 100);
        Input.SetAxis("Horizontal", -1);
        Host.Run(0.4f);

        Assert.InRange(player.position.x, 7.9f, 8.1f);
        Assert.Equal(-1f, player.right.x, 3);
        Assert.True(cam.position.x <= 12);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void JoysticksWalkPastTheirDeadZoneAndStopOnRelease()
    {
        PlayerMove move = Stage();
        Transform player = move.transform;
        var stick = (FixedJoystick)move.joystick;

        stick.OnPointerDown(At(150, 0));            // its background sits at screen (0, 0)
        Host.Run(0.5f);
        Assert.InRange(player.position.x, 7.4f, 7.6f);
        Assert.Equal(100f, stick.handle.anchoredPosition.x, 3);

        stick.OnDrag(At(20, 0));                    // 0.2: inside the 0.3 dead zone
        Host.Run(0.2f);
        Assert.InRange(player.position.x, 7.4f, 7.6f);

        stick.OnDrag(At(-60, 0));
        Host.Run(0.2f);
        Assert.InRange(player.position.x, 6.4f, 6.6f);
        Assert.Equal(-1f, player.right.x, 3);

        stick.OnPointerUp(At(-60, 0));
        Host.Run(0.2f);
        Assert.InRange(player.position.x, 6.4f, 6.6f);

        FloatingJoystick floating = Scenes.Make<FloatingJoystick>("Floating", j =>
        {
            j.background = new GameObject("FloatBack", typeof(RectTransform)).transform as RectTransform;
            j.handle = new GameObject("FloatHandle", typeof(RectTransform)).transform as RectTransform;
            j.background.sizeDelta = new Vector2(200, 200);
        });
        move.joystick = floating;
        Host.Frame();
        Assert.False(floating.background.gameObject.activeSelf);

        floating.OnPointerDown(At(300, 200));       // the pad appears under the finger, centred there
        floating.OnDrag(At(200, 200));
        Assert.True(floating.background.gameObject.activeSelf);
        Assert.Equal(300f, floating.background.position.x, 3);
        Host.Run(0.2f);
        Assert.InRange(player.position.x, 5.4f, 5.6f);

        floating.OnPointerUp(At(200, 200));
        Host.Run(0.2f);
        Assert.False(floating.background.gameObject.activeSelf);
        Assert.InRange(player.position.x, 5.4f, 5.6f);
    }

    [Fact]
    public void JumpDoubleJumpsOnceInTheAirThenLandsOnTheFloor()
    {
        PlayerMove move = Stage(0);                 // at the origin too the floor hit counts
        Transform player = move.transform;
        JumpButton button = Scenes.Make<JumpButton>("JumpButton", b => b.player = move);

        Input.SetButton("Jump", true);
        Host.Run(0.4f);
        Input.SetButton("Jump", false);
        Host.Frame();                               // the release is read here, not in the next jump
        float y = player.position.y;
        Assert.InRange(y, 3.3f, 3.9f);
        Assert.False(move.ground);

        button.OnPointerDown(At(0, 0));             // second jump in the air
        Host.Run(0.1f);
        Assert.True(player.position.y > y + 0.8f);
        Assert.True(move.doubleJump);

        Host.Run(0.6f);                             // falling now; a third jump does nothing
        y = player.position.y;
        Input.SetButton("Jump", true);
        Host.Run(0.1f);
        Input.SetButton("Jump", false);
        Assert.True(player.position.y < y);

        Host.Run(2f);
        Assert.Equal(1f, player.position.y, 3);
        Assert.True(move.ground);
        Assert.False(move.doubleJump);

        button.OnPointerDown(At(0, 0));             // a short hop: letting go cuts the rise to half
        Host.Run(0.1f);
        button.OnPointerUp(At(0, 0));
        Host.Run(0.6f);
        Assert.InRange(player.position.y, 1.5f, 2.5f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AWallStopsTheWalkButATriggerDoesNot()
    {
        PlayerMove move = Stage(-4);                // the walk passes the origin
        Scenes.Make("Wall", null, go => { go.transform.position = new Vector3(4, 2); Scenes.Box(go, new Vector2(1, 4)); });
        Scenes.Make("Area", null, go => { go.transform.position = new Vector3(2, 1); Scenes.Box(go, new Vector2(0.5f, 2), true); });

        Input.SetAxis("Horizontal", 1);
        Host.Run(2f);
        Assert.Equal(3.5f - move.pivotWidth, move.transform.position.x, 3);

        Input.SetAxis("Horizontal", -1);            // a wall behind does not hold the player
        Host.Run(0.2f);
        Assert.InRange(move.transform.position.x, 2.1f, 2.3f);
    }

    [Fact]
    public void UpOnARopeClimbsItAndLettingGoHangsThere()
    {
        PlayerMove move = Stage(5.8f);
        Transform player = move.transform;
        Scenes.Make("Rope", null, go => { go.tag = "Rope"; go.transform.position = new Vector3(6, 5); Scenes.Box(go, new Vector2(0.4f, 10), true); });

        Host.Run(0.2f);
        Assert.False(move.rope);

        Input.SetAxis("Vertical", 1);
        Host.Run(1f);
        Assert.True(move.rope);
        Assert.Equal(6f, player.position.x, 3);
        // Vertical input times ropeSpeed: 3 units a second at the default ropeSpeed 3.
        float y = player.position.y;
        Assert.InRange(y, 3.9f, 4.1f);

        Input.SetAxis("Vertical", 0);
        Host.Run(0.5f);
        Assert.True(move.rope);
        Assert.Equal(y, player.position.y, 3);
        Assert.Equal(0f, move.ani.speed);

        move.JumpButtonDown();                      // a jump lets go of the rope
        Assert.False(move.rope);
    }

    [Fact]
    public void ContactSurfacesGiveBackTheDoubleJumpAndStopAPush()
    {
        PlayerMove move = Stage();
        Transform player = move.transform;
        Crate("Pillar", new Vector3(5.8f, 3.01f), new Vector2(1, 6), typeof(CheckJump));

        move.JumpButtonDown();
        Host.Run(0.2f);
        move.JumpButtonDown();
        Host.Run(0.7f);                             // falling after the double jump
        float y = player.position.y;
        move.JumpButtonDown();                      // touching the CheckJump pillar: a third jump works
        Host.Run(0.1f);
        Assert.True(player.position.y > y + 0.5f);

        Host.Run(2f);
        Crate("Crate", new Vector3(9, 0.51f), new Vector2(2, 1), typeof(RigidControll));
        player.position = new Vector3(7.2f, 3);
        move.AddForceX(3);                          // a push in the air (a slime's hit)
        Host.Run(0.8f);
        float x = player.position.x;
        Assert.Equal(2f, player.position.y, 2);     // landed on the crate, which cleared the push
        Host.Run(0.5f);
        Assert.Equal(x, player.position.x, 3);
        Assert.Empty(Host.exceptions);
    }
}
