/*
 * Runs the title screen. Update keeps the title music playing, copies slider values into the Sound
 * instance and drives a slideshow counter and the GUI fade in alphaVal. OnGUI draws image buttons
 * for play, controls, credits and sound, or the controls or sound page. At start alphaVal is 0 and
 * transitioning is false, so the slideshow counts first, then the GUI fades in. Play fades out and
 * loads the next scene; credits fades out until the credits roll is gone, then fades back in.
 */
using UnityEngine;

public class MainMenuGUI : MonoBehaviour
{
    public float MasterVolume = 10;
    public float SFXVolume = 10;
    public float BGMVolume = 10;

    public Texture bg;
    public Texture controlsBG;

    public Texture2D play;
    public Texture2D play1;
    public Texture2D controls;
    public Texture2D controls1;
    public Texture2D credits;
    public Texture2D credits1;
    public Texture2D back;
    public Texture2D back1;
    public Texture2D Soundbar;
    public Texture2D soundTexture;
    public Texture2D soundTexture1;

    public GUISkin myGUISKIN;

    Sound sound;
    float prevMaster, prevSFX, prevBGM;

    public FadeMaterial FadeOut;
    public CreditsRoll cred;
    public CreditsRoll activeCred;

    public GameObject CreditsSpawner;
    public Texture[] slideshow;

    /// <summary>
    /// The number of frames each slideshow image holds before it advances; also the counter's
    /// starting value.
    /// </summary>
    public int slideshowSpeed = 100;

    private int slideshowCounter;
    private int slideshowImageNum;
    private float lastFrame;
    private int countDownTimer;

    private bool countDown;
    private bool transitioning;
    private bool playgame;

    /// <summary>
    /// GUI alpha shared by Update and OnGUI. Buttons only accept clicks above 0.98, so the menu
    /// ignores clicks until it has fully faded in.
    /// </summary>
    private float alphaVal;
    private bool controlsMenu;
    public bool soundControl;

    private GUIStyle buttonStyle;

    // Use this for initialization
    void Start()
    {
        sound = Sound.getInstance();
        slideshowCounter = slideshowSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (Sound.getMusicPlaying() == Music.NONE)
        {
            Sound.playMusic(Music.MAIN_TITLE);
        }
        // Volumes are pushed to Sound only when a slider moved since the last frame; sliders run
        // 0.01..10, so slider 10 gives master 1.0, sfx 0.967 and music 0.14.
        if (prevMaster != MasterVolume)
            sound.masterVolume = MasterVolume / 10f;
        if (prevSFX != SFXVolume)
            sound.sfxVolume = SFXVolume * 0.967f / 10f;
        if (prevBGM != BGMVolume)
            sound.mxVolume = BGMVolume * 0.14f / 10f;
        prevMaster = MasterVolume;
        prevBGM = BGMVolume;
        prevSFX = SFXVolume;

        // Play ends here: once the FadeOut material is solid and the GUI alpha is below 0.01,
        // scene index 1 loads and this object is destroyed.
        if(FadeOut.isSolid && alphaVal < 0.01f)
        {
            Application.LoadLevel(1);
            Destroy(this.gameObject);
        }

        // Fade-out branch: alpha drops 0.01 per frame and stops near -0.01.
        if (transitioning && countDown)
        {
            if(alphaVal > -0.01f)
                alphaVal -= 0.01f;
            // With no live credits roll and no game start pending, countDown clears and later
            // frames take the fade-in branch. A sound-page click therefore dips alpha only about
            // 0.01 before it fades back, while credits stay faded until activeCred becomes null.
            if(activeCred == null && playgame == false)
            {
                transitioning = true;
                countDown = false;
            }
        }
        else if (transitioning == false)
        {
            // lastFrame is not assigned in this class, so it stays 0 and the counter drops on
            // every frame after frame 0.
            if (lastFrame < Time.frameCount)
            {
                slideshowCounter--;
            }
            if (slideshowCounter <= 0)
            {
                slideshowCounter = slideshowSpeed;
                // Example: with speed 100 and 3 images, image 1 shows at about frame 100 and image
                // 2 at about frame 200; at about frame 300 the index resets and the fade-in
                // starts.
                if (slideshowImageNum < slideshow.Length - 1)
                {
                    slideshowImageNum++;
                }
                else
                {
                    transitioning = true;
                    slideshowImageNum = 0;
                }
            }
        }
        else
        {
            // Fade-in branch: from 0 it takes about 100 frames to pass 0.99, and then the
            // slideshow counting resumes.
            if (alphaVal <= 0.99f)
                alphaVal += 0.01f;
            else
                transitioning = false;
        }
    }

    void OnGUI()
    {
        GUI.color = new Color(1, 1, 1, alphaVal);

        if (controlsMenu==false && soundControl == false)
        {
            GUI.DrawTexture(new Rect(Screen.width / 2 - bg.width / 2, Screen.height / 3 - bg.height / 2f, bg.width, bg.height), bg);

            buttonStyle = new GUIStyle(GUI.skin.button);
            buttonStyle.active.background = play;
            buttonStyle.normal.background = play;
            buttonStyle.focused.background = play;
            buttonStyle.hover.background = play1;
            // The skin's button style is now this same object, so each background change below
            // alters how the next GUI.Button draws.
            GUI.skin.button = buttonStyle;

                                     
            if (GUI.Button(new Rect(Screen.width / 2 - play.width/2, Screen.height / 3 - 1.5f * play.height, play.width, play.height), " ") &&
                alphaVal > 0.98f)
            {
                Sound.playEffect(SoundEffect.UI_PING_CONFIRM);
                transitioning = true;
                countDown = true;
                playgame = true;
                FadeOut.FadeOut();
            }
            
            buttonStyle.active.background = controls;
            buttonStyle.normal.background = controls;
            buttonStyle.focused.background = controls;
            buttonStyle.hover.background = controls1;
            if (GUI.Button(new Rect(Screen.width / 2 - play.width / 2, Screen.height / 3 - 0.5f * play.height, play.width, play.height), " ") &&
                alphaVal > 0.98f)
            {
                controlsMenu = true;
            }
            
          
            buttonStyle.active.background = credits;
            buttonStyle.normal.background = credits;
            buttonStyle.focused.background = credits;
            buttonStyle.hover.background = credits1;
            if (GUI.Button(new Rect(Screen.width / 2 - play.width / 2, Screen.height / 3 + 0.5f * credits.height, play.width, play.height), " ") &&
                alphaVal > 0.98f)
            {
                transitioning = true;
                countDown = true;
                // The spawned roll is kept in activeCred, which the fade-out branch checks each
                // frame.
                activeCred = (CreditsRoll)Instantiate(cred, CreditsSpawner.transform.position, Quaternion.identity);
            }
            buttonStyle.active.background = soundTexture;
            buttonStyle.normal.background = soundTexture;
            buttonStyle.focused.background = soundTexture;
            buttonStyle.hover.background = soundTexture1;

            if (GUI.Button(new Rect(Screen.width / 2 - play.width / 2, Screen.height / 3 + 1.5f * credits.height, play.width, play.height), " ") &&
                alphaVal > 0.98f)
            {
                transitioning = true;
                countDown = true;
                soundControl = true;
            }
        }  
        else
        {
            if(soundControl || controlsMenu)
            {
                if(controlsMenu)
                {
                    GUI.DrawTexture(new Rect(Screen.width / 2 - controlsBG.width / 2, Screen.height / 2 - controlsBG.height / 2, controlsBG.width, controlsBG.height), controlsBG);
                }               
                // buttonStyle is reused from the last main-menu frame, because it is only rebuilt
                // in the branch above.
                buttonStyle.active.background = back;
                buttonStyle.normal.background = back;
                buttonStyle.focused.background = back;
                buttonStyle.hover.background = back1;
                if (GUI.Button(new Rect(Screen.width / 2 - back.width / 2.1f, Screen.height / 2 +back.height* 4.15f, back.width, back.height), " ") &&
                    alphaVal > 0.98f)
                {
                    // Clearing both flags brings back the main button page on the next OnGUI.
                    controlsMenu = false;
                    soundControl = false;
                }
            }
            // Update keeps the previous values, so it can tell which slider changed.
            if(soundControl)
            {
                myGUISKIN.horizontalSlider.name = "Master Volume";
                // The slider skin stays assigned, so later main-menu frames build buttonStyle from
                // myGUISKIN's button.
                GUI.skin = myGUISKIN;
                MasterVolume = GUI.HorizontalSlider(new Rect(Screen.width / 2 - bg.width / 2, Screen.height / 3 + 1 * play.height, play.width, play.height), MasterVolume, 0.01f, 10.0f);
                GUI.Label(new Rect(Screen.width / 2 - play.width, Screen.height / 3 + 1 * play.height, 2 * play.width, play.height), "Master Volume");
                SFXVolume = GUI.HorizontalSlider(new Rect(Screen.width / 2 - bg.width / 2, Screen.height / 3 + 2 * play.height, play.width, play.height), SFXVolume, 0.01f, 10.0f);
                GUI.Label(new Rect(Screen.width / 2 - play.width, Screen.height / 3 + 2 * play.height, 2 * play.width, play.height), "SFX Volume");
                BGMVolume = GUI.HorizontalSlider(new Rect(Screen.width / 2 - bg.width / 2, Screen.height / 3 + 3 * play.height, play.width, play.height), BGMVolume, 0.01f, 10.0f);
                GUI.Label(new Rect(Screen.width / 2 - play.width, Screen.height / 3 + 3 * play.height, 2 * play.width, play.height), "BGM Volume");
            }
        }
    }
}
