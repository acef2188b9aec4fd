/*
 * Tests sign-in, score and achievement reporting through a test PlayGamesPlatform. Its static
 * fields signInSucceeds, leaderboardsShown, scores and achievements let each test choose how a
 * sign-in ends and read back what was reported. SignedIn builds a GoogleLogInOut and logs in
 * successfully. StageToTheGate builds a stage with one black monster and a boss gate at x = 8, and
 * WalkToTheGate holds right long enough to reach the gate. The two gate tests check which of the
 * three achievements are reported, depending on whether every monster was inked and whether ink
 * was seen.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class PlayGamesTests : EngineTest
{
    /// <summary>
    /// One frame runs before signInSucceeds is set, so GoogleLogInOut finishes its start-up before
    /// the sign-in. The successful LogIn then shows the leaderboard once.
    /// </summary>
    static GoogleLogInOut SignedIn()
    {
        GoogleLogInOut google = Scenes.Make<GoogleLogInOut>("Google");
        Host.Frame();
        PlayGamesPlatform.signInSucceeds = true;
        google.LogIn();
        return google;
    }

    /// <summary>
    /// A stage up to its boss gate: a floor, the player at (2, 1), a black monster in its group at
    /// monsterX, the gate at (8, 1) with its panel, and the minimap ends the ink reads.
    /// </summary>
    static (GoBossStage gate, ColorController monster) StageToTheGate(float monsterX)
    {
        // A floor 200 wide and 1 tall centred at y = -0.5, which puts its top surface at y = 0.
        Scenes.Make("Floor", null, go => { go.transform.position = new Vector3(0, -0.5f); Scenes.Box(go, new Vector2(200, 1)); });
        Scenes.Player(new Vector3(2, 1));
        // MapStart at x = -10 and MapEnd at x = 100 are children of the object tagged MapSize.
        GameObject mapSize = Scenes.Make("MapSize", null, go => go.tag = "MapSize");
        Scenes.Make("MapStart", mapSize.transform, go => go.transform.position = new Vector3(-10, 0));
        Scenes.Make("MapEnd", mapSize.transform, go => go.transform.position = new Vector3(100, 0));
        Scenes.Make<MiniMap>("MiniMap");
        // The monster gets a group of its own so the test can later check that the whole group is
        // switched off once the monster is inked.
        Transform group = Scenes.Make("Monsters", null, null).transform;
        ColorController monster = Scenes.Make("Monster", group, go =>
        {
            go.transform.position = new Vector3(monsterX, 1);
            Scenes.Box(go, new Vector2(1, 1));
            var c = go.GetComponent<ColorController>();
            // isMonster and isBlack with 10 HP make this the one monster GoBossStage lists, as the
            // Single assert after the first frame shows.
            c.isMonster = true;
            c.isBlack = true;
            c.maxHp = 10;
        }, typeof(SpriteRenderer), typeof(ColorController), typeof(BlackColor), typeof(WhiteColor)).GetComponent<ColorController>();
        var panel = new GameObject("BossPanel");
        // The panel starts hidden; reaching the gate is what turns it on.
        panel.SetActive(false);
        GoBossStage gate = Scenes.Make<GoBossStage>("GoBossStage", g =>
        {
            g.transform.position = new Vector3(8, 1);
            // A trigger 1 wide and 3 tall at x = 8 that the walking player enters.
            Scenes.Box(g.gameObject, new Vector2(1, 3), true);
            g.panel = panel;
        });
        return (gate, monster);
    }

    static void WalkToTheGate()
    {
        // From x = 2, 1.5 s of full right input carries the player into the gate's trigger at x =
        // 8. The axis is then reset so later frames see no input.
        Input.SetAxis("Horizontal", 1);
        Host.Run(1.5f);
        Input.SetAxis("Horizontal", 0);
    }

    [Fact]
    public void SignInReportAndSignOut()
    {
        GoogleLogInOut google = SignedIn();
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        // The configuration built at start-up enables saved games, and the one leaderboard shown
        // comes from the successful LogIn.
        Assert.True(PlayGamesPlatform.Instance.configuration.savedGames);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(1, PlayGamesPlatform.leaderboardsShown);

        GoogleManager.Instance.ReportScore(1200);
        Social.ReportProgress(GPGSIds.achievement, 100, null);
        // ReportScore posts under the "YOUR_LEADERBOARD_ID" key, and both reports are read back
        // from the platform's dictionaries.
        Assert.Equal(1200, PlayGamesPlatform.scores["YOUR_LEADERBOARD_ID"]);
        Assert.Equal(100, PlayGamesPlatform.achievements[GPGSIds.achievement]);

        google.LogOut();
        Assert.False(Social.localUser.authenticated);
        // Signed out, ShowAchievementUI signs the user in again, since authenticated is true
        // afterwards.
        GoogleManager.Instance.ShowAchievementUI();
        Assert.True(Social.localUser.authenticated);

        google.LogOut();
        PlayGamesPlatform.signInSucceeds = false;
        google.LogIn();                             // a failed sign-in shows no leaderboard
        // leaderboardsShown stays at 1, so a leaderboard is shown only after a successful sign-in.
        Assert.Equal(1, PlayGamesPlatform.leaderboardsShown);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheScenesLoginSignsInOnlyWhenPlayGamesLetsIt()
    {
        // After one frame Login has made PlayGamesPlatform active, just as GoogleLogInOut does.
        Login login = Scenes.Make<Login>("Login");
        Host.Frame();
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);

        // signInSucceeds is still false here, so this call leaves the user signed out; the next
        // one succeeds.
        login.ShowAchievementUI();
        Assert.False(Social.localUser.authenticated);
        PlayGamesPlatform.signInSucceeds = true;
        login.ShowAchievementUI();
        Assert.True(Social.localUser.authenticated);
        login.LogOut();
        Assert.False(Social.localUser.authenticated);
        login.ShowLeaderboardUI();                  // signing in on the way shows it once
        Assert.Equal(1, PlayGamesPlatform.leaderboardsShown);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ReachingTheGateWithEveryMonsterInkedEarnsTheThreeAchievements()
    {
        SignedIn();
        // The monster at x = 5 stands between the player at x = 2 and the gate at x = 8.
        var (gate, monster) = StageToTheGate(5);
        Host.Frame();
        Assert.Same(gate, GoBossStage.Instance);
        Assert.Single(gate.monsters);

        // Holding the mouse on the monster's screen position for 0.8 s inks it, which removes it
        // from gate.monsters. One more second lets its group be switched off.
        Input.mousePosition = Camera.main.WorldToScreenPoint(monster.transform.position);
        Input.SetMouseButton(0, true);
        Host.Run(0.8f);
        Input.SetMouseButton(0, false);
        Assert.Empty(gate.monsters);
        Host.Run(1f);
        Assert.False(monster.transform.parent.gameObject.activeSelf);

        WalkToTheGate();
        Assert.True(gate.panel.activeSelf);
        // With no monster left and no ink seen, reaching the gate reports all three achievements
        // at 100.
        Assert.Equal(3, PlayGamesPlatform.achievements.Count);
        Assert.Equal(100, PlayGamesPlatform.achievements["YOUR_ACHIEVEMENT_ID_1"]);
        Assert.Equal(100, PlayGamesPlatform.achievements["YOUR_ACHIEVEMENT_ID_2"]);
        Assert.Equal(100, PlayGamesPlatform.achievements["YOUR_ACHIEVEMENT_ID_3"]);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void InkSeenByTheCameraOrALivingMonsterWithholdsTheirAchievements()
    {
        SignedIn();
        // The monster is placed at x = -8, behind the player, so it is never inked and stays alive
        // for the whole test.
        var (gate, _) = StageToTheGate(-8);
        GameObject ink = Scenes.Make("BlackInk", null, go =>
        {
            go.transform.position = new Vector3(-2, 1);
            // The ink is kinematic so it does not fall, and its trigger box is what the scene's
            // checks can overlap.
            go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Scenes.Box(go, new Vector2(1, 1), true);
        }, typeof(Rigidbody2D), typeof(BlackInkMove));
        // The InkStart trigger is centred on the player's spot at (2, 1) and is given the ink
        // object.
        Scenes.Make<GenerBlackInk>("InkStart", g => { g.ink = ink; Scenes.Box(g.gameObject, new Vector2(1, 3), true); g.transform.position = new Vector3(2, 1); });
        Host.Frame();
        Assert.True(ink.activeSelf);
        Host.Run(0.1f);
        // sawInk becomes true within 0.1 s of the ink being in view.
        Assert.True(gate.sawInk);

        WalkToTheGate();
        Assert.True(gate.panel.activeSelf);
        // Only YOUR_ACHIEVEMENT_ID_1 is reported, because the seen ink and the living monster
        // withhold the other two.
        Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_1" }, PlayGamesPlatform.achievements.Keys);
        Assert.Empty(Host.exceptions);
    }
}
