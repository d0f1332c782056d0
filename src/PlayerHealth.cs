/*
 * Draws the player's health HUD with immediate-mode GUI: a translucent black panel, the bar frame,
 * a red fill and a symbol to its left. Start fixes the layout and reads the controller's maximum
 * health. adjustCurrentHealth clamps the controller's health and recomputes the fill length that
 * OnGUI draws each frame, so it has to run after health changes.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public Texture symbolTexture;
    public Texture healthBarTexture;
    public PlayerController pc;
    private int maxHitPoints = 0;

    private GUIStyle currentStyle = null;
    private Texture2D blankTexture;
    private float healthBarLength;
    private float startBarSize = 0;
    private float facePicLength = 0;
    private float offsetx = 0;
    private float offsety = 0;
    private float barx = 0;
    private float bary = 0;
    private float xPosPic = 0;
    private float yPosPic = 0;

    // Use this for initialization
    void Start()
    {
        healthBarLength = startBarSize;
        facePicLength = 64;
        startBarSize = 255;
        offsetx = 6;
        offsety = 7;
        bary = 14;
        xPosPic = facePicLength;
        barx = xPosPic + 5;
        yPosPic = 0;
        // Read once here; adjustCurrentHealth clamps against this copy.
        maxHitPoints = pc.maxHealth;
        healthBarLength = startBarSize;
        blankTexture = new Texture2D(1, 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    //Handles the rendering of our player's current health bar.
    void OnGUI()
    {
        InitStyles();
        GUI.color = new Color(0, 0, 0, 0.75f);
        // Later draws cover earlier ones, so the panel goes first and the symbol last.
        GUI.DrawTexture(new Rect(barx - 45f, bary - 5f, 300, 35), blankTexture);
        GUI.color = Color.black;
        GUI.DrawTexture(new Rect(xPosPic, 10 + yPosPic, 256, 32), healthBarTexture, ScaleMode.ScaleToFit, true, 8f);
        GUI.color = Color.red;
        if (pc.health != 0) {
            // Skipped at zero health. Otherwise the width is the length minus 6, clamped to
            // 1..245, so a full 255 bar is drawn 245 wide.
            GUI.DrawTexture(new Rect(barx, bary + yPosPic, Mathf.Clamp(healthBarLength - offsetx, 1f, 245f), 32f - offsety), blankTexture);
        }
        GUI.DrawTexture(new Rect(xPosPic - 40, yPosPic + 5, 40, 40), symbolTexture);
    }

    private void InitStyles()
    {
        // Built once; later GUI calls reuse the style and its texture.
        if (currentStyle != null)
            return;
        currentStyle = new GUIStyle(GUI.skin.box);
        currentStyle.normal.background = MakeTex(2, 2, Color.red);
    }

    /// <summary>
    /// Apply uploads the pixels set by SetPixels; without it the texture would not show them.
    /// </summary>
    private Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; ++i)
        {
            pix[i] = col;
        }
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();
        return result;
    }

    public void adjustCurrentHealth()
    {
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
        // The length is 255 divided by max/health. With max 100 and health 50 the ratio is 2, so
        // the fill is 127.5; at health 100 it is 255. At zero health the float ratio is infinite
        // and is clamped to max, giving 2.55.
        healthBarLength = startBarSize / Mathf.Clamp((float)maxHitPoints / pc.health, 0, maxHitPoints);
    }

    public Color adjustMood(int hitPoints)
    {
        return Color.red;
    }
}
