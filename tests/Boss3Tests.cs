/*
 * Drives the third boss through its phases on a simulated clock. Boss3(phase) builds the whole
 * scene around one Stage3_Boss object. It stores the boss, its scene controller, the fly-version
 * controller and three animators in fields that all but the last test read. Tests advance time
 * with Host.Run and Host.Frame and call animation events through Event, which finds each method by
 * reflection. Event, Shot, Pool and Off are internal static, so other classes in the test assembly
 * can call them.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// J16, the third boss: its scene is built as the boss stage holds it (boss with its scene
/// controller, wing and fly version, the patterns, the pool, the HP bar, the wipe and clear
/// images); the scene's phaseCount picks phase 1, 3 or 5. Animation events are called by name on
/// the animated object, as the clips would. Phases 3 and 5 open raging, until their first clip
/// event (Stage3_AnimEndPoint, PhaseSetting) starts the patterns.
/// </summary>
public class Boss3Tests : EngineTest
{
    GameObject player;
    PlayerStatus status;
    Stage3_Boss boss;
    Stage3_Boss_SceneCtrl ctrl;
    FlyVersionCtrl fly;
    Animator bossAnim, wingAnim, objectAnim;

    /// <summary>An animation event: the clip calls the method by name on the animated object's scripts.</summary>
    internal static void Event(Component on, string method)
    {
        // Every MonoBehaviour on the object is searched, so if two scripts each declare the
        // method, both are called.
        foreach (MonoBehaviour mb in on.GetComponents<MonoBehaviour>())
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // DeclaredOnly together with the walk up BaseType also finds private methods
                // declared on base classes, which GetMethod on the concrete type alone would miss;
                // Type.EmptyTypes limits the match to parameterless overloads.
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                // The break stops at the most derived declaration, so an overriding method and the
                // one it overrides are not both invoked.
                if (m != null) { m.Invoke(mb, null); break; }
            }
    }

    /// <summary>A pooled shot: sprite, sound and a trigger box, its audioSource wired to its own.</summary>
    internal static GameObject Shot(string key, Type script, string tag = "Untagged")
    {
        GameObject p = Host.Prefab(key, typeof(SpriteRenderer), typeof(AudioSource), script);
        p.tag = tag;
        Scenes.Box(p, Vector2.one, true);
        // GetField without binding flags finds only public fields, and the ?. skips scripts that
        // have no audioSource field.
        script.GetField("audioSource")?.SetValue(p.GetComponent(script), p.GetComponent<AudioSource>());
        return p;
    }

    /// <summary>
    /// Each prefab's name becomes its pool key, so the Coal prefab is fetched under "Coal".
    /// </summary>
    internal static ObjectPool Pool(params GameObject[] prefabs) =>
        Scenes.Make<ObjectPool>("ObjectPool", p => p.poolInfo = prefabs.Select(g => new PoolInfo { key = g.name, prefab = g }).ToArray());

    /// <summary>A scene object that starts inactive: none of its scripts wakes until it is switched on.</summary>
    internal static GameObject Off(string name, Transform parent = null, params Type[] types)
    {
        var g = new GameObject(name);
        // Deactivated before any component is added, so none of the added scripts runs until
        // SetActive(true).
        g.SetActive(false);
        // Parented with worldPositionStays false, so it keeps its default local position under the
        // parent.
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (Type t in types) g.AddComponent(t);
        return g;
    }

    /// <summary>
    /// Sets localPosition, which is the world position when parent is null.
    /// </summary>
    static Transform At(string name, Transform parent, float x, float y) =>
        Scenes.Make(name, parent, g => g.transform.localPosition = new Vector3(x, y)).transform;

    /// <summary>
    /// phase becomes boss.phaseCount, and phase &gt; 1 sets onRage. maxHp 2000 with keys 0.7, 0.65,
    /// 0.5 and 0.495 marks 1400, 1300, 1000 and 990 HP, and the phase-3 and phase-5 runs are
    /// expected to start at 1300 and 990.
    /// </summary>
    void Boss3(int phase)
    {
        StaticData.Instance.NewRun();
        // The floor is a 400 by 1 box centred at y -0.5, so its top is at y 0.
        Scenes.Make("Train", null, g => { g.transform.position = new Vector3(0, -0.5f); Scenes.Box(g, new Vector2(400, 1)); });
        player = Scenes.Player(new Vector3(0, 1));
        status = player.GetComponent<PlayerStatus>();
        // These three shots stay in locals because each needs more wiring before it is pooled.
        GameObject coal = Shot("Coal", typeof(CoalCtrl), "Coal"), legDrop = Shot("LegDrop", typeof(LegDropCtrl)), burn = Shot("BurnCoal", typeof(BurnCoal), "BurnCoal");
        new GameObject("Spin").transform.SetParent(coal.transform, false);
        // Coal carries a child named Spin with a disabled HouseRotate, while BurnCoal's
        // colCheckObj is its own first child, ColCheck.
        coal.transform.GetChild(0).gameObject.AddComponent<HouseRotate>().enabled = false;
        coal.GetComponent<CoalCtrl>().damage = 10;
        legDrop.GetComponent<LegDropCtrl>().breakSound = new AudioClip { length = 0.2f };
        new GameObject("ColCheck").transform.SetParent(burn.transform, false);
        burn.GetComponent<BurnCoal>().colCheckObj = burn.transform.GetChild(0);
        burn.GetComponent<BurnCoal>().maxHp = 20;
        GameObject legV4 = Shot("Leg_v4", typeof(LegAttack_v4), "Leg_v4");
        legV4.GetComponent<LegAttack_v4>().maxHp = 30;
        // All eight shots share one pool.
        Pool(coal, legDrop, burn, legV4, Shot("FireBall", typeof(FireBallCtrl)), Shot("LegAttack_v3", typeof(LegAttack_v3Ctrl), "Leg_v3"),
            Shot("BigFire", typeof(BigFireCtrl), "BigFire"), Shot("Coal_Effect", typeof(BurnCoalEffetCtrl)));

        var audio = Scenes.Make<AudioSource>("BossAudio");
        var steam = Scenes.Make<Animator>("Steam");
        var shake = Scenes.Make<CameraShake>("CameraShake");
        var hpBar = Scenes.Make<HpBarMoveCtrl>("HpBar");
        var hpImage = Scenes.Make<Image>("HpBarImage");
        objectAnim = Scenes.Make<Animator>("Objects");
        GameObject music = Host.Prefab("AudioMgr", typeof(AudioSource), typeof(SoundMgr));
        music.tag = "AudioMgr";
        SoundMgr sound = music.GetComponent<SoundMgr>();
        (sound.audioSource, sound.stageNumber, sound.bgm) = (music.GetComponent<AudioSource>(), 3, new[] { new AudioClip(), new AudioClip(), new AudioClip() });
        // The coal rain starts disabled and spawns from (-20, 10); the phase-3 test watches for
        // coals starting at that point.
        CoalSpawn rain = Scenes.Make<CoalSpawn>("CoalRain", c => { c.enabled = false; c.spawnTr = At("RainFrom", null, -20, 10); });
        Sample filter = Scenes.Make<Sample>("CameraFilter", s => s.enabled = false);
        // The dummy room starts inactive and the background active; the phase-5 test expects them
        // swapped during the burning room and restored afterwards.
        GameObject room = Off("DummyRoom"), back = Scenes.Make("BackGround", null, null);
        // The wipe starts at x 1000 and the clear image at x 2000; the tests expect the wipe at
        // 1000 after phase 6 and the clear image at local x 0 after death.
        Image wipe = Scenes.Make<Image>("Wipe", i => i.rectTransform.anchoredPosition = new Vector2(1000, 0));
        Image clear = Scenes.Make<Image>("ClearImage", i => i.rectTransform.anchoredPosition = new Vector2(2000, 0));

        Scenes.Make("Stage3_Boss", null, g =>
        {
            g.transform.position = new Vector3(25, 3);
            boss = g.GetComponent<Stage3_Boss>();
            ctrl = g.GetComponent<Stage3_Boss_SceneCtrl>();
            bossAnim = g.GetComponent<Animator>();
            // Part makes a child of the boss at a local offset, carrying component T, and returns
            // that component.
            T Part<T>(string name, float x = 0, float y = 0) where T : Component =>
                Scenes.Make(name, g.transform, p => p.transform.localPosition = new Vector3(x, y), typeof(T)).GetComponent<T>();
            var wing = Part<WingCtrl>("Wing");
            wingAnim = wing.gameObject.AddComponent<Animator>();
            (wing.bossTr, wing.objAnim, wing.audioSource) = (g.transform, objectAnim, audio);
            // This trigger box on the wing is what boss.testWingCol points to.
            Scenes.Box(wing.gameObject, new Vector2(4, 2), true);
            var legs = Part<LegDrop>("LegDrop");
            (legs.stage3_Boss, legs.spawnTr, legs.upSpeed, legs.downSpeed, legs.selectPos) = (boss, At("Foot", g.transform, -2, -2), 20, 20, new float[2]);
            (legs.smallSteamAnim, legs.bigSteamAnim, legs.audioSource) = (steam, steam, audio);
            var coals = Part<ShootCoal>("ShootCoal");
            (coals.stage3_Boss, coals.spawnTr, coals.speed, coals.smallSteamAnim, coals.bigSteamAnim, coals.audioSource) = (boss, At("Mouth", g.transform, -3, 2), 1, steam, steam, audio);
            var fire = Part<FireBall>("FireBall");
            (fire.stage3_Boss, fire.spawnTr, fire.smallSteamAnim, fire.bigSteamAnim, fire.audioSource) = (boss, At("Chimney", g.transform, -3, 8), steam, steam, audio);
            var train = Part<TrainShake>("TrainShake");
            // Rail puts a SelectSpawnCoal at local (x, 6) with two arc settings; the three rails
            // sit at local x -2, -4 and -6.
            SelectSpawnCoal Rail(float x) { var s = Part<SelectSpawnCoal>("Rail", x, 6); (s.middleY_1, s.endPos_x_1, s.speed_1, s.middleY_2, s.endPos_x_2, s.speed_2) = (4, -10, 1, 6, -5, 1); return s; }
            (train.stage3_Boss, train.wingCtrl, train.spawnTr1, train.spawnTr2, train.spawnTr3) = (boss, wing, Rail(-2), Rail(-4), Rail(-6));

            fly = Part<FlyVersionCtrl>("FlyVersion");
            var flyAnim = fly.gameObject.AddComponent<Animator>();
            var thrower = Part<LegAttack_v3>("LegThrow");
            (thrower.stage3_Boss, thrower.SpawnTr1, thrower.SpawnTr2, thrower.audioSource) = (boss, At("ThrowL", null, -20, 12), At("ThrowR", null, 20, 12), audio);
            var big = Part<BigFire>("BigFire");
            (big.stage3_Boss, big.speed, big.spawnTr, big.flyVerAnim, big.audioSource) = (boss, 2, At("BigFireFrom", null, 40, 10), flyAnim, audio);
            var ball = Part<FireBall_v2>("FireBall_v2");
            (ball.stage3_Boss, ball.angle, ball.flyAnim, ball.audioSource) = (boss, new[] { 30f, 0f }, flyAnim, audio);
            var eye = Part<EyeAttackCtrl>("Eye");
            (eye.stage3_Boss, eye.eyeCCTV) = (boss, Off("EyeCCTV", eye.transform));
            // The eye and its CCTV child both start inactive.
            eye.gameObject.SetActive(false);
            // Both spawners start disabled; the phase-5 test expects Leg_v4_Spawn to be off again
            // once the burning room ends.
            var spawnV4 = Part<Leg_v4_Spawn>("LegV4Spawn");
            (spawnV4.enabled, spawnV4.spawnTr) = (false, new[] { At("V4Left", null, -20, 1), At("V4Right", null, 40, 1) });
            // Besides the fly-version links, the tuples that follow set goPhase6_Timer to 8,
            // blockCol to one solid box at (-30, 5) and the scene controller's two map walls at x
            // 35 and 36.
            var spawnBurn = Part<BurnCoalSpawn>("BurnCoalSpawn");
            (spawnBurn.enabled, spawnBurn.spawnTr, spawnBurn.coolTime, spawnBurn.flyVersionCtrl, spawnBurn.camSam) = (false, At("BurnFrom", null, 5, 8), 4, fly, filter);
            (fly.stage3_Boss, fly.eyeAttackCtrl, fly.fireBall_V2, fly.bigFire, fly.legAttack_V3, fly.leg_V4_Spawn, fly.burnCoalSpawn, fly.camSample) =
                (boss, eye.gameObject, ball, big, thrower, spawnV4, spawnBurn, filter);
            (fly.audioSource, fly.cameraShake, fly.anim, fly.hpBar, fly.phase_FIFO, fly.backGround, fly.dummRoom, fly.goPhase6_Timer) =
                (audio, shake, flyAnim, hpBar.gameObject, wipe, back, room, 8);
            (fly.blockCol, fly.clearImage, fly.cleartext, fly.clearItem, fly.objAnim, fly.obj) =
                (new Collider2D[] { Scenes.Box(At("Block", null, -30, 5).gameObject, Vector2.one) }, clear.gameObject, Scenes.Make<Text>("ClearText"),
                 Off("ClearItem"), objectAnim, Off("EndObject"));

            (boss.maxHp, boss.phaseHP_Key, boss.damage, boss.patternTerm, boss.phaseCount, boss.onRage) = (2000, new[] { 0.7f, 0.65f, 0.5f, 0.495f }, 20, 1, phase, phase > 1);
            (boss.legDrop, boss.shootCoal, boss.fireBall, boss.trainShake, boss.legAttack_V3, boss.flyVersionCtrl) = (legs, coals, fire, train, thrower, fly);
            (boss.hpBarImage, boss.boss_Anim, boss.boss_Wing_Anim, boss.boss_WingVer_Anim, boss.cameraShake) = (hpImage, bossAnim, wingAnim, flyAnim, shake);
            (boss.player, boss.hpBar, boss.testWingCol, boss.audioMgr) = (player, hpBar.gameObject, wing.GetComponent<Collider2D>(), music);
            (ctrl.hpBar, ctrl.player, ctrl.objectAnim, ctrl.coalSpawn, ctrl.audioSource, ctrl.wingAnim) = (hpBar.gameObject, player, objectAnim, new[] { rain }, audio, wingAnim);
            (ctrl.nextMapWall, ctrl.nextMapWall_phase3) = (Scenes.Box(At("Wall1", null, 35, 5).gameObject, new Vector2(1, 10)), Scenes.Box(At("Wall3", null, 36, 5).gameObject, new Vector2(1, 10)));
        }, typeof(SpriteRenderer), typeof(Animator), typeof(Stage3_Boss), typeof(Stage3_Boss_SceneCtrl));
    }

    [Fact]
    public void PhaseOneIntroPatternsAndRageOpenTheWay()
    {
        Boss3(1);
        // At 0.1 s the intro has the stage flagged clear, movement off, every boss renderer hidden
        // and the music playing.
        Host.Run(0.1f);
        Assert.True(status.clear);
        Assert.False(player.GetComponent<PlayerMove>().enabled);
        Assert.All(boss.rens, r => Assert.False(r.enabled));
        Assert.True(SoundMgr.Instance.audioSource.isPlaying);

        // After 10 s the player has been walked to about x 7 and given control back, and the start
        // scene has played.
        Host.Run(10f);
        Assert.InRange(player.transform.position.x, 6.5f, 7.5f);
        Assert.False(status.clear);
        Assert.True(player.GetComponent<PlayerMove>().enabled);
        Assert.Contains("Stage3_Boss_StartScene", bossAnim.played);

        // These two clip events show the boss and start its patterns.
        Event(boss, "Show_Boss");
        Event(boss, "Stage3_AnimEndPoint");
        Assert.All(boss.rens, r => Assert.True(r.enabled));
        // A leg drop appears within 1.5 s; by 4.5 s a coal is out and the player's Hp reads 65.
        Host.Run(1.5f);
        Assert.NotNull(Object.FindObjectOfType<LegDropCtrl>());
        Host.Run(3f);
        Assert.Equal(65f, status.Hp);
        Assert.True(boss.onPattern);
        Assert.NotNull(Object.FindObjectOfType<CoalCtrl>());

        // 2000 − 700 = 1300 passes the 1400 key and reaches the 1300 one, so rage begins, and the
        // next 100 is ignored while it lasts.
        boss.Take_Damage(700);
        boss.Take_Damage(100);
        Assert.Equal(1300, boss.curHp);
        Assert.True(boss.onRage);
        Assert.DoesNotContain("RageMove1", bossAnim.played);
        // RageMove1 is not immediate but plays within 1.5 s, with the stage flagged clear
        // meanwhile.
        Host.Run(1.5f);
        Assert.Contains("RageMove1", bossAnim.played);
        Assert.True(status.clear);

        // The wall-open event turns nextMapWall into a trigger and drops the clear flag.
        Event(boss, "Phase1_NextMapWallOpen");
        Assert.True(ctrl.nextMapWall.isTrigger);
        Assert.False(status.clear);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PhaseThreeCutSceneFireBallsTrainShakeAndRageSwing()
    {
        Boss3(3);
        // The run starts at 1300 HP and raging, with the wing collider off.
        Host.Run(0.1f);
        Assert.Equal(1300, boss.curHp);
        Assert.False(boss.testWingCol.enabled);
        Assert.True(status.clear);

        // 15.5 s runs the phase-3 cut scene on the objects animator and RageMove2 on the boss,
        // then turns the wing collider on.
        Host.Run(15.5f);
        Assert.Contains("Phase3_CutScene", objectAnim.played);
        Assert.Contains("RageMove2", bossAnim.played);
        Assert.True(boss.testWingCol.enabled);
        Assert.False(status.clear);

        // These two events end the rage and give the player control.
        Event(ctrl, "Phase3_CoalSpawnSync");
        Event(boss, "Stage3_AnimEndPoint");
        Assert.True(player.GetComponent<PlayerMove>().enabled);
        Assert.False(boss.onRage);
        // 7.6 s later the train shake has played, fireBall.spawnCount reads 4 and six fireballs
        // are in the scene.
        Host.Run(7.6f);
        Assert.Contains("TrainShake", bossAnim.played);
        Assert.Equal(4, boss.fireBall.spawnCount);
        Assert.Equal(6, Object.FindObjectsOfType<FireBallCtrl>().Length);

        Event(boss, "Stage3_Phase3_TrainShake");
        Host.Run(0.5f);
        // 1300 − 301 = 999 is just under the 1000 key, so rage begins, but RageSwing waits about 2
        // s.
        boss.Take_Damage(301);
        Assert.True(boss.onRage);
        Assert.DoesNotContain("RageSwing", wingAnim.played);
        Host.Run(2f);
        // The train shake's cool time is expected at 2.66, compared to three decimal places, and
        // the coal rain is stopped.
        Assert.Equal(2.66f, boss.trainShake.coolTIme, 3);
        Assert.Contains("RageSwing", wingAnim.played);
        Assert.False(ctrl.coalSpawn[0].enabled);
        Host.Run(1.5f);                             // the last coal of the rain falls out
        Vector3 rainFrom = ctrl.coalSpawn[0].spawnTr.position;
        // Host.Frame is the loop's step, so the check runs on 110 consecutive frames, the first
        // before any frame advances; no coal may start from the rain point.
        for (int i = 0; i < 110; i++, Host.Frame())
            Assert.DoesNotContain(Object.FindObjectsOfType<CoalCtrl>(), c => c.startPos == rainFrom);
        Assert.True(status.clear);

        // The two swing-end events fire in this order; 1.1 s later the end scene and RageMove3
        // have played, and Phase3_EndScene_End opens the phase-3 wall.
        Event(wingAnim, "EndRageSwing_ObjAnim");
        Event(wingAnim, "EndRageSwing");
        Host.Run(1.1f);
        Assert.Contains("Phase3_EndScene", objectAnim.played);
        Assert.Contains("RageMove3", bossAnim.played);
        Event(boss, "Phase3_EndScene_End");
        Assert.True(ctrl.nextMapWall_phase3.isTrigger);
        Assert.False(status.clear);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PhaseFivePatternsTurnToTheBurningRoomAndBack()
    {
        Boss3(5);
        Host.Run(0.1f);
        Assert.Equal(990, boss.curHp);
        // The run starts at 990 HP, and PhaseSetting is fired by hand to start the patterns.
        Event(fly, "PhaseSetting");
        // 1.1 s in, a thrown leg is out, and by 5.1 s one of the three fly openers has played.
        Host.Run(1.1f);
        Assert.False(boss.onRage);
        Assert.NotNull(Object.FindObjectOfType<LegAttack_v3Ctrl>());
        Host.Run(4f);
        Assert.Contains(fly.anim.played, s => s == "FireBall_Start" || s == "NoAnim" || s == "EyeAttack_Start");
        Event(fly, "BigFire");
        Host.Run(0.5f);
        Assert.NotNull(Object.FindObjectOfType<BigFireCtrl>());

        // 8.1 s after PhaseSetting, just past the goPhase6_Timer of 8, phase 6 starts raging, the
        // leg and big-fire shots are cleared and a 100 hit does nothing.
        Host.Run(2.5f);
        Assert.True(boss.onRage);
        Assert.Contains("Phase6_Start", fly.anim.played);
        Assert.Null(Object.FindObjectOfType<LegAttack_v3Ctrl>());
        Assert.Null(Object.FindObjectOfType<BigFireCtrl>());
        boss.Take_Damage(100);
        Assert.Equal(990, boss.curHp);

        // Phase6_BurnCoal swaps in the dummy room, turns on the camera filter aimed at the burning
        // coal and disables the block colliders; 1.5 s later two v4 legs are out.
        Event(fly, "Phase6_BurnCoal");
        Host.Run(1f);
        Assert.True(fly.dummRoom.activeSelf);
        Assert.False(fly.backGround.activeSelf);
        Assert.True(fly.camSample.enabled);
        Assert.False(fly.blockCol[0].enabled);
        Assert.NotNull(Object.FindObjectOfType<BurnCoal>());
        Assert.Equal(fly.camSample.target, Object.FindObjectOfType<BurnCoal>().transform);
        Host.Run(1.5f);
        Assert.Equal(2, Object.FindObjectsOfType<LegAttack_v4>().Length);

        // Three seconds on, the room is restored, the spawner is off and every v4 leg and burning
        // coal is gone; a second later phase 5 restarts with the wipe at x 1000.
        Host.Run(3f);
        Assert.False(fly.dummRoom.activeSelf);
        Assert.True(fly.backGround.activeSelf);
        Assert.False(fly.leg_V4_Spawn.enabled);
        Assert.Empty(Object.FindObjectsOfType<LegAttack_v4>());
        Assert.Empty(Object.FindObjectsOfType<BurnCoal>());
        Host.Run(1f);
        Assert.Contains("Start_Phase5", fly.anim.played);
        Assert.Equal(1000, fly.phase_FIFO.rectTransform.anchoredPosition.x);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DeathWalksThePlayerOutAndShowsTheClearItem()
    {
        Boss3(5);
        Host.Run(0.1f);
        Event(fly, "PhaseSetting");
        // Holding Horizontal at 1 for a second moves the player past x 3, so the death walk has a
        // distance to cover.
        Input.SetAxis("Horizontal", 1);
        Host.Run(1f);
        Input.SetAxis("Horizontal", 0);
        Host.Run(0.2f);
        Assert.True(player.transform.position.x > 3);

        // 990 damage takes curHp to 0 and kills the boss, and the extra 10 leaves it at 0.
        boss.Take_Damage(990);
        boss.Take_Damage(10);
        Assert.True(boss.isDie);
        Assert.Equal(0, boss.curHp);
        Assert.True(status.clear);
        // Death takes control away and clears thrown legs; within 5 s the player is walked back to
        // x 0.
        Assert.False(player.GetComponent<PlayerMove>().enabled);
        Assert.Contains("Stage3_Die", fly.anim.played);
        Assert.Null(Object.FindObjectOfType<LegAttack_v3Ctrl>());
        Host.Run(5f);
        Assert.Equal(0, player.transform.position.x);

        // The two end events bring the clear image to local x 0, hide the clear text, show the
        // clear item and play End_Object.
        Event(fly, "Clear_Image_Move");
        Event(fly, "End_ObjectAnimSync");
        Host.Run(1.5f);
        Assert.Equal(0, fly.clearImage.transform.localPosition.x);
        Assert.False(fly.cleartext.enabled);
        Assert.True(fly.clearItem.activeSelf);
        Assert.Contains("End_Object", fly.objAnim.played);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void HitBoxHurtsOnContactUnlessTheBossRagesAndPassesShotsOn()
    {
        Boss3(5);
        HitBox body = null, guard = null;
        // Body is a 2 by 2 trigger box at world (4, 1) with canHit on; Guard sits 20 units above
        // the boss with canHit left at its default and no collider.
        Scenes.Make("Body", boss.transform, g =>
        {
            (body = g.GetComponent<HitBox>()).canHit = true;
            g.transform.position = new Vector3(4, 1);
            Scenes.Box(g, new Vector2(2, 2), true);
        }, typeof(HitBox));
        Scenes.Make("Guard", boss.transform, g => { guard = g.GetComponent<HitBox>(); g.transform.localPosition = new Vector3(0, 20); }, typeof(HitBox));
        Event(fly, "PhaseSetting");
        Host.Run(1.1f);

        player.transform.position = new Vector3(4, 1);
        Host.Frame();
        Assert.Equal(90f, status.Hp);
        // The two hits together lower curHp by only 100, from 990 to 890.
        body.Take_Damage(100);
        guard.Take_Damage(100);
        Assert.Equal(890, boss.curHp);

        player.transform.position = new Vector3(0, 1);
        Host.Run(1.2f);
        // After StopPattern, the same contact leaves Hp at 90 and a body hit leaves curHp at 890.
        fly.StopPattern();
        player.transform.position = new Vector3(4, 1);
        Host.Frame();
        body.Take_Damage(100);
        Assert.Equal(90f, status.Hp);
        Assert.Equal(890, boss.curHp);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABigCoalShotDownSplitsIntoPiecesArcingTowardTheirOwnLandingSpots()
    {
        Boss3(1);
        Host.Frame();
        // The first rail is made to shoot a big coal.
        SelectSpawnCoal rail = boss.trainShake.spawnTr1;
        rail.isBig = true;
        rail.SelectShoot();
        Host.Run(0.5f);
        CoalCtrl big = Object.FindObjectOfType<CoalCtrl>();
        Assert.True(big.isBig);

        // 100 damage replaces the big coal with four coals, each arcing through a middle x that
        // lies between its start and end x.
        big.Take_Damage(100);
        CoalCtrl[] pieces = Object.FindObjectsOfType<CoalCtrl>();
        Assert.Equal(4, pieces.Length);
        Assert.All(pieces, c => Assert.InRange(c.middlePos.x, Math.Min(c.startPos.x, c.endPos.x), Math.Max(c.startPos.x, c.endPos.x)));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ALegThrowerStoppedAfterItsSecondLegStillThrowsInPairs()
    {
        Boss3(5);
        Host.Run(0.1f);
        LegAttack_v3 thrower = boss.legAttack_V3;
        // A fresh clip marks each throw among the audio source's one-shots.
        AudioClip throwClip = thrower.bird3Sound = new AudioClip();
        thrower.PlayPattern();
        Host.Run(1.5f);
        Assert.Equal(2, thrower.audioSource.oneShots.Count(c => c == throwClip));

        // Stopped and replayed, the thrower reaches a count of 4 by 2.8 s and 5 after another 1.4
        // s.
        thrower.StopPattern();
        thrower.RePlayPattern();
        Host.Run(2.8f);
        Assert.Equal(4, thrower.audioSource.oneShots.Count(c => c == throwClip));
        Host.Run(1.4f);
        Assert.Equal(5, thrower.audioSource.oneShots.Count(c => c == throwClip));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PhaseOneMakesItsMusicManagerForStageThree()
    {
        Boss3(1);
        // boss.audioMgr is the music object made in Boss3, whose stageNumber was set to 3 there.
        SoundMgr prefab = boss.audioMgr.GetComponent<SoundMgr>();
        prefab.stageNumber = 1;                     // the music prefab as set up for the first stage
        // After one frame the singleton's stageNumber is 3 and its clip is bgm[2], the third of
        // the prefab's clips.
        Host.Frame();
        Assert.Equal(3, SoundMgr.Instance.stageNumber);
        Assert.Same(prefab.bgm[2], SoundMgr.Instance.audioSource.clip);
    }

    [Fact]
    public void TheEKeyLeavesABossMgrUnhurt()
    {
        // Three stages, of which only the third sets bossMaxHP, to 2000, with an empty key list.
        StageInfo info = Scenes.Make<StageInfo>("StageInfo", s => s.stage = new System.Collections.Generic.List<Stage>
            { new Stage(), new Stage(), new Stage { bossMaxHP = 2000, bossPhaseHP_key = new int[0] } });
        BossMgr mgr = Scenes.Make<BossMgr>("Boss", m => { m.stageInfo = info; m.bossStageNumber = 3; m.hpBarImage = Scenes.Make<Image>("HpBar"); });
        Host.Frame();
        // With E held for a frame, curHP stays at 2000.
        Input.SetKey(KeyCode.E, true);
        Host.Frame();
        Assert.Equal(2000, mgr.curHP);
        Assert.Empty(Host.exceptions);
    }
}
