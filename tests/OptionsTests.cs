/*
 * Tests the options data and the objects that read and write it. Each test builds a small scene
 * with Scenes.Make, drives it with Host.Frame or direct button calls, and checks OptionData.data,
 * the sliders and the audio sources that follow it. OptionData.data is static and shared between
 * tests. Several tests therefore set it to default and call Load(null) again, which proves a value
 * came back from storage rather than staying in memory. The last test checks that choosing a
 * controller shows only the matching ControllerActive objects and help panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : EngineTest
{
    [Fact]
    public void ClosingTheWindowSavesVolumesThatMusicFollows()
    {
        // Load(null) runs before any component exists, so the window and BgmVolume start from
        // loaded values.
        OptionData.Load(null);
        Slider bgm = Scenes.Make<Slider>("BgmSlider"), se = Scenes.Make<Slider>("SeSlider");
        OptionWindow window = Scenes.Make<OptionWindow>("OptionWindow", w => { w.bgmVolume = bgm; w.seVolume = se; });
        AudioSource music = Scenes.Make<AudioSource>("Music", a => a.gameObject.AddComponent<BgmVolume>());
        bgm.value = 0.8f;
        se.value = 0.3f;

        // CancleButton is the call that closes the window, and the asserts below show that it also
        // saves both slider values.
        window.CancleButton();
        // Clearing the data and loading again proves that 0.8 and 0.3 were written to storage, not
        // just left in memory.
        OptionData.data = default;
        OptionData.Load(null);
        // One frame lets BgmVolume on the music source pick up the saved BGM volume, which gives
        // music.volume 0.8.
        Host.Frame();

        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(0.8f, OptionData.data.bgmVolume);
        Assert.Equal(0.3f, OptionData.data.seVolume);
        Assert.Equal(0.8f, music.volume);
    }

    [Fact]
    public void WithNoFileLoadGivesTheDefaults()
    {
        // Wiping the data first keeps the test from passing on values left over by an earlier
        // test.
        OptionData.data = default;
        OptionData.Load(null);

        // Load falls back to 0.5 for both volumes, touch aiming and "Korea".
        Assert.Equal(0.5f, OptionData.data.bgmVolume);
        Assert.Equal(0.5f, OptionData.data.seVolume);
        Assert.Equal(ShootType.touch, OptionData.data.shootType);
        Assert.Equal("Korea", OptionData.data.language);
    }

    [Fact]
    public void AfterARestartTheWindowShowsTheSavedVolumesAndEffectsFollowThem()
    {
        OptionData.data.bgmVolume = 0.8f;
        OptionData.data.seVolume = 0.3f;
        // Save stores 0.8 and 0.3. The reset and the cleared data then leave storage as the only
        // source of these volumes.
        OptionData.Save();
        Host.Reset("Main");
        OptionData.data = default;

        // Nothing in this test calls Load after the reset, so LoadFile's start-up is what must
        // bring the saved volumes back.
        Scenes.Make<LoadFile>("LoadFile");
        AudioSource effects = Scenes.Make<AudioSource>("Effects", a => a.gameObject.AddComponent<SeVolume>());
        // The window is built on an inactive object and switched on only after both sliders are
        // assigned, so its enable-time code finds them set.
        var closed = new GameObject("OptionWindow");
        closed.SetActive(false);
        OptionWindow window = closed.AddComponent<OptionWindow>();
        window.bgmVolume = Scenes.Make<Slider>("BgmSlider");
        window.seVolume = Scenes.Make<Slider>("SeSlider");
        closed.SetActive(true);
        Host.Frame();

        // The sliders show 0.8 and 0.3 only if the window reads OptionData.data after LoadFile has
        // filled it.
        Assert.Equal(0.8f, window.bgmVolume.value);
        Assert.Equal(0.3f, window.seVolume.value);
        // SeVolume gives the effects source the loaded 0.3.
        Assert.Equal(0.3f, effects.volume);
        window.CancleButton();
        OptionData.data = default;
        OptionData.Load(null);
        Assert.Equal(0.8f, OptionData.data.bgmVolume);
        Assert.Equal(0.3f, OptionData.data.seVolume);
        // Host.exceptions collects errors thrown by components during frames, so an empty list
        // means this start-up order raised none.
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ChoosingJoystickOrTouchShowsTheMatchingControls()
    {
        // Touch is chosen before any ControllerActive exists, so on their first frame the touch
        // pad shows and the aim joystick hides.
        OptionData.data.shootType = ShootType.touch;
        var joystickHelp = new GameObject("JoystickHelp");
        var touchHelp = new GameObject("TouchHelp");
        joystickHelp.SetActive(false);
        touchHelp.SetActive(false);
        SelectControll select = Scenes.Make<SelectControll>("SelectControll", s =>
        {
            s.joystickHelp = joystickHelp;
            s.touchHelp = touchHelp;
            // Empty controller lists leave SelectControll's own lists out of the test; only the
            // ControllerActive objects and the help panels are checked.
            s.joystiController = new List<GameObject>();
            s.touchController = new List<GameObject>();
        });
        GameObject stick = Scenes.Make<ControllerActive>("AimJoystick", c => c.shootType = ShootType.joystick).gameObject;
        GameObject pad = Scenes.Make<ControllerActive>("TouchPad", c => c.shootType = ShootType.touch).gameObject;
        Host.Frame();
        Assert.False(stick.activeSelf);
        Assert.True(pad.activeSelf);

        // In the title scene there is no ShootAngle; the choice is saved all the same.
        select.SetControllJoystic();
        // The choice goes straight into OptionData.data, and every ControllerActive switches on or
        // off to match it.
        Assert.Equal(ShootType.joystick, OptionData.data.shootType);
        Assert.True(stick.activeSelf);
        Assert.False(pad.activeSelf);
        Assert.True(joystickHelp.activeSelf);

        // In a stage the player's aim switches too.
        ShootAngle aim = Scenes.Make<ShootAngle>("Player");
        // Now that a ShootAngle exists, SetControllTouch also sets its shootType to touch.
        select.SetControllTouch();
        Assert.Equal(ShootType.touch, OptionData.data.shootType);
        Assert.Equal(ShootType.touch, aim.shootType);
        Assert.False(stick.activeSelf);
        Assert.True(pad.activeSelf);
        Assert.True(touchHelp.activeSelf);
        Assert.Empty(Host.exceptions);
    }
}
