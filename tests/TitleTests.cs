/*
 * These xUnit tests drive the title scene through the test host: each one sets save and static
 * data, starts the title, invokes a button's onClick and advances one frame, then checks the
 * active scene, the save file, StaticData and the slot labels. Restart drops every object and the
 * in-memory saves, so what the title shows afterwards must come back from disk.
 * SaveSystem.saveData and StaticData.Instance are static and shared across tests, which is why the
 * three save tests clear the saves first. Every test ends by asserting that the host caught no
 * exceptions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : EngineTest
{
    /// <summary>The game's start: the build list as play/Program.cs sets it, then the title scene, woken.</summary>
    static void StartTitle()
    {
        // Clearing first keeps repeated calls, such as one from each Restart, from stacking
        // duplicate scene names.
        SceneManager.buildScenes.Clear();
        SceneManager.buildScenes.Add("Main");
        SceneManager.buildScenes.AddRange(SceneNames.normalStages);
        SceneManager.buildScenes.AddRange(SceneNames.bossStages);
        Scenes.Title();
        // One frame lets the title's objects run their start-up before the tests look for buttons
        // and texts.
        Host.Frame();
    }

    /// <summary>The app closes and opens again: every object goes, the saves in memory too.</summary>
    static void Restart()
    {
        Host.Reset("Main");
        SaveSystem.saveData.Clear();
        StartTitle();
    }

    /// <summary>
    /// FindObjectsOfType gives no order, so sorting by saveSloat makes array index match slot
    /// number.
    /// </summary>
    static SaveSlotButton[] SlotButtons() => Object.FindObjectsOfType<SaveSlotButton>().OrderBy(b => b.saveSloat).ToArray();
    static string Label(SaveSlotButton b) => b.GetComponentInChildren<Text>().text;

    [Fact]
    public void NewGameAddsASlotThatTheTitleShowsAfterARestart()
    {
        SaveSystem.saveData.Clear();
        // Setting life to 0 first lets the check below prove that New Game resets it to
        // defaultLife.
        StaticData.Instance.life = 0;
        StartTitle();
        Assert.Empty(SlotButtons());

        GameObject.Find("NewGame").GetComponent<Button>().onClick.Invoke();
        Host.Frame();

        Assert.Equal(SceneNames.normalStages[0], SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(Path.Combine(dataPath, "Save.bin")));
        Assert.Equal(0, SaveSystem.currentSaveSlot);
        Assert.Equal(StaticData.defaultLife, StaticData.Instance.life);

        Restart();
        SaveSlotButton slot = Assert.Single(SlotButtons());
        Assert.Contains("Stage Level : 1", Label(slot));
        Assert.Contains("Life : 2", Label(slot));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LoadOpensTheChosenSlotsStageWithItsLife()
    {
        SaveSystem.saveData.Clear();
        SaveSystem.NewSave();
        SaveSystem.NewSave();
        StaticData.Instance.life = 1;
        // Afterwards slot 0 keeps "Stage Level : 1", while slot 1 reads "Stage Level : 2" and
        // "Life : 1"; that stage level loads normalStages[1].
        SaveSystem.WriteData(1, 1);

        Restart();
        SaveSlotButton[] buttons = SlotButtons();
        Assert.Equal(2, buttons.Length);
        Assert.Contains("Stage Level : 1", Label(buttons[0]));
        Assert.Contains("Stage Level : 2", Label(buttons[1]));
        Assert.Contains("Life : 1", Label(buttons[1]));

        // These values differ from the slot's, so the checks show life comes from the slot, Star
        // resets to 0 and hp refills to maxHp.
        StaticData.Instance.life = 5;
        StaticData.Instance.Star = 3;
        buttons[1].GetComponent<Button>().onClick.Invoke();
        Host.Frame();

        Assert.Equal(SceneNames.normalStages[1], SceneManager.GetActiveScene().name);
        Assert.Equal(1, SaveSystem.currentSaveSlot);
        Assert.Equal(1, StaticData.Instance.life);
        Assert.Equal(0, StaticData.Instance.Star);
        Assert.Equal(StaticData.maxHp, StaticData.Instance.hp);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ClearRemovesTheSavesForGood()
    {
        SaveSystem.saveData.Clear();
        SaveSystem.NewSave();
        Restart();
        Assert.Single(SlotButtons());

        // Clear is called on LoadFile directly, not through a button, and must delete both the
        // count and Save.bin.
        Object.FindObjectOfType<LoadFile>().Clear();

        Assert.Equal(0, SaveSystem.numOfData);
        Assert.False(File.Exists(Path.Combine(dataPath, "Save.bin")));
        Restart();
        Assert.Empty(SlotButtons());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheTitleIsLabelledInKoreanThenInEnglishFromTheDropdown()
    {
        StartTitle();
        Text newGame = GameObject.Find("NewGameText").GetComponent<Text>();
        Text log = GameObject.Find("LogText").GetComponent<Text>();
        log.text = "log";

        Assert.Equal("새 게임", newGame.text);
        Assert.Equal("불러오기", GameObject.Find("LoadText").GetComponent<Text>().text);
        Assert.Equal("Korea", OptionData.data.language);

        TestLanguage language = Object.FindObjectOfType<TestLanguage>();
        // The argument says Korea but the result is English, so the language follows the dropdown
        // value, not the string passed in.
        language.dropdwon.value = 1;
        language.SetLanguage("Korea");

        Assert.Equal("New Game", newGame.text);
        Assert.Equal("Load", GameObject.Find("LoadText").GetComponent<Text>().text);
        Assert.Equal("Options", GameObject.Find("OptionText").GetComponent<Text>().text);
        Assert.Equal("Exit", GameObject.Find("ExitText").GetComponent<Text>().text);
        Assert.Equal("log", log.text);
        Assert.Equal("English", OptionData.data.language);

        // Without this write the restarted title would not find English and the dropdown would not
        // start at 1.
        OptionData.Save();
        Restart();                                  // the saved English comes back
        Assert.Equal(1, Object.FindObjectOfType<TestLanguage>().dropdwon.value);
        Assert.Equal("New Game", GameObject.Find("NewGameText").GetComponent<Text>().text);
        Assert.Equal("English", OptionData.data.language);
        Assert.Empty(Host.exceptions);
    }
}
