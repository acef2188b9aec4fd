/*
 * Tests the weapons: aiming by touch or joystick, firing at the rate shootTime allows, ammo use
 * and refill, timed buffs, and the bullet kinds Bullet, SpecialBullet, Balloon, Bullet2, Laser,
 * Scud and Bullet3. Stage builds a floor and a player at (5, 1) under a still camera. Spider
 * places a 100 HP target that does not move, and Gun adds a limited-ammo weapon and switches to
 * it. BulletPrefab and Fire spawn single bullets with no shooter, so each kind can be tested on
 * its own. The HP numbers rest on a bullet damage of 10 per hit.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>J5: aiming and firing the current weapon, damage and ink, ammo and pickups, buffs, the bullet kinds.</summary>
public class ShootingTests : EngineTest
{
    static ShootAngle Stage(ShootType type = ShootType.touch)
    {
        // A fresh run in StaticData comes first, so the player built below starts from it and not
        // from an earlier test's values.
        StaticData.Instance.NewRun();
        // The shoot type is chosen before the player exists, so ShootAngle starts in that mode.
        OptionData.data.shootType = type;
        Scenes.Make("Floor", null, go => { go.tag = "Floor"; go.transform.position = new Vector3(0, -0.5f); Scenes.Box(go, new Vector2(200, 1)); });
        GameObject player = Scenes.Player(new Vector3(5, 1));
        Camera.main.GetComponent<CameraMove>().enabled = false;     // a still camera keeps the aim point still
        // One frame lets the player's components start before the test moves the mouse.
        Host.Frame();
        return player.GetComponent<ShootAngle>();
    }

    static FloorSpiderCtrl Spider(Vector3 position) => Scenes.Make<FloorSpiderCtrl>("Spider", s =>
    {
        s.transform.position = position;
        // A speed of 0 keeps the spider where it is placed, and 100 HP leaves room for many
        // 10-point hits.
        s.maxHp = 100;
        s.speed = 0;
        Scenes.Box(s.gameObject, new Vector2(1, 2));
        s.gameObject.AddComponent<Animator>();
    });

    /// <summary>A second weapon, switched to as the weapon button does.</summary>
    static Weapon Gun(int ammo)
    {
        // Gun must run after Stage, because it works on ChangeWeapon.Instance, which comes with
        // the player.
        ChangeWeapon change = ChangeWeapon.Instance;
        GameObject gun = Scenes.Weapon("Gun", typeof(Bullet), change.transform, ammo);
        // The gun starts inactive and is added last, so Change moves from the basic weapon at
        // index 0 to it, as the weapon button would.
        gun.SetActive(false);
        change.weapons.Add(gun);
        change.Change();
        return gun.GetComponent<Weapon>();
    }

    static GameObject BulletPrefab(Type kind, bool trigger = true, bool dynamic = false, float speed = 5)
    {
        GameObject prefab = Host.Prefab(kind.Name, kind, typeof(Animator), typeof(Rigidbody2D));
        // Bullets are kinematic, and so unaffected by gravity, unless dynamic is asked for. Their
        // 0.3 by 0.3 box is a trigger by default.
        prefab.GetComponent<Rigidbody2D>().bodyType = dynamic ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic;
        Scenes.Box(prefab, new Vector2(0.3f, 0.3f), trigger);
        ((Bullet)prefab.GetComponent(kind)).speed = speed;
        return prefab;
    }

    /// <summary>
    /// Spawns a copy at (x, y) with no rotation, so it faces right. No shooter is involved, so the
    /// bullet keeps its prefab's speed and damage.
    /// </summary>
    static T Fire<T>(GameObject prefab, float x, float y) where T : Bullet =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity).GetComponent<T>();

    /// <summary>
    /// The still camera makes this screen point stay on the world point, which is what touch aiming
    /// reads.
    /// </summary>
    static void AimAt(Vector3 world) => Input.mousePosition = Camera.main.WorldToScreenPoint(world);
    static Bullet[] Bullets() => UnityEngine.Object.FindObjectsOfType<Bullet>();

    [Fact]
    public void TouchAimTurnsTheArmAndFiresTheWeaponsBulletsIntoTheEnemy()
    {
        ShootAngle shoot = Stage();
        FloorSpiderCtrl spider = Spider(new Vector3(10, 1));
        AimAt(spider.transform.position);
        Host.Run(0.5f);
        Assert.Empty(Bullets());                    // no touch, no shot

        Input.SetMouseButton(0, true);
        Host.Run(1f);
        Input.SetMouseButton(0, false);
        // A transform.right.x of 1 means the arm points straight right, at the spider standing at
        // the same height.
        Assert.Equal(1f, shoot.shootingArm.transform.right.x, 3);
        Assert.InRange(Bullets().Length, 5, 6);     // one each shootTime (0.2 s)

        Host.Run(1f);
        // Every bullet has hit by now and each takes 10 HP; with 5 bullets the spider is left at
        // 50.
        Assert.Equal(100 - 10 * Bullets().Length, spider.curHp);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void JoystickAimFiresWhileHeldAndADisabledShootAngleDoesNothing()
    {
        ShootAngle shoot = Stage(ShootType.joystick);
        Input.SetMouseButton(0, true);              // the screen touch does not aim in joystick mode
        Host.Run(0.3f);
        Assert.Empty(Bullets());

        var aim = (FixedJoystick)shoot.aimJoystick;
        // A press at (0, 100) gives an upward direction, so the arm and every bullet then point
        // along +y.
        aim.OnPointerDown(new PointerEventData { position = new Vector2(0, 100) });
        Host.Run(0.3f);
        Assert.Equal(1f, shoot.shootingArm.transform.right.y, 3);
        Bullet[] shot = Bullets();
        Assert.NotEmpty(shot);
        Assert.All(shot, b => Assert.Equal(1f, b.transform.right.y, 3));

        // Releasing the stick stops the firing, so no new bullets appear in the next 0.3 s.
        aim.OnPointerUp(null);
        Host.Run(0.3f);
        Assert.Equal(shot.Length, Bullets().Length);

        // With ShootAngle disabled, a press to the right neither turns the arm, which still points
        // up, nor fires.
        shoot.enabled = false;
        aim.OnPointerDown(new PointerEventData { position = new Vector2(100, 0) });
        Host.Run(0.5f);
        Assert.Equal(1f, shoot.shootingArm.transform.right.y, 3);
        Assert.Equal(shot.Length, Bullets().Length);
    }

    [Fact]
    public void AmmoRunsOutAndTheWeaponsBulletItemRefillsIt()
    {
        ShootAngle shoot = Stage();
        // Three rounds at one shot per 0.2 s run out well inside the 1.5 s the button is held.
        Weapon gun = Gun(3);
        // bulletItem is the pickup BulletItemGen places for this weapon, and its trigger box lets
        // the player collect it.
        gun.bulletItem = Host.Prefab("GunAmmo", typeof(Item));
        Scenes.Box(gun.bulletItem, Vector2.one, true);
        AimAt(new Vector3(20, 1));

        Input.SetMouseButton(0, true);
        Host.Run(1.5f);
        Input.SetMouseButton(0, false);
        Assert.Equal(0, gun.currentBullet);
        // Exactly 3 bullets and 0 rounds left show that firing stops when the ammo runs out.
        Assert.Equal(3, Bullets().Length);

        // Three items for each weapon but the basic one: the fourth point stays empty.
        Transform[] points = new[] { 5f, 40f, 50f, 60f }.Select(x => Scenes.Make("Point", null, p => p.transform.position = new Vector3(x, 1)).transform).ToArray();
        // The point at x = 5 is where the player stands, so that item is collected at once.
        Scenes.Make<BulletItemGen>("ItemGen", g => g.genPoints = points);
        Host.Run(0.1f);
        // That pickup refills the gun to its full 3 and leaves 2 items in the scene.
        Assert.Equal(3, gun.currentBullet);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Item>().Length);

        ChangeWeapon.Instance.Change();             // back to the basic weapon, which never runs out
        Assert.Equal(0, ChangeWeapon.Instance.current);
        Input.SetMouseButton(0, true);
        Host.Run(0.5f);
        // The gun keeps its 3 rounds while the basic weapon fires, so ammo is taken only from the
        // weapon in use.
        Assert.Equal(3, gun.currentBullet);
        Assert.True(Bullets().Length > 3);
    }

    [Fact]
    public void BuffsChangeRateDamageAndAmmoUseUntilTheyExpire()
    {
        ShootAngle shoot = Stage();
        Weapon gun = Gun(30);
        GameObject player = shoot.gameObject;
        // Buff takes the player, the condition type, its time and its value: rate and damage are
        // doubled for 1 s, and InfinityBullet lasts 1 s.
        Buffer.Buff(player, typeof(AttackSpeed), 1f, 2f);
        Buffer.Buff(player, typeof(Damage), 1f, 2f);
        Buffer.Buff(player, typeof(InfinityBullet), 1f);
        AimAt(new Vector3(20, 1));

        Input.SetMouseButton(0, true);
        Host.Run(0.8f);
        Input.SetMouseButton(0, false);
        Bullet[] fast = Bullets();
        Assert.InRange(fast.Length, 6, 8);          // every 0.1 s instead of 0.2 s
        // Damage 20 is the base 10 doubled, and 30 rounds left shows that InfinityBullet stopped
        // any being spent.
        Assert.All(fast, b => Assert.Equal(20, b.damage));
        Assert.Equal(30, gun.currentBullet);

        Host.Run(0.5f);
        // At 1.3 s every buff has run out and removed itself, so the shooting values are back to 1
        // and infinity is off.
        Assert.Null(player.GetComponent<AttackSpeed>());
        Assert.Equal(1f, shoot.shootSpeed);
        Assert.Equal(1f, shoot.damageMagnification);
        Assert.False(shoot.infinity);

        Input.SetMouseButton(0, true);
        Host.Run(0.8f);
        // Leaving out the earlier bullets keeps only those fired after the buffs ended: 3 to 4 in
        // 0.8 s, each doing 10 and each spending a round.
        Bullet[] slow = Bullets().Except(fast).ToArray();
        Assert.InRange(slow.Length, 3, 4);
        Assert.All(slow, b => Assert.Equal(10, b.damage));
        Assert.Equal(30 - slow.Length, gun.currentBullet);
        Assert.Empty(Host.exceptions);
    }

    static ColorController Wall(string name, Vector3 position, bool hitAndChange) =>
        Scenes.Make(name, null, go =>
        {
            go.transform.position = position;
            Scenes.Box(go, new Vector2(1, 2));
            var c = go.GetComponent<ColorController>();
            c.isBlack = true;
            // hitAndChange decides whether an ordinary bullet can ink the wall.
            c.hitAndChange = hitAndChange;
            c.returnTime = 5;
        }, typeof(SpriteRenderer), typeof(BlackColor), typeof(WhiteColor), typeof(ColorController)).GetComponent<ColorController>();

    [Fact]
    public void BulletsInkAWallThatTakesHitsAndTheSpecialBulletInksAnyWall()
    {
        // The walls stand at x = 3, in the paths of bullets fired from (0, 0) and (0, 5).
        ColorController inkable = Wall("InkWall", new Vector3(3, 0), true), plain = Wall("PlainWall", new Vector3(3, 5), false);
        GameObject bullet = BulletPrefab(typeof(Bullet)), special = BulletPrefab(typeof(SpecialBullet));
        Fire<Bullet>(bullet, 0, 0);
        Fire<Bullet>(bullet, 0, 5);
        Host.Run(1f);
        Assert.True(inkable.isChange);
        // The plain wall turns away an ordinary bullet without changing.
        Assert.False(plain.isChange);

        Fire<SpecialBullet>(special, 0, 5);
        Host.Run(1f);
        Assert.True(plain.isChange);
        Host.Run(1.5f);
        // Inking turns the black wall white, with WhiteColor enabled and BlackColor disabled in
        // its place.
        Assert.Equal(Color.white, inkable.CurentColor);
        Assert.True(inkable.GetComponent<WhiteColor>().enabled);
        Assert.False(inkable.GetComponent<BlackColor>().enabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BalloonAndLaserHitSeveralEnemiesAndBullet2StopsOnItsHit()
    {
        FloorSpiderCtrl near = Spider(new Vector3(5, 1)), above = Spider(new Vector3(5, 4)), far = Spider(new Vector3(15, 1));
        // A fast dynamic Balloon from (2, 1) hits the near spider. Its blast also reaches the
        // spider 3 units above, but not the one at x = 15.
        Fire<Balloon>(BulletPrefab(typeof(Balloon), dynamic: true, speed: 300), 2, 1);
        Host.Run(1f);
        Assert.Equal(90, near.curHp);
        Assert.Equal(90, above.curHp);              // inside the blast
        Assert.Equal(100, far.curHp);

        GameObject bullet2 = BulletPrefab(typeof(Bullet2), dynamic: true, speed: 300);
        // With no gravity, Bullet2 flies straight along y = 1 to the far spider.
        bullet2.GetComponent<Rigidbody2D>().gravityScale = 0;
        Bullet2 b2 = Fire<Bullet2>(bullet2, 12, 1);
        Host.Run(1f);
        Assert.Equal(90, far.curHp);
        // A sleeping body shows that Bullet2 came to rest at its hit instead of flying on.
        Assert.True(b2.GetComponent<Rigidbody2D>().IsSleeping());

        GameObject beam = BulletPrefab(typeof(Laser), speed: 0);
        // A box 20 wide centred at x = 10 spans x = 0 to 20 and y = 0.5 to 1.5. It covers both
        // ground spiders but not the one from y = 3 to 5.
        beam.GetComponent<BoxCollider2D>().size = new Vector2(20, 1);
        Laser laser = Fire<Laser>(beam, 10, 1);     // a beam across both spiders on the ground
        Host.Run(0.2f);
        Assert.Equal(80, near.curHp);
        Assert.Equal(80, far.curHp);
        Assert.Equal(90, above.curHp);
        // The laser's collider stays enabled after hitting both spiders.
        Assert.True(laser.GetComponent<Collider2D>().enabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ScudTurnsTowardAnEnemyInRangeThatAStraightBulletMisses()
    {
        // The spider is off the line y = 0 that both bullets start on. It is 5 from the firing
        // point, but the Scud comes within scudRange 4 as it travels right, 3 away at x = 4.
        FloorSpiderCtrl spider = Spider(new Vector3(4, 3));
        spider.tag = "Enemy";
        GameObject scud = BulletPrefab(typeof(Scud), speed: 3);
        scud.GetComponent<Scud>().angleSpeed = 5;
        scud.GetComponent<Scud>().scudRange = 4;
        Fire<Scud>(scud, 0, 0);
        Bullet straight = Fire<Bullet>(BulletPrefab(typeof(Bullet), speed: 3), 0, 0);

        Host.Run(3f);
        Assert.Equal(90, spider.curHp);
        // The Scud hit once for 10, while the straight bullet kept to y = 0 and passed x = 5, at 3
        // units a second for 3 s.
        Assert.Equal(0f, straight.transform.position.y, 3);
        Assert.True(straight.transform.position.x > 5);
    }

    [Fact]
    public void Bullet3SticksOnItsFirstContactThenCrawlsAlongAKinematicSurfaceIntoAnEnemy()
    {
        Scenes.Make("Floor", null, go =>
        {
            go.tag = "Floor";
            go.transform.position = new Vector3(0, -0.5f);
            Scenes.Box(go, new Vector2(200, 1));
            // This floor has a kinematic Rigidbody2D, which gives Bullet3 the kinematic surface it
            // crawls along.
            go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }, typeof(Rigidbody2D));
        FloorSpiderCtrl spider = Spider(new Vector3(4, 1));
        // A solid, dynamic Bullet3 starts at (0, 1.5) and comes down onto the floor.
        Bullet3 bullet = Fire<Bullet3>(BulletPrefab(typeof(Bullet3), trigger: false, dynamic: true, speed: 50), 0, 1.5f);

        Host.Run(1f);
        float x = bullet.transform.position.x;
        // A y between 0.05 and 0.2 shows it has stuck on the floor, whose top is at y = 0.
        Assert.InRange(bullet.transform.position.y, 0.05f, 0.2f);
        Host.Run(0.5f);
        Assert.Equal(x + 0.5f, bullet.transform.position.x, 1);     // crawlSpeed 1
        Assert.Equal(1f, bullet.transform.right.x, 3);              // no spinning while ground is below
        Assert.Equal(100, spider.curHp);

        Host.Run(3f);
        // The spider at x = 4 is reached during the next 3 s of crawling. After that hit the
        // bullet's collider is switched off, so it hits nothing more.
        Assert.Equal(90, spider.curHp);
        Assert.False(bullet.GetComponent<Collider2D>().enabled);
    }
}
