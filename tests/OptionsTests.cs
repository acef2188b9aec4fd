using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : EngineTest
{
    [Fact]
    public void ClosingTheWindowSavesVolumesThatMusicFollows()
    {
        OptionData.Load(null);
        Slider bgm = Scenes.Make<Slider>("BgmSlider"), se = Scenes.Make<Slider>("SeSlider");
        OptionWindow window = Scenes.Make<OptionWindow>("OptionWindow", w => { w.bgmVolume = bgm; w.seVolume = se; });
        AudioSource music = Scenes.Make<AudioSource>("Music", a => a.gameObject.AddComponent<BgmVolume>());
        bgm.value = 0.8f;
        se.value = 0.3f;

        window.CancleButton();
        OptionData.data = default;
        OptionData.Load(null);
        Host.Frame();

        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(0.8f, OptionData.data.bgmVolume);
        Assert.Equal(0.3f, OptionData.data.seVolume);
        Assert.Equal(0.8f, music.volume);
    }

    [Fact]
    public void WithNoFileLoadGivesTheDefaults()
    {
        OptionData.data = default;
        OptionData.Load(null);

        Assert.Equal(0.5f, OptionData.data.bgmVolume);
        Assert.Equal(0.5f, OptionData.data.seVolume);
        Assert.Equal(ShootType.touch, OptionData.data.shootType);
        Assert.Equal("Korea", OptionData.data.language);
    }
}
