/*
 * Tests how Sound cross-fades music groups and how it pools, pitches and hands out effect sources.
 * MakeSound fills the Sound's parallel lists, where each index ties a clip to its volume, its loop
 * or variation flag and its group. Listener provides the camera that pooled effect sources are
 * parented under. Each test calls Sound's static methods directly, steps frames, and then inspects
 * the AudioSources and Host.Sounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    /// <summary>The "Sound" object with two music groups and two effects, one of them pitch-varied.</summary>
    internal static Sound MakeSound(int effectSources)
    {
        var sound = Make("Sound", Vector3.zero).AddComponent<Sound>();
        sound.bgmClips.AddRange(new[] { new AudioClip("title", 60), new AudioClip("dungeon", 60) });
        sound.bgmVolumes.AddRange(new[] { 1f, 0.8f });
        sound.loop.AddRange(new[] { true, true });
        sound.musicGroups.AddRange(new[] { Music.MAIN_TITLE, Music.DUNGEON_EARTH });
        sound.sfxClips.AddRange(new[] { new AudioClip("footstep", 0.3f), new AudioClip("swing", 0.3f) });
        sound.sfxVolumes.AddRange(new[] { 0.5f, 1f });
        sound.sfxVariations.AddRange(new[] { false, true });
        sound.sfxGroups.AddRange(new[] { SoundEffect.FOOTSTEP_HARD, SoundEffect.SWORD_SWING });
        // A variation of 0.1 gives the 0.9 to 1.1 pitch range the tests expect for the swing.
        sound.pitchVariation = 0.1f;
        // Sets how many effect sources the pool holds.
        sound.sfxSourceAmount = effectSources;
        return sound;
    }

    internal static GameObject Listener()
    {
        var camera = Make("Main Camera", Vector3.zero);
        camera.AddComponent<AudioListener>();
        return camera;
    }

    /// <summary>
    /// Returns the playing source under Sound whose clip has this name, or null when none is
    /// playing.
    /// </summary>
    static AudioSource MusicSource(string clip)
    {
        return GameObject.Find("Sound").GetComponentsInChildren<AudioSource>()
            .FirstOrDefault(s => s.isPlaying && s.clip.name == clip);
    }

    [Fact]
    public void NewMusicGroupFadesTheOldOneOutAndTheNewOneIn()
    {
        Host.Build(() => MakeSound(2));
        // On the first frame the first group, MAIN_TITLE, starts "title".
        Host.Step();
        Assert.Contains("title", Host.Sounds);
        Host.Step(150);
        // After 150 more frames the fade-in reaches the title's volume of 1.
        Assert.Equal(1f, MusicSource("title").volume, 2);

        Sound.playMusic(Music.DUNGEON_EARTH);
        // Fifty frames after the change, the title is about half faded out and the new group has
        // not started yet.
        Host.Step(50);
        Assert.InRange(MusicSource("title").volume, 0.4f, 0.6f);
        Assert.Null(MusicSource("dungeon"));

        // After 105 frames the title has stopped and "dungeon" has just begun fading in from near
        // 0.
        Host.Step(55);
        Assert.Null(MusicSource("title"));
        Assert.InRange(MusicSource("dungeon").volume, 0f, 0.1f);
        Host.Step(100);
        // The fade-in ends at the dungeon's own volume of 0.8.
        Assert.Equal(0.8f, MusicSource("dungeon").volume, 2);
        Assert.Equal(Music.DUNGEON_EARTH, Sound.getMusicPlaying());

        // A group asked for during another change's delay replaces it: the first never starts.
        Sound.playMusic(Music.MAIN_TITLE);
        Host.Step(10);
        Sound.playMusic(Music.DUNGEON_EARTH);
        Host.Step(150);
        Assert.Null(MusicSource("title"));
        Assert.NotNull(MusicSource("dungeon"));
        Assert.Equal(Music.DUNGEON_EARTH, Sound.getMusicPlaying());
    }

    [Fact]
    public void EffectsTakePooledSourcesWithPitchVariedWhenAskedAndSurviveALevelLoad()
    {
        GameObject camera = null;
        Host.Build(() => { MakeSound(2); camera = Listener(); });
        Host.Step();

        // Five swings draw on the two-source pool, so the pool's sources are reused.
        for (int i = 0; i < 5; i++)
        {
            Sound.playEffect(SoundEffect.SWORD_SWING);
            Assert.Contains("swing", Host.Sounds);
        }
        AudioSource[] pool = camera.GetComponentsInChildren<AudioSource>();
        // The pool never grows past sfxSourceAmount, whatever the number of effects played.
        Assert.Equal(2, pool.Length);
        Assert.All(pool, s => Assert.InRange(s.pitch, 0.9f, 1.1f));
        // Each source has played a varied swing, so neither is left at pitch 1.
        Assert.All(pool, s => Assert.NotEqual(1f, s.pitch));

        Sound.playEffect(SoundEffect.FOOTSTEP_HARD);
        Assert.Contains("footstep", Host.Sounds);
        // The footstep has no variation, so the source it takes is reset to pitch 1 while the
        // other keeps its swing pitch.
        Assert.Single(camera.GetComponentsInChildren<AudioSource>(), s => s.pitch == 1f);

        // The next scene's camera replaces the old one, and the pooled sources it held go with it.
        GameObject nextCamera = null;
        Host.RegisterScene(1, () => nextCamera = Listener());
        Application.LoadLevel(1);
        Host.Step(2);
        Sound.playEffect(SoundEffect.SWORD_SWING);
        Assert.Contains("swing", Host.Sounds);
        // After one effect, the new camera holds a single source.
        Assert.Single(nextCamera.GetComponentsInChildren<AudioSource>());
    }

    [Fact]
    public void LoopedFootstepPlaysStopsAndAfterDestroyItsSourceServesTheNextEffect()
    {
        GameObject camera = null, player = null;
        Host.Build(() => { MakeSound(2); camera = Listener(); player = Make("Player", new Vector3(50, 0, 0)); });
        Host.Step();

        // The loop takes a pooled source and parents it under the player.
        Loop footsteps = Sound.loopEffect(SoundEffect.FOOTSTEP_HARD, player.transform);
        AudioSource source = player.GetComponentInChildren<AudioSource>();
        // With a delay of 0.5 seconds, the footstep stays silent for 20 frames and must start
        // within the next 10.
        footsteps.setDelay(0.5f);
        footsteps.play();
        Host.Step(20);
        Assert.False(Host.Sounds.Contains("footstep"));
        int started = 0;
        // The 20-step cap keeps the wait from running forever if the loop never plays.
        while (!Host.Sounds.Contains("footstep") && started < 20) { Host.Step(); started++; }
        Assert.InRange(started, 1, 10);
        Assert.True(source.isPlaying);
        Assert.True(source.loop);

        // While the loop holds its source, every effect goes to the other one.
        Sound.playEffect(SoundEffect.SWORD_SWING);
        Sound.playEffect(SoundEffect.SWORD_SWING);
        Assert.Single(camera.GetComponentsInChildren<AudioSource>());
        Assert.Same(player.transform, source.transform.parent);

        // Stopping the loop silences the source, but it stays reserved under the player and is not
        // used for effects.
        footsteps.stop();
        Host.Step(10);
        Assert.False(source.isPlaying);
        Sound.playEffect(SoundEffect.SWORD_SWING);
        Assert.Same(player.transform, source.transform.parent);

        // Destroying the loop returns its source to the camera, so the pool is back to two.
        footsteps.destroy();
        Sound.playEffect(SoundEffect.SWORD_SWING);
        Assert.Same(camera.transform, source.transform.parent);
        Assert.Equal(2, camera.GetComponentsInChildren<AudioSource>().Length);
    }
}
