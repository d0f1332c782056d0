/*
 * Drives the title menu through a fully built scene. BuildTitle wires the menu to a fade card, a
 * credits prefab and shared 200x50 textures, registers scene 1, and steps until the GUI has faded
 * in. The tests then click fixed GUI coordinates and step a few frames so each click is handled.
 * They check the result through the recorded GUI calls: which screen Shows finds, the slider
 * values and the volumes they write to the Sound instance, the fade alpha and the scene load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>The "Sound" object with a title theme and the menu's confirm ping, and the camera
    /// holding the AudioListener.</summary>
    public static GameObject MakeSoundAndCamera()
    {
        // Adds one entry to each of the four sfx lists together, so the ping's clip, volume,
        // variation flag and group go in as a set.
        Sound sound = MakeSound(Music.MAIN_TITLE);
        sound.sfxClips.Add(new AudioClip("ping", 1));
        sound.sfxVolumes.Add(1);
        sound.sfxVariations.Add(false);
        sound.sfxGroups.Add(SoundEffect.UI_PING_CONFIRM);
        GameObject camera = Make("Main Camera", new Vector3(0, 0, -10));
        camera.AddComponent<AudioListener>();
        return camera;
    }

    static Texture2D Tex(string name) { return new Texture2D(200, 50) { name = name }; }

    // Title scene with every menu texture 200x50: Play, Controls, Credits and Sound buttons are at
    // GUI y 181, 231, 281 and 331, Back at 591, the three sliders at 306, 356 and 406 from x 412.
    static MainMenuGUI BuildTitle()
    {
        MainMenuGUI menu = null;
        Host.Build(() =>
        {
            MakeSoundAndCamera();
            var card = Make("FadeCard", Vector3.zero).AddComponent<SpriteRenderer>();
            card.color = new Color(0, 0, 0, 0);
            var roll = Make("CreditsRoll", Vector3.zero).AddComponent<CreditsRoll>();
            roll.duration = 3;
            // The roll becomes a prefab; the credits test then reads the running roll through
            // menu.activeCred.
            Host.MakePrefab(roll.gameObject);
            menu = Make("Menu", Vector3.zero).AddComponent<MainMenuGUI>();
            menu.FadeOut = card.gameObject.AddComponent<FadeMaterial>();
            menu.cred = roll;
            menu.CreditsSpawner = Make("CreditsSpawner", new Vector3(0, -300, 0));
            menu.bg = Tex("bg");
            menu.controlsBG = Tex("controlsBG");
            menu.play = menu.play1 = menu.controls = menu.controls1 = menu.credits = menu.credits1 = Tex("button");
            menu.back = menu.back1 = menu.soundTexture = menu.soundTexture1 = menu.Soundbar = Tex("button");
            menu.myGUISKIN = new GUISkin();
            menu.slideshow = new Texture[] { Tex("slide") };
            menu.slideshowSpeed = 50;
        });
        // Scene 1 builds a Level1 object, which the Play test looks for to tell that the load
        // happened.
        Host.RegisterScene(1, () => Make("Level1", Vector3.zero));
        // 160 steps let the menu's GUI fade in; the assert checks alpha is nearly 1 before any
        // click.
        Host.Step(160);
        Assert.True(GUI.color.a > 0.98f);
        return menu;
    }

    static bool Shows(string texture) { return Host.GuiCalls.Any(c => c.kind == "Texture" && c.text == texture); }

    [Fact]
    public void TitleControlsOpenAndCloseSoundSlidersSetVolumesAndPlayFadesOutIntoSceneOne()
    {
        MainMenuGUI menu = BuildTitle();
        // x 512 is the middle of a 200-wide button starting at x 412; y 250 falls in Controls (231
        // to 281), and y 610 below hits Back (591 to 641).
        Host.Click(512, 250);
        Host.Step(2);
        Assert.True(Shows("controlsBG"));
        Host.Click(512, 610);
        Host.Step(2);
        Assert.True(Shows("bg"));
        Assert.False(Shows("controlsBG"));

        Host.Click(512, 350);
        Host.Step(2);
        // Sliders start at x 412 and are 200 wide, so clicks at 512, 462 and 562 land at one half,
        // one quarter and three quarters of the bar, read back near 5, 2.5 and 7.5.
        Host.Click(512, 320);
        Host.Step();
        Host.Click(462, 370);
        Host.Step();
        Host.Click(562, 420);
        Host.Step(2);
        float[] sliders = Host.GuiCalls.Where(c => c.kind == "Slider").Select(c => c.value).ToArray();
        Assert.Equal(new[] { 5.005f, 2.5075f, 7.5025f }, sliders.Select(v => (float)System.Math.Round(v, 4)));
        Sound sound = Sound.getInstance();
        // Master volume is the slider value over 10; sfx and music are further scaled by 0.967 and
        // 0.14.
        Assert.Equal(sliders[0] / 10f, sound.masterVolume, 4);
        Assert.Equal(sliders[1] * 0.967f / 10f, sound.sfxVolume, 4);
        Assert.Equal(sliders[2] * 0.14f / 10f, sound.mxVolume, 4);
        Host.Click(512, 610);
        Host.Step(5);
        Assert.True(Shows("bg"));

        // y 200 hits Play (181 to 231), which plays the confirm ping.
        Host.Click(512, 200);
        Host.Step();
        Assert.Contains("ping", Host.Sounds);
        // 60 steps in, the fade is past half and scene 1 is not loaded; 45 more finish the load,
        // destroying the menu while the Sound instance survives.
        Host.Step(60);
        Assert.True(GUI.color.a < 0.5f);
        Assert.Null(GameObject.Find("Level1"));
        Host.Step(45);
        Assert.NotNull(GameObject.Find("Level1"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(menu == null);
        Assert.True(sound != null);
    }

    [Fact]
    public void CreditsFadeTheMenuOutUntilTheRollIsGoneThenBackIn()
    {
        MainMenuGUI menu = BuildTitle();
        // y 300 hits Credits (281 to 331).
        Host.Click(512, 300);
        // After 110 steps the menu has faded out and the roll, spawned at the spawner's y -300,
        // has moved up.
        Host.Step(110);
        Assert.True(GUI.color.a < 0.01f);
        Assert.True(menu.activeCred != null);
        Assert.True(menu.activeCred.transform.position.y > -300);
        // With a roll duration of 3, 45 more steps remove it while the GUI is still dark; 100 more
        // fade the GUI back in.
        Host.Step(45);
        Assert.True(menu.activeCred == null);
        Assert.True(GUI.color.a < 0.05f);
        Host.Step(100);
        Assert.True(GUI.color.a > 0.98f);
    }
}
