/*
 * Tests the stage music manager and the sound effects. Music builds the object a stage scene
 * holds: an AudioSource, BgmVolume and SoundMgr with its clips and stage number, tagged AudioMgr.
 * The tests load scenes with SceneManager and build the next scene's objects in a sceneLoaded
 * handler. They check that SoundMgr.Instance keeps a single music object across loads until
 * Destroy is called, and that SoundController plays the clip named in the current MonsterSound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundTests : EngineTest
{
    /// <summary>
    /// A name and a 60 s length are all these tests need from a clip; effects are looked up by
    /// name.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name, length = 60 };

    /// <summary>The stage's music object as its scene holds it.</summary>
    static SoundMgr Music(int stage, params AudioClip[] bgm) =>
        Scenes.Make("AudioMgr", null, go =>
        {
            go.tag = "AudioMgr";
            var mgr = go.GetComponent<SoundMgr>();
            mgr.audioSource = go.GetComponent<AudioSource>();
            mgr.bgm = bgm;
            // stageNumber picks the clip: in these tests stage 1 plays bgm[0] and stage 2 plays
            // bgm[1].
            mgr.stageNumber = stage;
        }, typeof(AudioSource), typeof(BgmVolume), typeof(SoundMgr)).GetComponent<SoundMgr>();

    [Fact]
    public void StageMusicStartsAndCarriesAcrossALoadUntilEnded()
    {
        AudioClip stage1 = Clip("Stage1"), stage2 = Clip("Stage2");
        SoundMgr music = Music(1, stage1, stage2);
        // The wind source belongs to this scene only, so the load below removes it.
        AudioSource ambience = Scenes.Make<AudioSource>("Wind", a => { a.clip = Clip("Wind"); a.gameObject.AddComponent<BackSound>(); });
        Host.Frame();
        Assert.Same(music, SoundMgr.Instance);
        Assert.Same(stage1, music.audioSource.clip);
        Assert.True(music.audioSource.isPlaying);
        Assert.True(ambience.isPlaying);

        SoundMgr next = null;
        // Builds the stage 2 music object while Stage1_2 loads, the way that scene would hold its
        // own.
        SceneManager.sceneLoaded += (scene, mode) => next = Music(2, stage1, stage2);
        SceneManager.LoadScene("Stage1_2");
        Host.Run(0.1f);
        Assert.NotNull(next);
        // The new manager finds an Instance already alive and removes itself, so the first one
        // keeps playing stage1.
        Assert.True(next == null, "the next scene's manager destroys itself");
        Assert.False(music == null, "the music object survives the load");
        Assert.Same(music, SoundMgr.Instance);
        Assert.Same(stage1, music.audioSource.clip);
        Assert.True(music.audioSource.isPlaying);
        Assert.True(ambience == null);

        AudioSource source = music.audioSource;
        // Destroy ends the carried-over music: the object goes, Instance becomes null and its
        // source stops.
        SoundMgr.Instance.Destroy();
        Host.Frame();
        Assert.True(music == null);
        Assert.True(SoundMgr.Instance == null);
        Assert.False(source.isPlaying);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AfterTheMusicIsEndedTheNextStageStartsItsOwn()
    {
        AudioClip stage1 = Clip("Stage1"), stage2 = Clip("Stage2");
        SoundMgr boss = Music(1, stage1, stage2);
        Host.Frame();

        // Destroying the old manager before the load leaves no Instance, so the stage 2 manager
        // keeps itself and plays bgm[1].
        boss.Destroy();
        SoundMgr next = null;
        SceneManager.sceneLoaded += (scene, mode) => next = Music(2, stage1, stage2);
        SceneManager.LoadScene("Stage2_1");
        Host.Run(0.1f);

        Assert.True(boss == null);
        Assert.False(next == null);
        Assert.Same(next, SoundMgr.Instance);
        Assert.Same(stage2, next.audioSource.clip);
        Assert.True(next.audioSource.isPlaying);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AMonsterPlaysItsNamedEffectAtTheEffectVolume()
    {
        // instance is static, so it is cleared first, which makes the MonsterSound built here the
        // one SoundController uses.
        MonsterSound.instance = null;
        OptionData.data.seVolume = 0.3f;
        AudioClip fire = Clip("GunFire2"), death = Clip("Death");
        Scenes.Make<MonsterSound>("MonsterSound", m => m.sounds = new[] { death, fire });
        GameObject turret = Scenes.Make("Turret", null, null, typeof(AudioSource), typeof(SeVolume), typeof(SoundController));
        AudioSource source = turret.GetComponent<AudioSource>();
        Host.Frame();

        // PlaySound finds the clip by name among MonsterSound's sounds, here the second entry.
        turret.GetComponent<SoundController>().PlaySound("GunFire2");

        Assert.Same(fire, source.clip);
        Assert.True(source.isPlaying);
        // SeVolume gives the turret's source the 0.3 effect volume.
        Assert.Equal(0.3f, source.volume);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void EffectsComeFromTheLoadedScenesMonsterSound()
    {
        MonsterSound.instance = null;
        Scenes.Make<MonsterSound>("MonsterSound", m => m.sounds = new[] { Clip("Death") });
        Host.Frame();
        // A different Death clip from the first one, so the assert can tell which MonsterSound
        // supplied it.
        AudioClip death = Clip("Death");
        SoundController monster = null;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Scenes.Make<MonsterSound>("MonsterSound", m => m.sounds = new[] { death });
            monster = Scenes.Make("Slime", null, null, typeof(AudioSource), typeof(SoundController)).GetComponent<SoundController>();
        };
        SceneManager.LoadScene("Stage1_2");
        Host.Frame();

        monster.PlaySound("Death");

        // After the load, the effect comes from the MonsterSound built in the new scene, not from
        // the earlier one.
        Assert.Same(death, monster.GetComponent<AudioSource>().clip);
        Assert.Empty(Host.exceptions);
    }
}
