/*
 * Draws three skill bars for the warrior, marked with sword, shield and arrow icons. Each bar has
 * a current length drawn as a green box and a red trail that Update lowers toward it. depletebar,
 * empty and replenish set the current lengths, and replenish reads the warrior controller's
 * timers. Lengths run from 0 to 255, and OnGUI clamps drawn widths to 5..245.
 */
using UnityEngine;

public class WarriorRefresh : MonoBehaviour 
{
	public Texture barTexture;
	private float barLength1;
	private float barLength2;
	private float barLength3;
	
	private float barLength1_red;
	private float barLength2_red;
	private float barLength3_red;
	/// <summary>
	/// Full length of every bar; the tick marks and the one-third depletion step are derived from
	/// it.
	/// </summary>
	private float originalBarLength;
	
	private int swordSkillTime;
	
	public WarriorController wc;
	
	private GUIStyle currentStyle = null;
	private Texture2D blankTexture;
	
	private float offsetx = 0;
	private float offsety = 0;
	private float barx = 0;
	private float bary = 0;
	
	private Color currentColor;
	public Texture swordIcon;
	public Texture shieldIcon;
	public Texture arrowIcon;
	// Use this for initialization
	void Start ()
    {
	    barx = 69f;
	    bary = 14f;
	    originalBarLength = 255;
		barLength1 = originalBarLength;
 		barLength2 = originalBarLength;
 		barLength3 = originalBarLength;
		
		barLength1_red = originalBarLength;
 		barLength2_red = originalBarLength;
 		barLength3_red = originalBarLength;
		
		// Opaque green, used for the box style's texture.
		currentColor = new Color(0,1.0f,0,1.0f);
		blankTexture = new Texture2D(1,1);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The red trail falls 2 per frame for bars 1 and 2 and 1 per frame for bar 3. When it is
		// not above the current length it snaps to it, so a refill shows at once while a loss
		// shows as a shrinking red strip.
		if (barLength1_red > barLength1)
		{
			barLength1_red -= 2;
		}
		else
		{
			barLength1_red = barLength1;
		}
		if (barLength2_red > barLength2)
		{
			barLength2_red -= 2;
		}
		else
		{
			barLength2_red = barLength2;
		}
		if (barLength3_red > barLength3)
		{
			barLength3_red -= 1;
		}
		else
		{
			barLength3_red = barLength3;
		}
	}
	
	void OnGUI()
	{
		InitStyles();
		GUI.color = new Color(0,0,0,0.75f);
		// Icons are drawn at one sixth of the sword icon's size, so the panel is widened on the
		// left by that width plus 5.
		GUI.DrawTexture(new Rect(barx-swordIcon.width/6f-5, bary + 30, originalBarLength+swordIcon.width/6f, 60), blankTexture);
		// Bar 1 and its icon are hidden while the length is 1 or less.
		if (barLength1-1 > 0) 
		{
			GUI.color = Color.red;
			GUI.DrawTexture(new Rect(barx, bary + 30, Mathf.Clamp(barLength1_red, 5f, 245f),12), blankTexture);
			GUI.color = Color.white;
			GUI.Box(new Rect(barx, bary + 30, Mathf.Clamp(barLength1, 5f, 245f),12), " ",currentStyle);
			GUI.DrawTexture(new Rect(barx-swordIcon.width/6f, bary + 30, swordIcon.width/6f, swordIcon.height/6f), swordIcon);
		}
		GUI.color = Color.red;
		// Bar 2's red trail and shield icon are always drawn; only its box needs a length above 1.
		GUI.DrawTexture(new Rect(barx, bary + 50, Mathf.Clamp(barLength2_red, 5f, 245f),12), blankTexture);
		GUI.color = Color.white;
		if (barLength2-1 > 0) 
		{
			GUI.Box(new Rect(barx, bary + 50, Mathf.Clamp(barLength2, 5f, 245f),12), " ",currentStyle);
		}
		GUI.DrawTexture(new Rect(barx-swordIcon.width/6f, bary + 50, swordIcon.width/6f, swordIcon.height/6f), shieldIcon);
		if (barLength3-1 > 0) 
		{
			GUI.color = Color.red;
			GUI.DrawTexture(new Rect(barx, bary + 70, Mathf.Clamp(barLength3_red, 5f, 245f),12), blankTexture);
			GUI.color = Color.white;
			GUI.Box(new Rect(barx, bary + 70, Mathf.Clamp(barLength3, 5f, 245f),12), " ",currentStyle);
			GUI.DrawTexture(new Rect(barx-swordIcon.width/6f, bary + 70, swordIcon.width/6f, swordIcon.height/6f), arrowIcon);
		}
		GUI.color = Color.white;
		// Ticks sit at 0, 85, 170 and 245 pixels from the bar start.
		GUI.DrawTexture(new Rect(barx, bary + 80, 2,10), blankTexture);
		GUI.DrawTexture(new Rect(barx +originalBarLength/3, bary + 80, 2,10), blankTexture);
		GUI.DrawTexture(new Rect(barx+(2*originalBarLength)/3, bary + 80, 2,10), blankTexture);
		GUI.DrawTexture(new Rect(barx + originalBarLength-10, bary + 80, 2,10), blankTexture);
	}
	
	public void depletebar(int barIndex)
	{
		if ( barIndex == 1 ) 
		{
			// Removes one third, 85, per call, so three calls take a full 255 bar to 0.
			barLength1 = barLength1 - originalBarLength/3;
		}
	}

	/// <summary>
	/// Only bars 1 and 2 can be emptied; other indexes do nothing.
	/// </summary>
	public void empty(int barIndex)
	{
		if ( barIndex == 1 ) 
		{
			barLength1 = 0f;
		}
		else if ( barIndex == 2 ) 
		{
			barLength2 = 0f;
		}
	}
	
	public void replenish(int barIndex)
	{
		if ( barIndex == 1 ) 
		{
			// Scales the timer to a fraction of its full count: a sword timer of 60 gives 0.5 and
			// a 127.5 bar. The shield's full count is 40 and the arrow's is 90.
			float percent = wc.swordSkillTimer / 120f;
			barLength1 = originalBarLength*percent;
		}
		else if ( barIndex == 2 ) 
		{
			float percent = wc.shieldSkillTimer / 40f;
			barLength2 = originalBarLength*percent;
		}
		else if ( barIndex == 3 )
		{
			float percent = wc.arrowTimer / 90f;
			barLength3 = originalBarLength*percent;
		}
	}
	
	private void InitStyles()
	{
		// Built once; later GUI calls reuse the style and its 2x2 texture.
		if (currentStyle != null)
			return;
		currentStyle = new GUIStyle( GUI.skin.box );
		currentStyle.normal.background = MakeTex( 2, 2, currentColor);
	}
	
	/// <summary>
	/// Apply uploads the pixels set by SetPixels so the texture shows them.
	/// </summary>
	private Texture2D MakeTex(int width, int height, Color col )
	{
        Color[] pix = new Color[width * height];
        for(int i = 0; i < pix.Length; ++i)
        {
            pix[i] = col;
        }
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();
        return result;
	}
}
