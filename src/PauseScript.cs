/*
 * Draws the pause menu while Util's paused flag is set and cinimaticPause is clear. The main page
 * has continue, controls and quit buttons. The controls page shows an image and a back button. The
 * controlsMenu flag picks the page, and it is cleared whenever the game is not paused, so a new
 * pause always opens on the main page.
 */
using UnityEngine;

public class PauseScript : Util
{
    public Texture2D pause_bg;
    public Texture2D continue1;
    public Texture2D continue2;
    public Texture2D controls1;
    public Texture2D controls2;
    public Texture2D quit1;
    public Texture2D quit2;
    public Texture2D controlsBG;
    public Texture2D back;
    public Texture2D back1;

    private bool controlsMenu;
    private GUIStyle buttonStyle;

    public void OnGUI()
    {
        if (!cinimaticPause)
        {

            // A fresh style is built each frame and passed explicitly, so the global skin is not
            // changed.
            buttonStyle = new GUIStyle(GUI.skin.button);
            if (paused && !controlsMenu)
            {
                GUI.DrawTexture(new Rect(Screen.width / 2 - (pause_bg.width / 2), Screen.height/2-pause_bg.height/2, pause_bg.width, pause_bg.height), pause_bg);

                // Continue Button
                buttonStyle.hover.background = continue2;
                buttonStyle.normal.background = continue1;
                buttonStyle.active.background = continue1;               
                // The buttons are stacked one button height apart, at 2, 3 and 4 button heights
                // below the top of the panel, plus an eighth of the screen height.
                if (GUI.Button(new Rect(Screen.width / 2 - (continue1.width / 2),
                                        Screen.height / 2 - pause_bg.height + (2 * continue1.height)+Screen.height/8, continue1.width, continue1.height), string.Empty, buttonStyle))
                {
                    PauseGameState(false);
                }

                // Controls Button
                buttonStyle.hover.background = controls2;
                buttonStyle.normal.background = controls1;
                buttonStyle.active.background = controls1;
                if (GUI.Button(new Rect(Screen.width / 2 - (continue1.width / 2),
                                        Screen.height / 2 - pause_bg.height + (continue1.height*3)+Screen.height / 8, continue1.width, continue1.height), string.Empty, buttonStyle))
                {
                    controlsMenu = true;
                }

                // Back To Main Menu Button
                buttonStyle.hover.background = quit2;
                buttonStyle.normal.background = quit1;
                buttonStyle.active.background = quit1;
                if (GUI.Button(new Rect(Screen.width / 2 - (continue1.width / 2),
                                        Screen.height / 2 - pause_bg.height + (continue1.height*4) + Screen.height / 8, continue1.width, continue1.height), string.Empty, buttonStyle))
                {
                    PauseGameState(false);
                    // Unpauses, destroys the Sound instance's object and loads scene index 0, in
                    // that order.
                    Destroy(Sound.getInstance().gameObject);
                    Application.LoadLevel(0);
                }

            }
            else if (!paused)
            {
                // Resetting here means the controls page never survives an unpause.
                controlsMenu = false;
            }
            else if (controlsMenu)
            {
                GUI.DrawTexture(new Rect(Screen.width / 2 - controlsBG.width / 2, Screen.height / 2 - controlsBG.height / 2, controlsBG.width, controlsBG.height), controlsBG);

                buttonStyle.active.background = back;
                buttonStyle.normal.background = back;
                buttonStyle.focused.background = back;
                buttonStyle.hover.background = back1;
                // Unlike the main page, this page sets focused as well as the other backgrounds.
                if (GUI.Button(new Rect(Screen.width / 2 - back.width / 2.1f, Screen.height / 2 + back.height * 4.15f, back.width, back.height), string.Empty, buttonStyle))
                {
                    controlsMenu = false;
                }
            }
        }
    }
}
