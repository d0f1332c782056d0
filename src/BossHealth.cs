/*
 * Draws a boss health bar across the bottom of the screen: a black background texture, a red fill
 * whose width comes from healthBarLength, and an icon to its left. Start reads maxHealth from pc
 * and sizes the fill texture. OnGUI only reads the stored length and checks for zero health, so
 * adjustCurrentHealth must be called after pc.health changes for the fill to track it.
 */
using UnityEngine;

public class BossHealth : MonoBehaviour
{
    public Texture symbolTexture;
    public Texture healthBarTexture;
    public BigBoss pc;
    int maxHitPoints;
    GUIStyle currentStyle = null;
    Texture2D fillTexture;
    float healthBarLength = 0;
    float startBarSize = 0;
    float offsetx = 0;
    float offsety = 0;
    float barx = 0;
    float bary = 0;
    float xPosPic = 0;
    float yPosPic = 0;

    // Use this for initialization
    void Start ()
    {
        startBarSize = Screen.width / 1.5f;
        healthBarLength = startBarSize;
        offsetx = 6;
        offsety = 7;
        bary = 14;
        xPosPic = 64;
        barx = (xPosPic + 5);
        yPosPic = 1.25f * Screen.height;
        maxHitPoints = pc.maxHealth;
        healthBarLength = Screen.width / (1.5f);
        // Sized like the background texture; StretchToFill scales it to the fill rect in any case.
        fillTexture = new Texture2D(healthBarTexture.width, healthBarTexture.height);
    }

    void OnGUI()
    {
        InitStyles();

        GUI.color = new Color(0, 0, 0, 0.75f);
        GUI.color = Color.black;
        // Draw background bar and then the health bar on top
        GUI.DrawTexture(new Rect(Screen.width / 6, Screen.height - 2 * healthBarTexture.height, Screen.width / 1.5f, 32), healthBarTexture, ScaleMode.StretchToFill, true, 8);
        // Health Bar
        GUI.color = Color.red;
        if (pc.health != 0)
        {
            // The fill is inset 3 px from the background, its width is clamped between 1 and the
            // full bar width, and its height is 32 - offsety = 25.
            GUI.DrawTexture(new Rect(Screen.width / 6 + 3, 3 + Screen.height - 2 * healthBarTexture.height, Mathf.Clamp(healthBarLength, 1, Screen.width / 1.5f), 32 - offsety), fillTexture, ScaleMode.StretchToFill, true, 8);
        }

        // The icon is 40 px square, placed just left of the bar and 5 px below its top.
        GUI.DrawTexture(new Rect(Screen.width / 6 - 40, Screen.height - 2 * healthBarTexture.height + 5, 40, 40), symbolTexture);

    }

    void InitStyles()
    {
        // Built once; later GUI calls reuse the style and its texture.
        if (currentStyle != null)
            return;
        currentStyle = new GUIStyle(GUI.skin.box);
        currentStyle.normal.background = MakeTex(2, 2, Color.red); 
    }
    Texture2D MakeTex(int width, int height, Color col)
    {

        /* 
         * @Description: Creates Texture for GUI boxes
         */

        Color[] pix = new Color[width * height];

        for (int i = 0; i < pix.Length; i++)
            pix[i] = col;

        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();

        return result;
    }

    public void adjustCurrentHealth()
    {
        /* 
         * @Description: Updates Health Bar
         */

        if (pc.health < 0)
        {
            pc.health = 0;
        }

        if (pc.health > maxHitPoints)
        {
            pc.health = maxHitPoints;
        }

        if (maxHitPoints < 1)
        {
            maxHitPoints = 1;
        }

        // The length is the full bar width divided by max/health, with that ratio capped at
        // maxHitPoints. Example: a screen 1200 wide gives 800; with max 100 and health 50 that is
        // 800 / 2 = 400, and with health 100 it is 800.
        healthBarLength = (Screen.width / 1.5f) / (Mathf.Clamp((float)maxHitPoints / pc.health, 0, maxHitPoints));
    }

    /// <summary>
    /// Returns red for any hitPoints.
    /// </summary>
    public Color adjustMood(int hitPoints)
    {
        return Color.red;
    }
}
