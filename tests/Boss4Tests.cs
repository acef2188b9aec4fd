/*
 * Builds the fourth boss stage by hand in the test host, then drives it with timed runs, direct
 * damage calls and animation events called by name, checking state after each stretch. Boss4 wires
 * the floor, walls, player, sound manager, object pool, the boss with its gun, bubble and minion
 * parts, the ending object and the pod, and stores the pieces in the shared fields the tests read.
 * The walker, coal and leg, minion laser and crawling-shot tests build smaller scenes of their own
 * instead. Most tests end by asserting that the host recorded no exceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// J17, the fourth boss and the ending: the pod (Stage4_Scene), the boss with its gun, bubble and
/// minion patterns and ink form, and the ending (Stage4_Boss_Anim), built as the last boss stage
/// holds them. Animation events are called by name, as the clips would (Boss3Tests.Event).
/// </summary>
public class Boss4Tests : EngineTest
{
    /// <summary>
    /// Filled in by Boss4 for the tests that call it; the smaller tests reassign only player,
    /// status or pool, and the crawling-shot test uses none of them.
    /// </summary>
    GameObject player;
    PlayerStatus status;
    ObjectPool pool;
    Stage4_Scene pod;
    Stage4_Boss boss;
    Animator bossAnim;

    /// <summary>
    /// Builds the whole stage; the order matters because later parts take references to earlier
    /// ones: guns need the boss and Phase1_Shoot, the ending needs the wing and the player's
    /// ShootAngle, and the pod needs the boss and the HP bar.
    /// </summary>
    void Boss4()
    {
        // The build list puts "Main" at index 0 before the boss stages, so the ending's return to
        // the title lands on build index 0, as the first test asserts.
        SceneManager.buildScenes.Clear();
        SceneManager.buildScenes.Add("Main");
        SceneManager.buildScenes.AddRange(SceneNames.bossStages);
        // Index 3 is the fourth boss stage, counting from zero.
        Host.Reset(SceneNames.bossStages[3]);
        // Cleared so the first test can assert that no movie plays until the credits.
        Handheld.moviesPlayed.Clear();
        StaticData.Instance.NewRun();
        // A 60 by 1 floor centred at y -5.5 has its top at y -5, just under the player placed at y
        // -4.
        Scenes.Make("Ground", null, g => { g.tag = "Floor"; g.transform.position = new Vector3(0, -5.5f); Scenes.Box(g, new Vector2(60, 1)); });
        // Walls at x -14 and 14 bound the arena; the walker test relies on the left one to turn
        // its walker around.
        foreach (float x in new[] { -14f, 14f })
            Scenes.Make("Wall", null, g => { g.tag = "Wall"; g.transform.position = new Vector3(x, 0); Scenes.Box(g, new Vector2(1, 20), true); });
        player = Scenes.Player(new Vector3(0, -4));
        status = player.GetComponent<PlayerStatus>();
        // Stage number 4 with four empty clips; the first test expects SoundMgr.Instance to be
        // gone shortly after the boss dies.
        Scenes.Make<SoundMgr>("AudioMgr", s => (s.audioSource, s.stageNumber, s.bgm) = (s.gameObject.AddComponent<AudioSource>(), 4, Enumerable.Range(0, 4).Select(i => new AudioClip()).ToArray()));
        // Gives each pooled shot its key as bulletName, speed 8 and damage 10; speed 8 lets the
        // second test tell these apart from ink-ball bullets, which it expects at speed 7.5.
        GameObject Shots(string key, System.Type type)
        {
            GameObject p = Boss3Tests.Shot(key, type);
            (p.GetComponent<BossBullet>().bulletName, p.GetComponent<BossBullet>().speed, p.GetComponent<BossBullet>().damage) = (key, 8, 10);
            return p;
        }
        // A 10 by 0.3 collider stands in for the laser's hit area.
        GameObject laser = Host.Prefab("Laser", typeof(SpriteRenderer));
        Scenes.Box(laser, new Vector2(10, 0.3f), true);
        // Seven prefabs go into one pool, and PopFromPool takes these names as keys, as the
        // charged-laser test does with "RedLine" and "Laser".
        pool = Boss3Tests.Pool(Shots("Bullet1", typeof(BossBullet)), Shots("Bullet2", typeof(BossBullet)), Shots("Bullet4", typeof(BoomBullet)), laser,
            Host.Prefab("LaserReady", typeof(SpriteRenderer)), Host.Prefab("RedLine", typeof(SpriteRenderer)), Boss3Tests.Shot("InkStream", typeof(InkStreamCtrl)));

        var audio = Scenes.Make<AudioSource>("BossAudio");
        var shake = Scenes.Make<CameraShake>("CameraShake");
        var hpBar = Scenes.Make<HpBarMoveCtrl>("HpBar");
        // The ink form is created inactive with a cooldown of 3; the second test expects it shown
        // while the boss is in ink form and hidden again once the ink ball starts.
        InkFormCtrl ink = Boss3Tests.Off("InkForm", null, typeof(InkFormCtrl)).GetComponent<InkFormCtrl>();
        ink.inkFormCoolTme = 3;
        GameObject Off(string name, Transform parent = null) => Boss3Tests.Off(name, parent);

        // The boss starts inactive at (6, -3.92); the second test expects y to come back to
        // exactly -3.92 after the ink form.
        GameObject bossGo = Off("Stage4_Boss");
        bossGo.transform.position = new Vector3(6, -3.92f);
        foreach (var t in new[] { typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(Stage4_Boss) }) bossGo.AddComponent(t);
        bossGo.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        boss = bossGo.GetComponent<Stage4_Boss>();
        bossAnim = bossGo.GetComponent<Animator>();
        // Creates an active child of the given type, under the boss unless another parent is
        // passed.
        T Part<T>(string name, Transform parent = null) where T : Component =>
            Scenes.Make(name, parent ?? bossGo.transform, null, typeof(T)).GetComponent<T>();
        // The arm starts inactive and holds all four guns; each gun uses the arm as both its spawn
        // point and its arm transform.
        GameObject arm = Off("Arm", bossGo.transform);
        var shoot = Part<Phase1_Shoot>("Guns");
        var gun1 = Part<Shoot1_Fire>("Gun1", arm.transform);
        var gun2 = Part<Shoot2_Fire>("Gun2", arm.transform);
        (gun1.stage4_Boss, gun1.phase1_Shoot, gun1.spawnTr, gun1.armTr) = (boss, shoot, arm.transform, arm.transform);
        (gun2.stage4_Boss, gun2.phase1_Shoot, gun2.spawnTr, gun2.armTr) = (boss, shoot, arm.transform, arm.transform);
        var gun3 = Part<Shoot3_Fire>("Gun3", arm.transform);
        var gun4 = Part<Shoot4_Fire>("Gun4", arm.transform);
        (gun3.stage4_Boss, gun3.phase1_Shoot, gun3.spawnTr, gun3.armTr) = (boss, shoot, arm.transform, arm.transform);
        (gun4.stage4_Boss, gun4.phase1_Shoot, gun4.spawnTr, gun4.armTr) = (boss, shoot, arm.transform, arm.transform);
        (shoot.stage4_Boss, shoot.shoot1_Fire, shoot.shoot2_Fire, shoot.shoot3_Fire, shoot.shoot4_Fire) = (boss, gun1, gun2, gun3, gun4);
        // The array order matches gun1 to gun4.
        shoot.gunObj = new[] { gun1.gameObject, gun2.gameObject, gun3.gameObject, gun4.gameObject };
        var bubble = Part<ShootBubble>("Bubble");
        (bubble.stage4_Boss, bubble.boss, bubble.jumpDis, bubble.jumpHeight) = (boss, bossGo, 6, 8);
        // The minion spawner starts disabled; the second test expects it enabled once phase three
        // begins.
        var minions = Part<HaSuInSpawn>("HaSuIn");
        (minions.stage4_Boss, minions.enabled) = (boss, false);
        ink.stage4_Boss = boss;
        (boss.maxHp, boss.phaseHP_Key, boss.phaseCount, boss.isMove, boss.speed) = (1000, new[] { 0.7f, 0.4f }, 1, true, 1);
        (boss.hpBarImage, boss.boss_Anim, boss.cameraShake, boss.head, boss.arm, boss.wing, boss.inkForm, boss.audioSource) =
            (Scenes.Make<Image>("HpBarImage"), bossAnim, shake, Scenes.Make("Head", bossGo.transform, null), arm, Off("Wing", bossGo.transform), ink.gameObject, audio);
        boss.wing.AddComponent<Animator>();
        (boss.defaultCol, boss.jumpCol) = (Scenes.Box(bossGo, new Vector2(3, 3), true), bossGo.AddComponent<BoxCollider2D>());
        (boss.jumpCol.isTrigger, boss.jumpCol.enabled) = (true, false);
        (boss.phase1_Shoot, boss.shootBubble, boss.haSuInSpawn, boss.hpBar) = (shoot, bubble, minions, hpBar.gameObject);

        // The ending takes the player's head and arm transforms from ShootAngle.
        ShootAngle aim = player.GetComponent<ShootAngle>();
        boss.stage4_Boss_Anim = Scenes.Make<Stage4_Boss_Anim>("Ending", e =>
        {
            (e.stage4_Boss, e.boss, e.endingBoss, e.lightEffect, e.head, e.paint) = (boss, bossGo, Off("EndingBoss"), Off("Light"), Off("BossHead"), Off("Paint"));
            (e.endingAnim, e.endingBossRen) = (e.endingBoss.AddComponent<Animator>(), e.endingBoss.AddComponent<SpriteRenderer>());
            // The ending boss sprite starts fully black.
            e.endingBossRen.color = Color.black;
            (e.playerHead, e.playerArm, e.playerRealArm, e.playerCanvas) = (aim.head, new[] { aim.arm, aim.leftArm, aim.shootingArm }, Off("RealArm", player.transform), Scenes.Make("PlayerCanvas", null, null));
            (e.endingPlayer, e.inkEnd, e.inkCol, e.door, e.wing) = (Off("EndingPlayer"), Off("InkEnd"), Off("InkCol"), Scenes.Make("Door", null, null), boss.wing);
            // The ending player stands at (-2, -4), on the floor.
            e.endingPlayer.transform.position = new Vector3(-2, -4);
            (e.endingPlayerAnim, e.inkEndAnim) = (e.endingPlayer.AddComponent<Animator>(), e.inkEnd.AddComponent<Animator>());
            (e.playerBullet, e.spawnTr, e.audioSource) = (Host.Prefab("EndingShot", typeof(SpriteRenderer)), e.door.transform, audio);
            (e.endImage, e.creditImage) = (Scenes.Make<Image>("EndImage", i => i.color = Color.clear), Scenes.Make<Image>("CreditImage", i => i.color = Color.clear));
        });

        // The setup lambda assigns pod itself before Make returns, so the tuple assignment below
        // has a component to fill; the outer assignment then stores the same component again.
        pod = Scenes.Make("Incubator", null, g =>
        {
            g.transform.position = new Vector3(4, -3);
            Scenes.Box(g, new Vector2(2, 3), true);
            pod = g.GetComponent<Stage4_Scene>();
            (pod.maxHp, pod.boss, pod.camShake, pod.hpBarMoveCtrl, pod.audioSource) = (100, bossGo, shake, hpBar, audio);
            (pod.incubatorAnim, pod.inkAnim, pod.bossAnim, pod.wing) = (g.GetComponent<Animator>(), g.GetComponent<Animator>(), g.GetComponent<Animator>(), Off("PodWing"));
            pod.wingAnim = pod.wing.AddComponent<Animator>();
            // The pod's target player position is (-6, -4).
            pod.playerPos = Scenes.Make("PlayerPos", null, p => p.transform.position = new Vector3(-6, -4)).transform;
        }, typeof(SpriteRenderer), typeof(Animator), typeof(Stage4_Scene)).GetComponent<Stage4_Scene>();
    }

    /// <summary>
    /// Runs the whole fight in order: the pod breaks, the boss wakes and attacks, dies, and the
    /// ending plays through the credits back to the title scene.
    /// </summary>
    [Fact]
    public void ThePodBreaksTheBossFightsDiesAndTheEndingReturnsToTheTitle()
    {
        Boss4();
        // Half a second in, the boss is still hidden behind the pod.
        Host.Run(0.5f);
        Assert.False(boss.gameObject.activeSelf);
        // 100 damage equals the pod's maxHp, breaking it in one hit.
        pod.Take_Damage(100);
        Host.Run(1.2f);
        Assert.True(player.GetComponent<PlayerMove>().sturn);
        Assert.Contains("CrushIncubator", pod.incubatorAnim.played);

        // Eight seconds later the boss is awake, the pod sprite is hidden, and the player is free
        // again near x -8.
        Host.Run(8f);
        Assert.True(boss.gameObject.activeSelf);
        Assert.False(pod.GetComponent<SpriteRenderer>().enabled);
        Assert.False(player.GetComponent<PlayerMove>().sturn);
        Assert.InRange(player.transform.position.x, -8.5f, -7.5f);

        // After three more seconds the boss has walked left of its start at x 6 and fired pooled
        // bullets.
        Host.Run(3f);
        Assert.True(boss.transform.position.x < 6);
        Assert.NotEmpty(Object.FindObjectsOfType<BossBullet>());

        // Full hp as damage kills the boss at once and makes the player invincible.
        boss.Take_Damage(1000);
        Assert.True(boss.isDie);
        Assert.True(status.invincibility);
        Host.Run(0.1f);
        Assert.True(SoundMgr.Instance == null);
        Assert.False(boss.arm.activeSelf);

        // Twelve seconds into the ending the real player is hidden and the ending player shown;
        // the credit movie only plays within the next 18 seconds.
        Host.Run(12f);
        Assert.False(player.activeSelf);
        Assert.True(boss.stage4_Boss_Anim.endingPlayer.activeSelf);
        Assert.Empty(Handheld.moviesPlayed);
        Host.Run(18f);
        Assert.Equal(new[] { "Credit.mp4" }, Handheld.moviesPlayed);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Walks the boss through phase two's rage, the ink form and ink ball, then into phase three.
    /// </summary>
    [Fact]
    public void RagesAtItsKeysTurnsToInkAndCallsItsMinionsInPhaseThree()
    {
        Boss4();
        boss.gameObject.SetActive(true);
        Host.Run(2.2f);
        Assert.True(boss.onPattern);
        Assert.True(boss.arm.activeSelf);
        // 1000 - 350 = 650 is below the 700 key, so phase two starts; the test expects the
        // following 50 to leave hp at 650.
        boss.Take_Damage(350);
        boss.Take_Damage(50);
        Assert.Equal(650, boss.curHp);
        Assert.Equal(2, boss.phaseCount);
        Assert.False(boss.wing.activeSelf);

        // After the rage the cooldowns are 1.5 for the guns and 5 for the bubble.
        Host.Run(3f);
        Assert.Contains("RageWing", boss.wing.GetComponent<Animator>().played);
        Host.Run(2f);
        Assert.False(boss.onRage);
        Assert.Equal(1.5f, boss.phase1_Shoot.shootCoolTime);
        Assert.Equal(5f, boss.shootBubble.shootCoolTime);
        // Hit between two patterns: an ink form that cuts a gun pattern short leaves the boss stuck (reported).
        for (int i = 0; i < 500 && boss.onPattern; i++) Host.Frame();

        // Three hits of 100 take hp from 650 to 450, so the test expects only two of them to land;
        // hp 450 stays above the 400 key while the ink form starts.
        boss.Take_Damage(100);
        boss.Take_Damage(100);
        boss.Take_Damage(100);
        Assert.Equal(450, boss.curHp);
        Assert.True(boss.isInkForm);
        Assert.Contains("InkForm", bossAnim.played);
        Assert.False(boss.head.activeSelf);
        Assert.False(boss.defaultCol.enabled);

        // Animation events are called by name, as the clip would call them.
        Boss3Tests.Event(boss, "InkFormSync");
        Host.Run(6f);
        Assert.NotNull(Object.FindObjectOfType<InkStreamCtrl>());
        Assert.Contains("InkBall", bossAnim.played);
        Assert.False(boss.inkForm.activeSelf);
        Boss3Tests.Event(boss, "InkBallPattern");
        Host.Run(2f);
        // At least 16 bullets at speed 7.5, a speed none of the pooled shots from Shots use.
        Assert.True(Object.FindObjectsOfType<BossBullet>().Count(b => b.speed == 7.5f) >= 16);
        Host.Run(5f);
        Assert.False(boss.isInkForm);
        Assert.Equal(-3.92f, boss.transform.position.y);
        Assert.True(boss.head.activeSelf);
        Assert.True(boss.defaultCol.enabled);

        // 450 - 60 = 390 falls below the 400 key, starting phase three.
        boss.Take_Damage(60);
        Host.Run(5f);
        Assert.Equal(3, boss.phaseCount);
        Assert.True(boss.haSuInSpawn.enabled);
        Assert.False(boss.onRage);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// The walker starts at x -11, three units from the left wall at x -14, and moves at speed 4.
    /// </summary>
    [Fact]
    public void TheWalkerTurnsAtAWallAndHurtsOnTouch()
    {
        Boss4();
        var walker = Scenes.Make("Walker", null, g =>
        {
            g.transform.position = new Vector3(-11, -3.5f);
            g.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Scenes.Box(g, new Vector2(2, 2), true);
            (g.GetComponent<Stage4_BossCtrl>().isMove, g.GetComponent<Stage4_BossCtrl>().speed) = (true, 4);
        }, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Stage4_BossCtrl)).transform;
        Host.Run(1f);
        // Facing y 180 shows it has turned at the wall without passing x -12.
        Assert.Equal(180, walker.eulerAngles.y);
        Assert.True(walker.position.x > -12);
        Host.Run(2.5f);
        // Over the next 2.5 seconds the player's hp drops from 100 to 90 by touch.
        Assert.Equal(90f, status.Hp);
    }

    /// <summary>
    /// Builds its own scene without Boss4: a floor, the player, a coal spawner, a leg spawner and a
    /// burning coal.
    /// </summary>
    [Fact]
    public void PooledCoalSpinsAndAKilledLegGoesBackToItsPoolAndStopsHurting()
    {
        StaticData.Instance.NewRun();
        Scenes.Make("Ground", null, g => { g.transform.position = new Vector3(0, -0.5f); Scenes.Box(g, new Vector2(60, 1)); });
        player = Scenes.Player(new Vector3(0, 1));
        status = player.GetComponent<PlayerStatus>();
        // The third argument is the pool key each prefab is stored under.
        GameObject coal = Boss3Tests.Shot("Coal", typeof(CoalCtrl), "Coal"), leg = Boss3Tests.Shot("Leg_v4", typeof(LegAttack_v4), "Leg_v4");
        // The spin child is active but its HouseRotate is disabled; the test expects it enabled
        // once the coal is spawned.
        Boss3Tests.Off("Spin", coal.transform, typeof(HouseRotate)).SetActive(true);
        coal.GetComponentInChildren<HouseRotate>(true).enabled = false;
        leg.GetComponent<LegAttack_v4>().maxHp = 30;
        leg.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        pool = Boss3Tests.Pool(coal, leg);
        Transform At(float x, float y) => Scenes.Make("Point", null, g => g.transform.position = new Vector3(x, y)).transform;
        // Coal spawns from (-20, 10), far from the leg spawn point at (4, 1).
        Scenes.Make<CoalSpawn>("CoalRain", c => c.spawnTr = At(-20, 10));
        Scenes.Make<Leg_v4_Spawn>("LegSpawn", l => l.spawnTr = new[] { At(4, 1) });
        Scenes.Make<BurnCoal>("BurningCoal", b =>
        {
            (b.tag, b.colCheckObj, b.maxHp) = ("BurnCoal", At(4, 1), 20);
            b.transform.position = new Vector3(4, 1);
            Scenes.Box(b.gameObject, Vector2.one, true);
        });

        Host.Frame();
        HouseRotate spin = Object.FindObjectOfType<CoalCtrl>().GetComponentInChildren<HouseRotate>();
        Assert.True(spin.enabled);
        float angle = spin.transform.eulerAngles.z;
        // A changed z angle after one frame shows the spin is running.
        Host.Frame();
        Assert.NotEqual(angle, spin.transform.eulerAngles.z);

        Host.Run(2.2f);
        LegAttack_v4 killed = Object.FindObjectOfType<LegAttack_v4>();
        Assert.True(killed.canHit);
        // 30 damage equals the leg's maxHp of 30, so it dies, is hidden and goes back under the
        // pool.
        killed.Take_Damage(30);
        Assert.False(killed.gameObject.activeSelf);
        Assert.Equal(pool.transform, killed.transform.parent);
        // The player moves onto the spot where the leg stood; hp staying at 100 shows the dead leg
        // no longer hurts.
        player.transform.position = new Vector3(3.5f, 1);
        Host.Run(0.1f);
        Assert.Equal(100f, status.Hp);
        // The same object comes out on the next pop, so it was returned to the pool.
        Assert.Same(killed.gameObject, pool.PopFromPool("Leg_v4"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AFinishedChargedLaserLeavesPoolObjectsInUseElsewhereAloneWhenStopped()
    {
        Boss4();
        // isMove false keeps the boss in place so only the gun pattern acts.
        boss.isMove = false;
        boss.gameObject.SetActive(true);
        boss.arm.SetActive(true);
        Shoot3_Fire gun3 = boss.phase1_Shoot.shoot3_Fire;
        gun3.PlayPattern();
        Host.Run(3f);
        Assert.False(boss.arm.activeSelf);

        // These stand for pool objects used by someone else; StopPattern must leave them active.
        GameObject line = pool.PopFromPool("RedLine"), laser = pool.PopFromPool("Laser");
        line.SetActive(true);
        laser.SetActive(true);
        gun3.StopPattern();
        Assert.True(line.activeSelf);
        Assert.True(laser.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void StoppingTheMinionsReturnsTheLaserAMovingCasterFired()
    {
        StaticData.Instance.NewRun();
        Scenes.Make("Ground", null, g => { g.transform.position = new Vector3(0, -0.5f); Scenes.Box(g, new Vector2(60, 1)); });
        player = Scenes.Player(new Vector3(0, 1));
        // Builds its own scene with a minion prefab and its laser prefab pooled under their names.
        GameObject caster = Host.Prefab("HaSuIn", typeof(SpriteRenderer), typeof(HasuinCtrl)), laser = Host.Prefab("HasuinLaser", typeof(SpriteRenderer), typeof(LaserCtrl));
        caster.tag = "HaSuIn";
        // Two spawn points under the caster; a fired laser is parented to one of them.
        caster.GetComponent<HasuinCtrl>().laserSpawnTr = new[] { Scenes.Make("Up", caster.transform, null).transform, Scenes.Make("Down", caster.transform, null).transform };
        laser.GetComponent<LaserCtrl>().laserName = "HasuinLaser";
        pool = Boss3Tests.Pool(caster, laser);
        HaSuInSpawn spawn = Scenes.Make<HaSuInSpawn>("HaSuInSpawn", s => s.canPlay = true);

        GameObject minion = pool.PopFromPool("HaSuIn");
        minion.transform.position = new Vector3(-6, 4);
        minion.SetActive(true);
        minion.GetComponent<HasuinCtrl>().HaSuIn_Setting(0);
        // Waits up to 100 frames for the first laser to appear.
        for (int i = 0; i < 100 && Object.FindObjectOfType<LaserCtrl>() == null; i++) Host.Frame();
        LaserCtrl shot = Object.FindObjectOfType<LaserCtrl>();
        // The laser's grandparent is the minion, through the spawn point.
        Assert.Same(minion.transform, shot.transform.parent.parent);

        // Stopping the spawner hides the minion and sends the laser back to the pool, where it is
        // the next one popped.
        spawn.StopPattern();
        Assert.False(minion.activeSelf);
        Assert.Same(pool.transform, shot.transform.parent);
        Assert.Same(shot.gameObject, pool.PopFromPool("HasuinLaser"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ACrawlingShotTiltedOffTheFloorTurnsBackOntoIt()
    {
        // The floor's top is at y 0; its kinematic body keeps it still.
        Scenes.Make("Ground", null, g =>
        {
            (g.tag, g.transform.position) = ("Floor", new Vector3(0, -0.5f));
            Scenes.Box(g, new Vector2(20, 1));
            g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        });
        // The 0.2 box centred at y 0.1 rests on the floor, tilted 30 degrees; zero speeds leave
        // only its rotation to change.
        Transform shot = Scenes.Make("Shot", null, g =>
        {
            (g.transform.position, g.transform.eulerAngles) = (new Vector3(0, 0.1f), new Vector3(0, 0, 30));
            Scenes.Box(g, new Vector2(0.2f, 0.2f));
            (g.GetComponent<Shoot5_Fire>().speed, g.GetComponent<Shoot5_Fire>().crawlSpeed) = (0, 0);
        }, typeof(Rigidbody2D), typeof(Animator), typeof(Shoot5_Fire)).transform;

        Host.Run(0.2f);
        // Within 0.2 s the shot's up must come within 1 degree of world up.
        Assert.InRange(Vector2.Angle(shot.up, Vector2.up), 0f, 1f);
        Assert.Empty(Host.exceptions);
    }
}
