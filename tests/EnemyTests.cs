/*
 * Tests stage enemies and the ObjectPool that feeds them. Each builds a small scene: Stage starts
 * a fresh run with a 60-wide floor and a player, Pool makes a pool from one PoolInfo, and
 * Host.Prefab supplies templates. The tests then advance simulated seconds with Host.Run and check
 * positions, player Hp, active state and parents. Pooled objects are expected to come out of
 * PopFromPool inactive and to return deactivated under the pool's transform once their lifetime
 * ends or they are switched off. Several tests compare distance travelled with speed times elapsed
 * time, and the cases rely on those figures.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J9: stage enemies and their pooled shots, and the ObjectPool they come from.</summary>
public class EnemyTests : EngineTest
{
    /// <summary>
    /// Objects made from count are pre-made children of the pool, which is why a test can read the
    /// first one with GetChild(0); a count of 0 starts the pool empty.
    /// </summary>
    static ObjectPool Pool(string key, GameObject prefab, int count) =>
        Scenes.Make<ObjectPool>("ObjectPool", p => p.poolInfo = new[] { new PoolInfo { key = key, prefab = prefab, count = count } });

    static PlayerStatus Stage(Vector3 playerAt)
    {
        // The player's Hp starts at 100 after NewRun, which is the baseline the damage asserts
        // use.
        StaticData.Instance.NewRun();
        Scenes.Make("Floor", null, go => { go.tag = "Floor"; Scenes.Box(go, new Vector2(60, 1)); });
        return Scenes.Player(playerAt).GetComponent<PlayerStatus>();
    }

    /// <summary>A player bullet fired rightwards from a point.</summary>
    static void Shot(Vector3 from)
    {
        GameObject prefab = Host.Prefab("Bullet", typeof(Bullet), typeof(Animator), typeof(Rigidbody2D));
        prefab.tag = "Bullet";
        prefab.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Scenes.Box(prefab, new Vector2(0.3f, 0.3f), true);
        // Fires from the given point into whatever lies to its right; the bullet is not returned
        // because the tests only watch its effects.
        Object.Instantiate(prefab, from, Quaternion.identity);
    }

    [Fact]
    public void AFireBallGenerLobsAPooledShotThatHurtsThePlayerAndGoesBackToThePool()
    {
        PlayerStatus player = Stage(new Vector3(0, 1.5f));
        GameObject ball = Host.Prefab("FireBall", typeof(CannonBall), typeof(KnuckBackDamage), typeof(Rigidbody2D));
        Scenes.Box(ball, new Vector2(0.5f, 0.5f), true);
        ObjectPool pool = Pool("fireBall", ball, 1);
        GameObject pooled = pool.transform.GetChild(0).gameObject;
        Scenes.Make<FireBallGener>("FireBallGener", g =>
        {
            g.transform.position = new Vector3(-2, 3.5f);
            g.generTime = 2;
            g.angle = 1;
            g.up = 1;
            g.expTime = 1.2f;
        });
        // generTime is 2, so at 1.9 s nothing has been fired yet, the pooled ball is still
        // inactive and the player is unhurt.
        Host.Run(1.9f);
        Assert.False(pooled.activeSelf);
        Assert.Equal(100f, player.Hp);

        // At 2.1 s the ball has been launched: it is detached from the pool and has moved up and
        // to the right of the gener at (-2, 3.5).
        Host.Run(0.2f);
        Assert.True(pooled.activeInHierarchy);
        Assert.Null(pooled.transform.parent);
        Assert.True(pooled.transform.position.x > -2 && pooled.transform.position.y > 3.5f);
        Host.Run(0.9f);
        // The lobbed ball reaches the player by 3.0 s and takes 10 Hp, from 100 to 90.
        Assert.Equal(90f, player.Hp);

        // The ball launched at about 2 s with expTime 1.2 should expire near 3.2 s, so at 3.5 s it
        // is back, inactive, under the pool.
        Host.Run(0.5f);
        Assert.False(pooled.activeSelf);
        Assert.Same(pool.transform, pooled.transform.parent);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ThePoolGrowsWhenEmptyAndHandsBackWhatWasPushed()
    {
        GameObject prefab = Host.Prefab("Shell", typeof(SpriteRenderer));
        ObjectPool pool = Pool("Shell", prefab, 1);
        Transform launcher = Scenes.Make("Launcher", null, null).transform;

        // With count 1, this first pop returns the pre-made clone, inactive and left without a
        // parent when no parent is given.
        GameObject first = pool.PopFromPool("Shell");
        // The pool is now empty, so this pop has to build a new object, and it places it under the
        // launcher passed in.
        GameObject grown = pool.PopFromPool("Shell", launcher);
        Assert.Equal("Shell(Clone)", first.name);
        Assert.NotSame(first, grown);
        Assert.True(!first.activeSelf && !grown.activeSelf);
        Assert.Null(first.transform.parent);
        Assert.Same(launcher, grown.transform.parent);

        grown.SetActive(true);
        // Pushing deactivates the object and reparents it under the pool, so the next pop returns
        // this same object.
        pool.PushToPool("Shell", grown);
        Assert.False(grown.activeSelf);
        Assert.Same(pool.transform, grown.transform.parent);
        Assert.Same(grown, pool.PopFromPool("Shell"));

        // "Top" is not listed in poolInfo, yet a push under that key is still expected to store
        // the object and hand it back on the next pop.
        GameObject tail = Scenes.Make("Top", null, null);
        pool.PushToPool("Top", tail);
        Assert.False(tail.activeSelf);
        Assert.Same(tail, pool.PopFromPool("Top"));
    }

    [Fact]
    public void AHiveSendsOutFiveDifferentBeesThoughEachBeePushesItselfBackWhenSwitchedOff()
    {
        Stage(new Vector3(0, 1.5f));
        GameObject bee1 = Host.Prefab("Bee1", typeof(GenerBee), typeof(SpriteRenderer));
        GameObject bee2 = Host.Prefab("Bee2", typeof(GenerBee2), typeof(Animator), typeof(SpriteRenderer));
        Scenes.Make<ObjectPool>("ObjectPool", p => p.poolInfo = new[]
        {
            new PoolInfo { key = "Bee1", prefab = bee1, count = 5 }, new PoolInfo { key = "Bee2", prefab = bee2, count = 5 }
        });
        // At generTime 0.1 the hive gets about ten spawn ticks in one second, but it is expected
        // to hold five bees, all distinct, so no bee is handed out twice.
        GenerBulk hive = Scenes.Make<GenerBulk>("Hive", h => { h.generTime = 0.1f; h.transform.position = new Vector3(20, 5); });
        Host.Run(1f);
        Assert.Equal(5, hive.beeList.Count);
        Assert.Equal(5, hive.beeList.Distinct().Count());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ACannonShellFliesAtItsTargetAndIsAimedAgainWhenReused()
    {
        GameObject prefab = Host.Prefab("Cannon", typeof(Cannon));
        prefab.GetComponent<Cannon>().expTime = 0.5f;
        // A count of 0 makes the first Fire grow the pool; the second Fire then reuses the shell
        // that was pushed back.
        ObjectPool pool = Pool("Cannon", prefab, 0);
        GameObject Fire(Vector2 target)
        {
            GameObject s = pool.PopFromPool("Cannon", null);
            s.transform.position = Vector3.zero;
            s.GetComponent<Cannon>().speed = 4;
            s.GetComponent<Cannon>().player = target;
            s.SetActive(true);
            return s;
        }

        GameObject shell = Fire(new Vector2(10, 0));
        Host.Run(0.2f);
        // At speed 4 the shell covers 4 × 0.2 = 0.8 units toward (10, 0) while y stays at 0.
        Assert.Equal(0.8f, shell.transform.position.x, 1);
        Assert.Equal(0f, shell.transform.position.y, 3);
        Host.Run(0.4f);
        // expTime 0.5 has passed by 0.6 s, so the shell is back in the pool, inactive.
        Assert.False(shell.activeSelf);
        Assert.Same(pool.transform, shell.transform.parent);

        Assert.Same(shell, Fire(new Vector2(0, -10)));
        Host.Run(0.2f);
        Assert.Equal(0f, shell.transform.position.x, 3);
        // The reused shell now flies 0.8 units straight down toward (0, -10), which shows its
        // direction is worked out again from the new target.
        Assert.Equal(-0.8f, shell.transform.position.y, 1);
        Host.Run(0.4f);
        Assert.False(shell.activeSelf);
        Assert.Same(shell, pool.PopFromPool("Cannon"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AHiveBeeShootsAimedShotsThatGoBackToTheBeeAttackPool()
    {
        Stage(new Vector3(0, 1.5f));
        GameObject prefab = Host.Prefab("BeeAttack", typeof(BeeAttack));
        prefab.GetComponent<BeeAttack>().expTime = 1;
        ObjectPool pool = Pool("BeeAttack", prefab, 0);
        Scenes.Make<GenerBee2>("Bee", b =>
        {
            b.transform.position = new Vector3(4, 4.5f);
            b.attackTime = 1.5f;
            b.ballSpeed = 5;
            b.findRange = 10;
            b.gameObject.AddComponent<Animator>();
            b.gameObject.AddComponent<SpriteRenderer>();
        });
        // attackTime 1.5 means the bee's first shot exists by 1.6 s.
        Host.Run(1.6f);
        BeeAttack shot = Object.FindObjectOfType<BeeAttack>();
        Assert.NotNull(shot);
        Vector2 from = shot.transform.position;
        Host.Run(0.2f);
        Vector2 way = (Vector2)shot.transform.position - from;
        // The bee at (4, 4.5) aims at the player at (0, 1.5): the offset (-4, -3) normalises to
        // (-0.8, -0.6), and ballSpeed 5 × 0.2 s gives a distance of 1.
        Assert.Equal(1f, way.magnitude, 1);
        Assert.Equal(-0.8f, way.normalized.x, 2);
        Assert.Equal(-0.6f, way.normalized.y, 2);

        // expTime 1 runs out about 2.5 s in, so at 2.8 s the shot is back in the pool.
        Host.Run(1f);
        Assert.False(shot.gameObject.activeSelf);
        Assert.Same(pool.transform, shot.transform.parent);
        // By 3.2 s the next attack is due, and the pool's only shot is expected to be active
        // again.
        Host.Run(0.4f);
        Assert.True(shot.gameObject.activeInHierarchy);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AShotWallSpiderFallsOutOfTheStageAndGoesBackToItsPool()
    {
        GameObject prefab = Host.Prefab("SmallSpider", typeof(WallSpiderCtrl), typeof(Animator), typeof(SpriteRenderer));
        prefab.GetComponent<WallSpiderCtrl>().maxHp = 10;
        Scenes.Box(prefab, Vector2.one, true);
        ObjectPool pool = Pool("SmallSpider", prefab, 1);
        GameObject spider = pool.PopFromPool("SmallSpider");
        spider.transform.position = new Vector3(2, 3);
        spider.SetActive(true);

        Shot(new Vector3(0.5f, 3));
        // A single shot is enough to kill a spider with maxHp 10: isDie is set, the collider turns
        // off, Death plays and the spider starts to fall.
        Host.Run(0.3f);
        Assert.True(spider.GetComponent<WallSpiderCtrl>().isDie);
        Assert.False(spider.GetComponent<Collider2D>().enabled);
        Assert.Contains("Death", spider.GetComponent<Animator>().played);
        Assert.True(spider.activeSelf && spider.transform.position.y < 3);

        // After 4 s the falling spider is expected to have left the stage and gone back to its
        // pool.
        Host.Run(4f);
        Assert.False(spider.activeSelf);
        Assert.Same(pool.transform, spider.transform.parent);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AShotSwingObjectHasItsColliderBackWhenThePoolHandsItOutAgain()
    {
        GameObject prefab = Host.Prefab("SwingObject", typeof(SwingCtrl), typeof(Rigidbody2D), typeof(SpriteRenderer));
        prefab.GetComponent<SwingCtrl>().maxHp = 10;
        Scenes.Box(prefab, Vector2.one, true);
        ObjectPool pool = Pool("SwingObject", prefab, 1);
        GameObject swing = pool.PopFromPool("SwingObject");
        swing.transform.position = new Vector3(2, 0);
        swing.SetActive(true);

        Shot(new Vector3(0.5f, 0));
        Host.Run(0.3f);
        Assert.True(swing.GetComponent<SwingCtrl>().isDie);
        Assert.False(swing.GetComponent<Collider2D>().enabled);
        Host.Run(3f);
        Assert.False(swing.activeSelf);

        // The dead swing object has been pushed back, so popping returns it; on reactivation it
        // must have its collider on and isDie cleared.
        Assert.Same(swing, pool.PopFromPool("SwingObject"));
        swing.transform.position = new Vector3(2, 0);
        swing.SetActive(true);
        Assert.True(swing.GetComponent<Collider2D>().enabled);
        Assert.False(swing.GetComponent<SwingCtrl>().isDie);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABlackSlimePatrolsSpeedsUpNearThePlayerPoisonsOnTouchAndDiesWhenShot()
    {
        PlayerStatus player = Stage(new Vector3(0, 1.5f));
        ColorController slime = null;
        GameObject group = Scenes.Make("SlimeGroup", null, go =>
        {
            slime = Scenes.Make("Slime", go.transform, s =>
            {
                s.transform.position = new Vector3(4, 1.5f);
                Scenes.Box(s, Vector2.one, true);
                var c = s.GetComponent<ColorController>();
                c.isBlack = c.isMonster = true;
                c.maxHp = 10;
                var b = s.GetComponent<BlackSlime>();
                b.moveSpeed = 1;
                b.fastSpeed = 3;
                b.findRange = 2;
            }, typeof(ColorController), typeof(BlackSlime), typeof(BlackColor), typeof(WhiteColor), typeof(Animator), typeof(SpriteRenderer))
                .GetComponent<ColorController>();
            Scenes.Make("Point", go.transform, p => p.transform.position = new Vector3(-4, 1.5f));
        });
        Host.Run(1f);
        // Patrolling at moveSpeed 1 toward the point at -4, the slime covers one unit in one
        // second, from 4 to 3.
        Assert.Equal(3f, slime.transform.position.x, 1);
        Host.Run(1.2f);
        // By about 2.2 s the slime is near 1.8, inside findRange 2 of the player at x 0.
        float near = slime.transform.position.x;
        Host.Run(0.2f);
        // Within range it moves at fastSpeed 3, and 3 × 0.2 s gives 0.6.
        Assert.Equal(0.6f, near - slime.transform.position.x, 2);
        Host.Run(0.4f);
        Assert.True(player.Hp < 100);

        // The bullet starts 1.2 units to the slime's left, so it travels right into the slime.
        Shot(slime.transform.position - new Vector3(1.2f, 0));
        Host.Run(0.2f);
        Assert.True(slime.isDie);
        Assert.False(slime.GetComponent<Collider2D>().enabled);
        Assert.Contains("Death", slime.GetComponent<Animator>().played);
        float x = slime.transform.position.x;
        Host.Run(0.5f);
        // A dead slime stays where it is.
        Assert.Equal(x, slime.transform.position.x);

        Host.Run(0.7f);
        // About 1.2 s after death the whole group is switched off and the slime is put back at its
        // start (4, 1.5).
        Assert.False(group.activeSelf);
        Assert.Equal(new Vector3(4, 1.5f), slime.transform.position);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ARobotWalksTheWayItFacesAndTurnsAtEachPoint()
    {
        // The player is far away at -20, well outside findRange 5, so the robot only patrols.
        Stage(new Vector3(-20, 1.5f));
        Robot1Move robot = null;
        Scenes.Make("RobotGroup", null, go =>
        {
            robot = Scenes.Make("Robot", go.transform, r =>
            {
                r.transform.position = new Vector3(12, 1.5f);
                r.GetComponent<ColorController>().isBlack = r.GetComponent<ColorController>().isMonster = true;
                r.GetComponent<Robot1Move>().moveSpeed = 2;
                r.GetComponent<Robot1Move>().findRange = 5;
            }, typeof(ColorController), typeof(Robot1Move), typeof(BlackColor), typeof(WhiteColor), typeof(Animator), typeof(SpriteRenderer))
                .GetComponent<Robot1Move>();
            Scenes.Make("Point", go.transform, p => p.transform.position = new Vector3(8, 1.5f));
            Scenes.Make("Point", go.transform, p => p.transform.position = new Vector3(16, 1.5f));
        });
        Host.Run(1f);
        Assert.Equal(10f, robot.transform.position.x, 1);     // turned half about y, walking left
        Host.Run(2.5f);
        // From 10 it takes one more second at speed 2 to reach the point at 8; it then walks right
        // for the remaining 1.5 s, reaching about 11, and the 0.2 tolerance leaves room for the
        // turn.
        Assert.Equal(11f, robot.transform.position.x, 0.2);   // turned near 8, walking right
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ATrapRoomRaisesItsWallSpawnsMonstersAndOpensWhenTheyAreDead()
    {
        PlayerStatus player = Stage(new Vector3(0, 1.5f));
        Scenes.Make<MonsterSound>("MonsterSound", m => m.sounds = new AudioClip[0]);
        GameObject monster = Host.Prefab("Monster");
        Scenes.Make("Body", monster.transform, go =>
        {
            Scenes.Box(go, Vector2.one, true);
            var c = go.GetComponent<ColorController>();
            c.isBlack = c.isMonster = true;
            c.maxHp = 1;
        }, typeof(ColorController), typeof(BlackColor), typeof(WhiteColor), typeof(SpriteRenderer));
        GenerTrapMonster gener = Scenes.Make<GenerTrapMonster>("Gener", g =>
        {
            g.transform.position = new Vector3(6, 1.5f);
            g.monster = monster;
            g.generTime = 0.3f;
            g.count = 2;
        });
        TrapWall wall = null;
        TrapWallController room = Scenes.Make("TrapRoom", null, go =>
        {
            go.transform.position = new Vector3(3, 1.5f);
            Scenes.Box(go, new Vector2(2, 3), true);
            go.GetComponent<TrapWallController>().generMon = new[] { gener };
            wall = Scenes.Make<TrapWall>("Wall", w => { w.maxY = 2; w.transform.position = new Vector3(8, 0); }, go.transform);
        }, typeof(TrapWallController), typeof(TrapArea), typeof(SoundController), typeof(AudioSource)).GetComponent<TrapWallController>();

        // The player walks right until the wall switches on, which happens once the player enters
        // the trap area, a box 2 wide centred at x 3.
        Input.SetAxis("Horizontal", 1);
        for (int i = 0; i < 100 && !wall.isOn; i++) Host.Frame();
        Input.SetAxis("Horizontal", 0);
        // The trap is expected to stun the player at the moment the wall switches on.
        Assert.True(player.GetComponent<PlayerMove>().sturn);
        Host.Run(1f);
        // Within a second the room is up, the wall has risen to its maxY of 2 and the stun has
        // worn off.
        Assert.True(room.isUp);
        Assert.True(wall.transform.position.y >= 2);
        Assert.False(player.GetComponent<PlayerMove>().sturn);
        // Two monsters are spawned at generTime 0.3 with count 2; the spawned copies carry
        // CountingMonster, which the prefab lacks, and the room counts both.
        CountingMonster[] spawned = Object.FindObjectsOfType<CountingMonster>();
        Assert.Equal(2, spawned.Length);
        Assert.Equal(2, room.monsterCounting);

        // Each Body has maxHp 1, so one InkHit kills it, and the room is expected to lower its
        // wall again once no counting monsters remain.
        foreach (CountingMonster m in spawned) m.GetComponentInChildren<ColorController>().InkHit(1, true);
        Host.Run(1.5f);
        Assert.Empty(Object.FindObjectsOfType<CountingMonster>());
        Assert.False(room.isUp);
        Assert.True(wall.transform.position.y <= 0);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>A dashing robot with its muzzle, shell pool and two waypoints, at 4 and 20.</summary>
    static Robot2Move Robot2(float x)
    {
        Scenes.Make<MonsterSound>("MonsterSound", m => m.sounds = new AudioClip[0]);
        Pool("Cannon", Host.Prefab("Cannon", typeof(Cannon)), 0);
        Robot2Move robot = null;
        Scenes.Make("RobotGroup", null, go =>
        {
            robot = Scenes.Make("Robot", go.transform, r =>
            {
                r.transform.position = new Vector3(x, 1.5f);
                // Gravity is off, so only the robot's own movement changes its position.
                r.GetComponent<Rigidbody2D>().gravityScale = 0;
                r.GetComponent<ColorController>().isBlack = r.GetComponent<ColorController>().isMonster = true;
                var m = r.GetComponent<Robot2Move>();
                (m.moveSpeed, m.findRange, m.attackRange, m.fastSpeed, m.attackTime, m.ballSpeed) = (2, 2, 6, 50, 0.5f, 5);
                // The Muzzle child is assigned as the robot's attack object, and it moves with the
                // robot.
                m.attack = Scenes.Make("Muzzle", r.transform, null);
            }, typeof(Rigidbody2D), typeof(KnuckBackDamage), typeof(ColorController), typeof(Robot2Move), typeof(BlackColor), typeof(WhiteColor),
               typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), typeof(SoundController)).GetComponent<Robot2Move>();
            Scenes.Make("Point", go.transform, p => p.transform.position = new Vector3(4, 1.5f));
            Scenes.Make("Point", go.transform, p => p.transform.position = new Vector3(20, 1.5f));
        });
        return robot;
    }

    [Fact]
    public void ADashingRobotWalksLeftTowardAWaypointOnItsLeft()
    {
        Stage(new Vector3(-20, 1.5f));
        Robot2Move robot = Robot2(12);
        Host.Run(1f);
        // With the player far off at -20, the robot walks left at speed 2 toward the waypoint at
        // 4, from 12 to 10 in one second.
        Assert.Equal(10f, robot.transform.position.x, 1);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ARobotWindsUpOneDashAndStopsAtItsWaypoint()
    {
        Stage(new Vector3(8, 1.5f));
        Robot2Move robot = Robot2(12);
        Host.Run(0.9f);
        // With the player at 8, four units away, the robot is expected to stay at 12 for 0.9 s
        // while it winds up.
        Assert.Equal(12f, robot.transform.position.x, 2);
        Host.Run(1.1f);
        // The dash at fastSpeed 50 should end near the waypoint at 4, with the body brought to
        // rest.
        Assert.InRange(robot.transform.position.x, 3f, 5f);
        Assert.Equal(Vector2.zero, robot.GetComponent<Rigidbody2D>().velocity);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ARobotShootsAtThePlayerWhenItsDashEnds()
    {
        Stage(new Vector3(8, 1.5f));
        Robot2(12);
        Host.Run(3.5f);
        Cannon[] shells = Object.FindObjectsOfType<Cannon>();
        Assert.NotEmpty(shells);
        // Every shell fired after the dash aims at the player's position (8, 1.5).
        Assert.All(shells, s => Assert.Equal(new Vector2(8, 1.5f), s.player));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABlackBeeShowsItsAttackBeforeMovingAgain()
    {
        Stage(new Vector3(0, 1.5f));
        Pool("BeeAttack", Host.Prefab("BeeAttack", typeof(BeeAttack)), 0);
        Animator anim = null;
        Scenes.Make("BeeGroup", null, go =>
        {
            anim = Scenes.Make("Bee", go.transform, b =>
            {
                b.transform.position = new Vector3(3, 4.5f);
                (b.GetComponent<BlackBee>().moveSpeed, b.GetComponent<BlackBee>().findRange, b.GetComponent<BlackBee>().attackTime) = (1, 10, 1);
            }, typeof(BlackBee), typeof(Animator), typeof(SpriteRenderer)).GetComponent<Animator>();
            Scenes.Make("Point", go.transform, p => p.transform.position = new Vector3(5, 4.5f));
        });
        Host.Run(1.1f);
        Assert.NotNull(Object.FindObjectOfType<BeeAttack>());
        // attackTime 1 means that by 1.1 s a BeeAttack exists and the Attack animation is the last
        // one played.
        Assert.Equal("Attack", anim.played.Last());
        Host.Run(0.5f);
        // Half a second later the bee has gone back to its Move animation.
        Assert.Equal("Move", anim.played.Last());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ASightCheckCastsItsRayTowardThePlayer()
    {
        Stage(new Vector3(3, 1.5f));
        Scenes.Make("Sight", null, go => { go.transform.position = new Vector3(0, 5); Scenes.Box(go, new Vector2(20, 20), true); }, typeof(FindPlayer));
        var log = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        // Console output is captured, and Debug.toConsole routes Debug logs into it, so the test
        // can look for a logged line that reads Player.
        System.Console.SetOut(log);
        Debug.toConsole = true;
        try { Host.Run(0.1f); }
        finally { System.Console.SetOut(console); Debug.toConsole = false; }
        Assert.Contains("Player", log.ToString().Split('\n').Select(l => l.Trim()));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AReusedBeeChasesFromItsNewSpawnPoint()
    {
        Stage(new Vector3(0, 1.5f));
        ObjectPool pool = Pool("Bee1", Host.Prefab("Bee1", typeof(GenerBee), typeof(SpriteRenderer)), 1);
        GameObject Spawn(Vector3 at)
        {
            GameObject b = pool.PopFromPool("Bee1", null);
            b.transform.position = at;
            b.GetComponent<GenerBee>().moveSpeed = 1;
            b.SetActive(true);
            return b;
        }
        GameObject bee = Spawn(new Vector3(40, 5));
        Host.Run(0.1f);
        // Switching the bee off returns it to the pool, so the next Spawn gets the same object
        // back.
        bee.SetActive(false);
        Assert.Same(bee, Spawn(new Vector3(3, 4.5f)));
        Host.Run(0.2f);
        // Starting from (3, 4.5), the reused bee must head down and left toward the player at (0,
        // 1.5) rather than carry on from its old spawn at x 40.
        Assert.True(bee.transform.position.x < 3 && bee.transform.position.y < 4.5f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABlackBoardPatrolsOnWhileThePlayerIsAboveIt()
    {
        Stage(new Vector3(0, 1.5f));
        Transform board = null;
        Scenes.Make("BoardGroup", null, go =>
        {
            board = Scenes.Make("Board", go.transform, b =>
            {
                b.transform.position = new Vector3(4, -3);
                b.GetComponent<ColorController>().isBlack = true;
                (b.GetComponent<BlackBoard>().moveSpeed, b.GetComponent<BlackBoard>().findRange) = (2, 5);
            }, typeof(ColorController), typeof(BlackBoard), typeof(BoarControll), typeof(BlackColor), typeof(WhiteColor), typeof(Animator), typeof(SpriteRenderer)).transform;
            Scenes.Make("Point", go.transform, p => p.transform.position = new Vector3(2, -3));
            Scenes.Make("Point", go.transform, p => p.transform.position = new Vector3(8, -3));
        });
        Host.Run(2f);
        // Starting at 4 and moving left at speed 2, the board reaches the point at 2 in one
        // second, turns, and is back at 4 after two seconds.
        Assert.Equal(4f, board.position.x, 0.2);
        Host.Run(1f);
        // One more second moving right at speed 2 takes it from 4 to 6.
        Assert.Equal(6f, board.position.x, 0.2);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AFireBallHiddenAtTheWallHurtsNoOneAndComesBackInSight()
    {
        PlayerStatus player = Stage(new Vector3(0, 1.5f));
        GameObject prefab = Boss3Tests.Shot("FireBall", typeof(FireBallCtrl));
        prefab.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        ObjectPool pool = Pool("FireBall", prefab, 1);
        // The Wall tag is what the fire ball reacts to, and this wall sits between the ball at -6
        // and the player at 0.
        Scenes.Make("Wall", null, go => { go.tag = "Wall"; go.transform.position = new Vector3(-3, 1.5f); Scenes.Box(go, Vector2.one, true); });
        GameObject ball = pool.PopFromPool("FireBall");
        ball.transform.position = new Vector3(-6, 1.5f);
        ball.SetActive(true);
        Host.Run(1.2f);
        // By 1.2 s the ball has reached the wall and its renderer is hidden.
        Assert.False(ball.GetComponent<SpriteRenderer>().enabled);

        player.transform.position = ball.transform.position;
        Host.Run(0.2f);
        // While hidden, the ball is expected to do no damage even with the player placed right on
        // top of it.
        Assert.Equal(100f, player.Hp);
        Host.Run(0.8f);
        // By 2.2 s the ball has come back into sight, with its renderer on again.
        Assert.True(ball.activeSelf && ball.GetComponent<SpriteRenderer>().enabled);
        Assert.Empty(Host.exceptions);
    }
}
