/*
 * Drives the first boss stage through the engine host and checks, over simulated time, what the
 * boss, its scene control, its attack patterns and the end scene do. BuildStage lays out
 * everything but the boss. Build then adds the boss object and wires it to those pieces, and the
 * fields keep handles to all of them for the assertions. The ink breath's shoot point, the tail
 * tower and the swing get the boss only after it exists. Each test builds its own stage, moves it
 * forward with Host.Frame and Host.Run(seconds), and calls animation events by reflection through
 * AnimEvent. Most tests end by requiring Host.exceptions to be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J14: the first boss, its scene control, patterns and end scene.</summary>
public class Boss1Tests : EngineTest
{
    GameObject player, arm, clearScene, hidden;
    GameObject[] blocks, ends;
    PlayerStatus status;
    Stage1_Boss boss;
    InkBreath ink;
    HeavyRain rain;
    TailTower tail;
    Swing swing;
    ObjectPool pool;
    BlockSpawn spawn;
    BackGroundCtrl sky;
    Image endImage;
    Transform mouth, spawnPoint;
    Animator bossAnim;
    AudioSource bossAudio, tailAudio;
    readonly AudioClip roar = Clip("roar"), dieClip = Clip("die"), clearClip = Clip("clear"), rageClip = Clip("rage"),
        ready1 = Clip("ready1"), ready2 = Clip("ready2"), tailClip = Clip("tail"), tailRoar = Clip("tailRoar");

    static AudioClip Clip(string name) => new AudioClip { name = name };
    /// <summary>
    /// The key is the name later passed to ObjectPool.PopFromPool; count is how many copies of the
    /// prefab the pool is given.
    /// </summary>
    internal static PoolInfo Pool(string key, GameObject prefab, int count = 1) => new PoolInfo { key = key, prefab = prefab, count = count };

    /// <summary>Calls an animation event method as the Animator would.</summary>
    internal static void AnimEvent(Component c, string method) =>
        c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(c, null);

    /// <summary>
    /// The tag is what other code and the tests search for: for example, the "Top" prefab is tagged
    /// "TailTower", which is how the tail tower test finds the raised top with FindWithTag.
    /// </summary>
    internal static GameObject Prefab(string name, string tag, Vector2 size, params Type[] types)
    {
        GameObject go = Host.Prefab(name, types);
        go.tag = tag;
        Scenes.Box(go, size, true);
        return go;
    }

    internal static void SignedInRun()
    {
        // Sign-in must succeed before the first report. In the stub, ReportProgress stores nothing
        // for a signed-out user, so the boss's kill achievement would never appear and the
        // Single() check on PlayGamesPlatform.achievements would throw.
        StaticData.Instance.NewRun();
        PlayGamesPlatform.signInSucceeds = true;
        PlayGamesPlatform.Activate().localUser.Authenticate(null);
        Scenes.Make("Floor", null, go => { go.tag = "Floor"; go.transform.position = new Vector3(0, -0.5f); Scenes.Box(go, new Vector2(60, 1)); });
    }

    GameObject Block(float x) => Scenes.Make("Block", null, go =>
    {
        go.tag = "Block";
        // Blocks sit at y -6 with a BlockMove. The intro test records a block's x here (5 or 12)
        // and later expects it to have moved left while the fight runs, then to stand still after
        // the end scene.
        go.transform.position = new Vector3(x, -6);
        Scenes.Box(go, new Vector2(4, 1));
    }, typeof(BlockMove), typeof(SpriteRenderer));

    /// <summary>Everything of the boss stage but the boss: player, pool, blocks, background, end points, patterns.</summary>
    void BuildStage()
    {
        SignedInRun();
        player = Scenes.Player(new Vector3(-1, 1));
        status = player.GetComponent<PlayerStatus>();
        GameObject laser = Prefab("InkBreath", "Untagged", new Vector2(10, 1), typeof(LaserCtrl2));
        // With the box 10 long, an offset of 5 puts the near end at the laser's origin, so the
        // beam reaches 10 units out along its local x from wherever the pool places it.
        laser.GetComponent<BoxCollider2D>().offset = new Vector2(5, 0);
        laser.GetComponent<LaserCtrl2>().damage = 10;
        GameObject house = Prefab("House", "House", Vector2.one, typeof(BossBullet));
        BossBullet bullet = house.GetComponent<BossBullet>();
        bullet.bulletName = "House";
        bullet.speed = 10;
        bullet.damage = 20;
        Scenes.Make("HouseSprite", house.transform, null, typeof(HouseRotate));
        GameObject swingObject = Prefab("SwingObject", "Swing", Vector2.one, typeof(SwingCtrl), typeof(Rigidbody2D), typeof(SpriteRenderer));
        swingObject.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The pool must exist before the boss starts, because the intro pops "Bridge_Stage1"
        // (which shows up as "Bridge(Clone)") and the patterns pop "InkBreath", "House", "Top" and
        // "SwingObject".
        pool = Scenes.Make<ObjectPool>("ObjectPool", p => p.poolInfo = new[]
        {
            Pool("Bridge_Stage1", Host.Prefab("Bridge", typeof(Animator))), Pool("InkBreath", laser), Pool("House", house),
            Pool("Top", Prefab("Top", "TailTower", Vector2.one)), Pool("SwingObject", swingObject),
            Pool("Warning", Host.Prefab("Warning", typeof(BackGroundCtrl))),
        });
        GameObject blockPrefab = Host.Prefab("Block", typeof(BlockMove), typeof(SpriteRenderer));
        blockPrefab.tag = "Block";
        Scenes.Box(blockPrefab, new Vector2(4, 1));
        // The spawner sits right of both blocks with a one-second spawn time, so once the intro
        // turns spawning on, the intro test expects more BlockMove objects than the two built
        // here.
        spawn = Scenes.Make<BlockSpawn>("BlockSpawn", s => { s.block = blockPrefab; s.spawnTime = 1; s.transform.position = new Vector3(20, -6); });
        blocks = new[] { Block(5), Block(12) };
        sky = Scenes.Make<BackGroundCtrl>("Sky", b => { b.hideTime = 0; b.isMove = true; });
        endImage = Scenes.Make<Image>("EndImage", i => i.color = new Color(0, 0, 0, 0));
        clearScene = Scenes.Make("ClearScene", null, null);
        clearScene.SetActive(false);
        hidden = Scenes.Make("HideObject", null, null);
        spawnPoint = Scenes.Make("PlayerSpawn", null, go => go.transform.position = new Vector3(3, 1)).transform;
        // Two end points at x -4 and 4, up at y 6. Turning by -90 about z points their right axis
        // straight down, onto the stage below.
        ends = new[] { -4f, 4f }.Select(x => Scenes.Make("EndBreath", null, go =>
        {
            go.transform.position = new Vector3(x, 6);
            go.transform.rotation = Quaternion.Euler(0, 0, -90);
        }, typeof(Stage1_End))).ToArray();

        // The patterns start disabled; the intro is expected to switch them on. A rain range of 0
        // is what the laser test relies on when it expects the falling house exactly above the
        // player's x.
        ink = Scenes.Make<InkBreath>("InkBreath", i => i.enabled = false);
        rain = Scenes.Make<HeavyRain>("HeavyRain", r => { r.enabled = false; r.range = 0; });
        tail = Scenes.Make<TailTower>("TailTower", t =>
        {
            t.enabled = false;
            t.transform.position = new Vector3(0, -3);
            t.spawnCycleTime = 10;
            t.upTime = 0.5f;
            t.height = 3;
            t.speed = 10;
            // The chained assignment keeps the tower's AudioSource in a field, so tests can read
            // its oneShots in order: ready1, then ready2 and tailRoar, then the tail sound.
            t.audioSource = tailAudio = t.gameObject.AddComponent<AudioSource>();
            t.tailReadySound1 = ready1;
            t.tailReadySound2 = ready2;
            t.tailSound = tailClip;
            t.roarSound = tailRoar;
        });
        swing = Scenes.Make<Swing>("Swing", s => s.audioSource = s.gameObject.AddComponent<AudioSource>());
        // The arm starts at (8, 6), clear of the player at (-1, 1); the contact test moves it onto
        // the player to take hits.
        arm = Scenes.Make("Arm", null, a => { a.transform.position = new Vector3(8, 6); Scenes.Box(a, Vector2.one, true); },
            typeof(Animator), typeof(HandSwingCtrl));
        arm.GetComponent<HandSwingCtrl>().swing = swing;
        arm.GetComponent<HandSwingCtrl>().damage = 5;
        swing.swingAnim = arm.GetComponent<Animator>();
    }

    /// <summary>The boss stage as the scene holds it: the scene control first, then the boss.</summary>
    void Build()
    {
        BuildStage();
        // The listed components are added before the callback runs, which is why the callback can
        // fetch the scene control and boss with GetComponent and fill them in.
        Scenes.Make("Boss", null, go =>
        {
            go.transform.position = new Vector3(8, 1);
            Scenes.Box(go, new Vector2(3, 3), true);
            // The local offset (-2, 0) under the boss at (8, 1) puts the mouth at (6, 1). The
            // laser test expects the breath to start there, turned about 180 degrees, toward the
            // player at x -1.
            mouth = Scenes.Make("Mouth", go.transform, m => m.transform.localPosition = new Vector3(-2, 0)).transform;
            var ctrl = go.GetComponent<Stage1_Boss_SceneCtrl>();
            ctrl.blocks = blocks;
            ctrl.endInkBreathPos = ends;
            ctrl.hideObject = new[] { hidden };
            ctrl.clearScene = clearScene;
            ctrl.backGroundCtrl = new[] { sky };
            ctrl.endImage = endImage;
            ctrl.playerSpawnTr = spawnPoint;
            boss = go.GetComponent<Stage1_Boss>();
            boss.inkBreath = ink;
            boss.heavyRain = rain;
            boss.swing = swing;
            boss.tailTower = tail;
            boss.hpBarImage = Scenes.Make<Image>("HpBar");
            boss.boss_Anim = bossAnim = go.GetComponent<Animator>();
            boss.boss_Arm_Anim = arm.GetComponent<Animator>();
            boss.audioSource = bossAudio = go.GetComponent<AudioSource>();
            boss.roarSound = roar;
            boss.dieSound = dieClip;
            boss.clearSound = clearClip;
            boss.rageSound = rageClip;
            boss.maxHp = 1000;
            boss.damage = 10;
            // With maxHp 1000, the single key 0.5 puts the rage threshold at 500 hp. A 600 hit
            // (1000 to 400) passes it, while a 1000 hit kills outright, and the kill test expects
            // no rage then.
            boss.phaseHP_Key = new[] { 0.5f };
            boss.phaseCount = 1;
            boss.patternTerm = 1;
        }, typeof(Stage1_Boss_SceneCtrl), typeof(Stage1_Boss), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
        // These links need the boss and its mouth, which exist only once the Make call above has
        // returned.
        ink.shootPos = mouth;
        tail.stage1_Boss = boss;
        swing.stage1_Boss = boss;
    }

    [Fact]
    public void TheIntroHandsOverTheFightAndDeathPlaysTheEndScene()
    {
        Build();
        PlayerMove move = player.GetComponent<PlayerMove>();
        ShootAngle aim = player.GetComponent<ShootAngle>();

        // On the first frame the intro has to take control: movement, aiming and block spawning
        // are off, and the bridge is popped at (8, 0).
        Host.Frame();
        GameObject bridge = GameObject.Find("Bridge(Clone)");
        Assert.False(move.enabled);
        Assert.False(aim.enabled);
        Assert.False(spawn.isSpawn);
        Assert.Equal(new Vector3(8, 0), bridge.transform.position);
        Assert.Contains("CutScene_Start", bossAnim.played);

        // At 4.1 s the roar has played and the fight is handed over: the player's controls, three
        // patterns and the spawner are on, and every block moves.
        Host.Run(4.1f);
        Assert.Contains(roar, bossAudio.oneShots);
        Assert.Contains("CutScene_Bridge", bridge.GetComponent<Animator>().played);
        Assert.True(move.enabled && aim.enabled && ink.enabled && rain.enabled && tail.enabled && spawn.isSpawn);
        Assert.All(blocks, b => Assert.True(b.GetComponent<BlockMove>().isMove));

        // At 7.2 s the bridge has been put away and the boss is running patterns.
        Host.Run(3.1f);
        Assert.False(bridge.activeSelf);
        Assert.True(boss.onPattern);
        Assert.True(blocks[0].transform.position.x < 5);
        Assert.True(UnityEngine.Object.FindObjectsOfType<BlockMove>().Length > blocks.Length);

        // Exactly maxHp in one hit, so hp lands on 0. Since the run is signed in, the kill reports
        // its achievement at progress 100.
        boss.Take_Damage(1000);
        Assert.True(boss.isDie);
        Assert.True(status.clear);
        Assert.Equal(0f, boss.hpBarImage.fillAmount);
        Assert.Equal(100, PlayGamesPlatform.achievements.Values.Single());
        Assert.Contains(dieClip, bossAudio.oneShots);
        // 0.3 s after death each end point holds a laser, and spawning has stopped.
        Host.Run(0.3f);
        Assert.All(ends, e => Assert.NotNull(e.GetComponentInChildren<LaserCtrl2>()));
        Assert.False(spawn.isSpawn);
        Vector3 blockAt = blocks[0].transform.position;

        // 4.0 s after death: the clear scene is shown, the scenery, boss renderer and blocks are
        // hidden, and the end image is fully black.
        Host.Run(3.7f);
        Assert.True(clearScene.activeSelf);
        Assert.False(hidden.activeSelf);
        Assert.All(ends, e => Assert.False(e.activeSelf));
        Assert.False(boss.rens[0].enabled);
        Assert.False(blocks[0].GetComponent<Renderer>().enabled);
        Assert.Equal(1f, endImage.color.a);
        float skyX = sky.transform.position.x;

        // 8.5 s after death: blocks and sky have not moved since, the clear sound has played, the
        // player is at the spawn point's x (to 3 places), and the image has faded back to clear.
        Host.Run(4.5f);
        Assert.Equal(blockAt, blocks[0].transform.position);
        Assert.Equal(skyX, sky.transform.position.x);
        Assert.Contains(clearClip, bossAudio.oneShots);
        Assert.Equal(spawnPoint.position.x, player.transform.position.x, 3);
        Assert.Equal(0f, endImage.color.a);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AnimationEventsFireInkBreathLasersAndHeavyRainOnThePlayer()
    {
        Build();
        // 6.2 s gets past the intro, so patterns are live before the animation events are called
        // directly.
        Host.Run(6.2f);
        ink.count = 1;
        ink.showLaserTime = 0.5f;
        rain.count = 1;

        AnimEvent(boss, "Stage1_InkBreath");
        LaserCtrl2 laser = mouth.GetComponentInChildren<LaserCtrl2>();
        Assert.False(laser.enabled);
        Assert.Equal(mouth.position, laser.transform.position);
        Assert.InRange(laser.transform.eulerAngles.z, 175f, 185f);
        // One frame of the laser's box over the player takes its damage of 10, from 100 to 90,
        // even before the laser component is enabled.
        Host.Frame();
        Assert.Equal(90f, status.Hp);
        Host.Run(0.5f);
        Assert.True(laser.enabled);
        Assert.True(laser.transform.localScale.x < 1);
        // 1.1 s after firing, the laser has gone back under the pool object, inactive.
        Host.Run(0.6f);
        Assert.False(laser.gameObject.activeSelf);
        Assert.Same(pool.transform, laser.transform.parent);

        Host.Run(0.2f);
        // The house drops from y 10 above the player and, with damage 20, brings hp from 90 to 70
        // within a second.
        AnimEvent(boss, "Stage1_HeavyRain");
        BossBullet house = UnityEngine.Object.FindObjectOfType<BossBullet>();
        Assert.Equal(new Vector3(player.transform.position.x, 10), house.transform.position);
        Host.Run(1f);
        Assert.Equal(70f, status.Hp);
        Assert.False(house.gameObject.activeSelf);
        Assert.Same(pool.transform, house.transform.parent);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DamagePastTheRageKeyStopsThePatternsUntilRageEndSpeedsThemUp()
    {
        Build();
        Host.Run(6.2f);
        ink.count = rain.count = 3;
        ink.shootCycleTime = rain.shootCycleTime = 1;
        ink.showLaserTime = 0.5f;
        AnimEvent(boss, "Stage1_InkBreath");
        AnimEvent(boss, "Stage1_HeavyRain");

        // 600 of 1000 leaves 400, under the 500 key, so rage starts and the phase count goes from
        // 1 to 2.
        boss.Take_Damage(600);
        Assert.True(boss.onRage);
        Assert.Equal(2, boss.phaseCount);
        Assert.Equal("Stage1_RageRoar", bossAnim.played.Last());
        Assert.Contains(rageClip, bossAudio.oneShots);
        Assert.True(tail.stopPlay);
        // A hit during rage is not taken: hp stays at 400, not 300.
        boss.Take_Damage(100);
        Assert.Equal(400, boss.curHp);
        // After 1.2 s nothing of either pattern is left, neither lasers under the mouth nor
        // houses.
        Host.Run(1.2f);
        Assert.Equal(0, mouth.childCount);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BossBullet>());

        int roars = bossAnim.played.Count(p => p == "Stage1_RageRoar");
        // Ending an animation while in rage plays the rage roar once more.
        boss.Stage1_AnimEndPoint();
        Assert.Equal(roars + 1, bossAnim.played.Count(p => p == "Stage1_RageRoar"));

        // Rage end is expected to set these exact values, not the 1, 3 and 0.5 set above.
        AnimEvent(boss, "Stage1_RageEnd");
        Assert.False(boss.onRage);
        Assert.False(tail.stopPlay);
        Assert.Equal((2.2f, 5, 1.5f), (ink.shootCycleTime, ink.count, ink.showLaserTime));
        Assert.Equal((1.2f, 7), (rain.shootCycleTime, rain.count));
        Host.Run(1.1f);
        Assert.True(boss.onPattern);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BossContactHurtsOnlyOutsideTheRageRoarAndTheSwingArmEveryTenthSecond()
    {
        Build();
        // One frame first, so the stage has started before the arm is moved onto the player.
        Host.Frame();
        arm.transform.position = player.transform.position;
        Host.Run(0.5f);
        // Half a second at the arm costs 20 to 25 hp, always in steps of its damage 5: four or
        // five hits.
        Assert.InRange(100 - status.Hp, 4 * 5, 5 * 5);
        Assert.Equal(0f, (100 - status.Hp) % 5);

        float hp = status.Hp;
        arm.transform.position = new Vector3(8, 6);
        // In rage, the boss standing on the player does no harm. Once rage is off, one contact hit
        // of the boss's damage 10 lands within 0.2 s.
        boss.onRage = true;
        boss.transform.position = player.transform.position;
        Host.Run(0.5f);
        Assert.Equal(hp, status.Hp);
        boss.onRage = false;
        Host.Run(0.2f);
        Assert.Equal(hp - 10, status.Hp);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TailTowerWindsUpWithBothCuesAndRaisesATopBesideThePlayer()
    {
        Build();
        // A pattern term of 30 keeps the other patterns out of the way, so only the tower's cues
        // are heard.
        boss.patternTerm = 30;
        tail.spawnCycleTime = 3;

        // By 4.7 s only the first cue has sounded. By 7.2 s the second cue and the roar follow,
        // and the cycle time is back at 10.
        Host.Run(4.7f);
        Assert.Equal(new[] { ready1 }, tailAudio.oneShots);
        Host.Run(2.5f);
        Assert.Equal(new[] { ready1, ready2, tailRoar }, tailAudio.oneShots);
        Assert.Contains("stage1_boss_TailTower", bossAnim.played);
        Assert.Equal(10f, tail.spawnCycleTime);
        GameObject top = GameObject.FindWithTag("TailTower");
        // The top rises 1 unit left of the player and climbs to the tower's y plus its height, -3
        // + 3 = 0.
        Assert.Equal(player.transform.position.x - 1, top.transform.position.x, 3);
        Host.Run(1f);
        Assert.Equal(tailClip, tailAudio.oneShots.Last());
        Assert.Equal(tail.transform.position.y + tail.height, top.transform.position.y);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BackgroundScrollsWhileAPooledWarningHidesBackIntoThePool()
    {
        // Needs no boss: just a pool and a scrolling sky.
        ObjectPool warnings = Scenes.Make<ObjectPool>("ObjectPool", p => p.poolInfo = new[] { Pool("Warning", Host.Prefab("Warning", typeof(BackGroundCtrl))) });
        BackGroundCtrl background = Scenes.Make<BackGroundCtrl>("Sky", b => { b.hideTime = 0; b.isMove = true; });
        GameObject warning = warnings.PopFromPool("Warning");
        warning.GetComponent<BackGroundCtrl>().hideTime = 1.5f;
        warning.SetActive(true);

        // A hideTime of 1.5 means the warning is still shown at 1.4 s and gone by 1.6 s. It is
        // back under the pool, and the next pop returns the same object.
        Host.Run(1.4f);
        Assert.True(warning.activeSelf);
        Host.Run(0.2f);
        Assert.False(warning.activeSelf);
        Assert.Same(warnings.transform, warning.transform.parent);
        Assert.Same(warning, warnings.PopFromPool("Warning"));
        Assert.True(background.gameObject.activeSelf);
        // The sky with hideTime 0 stays active and, after 1.6 s in all, is expected at x -1.6.
        Assert.Equal(-1.6f, background.transform.position.x, 3);
    }

    [Fact]
    public void BossMgrStageOneRunsTheSameIntroRageAndEnd()
    {
        BuildStage();
        GameObject.Find("Floor").transform.position = new Vector3(0, -1.2f); // BossMgr puts the player back at (-4, 0.3)
        // Unlike Stage1_Boss's fraction of 0.5, this key is an hp of 500. Pattern scripts are
        // taken from the pattern objects built in BuildStage.
        StageInfo info = Scenes.Make<StageInfo>("StageInfo", s => s.stage = new List<Stage> { new Stage
        {
            bossMaxHP = 1000,
            bossPhaseHP_key = new[] { 500 },
            PatternInfo = new[] { ink.gameObject, rain.gameObject, swing.gameObject }.Select(g => new PatternInfo { script = g }).ToArray(),
            defaultPatternInfo = new[] { new DefaultPatternInfo { script = tail.gameObject } },
        } });
        BossMgr mgr = Scenes.Make<BossMgr>("Boss", m =>
        {
            bossAnim = m.gameObject.AddComponent<Animator>();
            bossAudio = m.gameObject.AddComponent<AudioSource>();
            m.stageInfo = info;
            m.bossStageNumber = 1;
            m.hpBarImage = Scenes.Make<Image>("HpBar");
            m.blocks = blocks;
            m.animSync = 2;
            m.endInkBreathPos = ends;
            m.endImage = endImage;
            m.ren = new Renderer[0];
            m.hideObject = new[] { hidden };
            m.clearScene = clearScene;
            m.backGroundCtrl = new[] { sky };
            m.armAnim = arm.GetComponent<Animator>();
            m.rageSound = rageClip;
        });
        // There is no mouth here, so the breath fires from the manager itself.
        ink.shootPos = mgr.transform;
        Assert.False(player.GetComponent<PlayerMove>().enabled);

        Host.Run(6.2f);
        Assert.True(player.GetComponent<PlayerMove>().enabled && ink.enabled && spawn.isSpawn);
        Assert.True(mgr.onPlay);

        // 600 brings hp to 400, past the 500 key, so rage starts. The 400 after rage ends brings
        // hp to 0 and kills.
        mgr.Take_Damage(600);
        Assert.True(mgr.isRage);
        Assert.Equal("Stage1_RageRoar", bossAnim.played.Last());
        Assert.True(tail.stopPlay);
        AnimEvent(mgr, "Stage1_RageEnd");
        Assert.False(mgr.isRage);
        Assert.Equal((2.2f, 5, 7), (ink.shootCycleTime, ink.count, rain.count));

        mgr.Take_Damage(400);
        Assert.True(mgr.isDie && status.clear);
        // 8.5 s after death the clear scene is on and the player stands at x -4.
        Host.Run(8.5f);
        Assert.True(clearScene.activeSelf);
        Assert.Equal(-4f, player.transform.position.x, 3);
        Assert.Equal(0f, endImage.color.a);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>The first frame with the scene control switched off: Unity orders no Starts, and here the boss's runs first.</summary>
    internal static void BossStartsFirst(MonoBehaviour sceneCtrl)
    {
        // With the scene control disabled, this frame runs the boss's Start on its own; the
        // control's Start waits until it is enabled again.
        sceneCtrl.enabled = false;
        Host.Frame();
        sceneCtrl.enabled = true;
    }

    [Fact]
    public void TheIntroRunsWhenTheBossStartsBeforeItsSceneControl()
    {
        Build();
        BossStartsFirst(boss.GetComponent<Stage1_Boss_SceneCtrl>());
        Assert.Contains("CutScene_Start", bossAnim.played);
        Assert.False(player.GetComponent<PlayerMove>().enabled);
        Host.Run(4.1f);
        Assert.Contains(roar, bossAudio.oneShots);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AKillingHitPastTheRageKeyRoarsNoRageOverTheEnd()
    {
        Build();
        Host.Run(6.2f);
        // One 1000 hit goes from full hp straight to 0, past the rage key, yet death must not
        // start rage, its roar or its sound.
        boss.Take_Damage(1000);
        Assert.True(boss.isDie);
        Assert.False(boss.onRage);
        Assert.DoesNotContain("Stage1_RageRoar", bossAnim.played);
        Assert.DoesNotContain(rageClip, bossAudio.oneShots);
    }
}
