/*
 * Draws three cooldown bars for nc's skills, with sword, shield and arrow icons, over a dark panel
 * with tick marks. Each bar has a green length and a red trail. Callers set the green length
 * through depletebar, empty and replenish, and Update slides the trail down toward it. The full
 * length is 255 px.
 */
using UnityEngine;

public class NinjaRefresh : MonoBehaviour
{
    public Texture barTexture = null;

    float barLength1 = 0;
    float barLength2 = 0;
    float barLength3 = 0;
    float barLength1_red = 0;
    float barLength2_red = 0;
    float barLength3_red = 0;
    /// <summary>
    /// The full bar length; the tick marks and the one-third steps are derived from it.
    /// </summary>
    float originalBarLength = 0;

    int swordSkillCooldownDuration;
    int swordSkillTime;
    public NinjaController nc;

    GUIStyle currentStyle = null;
    Texture2D blankTexture;
    float offsetx = 0;
    float offsety = 0;
    float barx = 0;
    float bary = 0;
    float xPosPic = 0;
    Color currentColor;

    public Texture swordIcon;
    public Texture shieldIcon;
    public Texture arrowIcon;

    // Use this for initialization
    void Start()
    {
        xPosPic = 64;
        barx = (xPosPic + 5);
        bary = 14;
        originalBarLength = 255;
        barLength1 = originalBarLength;
        barLength2 = originalBarLength;
        barLength3 = originalBarLength;
        barLength1_red = originalBarLength;
        barLength2_red = originalBarLength;
        barLength3_red = originalBarLength;
        currentColor = new Color(0, 1, 0, 1);
        blankTexture = new Texture2D(1, 1);
    }

    void Update ()
    {
        // A trail above its bar shrinks 2 px per frame, and otherwise it snaps to the bar. Drops
        // therefore animate, e.g. 255 to 170 takes about 43 frames, while rises are instant.
        if (barLength1_red > barLength1)
        {
            barLength1_red -= 2f;
        }
        else
            barLength1_red = barLength1;
        if (barLength2_red > barLength2)
        {
            barLength2_red -= 2f;
        }
        else
            barLength2_red = barLength2;
        if (barLength3_red > barLength3)
        {
            barLength3_red -= 2f;
        }
        else
            barLength3_red = barLength3;
    }

    void OnGUI()
    {
        InitStyles();

        GUI.color = new Color(0, 0, 0, 0.75f);  

        // A dark panel behind all three bars, widened on the left to cover the icons.
        GUI.DrawTexture(new Rect(barx -swordIcon.width/6f - 5, bary + 30, originalBarLength + swordIcon.width/6f, 65), blankTexture);

        if (barLength1 > 1)
        {
            GUI.color = Color.red;
            // Widths are clamped to 5..245 px, so a full 255 bar draws at 245.
            GUI.DrawTexture(new Rect(barx, bary + 30, Mathf.Clamp(barLength1_red, 5, 245), 12), blankTexture);
            GUI.color = Color.white;
            // The colour is white so the green style texture shows unchanged.
            GUI.Box(new Rect(barx, bary + 30, Mathf.Clamp(barLength1, 5, 245), 12), " ", currentStyle);
            GUI.DrawTexture(new Rect(barx - swordIcon.width / 6f, bary + 30, swordIcon.width/6f, swordIcon.height/6f), swordIcon);
        }

        // Unlike bars 1 and 3, bar 2's red trail and its icon are drawn even when the bar is
        // empty.
        GUI.color = Color.red;
        GUI.DrawTexture(new Rect(barx, bary + 50, Mathf.Clamp(barLength2_red, 5, 245), 12), blankTexture);
        GUI.color = Color.white;
        if (barLength2 > 1)
        {
            GUI.Box(new Rect(barx, bary + 50, Mathf.Clamp(barLength2, 5, 245), 12), " ", currentStyle);
        }
        GUI.DrawTexture(new Rect(barx - swordIcon.width / 6f, bary + 50, swordIcon.width / 6f, swordIcon.height / 6f), shieldIcon);

        if (barLength3 > 1)
        {
            GUI.color = Color.red;
            GUI.DrawTexture(new Rect(barx, bary + 70, Mathf.Clamp(barLength3_red, 5, 245), 12), blankTexture);
            GUI.color = Color.white;
            GUI.Box(new Rect(barx, bary + 70, Mathf.Clamp(barLength3, 5, 245), 12), " ", currentStyle);
            GUI.DrawTexture(new Rect(barx - swordIcon.width / 6f, bary + 70, swordIcon.width / 6f, swordIcon.height / 6f), arrowIcon);
        }

        GUI.color = Color.white;
        // The tick marks sit at 0, 85 and 170 px and at 245 px, which is the full length minus 10.
        GUI.DrawTexture(new Rect(barx, bary + 80, 2, 10), blankTexture);
        GUI.DrawTexture(new Rect(barx + originalBarLength / 3, bary + 80, 2, 10), blankTexture);
        GUI.DrawTexture(new Rect(barx + 2*originalBarLength/3, bary + 80, 2, 10), blankTexture);
        GUI.DrawTexture(new Rect(barx + originalBarLength - 10, bary + 80, 2, 10), blankTexture);
    }

    public void depletebar(int barIndex)
    {
        if (barIndex == 1)
        {
            // Bars 1 and 2 lose a third (85 px) per call; the result can go negative, and the
            // clamp in OnGUI keeps the drawn width at least 5.
            barLength1 = barLength1- originalBarLength / 3;
        }
        else if (barIndex == 2)
        {
            barLength2 = barLength2 - originalBarLength / 3;
        }
        else if (barIndex == 3)
        {
            // Bar 3 is set from the hit count rather than reduced. Example: projHitNumber 1 gives
            // 255 * 2/3 = 170.
            float dist = (3f - nc.projHitNumber) / 3f;
            barLength3 = originalBarLength *dist;
        }
    }

    /// <summary>
    /// Setting a bar to 0 hides it in OnGUI (bar 2 keeps its trail and icon) while its trail slides
    /// down.
    /// </summary>
    public void empty(int barIndex)
    {
        if (barIndex == 1)
        {
            barLength1 = 0;
        }
        else if (barIndex == 2)
        {
            barLength2 = 0;
        }
        else if (barIndex == 3)
        {
            barLength3 = 0;
        }
    }

    public void replenish(int barIndex)
    {
        if (barIndex == 1)
        {
            // Each bar is set in proportion to its timer over 48, 300 or 180. Example:
            // swipeSkillTimer 24 gives 255 * 0.5 = 127.5.
            float dist = nc.swipeSkillTimer / 48f;
            barLength1 = originalBarLength * dist;
        }

        else if (barIndex == 2)
        { 
            float dist = nc.shadowSkillTimer / 300f;
            barLength2 = originalBarLength * dist;
        }
        else if (barIndex == 3)
        {
            float dist = nc.shurikenTimer / 180f;
            barLength3 = originalBarLength * dist;
        }
    }

    void InitStyles()
    {
        // Built once; later GUI calls reuse the style and its texture.
        if (currentStyle != null)
            return;
        currentStyle = new GUIStyle(GUI.skin.box);
        // Uses the green currentColor set in Start, so Start must run before the first OnGUI.
        currentStyle.normal.background = MakeTex(2, 2, currentColor);
    }
    Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];

        for (int i = 0; i < pix.Length; i++)
            pix[i] = col;

        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();

        return result;
    }
}
