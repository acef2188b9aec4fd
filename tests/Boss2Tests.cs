/*
 * Exercises the second-stage spider boss on a simulated clock. Build wires one room: the boss with
 * its scene controller, its six pattern components, the shared ObjectPool, the walls and a music
 * manager. It stores the pieces in fields that every test reads, so every test calls Build before
 * anything else. Each test then advances time with Host.Run or Host.Frame and fires animation
 * events by name in place of the clips. The assertions cover intro timing, pattern spawning and
 * pooling, the HP keys that start each rage, the nail pattern's end timing and the death sequence
 * that raises the right wall.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J15: the spider boss, its scene control and its spider and web patterns.</summary>
public class Boss2Tests : EngineTest
{
    GameObject player, wall, rightWall;
    PlayerStatus status;
    Stage2_Boss boss;
    ShootWeb shootWeb;
    WebFire webFire;
    SpiderSpawn spiderSpawn;
    ObjectPool pool;
    SoundMgr music;
    Animator bossAnim;
    AudioSource bossAudio;
    /// <summary>
    /// Kept in a field so the intro assertion can look for this exact clip among the boss audio
    /// source's one-shot clips.
    /// </summary>
    readonly AudioClip scream = new AudioClip { name = "scream" };

    static Transform Point(float x, float y) => Scenes.Make("Point", null, go => go.transform.position = new Vector3(x, y)).transform;

    /// <summary>The spider boss's room: the scene control first, then the boss, its patterns and their pools.</summary>
    void Build()
    {
        // GameObject.Find on the next line expects a Floor object to exist already, and no line in
        // Build makes one, so this shared setup has to come first.
        Boss1Tests.SignedInRun();
        GameObject.Find("Floor").transform.position = new Vector3(0, -4.5f);
        player = Scenes.Player(new Vector3(-4, -3));
        status = player.GetComponent<PlayerStatus>();
        // The music manager is made here so the death test can check, one frame after the killing
        // hit, that it has been destroyed.
        music = Scenes.Make<SoundMgr>("SoundMgr", m =>
        {
            m.audioSource = m.gameObject.AddComponent<AudioSource>();
            m.bgm = new[] { new AudioClip { name = "bgm" } };
            m.stageNumber = 1;
        });

        GameObject web = Boss1Tests.Prefab("SmallSpiderWeb", "SmallSpiderWeb", new Vector2(0.3f, 1), typeof(SmallWebCtrl));
        GameObject spider = Boss1Tests.Prefab("ShootSpider", "ShootSpider", Vector2.one, typeof(ShootSpiderCtrl), typeof(AudioSource));
        ShootSpiderCtrl shooter = spider.GetComponent<ShootSpiderCtrl>();
        shooter.webFireTr = Scenes.Make("WebFirePos", spider.transform, null).transform;
        shooter.audioSource = spider.GetComponent<AudioSource>();
        shooter.growTime = 0.2f;
        shooter.shootSpeed = 1;
        // Three spiders and two webs are pooled, matching the three spiders and two webs the
        // shoot-web test counts at its peak.
        pool = Scenes.Make<ObjectPool>("ObjectPool", p => p.poolInfo = new[] { Boss1Tests.Pool("ShootSpider", spider, 3), Boss1Tests.Pool("SmallSpiderWeb", web, 2) });

        LegAttack legs = Scenes.Make<LegAttack>("LegAttack");
        NailAttack nails = Scenes.Make<NailAttack>("NailAttack");
        SpiderDrop drop = Scenes.Make<SpiderDrop>("SpiderDrop");
        Stage2_WebFireCtrl fireWeb = Scenes.Make<Stage2_WebFireCtrl>("Web", w => Scenes.Box(w.gameObject, Vector2.one, true));
        webFire = Scenes.Make<WebFire>("WebFire", w =>
        {
            w.headObj = Scenes.Make("Head", null, null, typeof(SpriteRenderer));
            w.bodySprite = Scenes.Make<SpriteRenderer>("WebBody");
            w.webs = new[] { fireWeb.gameObject };
            w.rotSpeed = 2;
        });
        // count 3 with one spider per side uses the left (-10, -3), right (10, -3) and bottom (-6,
        // -6) points; the shoot-web test looks for a spider at x -10 below y -3.
        shootWeb = Scenes.Make<ShootWeb>("ShootWeb", s =>
        {
            s.spawnTr_L = Point(-10, -3);
            s.spawnTr_R = Point(10, -3);
            s.spawnTr_B = Point(-6, -6);
            s.count = 3;
            s.count_L = s.count_R = s.count_B = 1;
            s.shootCount = 2;
            s.shootWaitTime = 0.5f;
        });
        // Starts disabled with a 30 s cycle; the rage test expects Phase2_Start to enable it and
        // Phase3_Start to leave it enabled with a 10 s cycle.
        spiderSpawn = Scenes.Make<SpiderSpawn>("SpiderSpawn", s => { s.enabled = false; s.spawnCycleTime = 30; });
        // The left wall starts high at y 10; the intro test expects it at y 0 once the intro has
        // run.
        wall = Scenes.Make("Wall", null, go => go.transform.position = new Vector3(-9, 10));
        // A solid one-by-ten box at x 9; after death it is expected to stay at y 0 for 7.5 s, then
        // rise to about y 8 and turn into a trigger.
        rightWall = Scenes.Make("RightWall", null, go => { go.transform.position = new Vector3(9, 0); Scenes.Box(go, new Vector2(1, 10)); });

        // Every reference is filled in the setup callback, which reads the five components named
        // by the type list after it.
        Scenes.Make("Boss", null, go =>
        {
            go.transform.position = new Vector3(4, 2);
            var ctrl = go.GetComponent<Stage2_Boss_SceneCtrl>();
            ctrl.wall = wall;
            ctrl.rightWall = rightWall;
            ctrl.rightCol = rightWall.GetComponent<Collider2D>();
            ctrl.cameraShake = Scenes.Make<CameraShake>("Shake");
            ctrl.amount = 0.1f;
            ctrl.shakeTime = 0.5f;
            boss = go.GetComponent<Stage2_Boss>();
            boss.legAttack = legs;
            boss.webFire = webFire;
            boss.nailAttack = nails;
            boss.spiderDrop = drop;
            boss.shootWeb = shootWeb;
            boss.spiderSpawn = spiderSpawn;
            boss.hpBarImage = Scenes.Make<Image>("HpBar");
            boss.hpBar = boss.hpBarImage.gameObject;
            boss.boss_Anim = bossAnim = go.GetComponent<Animator>();
            boss.audioSource = bossAudio = go.GetComponent<AudioSource>();
            boss.screamSound = scream;
            boss.bodySprite = go.GetComponent<SpriteRenderer>();
            boss.effect = new GameObject[0];
            boss.maxHp = 1000;
            // With maxHp 1000 the keys mark 600 and 300 HP; phaseCount 1 is the starting phase.
            boss.phaseHP_Key = new[] { 0.6f, 0.3f };
            boss.phaseCount = 1;
            boss.patternTerm = 1;
        }, typeof(Stage2_Boss_SceneCtrl), typeof(Stage2_Boss), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
        // The back-references are set after Make returns because boss is only assigned inside the
        // callback.
        legs.stage2_Boss = nails.stage2_Boss = drop.stage2_Boss = webFire.stage2_Boss = shootWeb.stage2_Boss = spiderSpawn.stage2_Boss = boss;
    }

    /// <summary>The intro runs about nine seconds; its last animation event hands control back.</summary>
    void Intro()
    {
        // 9.5 s covers the intro, and Phase1_StartSetting is then fired through AnimEvent in place
        // of the clip.
        Host.Run(9.5f);
        Boss1Tests.AnimEvent(boss, "Phase1_StartSetting");
    }

    [Fact]
    public void TheIntroHandsOverTheFightAndDeathOpensTheWay()
    {
        Build();
        PlayerMove move = player.GetComponent<PlayerMove>();

        // One frame in, the intro holds everything: no movement or aiming, and neither the boss
        // body nor its HP bar is shown.
        Host.Frame();
        Assert.False(move.enabled);
        Assert.False(player.GetComponent<ShootAngle>().enabled);
        Assert.False(boss.bodySprite.enabled);
        Assert.False(boss.hpBar.activeSelf);
        // 1.5 s in, the player has been moved from x -4 to x 0 and the scream has played.
        Host.Run(1.5f);
        Assert.Equal(0f, player.transform.position.x);
        Assert.Contains(scream, bossAudio.oneShots);
        // At 9.5 s the wall is down at y 0, the boss is shown and StartMove has played, yet
        // movement stays off until the intro's last event.
        Host.Run(8f);
        Assert.Equal(0f, wall.transform.position.y);
        Assert.True(boss.bodySprite.enabled);
        Assert.Contains("StartMove", bossAnim.played);
        Assert.True(boss.hpBar.activeSelf);
        Assert.False(move.enabled);

        Boss1Tests.AnimEvent(boss, "Phase1_StartSetting");
        Assert.True(move.enabled && player.GetComponent<ShootAngle>().enabled);
        // 1.1 s is past patternTerm 1, so a pattern has begun with one of its three opening
        // animations.
        Host.Run(1.1f);
        Assert.True(boss.onPattern);
        Assert.Contains(bossAnim.played.Last(), new[] { "NailRoar", "LegRoar", "FireWeb_Start" });

        // 1000 damage equals maxHp: the boss dies, the stage counts as cleared and the single
        // achievement is reported at 100.
        boss.Take_Damage(1000);
        Assert.True(boss.isDie && status.clear);
        Assert.Equal(100, PlayGamesPlatform.achievements.Values.Single());
        Assert.Equal("Die", bossAnim.played.Last());
        // A frame later the music manager is gone; a destroyed Unity object compares as false.
        Host.Frame();
        Assert.False(music);
        // The right wall holds for 7.5 s, then within 1.6 s it rises to near y 8, the HP bar hides
        // and the wall's collider becomes a trigger.
        Host.Run(7.5f);
        Assert.Equal(0f, rightWall.transform.position.y);
        Host.Run(1.6f);
        Assert.InRange(rightWall.transform.position.y, 7.5f, 8.5f);
        Assert.False(boss.hpBar.activeSelf);
        Assert.True(rightWall.GetComponent<Collider2D>().isTrigger);
        // No frame may have thrown; Host.exceptions has to stay empty.
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheShootWebEventLinesUpSpidersThatFireAndWithdrawAndAStopPoolsEveryWeb()
    {
        Build();
        Host.Frame();

        // The pattern is started straight from its animation event, one frame after Build, with no
        // intro.
        Boss1Tests.AnimEvent(boss, "Stage2_ShootWebPattern");
        // 0.6 s in, all three pooled spiders are out, and the left one is still below its y -3
        // spawn point.
        Host.Run(0.6f);
        ShootSpiderCtrl[] spiders = Object.FindObjectsOfType<ShootSpiderCtrl>();
        Assert.Equal(3, spiders.Length);
        Assert.Contains(spiders, s => s.transform.position.x == -10 && s.transform.position.y < -3);
        Host.Run(0.7f);
        Assert.Equal(2, Object.FindObjectsOfType<SmallWebCtrl>().Length);
        // At 3.5 s the pattern has ended, and shootCount, set to 2 in Build, now reads 3.
        Host.Run(2.2f);
        Assert.Equal("ShootWeb_End", bossAnim.played.Last());
        Assert.Equal(3, shootWeb.shootCount);
        Host.Run(1.3f);
        Assert.Empty(Object.FindObjectsOfType<ShootSpiderCtrl>());

        // A second run is stopped once webs are out; StopPattern clears spiders and webs within
        // one frame and puts each web back under the pool's transform.
        Boss1Tests.AnimEvent(boss, "Stage2_ShootWebPattern");
        Host.Run(1.3f);
        Assert.NotEmpty(Object.FindObjectsOfType<SmallWebCtrl>());
        shootWeb.StopPattern();
        Host.Frame();
        Assert.Empty(Object.FindObjectsOfType<ShootSpiderCtrl>());
        Assert.Empty(Object.FindObjectsOfType<SmallWebCtrl>());
        Assert.All(pool.GetComponentsInChildren<SmallWebCtrl>(true), w => Assert.Same(pool.transform, w.transform.parent));
        // Three more seconds show that the stopped run never plays ShootWeb_End, so it still
        // appears only once.
        Host.Run(3f);
        Assert.Equal(1, bossAnim.played.Count(p => p == "ShootWeb_End"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DamagePastEachHpKeyStartsItsRage()
    {
        Build();
        Intro();
        Host.Run(1.1f);
        Assert.True(boss.onPattern);
        float rotSpeed = webFire.rotSpeed;

        // 1000 − 500 = 500 is below the 600 key, so rage starts and phaseCount goes to 2, but
        // RageMove1 waits for Stage2_AnimEndPoint.
        boss.Take_Damage(500);
        Assert.True(boss.onRage);
        Assert.Equal(2, boss.phaseCount);
        Assert.DoesNotContain("RageMove1", bossAnim.played);
        // A hit during rage is ignored, so curHp stays at 500.
        boss.Take_Damage(100);
        Assert.Equal(500, boss.curHp);
        boss.Stage2_AnimEndPoint();
        Assert.Equal("RageMove1", bossAnim.played.Last());
        // Phase2_Start turns on spider spawning, doubles patternTerm from 1 to 2 and multiplies
        // the web rotation speed by 1.2.
        Boss1Tests.AnimEvent(boss, "Phase2_Start");
        Assert.True(spiderSpawn.enabled);
        Assert.Equal(2f, boss.patternTerm);
        Assert.Equal(rotSpeed * 1.2f, webFire.rotSpeed);
        // The rage is ended through its events; 2.1 s is past the new patternTerm of 2.
        Boss1Tests.AnimEvent(boss, "Stage2_OffRage");
        boss.Stage2_AnimEndPoint();
        Host.Run(2.1f);
        Assert.True(boss.onPattern);

        // 500 − 300 = 200 is below the 300 key: phase 3 and RageMove2 start at once, and spawning
        // pauses until Phase3_Start.
        boss.Take_Damage(300);
        Assert.Equal(3, boss.phaseCount);
        Assert.Equal("RageMove2", bossAnim.played.Last());
        Assert.False(spiderSpawn.enabled);
        Boss1Tests.AnimEvent(boss, "Phase3_Start");
        Assert.True(spiderSpawn.enabled);
        Assert.Equal(10f, spiderSpawn.spawnCycleTime);
        Assert.False(boss.onPattern);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheNailPatternEndsFiveSecondsAfterItsSecondWave()
    {
        Build();
        // Two nails are pushed into the pool under the NailAttack key, and nailCount 1, nailTerm 1
        // and sideDistance 6 are set below.
        GameObject nail = Boss1Tests.Prefab("Nail", "Untagged", new Vector2(0.3f, 2), typeof(NailCtrl));
        for (int i = 0; i < 2; i++) pool.PushToPool("NailAttack", Object.Instantiate(nail));
        NailAttack nails = boss.nailAttack;
        (nails.nailCount, nails.nailTerm, nails.sideDistance, nails.audioSource) = (1, 1, 6, nails.gameObject.AddComponent<AudioSource>());
        Host.Frame();

        Boss1Tests.AnimEvent(boss, "Stage2_NailAttackPattern");
        Host.Run(2.1f);
        Assert.Equal(2, nails.count);
        Assert.Equal(2, Object.FindObjectsOfType<NailCtrl>().Length);
        // The end animation is absent at 7.6 s, plays once by 8.1 s and resets count to 0.
        Host.Run(5.5f);
        Assert.DoesNotContain("NailAttack_End", bossAnim.played);
        Host.Run(0.5f);
        Assert.Equal(1, bossAnim.played.Count(p => p == "NailAttack_End"));
        Assert.Equal(0, nails.count);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheIntroRunsWhenTheBossStartsBeforeItsSceneControl()
    {
        Build();
        // With the Boss1Tests helper run on the scene control, the intro must still hold the
        // player and move it to x 0 within 1.5 s.
        Boss1Tests.BossStartsFirst(boss.GetComponent<Stage2_Boss_SceneCtrl>());
        Assert.False(player.GetComponent<PlayerMove>().enabled);
        Host.Run(1.5f);
        Assert.Equal(0f, player.transform.position.x);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AKillingHitPastAnHpKeyKeepsTheDeathAnimation()
    {
        Build();
        Intro();
        // 1000 damage passes both keys at once; death takes precedence, so no rage starts and Die
        // is the last animation.
        boss.Take_Damage(1000);
        Assert.False(boss.onRage);
        Assert.Equal("Die", bossAnim.played.Last());
    }
}
