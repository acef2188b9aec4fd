using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: their objects, built with the game's own components as the
/// scene files would hold them. Each object is set up before it wakes, as Unity loads a scene.
/// </summary>
public static class Scenes
{
    /// <summary>A scene object with its components set up by init before any of them wakes.</summary>
    public static GameObject Make(string name, Transform parent, Action<GameObject> init, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        init?.Invoke(go);
        go.SetActive(true);
        return go;
    }

    public static T Make<T>(string name, Action<T> init = null, Transform parent = null) where T : Component =>
        Make(name, parent, go => init?.Invoke(go.GetComponent<T>()), typeof(T)).GetComponent<T>();

    public static BoxCollider2D Box(GameObject go, Vector2 size, bool trigger = false)
    {
        var box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>The title scene: saves and options load, slot buttons, New Game, options, language, sign-in, ads.</summary>
    public static void Title()
    {
        Make<LoadFile>("LoadFile", f => f.logText = Make<Text>("LogText"));
        GameObject slotButton = Host.Prefab("SlotButton", typeof(RectTransform));
        // The prefab's click loads its own slot, a listener the copies re-point at themselves.
        slotButton.AddComponent<Button>().onClick.AddListener(slotButton.AddComponent<SaveSlotButton>().Load);
        new GameObject("SlotText", typeof(RectTransform)).transform.SetParent(slotButton.transform, false);
        slotButton.transform.GetChild(0).gameObject.AddComponent<Text>();
        Make<LoadSaveSlot>("SaveSlots", s => s.SloatButton = slotButton);
        Make<NewGame>("NewGame", n => n.gameObject.AddComponent<Button>().onClick.AddListener(n.GameStart));
        Make<OptionWindow>("OptionWindow", w => { w.bgmVolume = Make<Slider>("BgmSlider"); w.seVolume = Make<Slider>("SeSlider"); });
        foreach (string label in new[] { "NewGameText", "LoadText", "OptionText", "ExitText" }) Make<Text>(label);
        Make<TestLanguage>("Language", l => l.dropdwon = Make<Dropdown>("LanguageDropdown"));
        Make<GoogleLogInOut>("Google");
        Make<Ads>("Ads");
    }

    /// <summary>A weapon of the run's ChangeWeapon, firing its bullet prefab.</summary>
    public static GameObject Weapon(string name, Type bulletType, Transform parent, int ammo = 30)
    {
        GameObject bullet = Host.Prefab(name + "Bullet", bulletType, typeof(Animator), typeof(Rigidbody2D));
        bullet.tag = "Bullet";
        bullet.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Box(bullet, new Vector2(0.3f, 0.3f), true);
        return Make(name, parent, go =>
        {
            Weapon w = go.GetComponent<Weapon>();
            w.bullet = bullet;
            w.maxBullet = ammo;
            w.currentBullet = ammo;
            w.shootTime = 0.2f;
        }, typeof(Weapon), typeof(SpriteRenderer));
    }

    /// <summary>
    /// The player (moves, status, aim) with its arm parts and joystick, the run's weapons, the main
    /// camera following it, and what its scripts look for: the background, the ads window, the HUD.
    /// </summary>
    public static GameObject Player(Vector3 position)
    {
        Make("Background", null, go => go.tag = "Background");
        GameObject weapons = Make("Weapons", null, null, typeof(ChangeWeapon));
        var change = weapons.GetComponent<ChangeWeapon>();
        if (ChangeWeapon.Instance == change)
        {
            change.weapons = new List<GameObject> { Weapon("BasicWeapon", typeof(Bullet), weapons.transform, 0) };
            change.allWeapons = new List<GameObject>();
        }
        Transform limitLow = Make("CameraLimitLow", null, go => go.transform.position = new Vector3(-100, -100)).transform;
        Transform limitHigh = Make("CameraLimitHigh", null, go => go.transform.position = new Vector3(100, 100)).transform;
        FixedJoystick joystick = Make<FixedJoystick>("Joystick", j =>
        {
            j.background = new GameObject("JoystickBack", typeof(RectTransform)).transform as RectTransform;
            j.handle = new GameObject("JoystickHandle", typeof(RectTransform)).transform as RectTransform;
            j.background.sizeDelta = new Vector2(200, 200);
        });
        FixedJoystick aim = Make<FixedJoystick>("AimJoystick", j =>
        {
            j.background = new GameObject("AimBack", typeof(RectTransform)).transform as RectTransform;
            j.handle = new GameObject("AimHandle", typeof(RectTransform)).transform as RectTransform;
            j.background.sizeDelta = new Vector2(200, 200);
        });
        var adsWindow = new GameObject("AdsWindow");  // inactive in the scene until a loss opens it
        adsWindow.SetActive(false);
        adsWindow.AddComponent<UnityAdsHelper>();
        Make("Main Camera", null, go =>
        {
            go.tag = "MainCamera";
            go.transform.position = position + new Vector3(0, 0, -10);
            Box(go, new Vector2(24, 14), true);
            go.GetComponent<CameraMove>().limitPos = new[] { limitLow, limitHigh };
        }, typeof(Camera), typeof(CameraMove));
        GameObject player = Make("Player", null, go =>
        {
            go.tag = "Player";
            go.layer = LayerMask.NameToLayer("Player");
            go.transform.position = position;
            // PlayerMove moves the body itself: no gravity, no turning.
            go.GetComponent<Rigidbody2D>().gravityScale = 0;
            go.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            go.GetComponent<CapsuleCollider2D>().size = new Vector2(0.6f, 2f);
            GameObject Part(string name) => Make(name, go.transform, null);
            var move = go.GetComponent<PlayerMove>();
            move.ani = go.GetComponent<Animator>();
            move.joystick = joystick;
            move.slowRatio = new[] { 1f, 0.7f, 0.4f };
            var status = go.GetComponent<PlayerStatus>();
            status.lifeText = Make<Text>("LifeText");
            status.StarImage = new[] { Make<Image>("Star1"), Make<Image>("Star2"), Make<Image>("Star3") };
            status.renderers = new[] { go.GetComponent<SpriteRenderer>() };
            status.alphaControllRenderers = new SpriteRenderer[0];
            status.resItem = new List<GameObject>();
            status.adsWindow = adsWindow;
            status.sceneNameAllDieLoading = "Main";
            var shoot = go.GetComponent<ShootAngle>();
            shoot.arm = Part("Arm");
            shoot.head = Part("Head");
            shoot.leftArm = Part("LeftArm");
            shoot.shootingArm = Part("ShootingArm");
            shoot.aimJoystick = aim;
        }, typeof(Rigidbody2D), typeof(CapsuleCollider2D), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer),
           typeof(PlayerMove), typeof(PlayerStatus), typeof(ShootAngle));
        return player;
    }

    /// <summary>The first stage: a floor, the player, the pool, checkpoints, a star and an enemy.</summary>
    public static void Stage1()
    {
        Make("Floor", null, go => { go.tag = "Floor"; go.transform.position = new Vector3(0, -0.5f); Box(go, new Vector2(200, 1)); });
        Make<ObjectPool>("ObjectPool", p => p.poolInfo = new PoolInfo[0]);
        Transform start = Make("StartPoint", null, go => go.transform.position = new Vector3(-2, 1)).transform;
        Make<CheckPointManager>("CheckPointManager", m => m.StartPoint = start);
        Player(new Vector3(-2, 1));
        Make("CheckPoint", null, go => { go.transform.position = new Vector3(6, 1); Box(go, new Vector2(1, 3), true); },
            typeof(SpriteRenderer), typeof(CheckPoint));
        Make("Star", null, go => { go.transform.position = new Vector3(3, 1); Box(go, new Vector2(1, 1), true); }, typeof(BigStar));
        Make("Enemy", null, go =>
        {
            go.transform.position = new Vector3(12, 1);
            Box(go, new Vector2(1, 2));
            go.GetComponent<FloorSpiderCtrl>().maxHp = 100;
            go.GetComponent<FloorSpiderCtrl>().speed = 0;
        }, typeof(SpriteRenderer), typeof(Animator), typeof(FloorSpiderCtrl));
    }
}
