/*
 * Once a FriendlyWeapon-tagged collider enters its trigger, the wall turns off its own Collider2D
 * and loses 0.01171875 alpha per frame, about 85 frames from opaque.
 */
using UnityEngine;

public class IllusoryWall : MonoBehaviour
{
    private Color temp;
    private SpriteRenderer mySpriteRenderer;
    private bool catchFadeIn = false;

    // Use this for initialization
    void Start()
    {
        mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(catchFadeIn)
        {
            FadeIn();
        }

    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("FriendlyWeapon"))
        {
            catchFadeIn = true;
            temp = mySpriteRenderer.color;
            temp.a = 1;
        }
    }

    public void FadeIn()
    {
        collider2D.enabled = false;
        catchFadeIn = true;
        // The stop test reads the alpha stored by the previous call, so fading stops on the frame
        // after alpha goes negative.
        if (temp.a < 0) return;

        temp = mySpriteRenderer.color;
        temp.a -= 0.01171875f;
        mySpriteRenderer.color = temp;
    }
}
