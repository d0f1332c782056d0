/*
 * Darkens a blackout sprite by 0.33 alpha each time the player enters one of this object's
 * triggers and lightens it by the same amount on exit, clamping at 1 and 0.
 */
using UnityEngine;

public class BlotOut : MonoBehaviour 
{
    public SpriteRenderer BlackoutBox;

    private Color temp;

    // Use this for initialization
    void Start () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            temp = BlackoutBox.color;

           
            
            // Near the top the step would overshoot, so alpha is set to 1: from 0.7 it becomes 1
            // rather than 1.03.
            if(temp.a>=.66f)
            {
                temp.a = 1;
            }
            else
            {
                temp.a += 0.33f;
            }


             BlackoutBox.color = temp;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {


        if (other.gameObject.tag.Equals("Player"))
        {
            temp = BlackoutBox.color;

             if(temp.a<=.33f)
             {
                 temp.a=0;
             }
             else
             {
            temp.a -= 0.33f;
             }
            
             BlackoutBox.color = temp;

        }
    }
}
