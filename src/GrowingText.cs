/*
 * Grows a GUIText's font until it reaches 75 and then holds it for 80 fixed steps. After that it
 * calls FadeOut.FadeOut every step; once that reports solid, the text fades out. 180 steps later
 * the Sound singleton's object is destroyed and scene 0 loads.
 */
using UnityEngine;

public class GrowingText : MonoBehaviour
{
    private GUIText g;
    public FadeMaterial FadeOut;
    int sizetimer = 0;
    int hangtimer = 0;
    int blacktimer = 0;
    float alphaHolder = 1.0f;
    // Use this for initialization
    void Start()
    {
        g = this.gameObject.GetComponent<GUIText>();
    }

    void FixedUpdate()
    {
        // Growth stops as soon as hangtimer starts counting. Trace: sizetimer runs 0, 1, 2; at 2
        // the font grows and the counter restarts, so the font gains one point every two steps.
        if (sizetimer > 1 && hangtimer <= 0)
        {
            g.fontSize++;
            sizetimer = 0;
        }
        sizetimer++;
        if (g.fontSize >= 75)
        {
            hangtimer++;
        }
        if (hangtimer >= 80)
        {
            FadeOut.FadeOut();
            if (FadeOut.isSolid)
            {
                alphaHolder -= 0.01f;
                guiText.material.color = new Color(255f / 255, 152f / 255, 21f / 255, alphaHolder);
                blacktimer++;
                if (blacktimer >= 180)
                {
                    Destroy(Sound.getInstance().gameObject);
                    Application.LoadLevel(0);
                }
            }
        }
    }
}
