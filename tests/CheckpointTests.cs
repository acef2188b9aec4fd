/*
 * Builds small stages of a floor, checkpoint manager and player, then walks, hurts or kills the
 * player to check which checkpoint is current, what StaticData carries between scenes, and how
 * objects near the camera are shown, reset and hidden. The tests share Floor, Stage and Pickup for
 * their setup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J7: checkpoints, the run state carried between scenes, objects shown and reset near the camera.</summary>
public class CheckpointTests : EngineTest
{
    /// <summary>
    /// A 200 by 1 floor with its top at y 0.
    /// </summary>
    static void Floor() =>
        Scenes.Make("Floor", null, go => { go.tag = "Floor"; go.transform.position = new Vector3(0, -0.5f); Scenes.Box(go, new Vector2(200, 1)); });

    // A normal stage: floor, checkpoint manager starting at (2, 1), the player at (5, 1).
    static PlayerStatus Stage()
    {
        OptionData.data.shootType = ShootType.touch;
        Floor();
        Transform start = Scenes.Make("StartPoint", null, go => go.transform.position = new Vector3(2, 1)).transform;
        Scenes.Make<CheckPointManager>("CheckPointManager", m => m.StartPoint = start);
        return Scenes.Player(new Vector3(5, 1)).GetComponent<PlayerStatus>();
    }

    /// <summary>
    /// A 1 by 3 trigger box at height 1 that the player walks into.
    /// </summary>
    static GameObject Pickup(string name, float x, params System.Type[] scripts) =>
        Scenes.Make(name, null, go => { go.transform.position = new Vector3(x, 1); Scenes.Box(go, new Vector2(1, 3), true); }, scripts);

    [Fact]
    public void TheCheckpointTouchedLastSavesTheRunAndIsWhereThePlayerRevives()
    {
        StaticData.Instance.NewRun();
        // Hp 40 is carried into the stage from the run state.
        StaticData.Instance.hp = 40;
        PlayerStatus status = Stage();
        GameObject heal = Pickup("Heal", 7, typeof(Heal));
        CheckPoint check = Pickup("CheckPoint", 9, typeof(SpriteRenderer), typeof(CheckPoint)).GetComponent<CheckPoint>();
        Host.Frame();
        // A checkpoint not yet reached is drawn at alpha 0.4, and the start point is current.
        Assert.Equal(0.4f, check.GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal(new Vector3(2, 1), CheckPointManager.Instance.currentCheck.position);

        // Walking right for 0.8 s passes the heal at x 7 and the checkpoint at x 9.
        Input.SetAxis("Horizontal", 1);
        Host.Run(0.8f);
        Input.SetAxis("Horizontal", 0);
        Assert.Same(check.transform, CheckPointManager.Instance.currentCheck);
        Assert.Equal(1f, check.GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal(70f, StaticData.Instance.hp);  // 40 carried in, 30 healed on the way
        Assert.Equal(2, StaticData.Instance.life);
        Assert.Empty(status.resItem);               // items taken before a checkpoint stay taken

        // 100 damage kills the player at 70 hp; the revive puts them at the checkpoint with life
        // down from 2 to 1.
        status.Hit(100);
        Host.Run(1.2f);
        Assert.Equal(new Vector3(9, 1), status.transform.position);
        Assert.Equal(1, status.life);
        Assert.False(heal.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LifeHpAndStarsCarryIntoTheBossSceneWhereADeathReloadsIt()
    {
        // Adds the boss scenes to the build list once, so loading one by name works.
        foreach (string scene in SceneNames.bossStages)
            if (!SceneManager.buildScenes.Contains(scene)) SceneManager.buildScenes.Add(scene);
        StaticData.Instance.NewRun();
        PlayerStatus status = Stage();
        // Both pickups sit at x 5, where the player stands, so they are taken on the first frame.
        Pickup("Star", 5, typeof(BigStar));
        Pickup("Life", 5, typeof(Life));
        GoBossStagePanel panel = Scenes.Make<GoBossStagePanel>("BossPanel", p => p.bossSceneName = "Stage1_Boss");
        // The loaded boss scene gets only a floor and a new player.
        SceneManager.sceneLoaded += (scene, mode) => { Floor(); Scenes.Player(new Vector3(5, 1)); };   // a boss room: no checkpoints
        Host.Frame();
        // 40 damage leaves 60 hp, which the boss scene must carry over.
        status.Hit(40, false);

        panel.GoToBossStage();
        Host.Run(0.1f);
        PlayerStatus boss = PlayerStatus.instance;
        Assert.NotSame(status, boss);
        Assert.Equal("Stage1_Boss", SceneManager.GetActiveScene().name);
        // Life is 3: the starting 2 plus the Life pickup.
        Assert.Equal(3, boss.life);
        Assert.Equal(60f, boss.Hp);
        Assert.Equal(Color.white, boss.StarImage[0].color);

        // Dying in the boss scene reloads it with a new player, one life fewer and full hp, while
        // the star count stays.
        boss.Hit(100);
        Host.Run(1.2f);
        Assert.NotSame(boss, PlayerStatus.instance);
        Assert.Equal(2, PlayerStatus.instance.life);
        Assert.Equal(100f, PlayerStatus.instance.Hp);
        Assert.Equal(1, StaticData.Instance.Star);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ObjectsNearTheCameraAreShownAndResetAndHiddenAtTheirSpawnWhenItLeaves()
    {
        GameObject holder = Host.Prefab("ObjPos", typeof(ObjPos));
        Scenes.Box(holder, Vector2.one, true);
        Host.AddResource("ObjPos", holder);
        // The 24 by 14 trigger centred at (5, 1) covers x -7 to 17, so the slime at 9 is inside
        // and the objects at 60 and 80 are outside.
        Scenes.Make("ObjManager", null, go =>
        {
            go.transform.position = new Vector3(5, 1);
            Scenes.Box(go, new Vector2(24, 14), true);
            go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            go.GetComponent<ObjManager>().on = true;
        }, typeof(Rigidbody2D), typeof(ObjManager));
        StaticData.Instance.NewRun();
        PlayerStatus status = Stage();
        // Camera follow is off, so the camera moves only when the test sets it.
        Camera.main.GetComponent<CameraMove>().enabled = false;
        ColorController slime = Scenes.Make("Slime", null, go =>
        {
            go.transform.position = new Vector3(9, 1);
            go.GetComponent<ColorController>().isBlack = true;
            // Return time 10 keeps the slime white through the 2.1 s wait, so only the revive can
            // turn it back.
            go.GetComponent<ColorController>().returnTime = 10;
        }, typeof(CheckObj), typeof(SpriteRenderer), typeof(BlackColor), typeof(WhiteColor), typeof(ColorController)).GetComponent<ColorController>();
        GameObject far = Scenes.Make("FarSlime", null, go => go.transform.position = new Vector3(60, 1), typeof(CheckObj));
        GameObject sign = Scenes.Make("Sign", null, go => { go.transform.position = new Vector3(80, 1); go.GetComponent<CheckObj>().noRe = true; }, typeof(CheckObj));

        Host.Frame();
        Assert.True(slime.gameObject.activeSelf);
        Assert.False(far.activeSelf);
        Assert.True(sign.activeSelf);               // noRe objects are never hidden

        // Moved but still inside the region, so the revive must put it back at its spawn (9, 1).
        slime.transform.position = new Vector3(12, 1);
        slime.InkHit();
        Host.Run(2.1f);
        Assert.Equal(Color.white, slime.CurentColor);
        status.Hit(100);                            // a revive resets what is near the camera
        Host.Run(1.2f);
        Assert.False(status.die);
        Assert.Equal(new Vector3(9, 1), slime.transform.position);
        Assert.Equal(Color.black, slime.CurentColor);
        Assert.True(slime.GetComponent<BlackColor>().enabled);

        slime.transform.position = new Vector3(12, 1);
        // Moving the camera to x 60 hides the slime, resets it to its spawn and shows the far
        // slime.
        Camera.main.transform.position = new Vector3(60, 1, -10);
        Host.Run(0.1f);
        Assert.False(slime.gameObject.activeSelf);
        Assert.Equal(new Vector3(9, 1), slime.transform.position);
        Assert.True(far.activeSelf);
        Assert.True(sign.activeSelf);
    }
}
