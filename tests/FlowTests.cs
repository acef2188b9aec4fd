/*
 * Drives the game's flow between scenes: the stage exit and its wipe, the hand-off to the boss
 * stage, the weapon offers after a boss, pause and the menu buttons, and the ads window on a stage
 * and on the title. Each test builds its objects with Stage or Hidden and calls the same public
 * methods the UI buttons call. It then moves the engine on with Host.Frame or Host.Run. The checks
 * cover the active scene, Time.timeScale, StaticData and the save slot, and every test ends by
 * asserting that no frame threw.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class FlowTests : EngineTest
{
    /// <summary>A scene object that stays inactive (no messages) until something opens it.</summary>
    static GameObject Hidden(string name, params Type[] components)
    {
        var go = new GameObject(name);
        // The object is made inactive before its components are added, so none of them wakes until
        // a test or game code calls SetActive(true).
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A floor, the player at (2, 1) on it (clear of the origin, which PlayerMove.Floor misses), and in a normal stage the checkpoint manager.</summary>
    static PlayerStatus Stage(string scene, int lives, bool normalStage = true)
    {
        Host.Reset(scene);
        // NewRun comes first and the life count is overwritten after it, so the run starts with
        // the test's lives.
        StaticData.Instance.NewRun();
        StaticData.Instance.life = lives;
        Scenes.Make("Floor", null, go => { go.tag = "Floor"; go.transform.position = new Vector3(0, -0.5f); Scenes.Box(go, new Vector2(200, 1)); });
        if (normalStage)
        {
            Transform start = Scenes.Make("StartPoint", null, go => go.transform.position = new Vector3(2, 1)).transform;
            Scenes.Make<CheckPointManager>("CheckPointManager", m => m.StartPoint = start);
        }
        PlayerStatus player = Scenes.Player(new Vector3(2, 1)).GetComponent<PlayerStatus>();
        // One frame lets the new objects start before the test acts on them.
        Host.Frame();
        return player;
    }

    static void NewSlot(int stageClear, int life)
    {
        // The slot list is emptied so slot 0 is the only save. Life is set on StaticData before
        // WriteData stores the slot, and later tests read that slot back with LoadData.
        SaveSystem.saveData.Clear();
        SaveSystem.NewSave();
        SaveSystem.currentSaveSlot = 0;
        StaticData.Instance.life = life;
        SaveSystem.WriteData(0, stageClear);
    }

    [Fact]
    public void TheStageExitFreezesThePlayerSlidesTheWipeAndLoadsTheScene()
    {
        PlayerStatus player = Stage("Stage1", 2);
        Image wipe = Scenes.Make<Image>("Wipe", i => i.rectTransform.anchoredPosition = new Vector2(-100, 0));
        // The exit trigger overlaps the player at (2, 1), so the first frame sets it off.
        Scenes.Make("Exit", null, go =>
        {
            go.transform.position = new Vector3(2, 1);
            Scenes.Box(go, new Vector2(1, 3), true);
            TPplayer tp = go.GetComponent<TPplayer>();
            tp.phase_FIFO = wipe;
            tp.speed = 1000;
            tp.sceneName = "Stage1_Boss";
        }, typeof(TPplayer));

        // After one frame the player's movement and aiming are off and the wipe has slid from -100
        // to -80, but Stage1 is still active. The scene changes only once the wipe has run, within
        // 0.2 s.
        Host.Frame();
        Assert.False(player.GetComponent<PlayerMove>().enabled);
        Assert.False(player.GetComponent<ShootAngle>().enabled);
        Assert.Equal(-80f, wipe.rectTransform.anchoredPosition.x, 3);
        Assert.Equal("Stage1", SceneManager.GetActiveScene().name);

        Host.Run(0.2f);
        Assert.Equal("Stage1_Boss", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheBossStageOpensWithThePlayersLifeAndHp()
    {
        PlayerStatus player = Stage("Stage1", 2);
        player.life = 1;
        player.Hp = 40;
        GoBossStagePanel panel = Scenes.Make<GoBossStagePanel>("GoBossPanel", p => p.bossSceneName = "Stage1_Boss");
        // The loaded scene gets a fresh player, and the test checks that life 1 and Hp 40 reach
        // the new PlayerStatus.instance.
        SceneManager.sceneLoaded += (scene, mode) => Scenes.Player(new Vector3(0, 1));

        panel.GoToBossStage();
        Host.Frame();
        Host.Frame();

        Assert.Equal("Stage1_Boss", SceneManager.GetActiveScene().name);
        Assert.NotSame(player, PlayerStatus.instance);
        Assert.Equal(1, PlayerStatus.instance.life);
        Assert.Equal(40f, PlayerStatus.instance.Hp);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABossClearOffersWeaponsSavesAndLeadsToTheNextStage()
    {
        // Slot 0 starts with no stage cleared, so the clear should save stageClear 1.
        NewSlot(0, 2);
        Stage("Stage1_Boss", 2, false);
        ChangeWeapon change = ChangeWeapon.Instance;
        GameObject OfferedWeapon(string name)
        {
            // Each offered weapon starts with no bullets and has a sprite named after it, which is
            // how the test tells the buttons' icons apart.
            GameObject w = Scenes.Weapon(name, typeof(Bullet), change.transform, 10);
            w.GetComponent<Weapon>().currentBullet = 0;
            w.GetComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            return w;
        }
        change.allWeapons.AddRange(new[] { OfferedWeapon("Scud"), OfferedWeapon("Laser") });
        change.specialWeapon = Scenes.Weapon("Special", typeof(Bullet), change.transform, 5);
        // Three hidden offer buttons, each with a child icon. GetComponentsInChildren<Image>()[1]
        // below is that icon, because [0] is the button's own Image.
        Button[] buttons = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject b = Hidden("AddButton" + i, typeof(Image), typeof(Button));
            new GameObject("Icon", typeof(Image)).transform.SetParent(b.transform, false);
            return b.GetComponent<Button>();
        }).ToArray();
        GameObject next = Hidden("NextStagePanel", typeof(Image), typeof(NextStagePanel));
        next.GetComponent<NextStagePanel>().fadeTime = 0.5f;
        StaticData.Instance.Star = 2;                // three offers, but only two weapons are left

        // With no frame run, the asserts expect AddWeapon to have shown one button per remaining
        // weapon and set Star to 0. allWeapons still holds both candidates until one is picked.
        Scenes.Make<AddWeapon>("AddWeapon", a => { a.AddButtons = buttons; a.nextStagePanel = next; });

        Assert.True(buttons[0].gameObject.activeSelf && buttons[1].gameObject.activeSelf);
        Assert.False(buttons[2].gameObject.activeSelf);
        Assert.Equal(2, change.allWeapons.Count);
        Assert.Equal(0, StaticData.Instance.Star);
        string offered = buttons[0].GetComponentsInChildren<Image>()[1].sprite.name;
        Assert.NotEqual(offered, buttons[1].GetComponentsInChildren<Image>()[1].sprite.name);

        // Picking the first offer moves that weapon into the player's list with 10 bullets, the
        // number passed to Scenes.Weapon. It also raises the special weapon from 5 to 25, opens
        // the next-stage panel and saves the clear.
        buttons[0].onClick.Invoke();

        GameObject won = change.weapons.Last();
        Assert.Equal(2, change.weapons.Count);
        Assert.Equal(offered, won.name);
        Assert.NotEqual(offered, Assert.Single(change.allWeapons).name);   // the one not chosen can be offered again
        Assert.Equal(10, won.GetComponent<Weapon>().currentBullet);
        Assert.Equal(25, change.specialWeapon.GetComponent<Weapon>().currentBullet);
        Assert.True(next.activeSelf);
        SaveSystem.LoadData();
        Assert.Equal(1, SaveSystem.saveData[0].stageClear);

        // The panel's 0.5 s fade ends within 0.6 s, and then the second normal stage is loaded.
        Host.Run(0.6f);
        Assert.Equal(SceneNames.normalStages[1], SceneManager.GetActiveScene().name);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PauseFreezesTimeAndResumesOrRestarts()
    {
        Stage("Stage1", 2);
        GameObject panel = Hidden("PausePanel");
        Pause pause = Scenes.Make<Pause>("Pause", p => p.pausePanel = panel);

        pause.PauseButtonClick();
        // While paused, Time.time stays fixed over 0.2 s of frames.
        float time = Time.time;
        Host.Run(0.2f);
        Assert.True(panel.activeSelf);
        Assert.Equal(time, Time.time);

        pause.PauseCancel();
        Host.Run(0.2f);
        Assert.False(panel.activeSelf);
        Assert.True(Time.time > time);

        pause.PauseButtonClick();
        // Restart puts the time scale back to 1 at once, but the title scene loads only on the
        // next frame.
        pause.Restart();
        Assert.Equal(1f, Time.timeScale);
        Host.Frame();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheMenuButtonsGoToMainCloseTheirPanelAndQuit()
    {
        Stage("Stage1", 2);
        GameObject panel = Hidden("PausePanel");
        Pause pause = Scenes.Make<Pause>("Pause", p => p.pausePanel = panel);
        CancelButton cancel = Scenes.Make<CancelButton>("Cancel", null, panel.transform);
        ExitButton exit = Scenes.Make<ExitButton>("Exit", null, panel.transform);
        GoMain goMain = Scenes.Make<GoMain>("GoMain", null, panel.transform);
        pause.PauseButtonClick();
        cancel.Cancle();
        Assert.False(panel.activeSelf);

        pause.PauseButtonClick();
        // Application.quitCalls counts Quit calls, so Exit must add exactly one.
        int quits = Application.quitCalls;
        exit.Exit();
        Assert.Equal(quits + 1, Application.quitCalls);

        // Leaving for the title while paused: the pause goes with the stage, so time runs again.
        StaticData.Instance.Star = 2;
        goMain.GoMainScene();
        Host.Frame();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(0, StaticData.Instance.Star);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void WithNoLivesLeftTheAdsWindowOpensAndAFinishedAdGivesTwoLives()
    {
        PlayerStatus player = Stage("Stage1", 0);
        GameObject window = player.adsWindow;
        UnityAdsHelper ads = window.GetComponent<UnityAdsHelper>();
        Assert.False(window.activeSelf);

        // 150 damage kills the player on a stage started with 0 lives. Within 1.2 s the ads window
        // opens and time stops.
        player.Hit(150);
        Host.Run(1.2f);
        Assert.True(player.die);
        Assert.True(window.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        // A skipped ad changes nothing: the window stays open and time stays stopped.
        Advertisement.nextResult = ShowResult.Skipped;
        ads.ShowRewardedAd();
        Host.Frame();
        Assert.True(window.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        // A finished ad takes effect without waiting a frame: the window closes, time runs, and
        // both the player and StaticData hold 2 lives.
        Advertisement.nextResult = ShowResult.Finished;
        ads.ShowRewardedAd();
        Assert.False(window.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, player.life);
        Assert.Equal(2, StaticData.Instance.life);

        // The run goes on: the player revives at the checkpoint on the next frame.
        Host.Frame();
        Assert.False(player.die);
        Assert.Equal(1, player.life);
        Assert.Equal("Stage1", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void NoEndsTheRunResetsTheSlotAndLoadsTheTitle()
    {
        // The slot has one stage cleared and the run has no lives, so dying on Stage2 brings up
        // the ads window.
        NewSlot(1, 0);
        PlayerStatus player = Stage("Stage2", 0);
        StaticData.Instance.Star = 2;

        player.Die();
        Host.Run(1.2f);
        // Refusing the ad closes the window and restarts time. The next frame loads the all-die
        // scene, sets Star to 0 and restores the default life in StaticData and in slot 0, while
        // the slot keeps its cleared stage.
        player.adsWindow.GetComponent<UnityAdsHelper>().NoButton();
        Assert.False(player.adsWindow.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Host.Frame();

        Assert.Equal(player.sceneNameAllDieLoading, SceneManager.GetActiveScene().name);
        Assert.Equal(0, StaticData.Instance.Star);
        Assert.Equal(StaticData.defaultLife, StaticData.Instance.life);
        SaveSystem.LoadData();
        Assert.Equal(1, SaveSystem.saveData[0].stageClear);
        Assert.Equal(StaticData.defaultLife, SaveSystem.saveData[0].life);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheTitlesAdsPanelClosesOnAFinishedAdOrOnNo()
    {
        Ads ads = Scenes.Make<Ads>("Ads");
        Time.timeScale = 0;

        // No result is set before this first show, and the panel stays open with time stopped.
        ads.ShowRewardedAd();
        Assert.True(ads.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        Advertisement.nextResult = ShowResult.Finished;
        ads.ShowRewardedAd();
        Assert.False(ads.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        ads.gameObject.SetActive(true);
        Time.timeScale = 0;
        ads.NoButton();
        Assert.False(ads.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.exceptions);
    }
}
