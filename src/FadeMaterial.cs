/*
 * Fades a SpriteRenderer each frame while one of two flags is set. catchFadeIn lowers alpha by
 * 0.01171875, about 85 frames from 1 to 0, and catchFadeOut raises it by 0.015625, 64 frames from
 * 0 to 1. FadeIn and FadeOut select which flag is set, and isSolid reports whether alpha is above
 * 0.9765625.
 */
using Assets.MelsalioAssets.Scripts;
using tk2dRuntime;
using UnityEngine;

public class FadeMaterial : MonoBehaviour
{
    private Color temp;
    public bool catchFadeIn;
    public bool catchFadeOut;

    private SpriteRenderer mySpriteRenderer;
    public bool isSolid;

    // Use this for initialization
    void Start()
    {
        mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (catchFadeIn)
        {
            FadeInExecute();
        }
        else if (catchFadeOut)
        {
            FadeOutExectue();
        }


        if (mySpriteRenderer.color.a > 0.9765625f)
        {
            isSolid = true;
        }else
        {
            isSolid = false;
        }



    }

    public void FadeIn()
    {
        catchFadeIn = true;
        catchFadeOut = false;
        temp = mySpriteRenderer.color;
        // Starting temp at 1 lets the first FadeInExecute pass its below-zero check; that call
        // then rereads the renderer colour.
        temp.a = 1;
    }

    /// <summary>
    /// fade in
    /// </summary>
    void FadeInExecute()
    {
        if (temp.a < 0) return;

        temp = mySpriteRenderer.color;
        temp.a -= 0.01171875f;
        mySpriteRenderer.color = temp;
    }

    /// <summary>
    /// fadeout
    /// </summary>
    void FadeOutExectue()
    {
        temp = mySpriteRenderer.color;
        temp.a += 0.015625f;
        mySpriteRenderer.color = temp;
    }

    public void FadeOut()
    {
        catchFadeOut = true;
        catchFadeIn = false;
        temp = mySpriteRenderer.color;
        temp.a = 0;
    }

}
