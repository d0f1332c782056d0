using UnityEngine;

public class SphereGlow : MonoBehaviour
{
    private int GlowTimer;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // Picks a new scale in [40, 50] every fifth frame: counts 0 to 4, then rolls.
	    if (GlowTimer > 3)
	    {
	        float randomSize = Random.RandomRange(40f, 50f);
            transform.localScale = new Vector3(randomSize, randomSize, randomSize);
            GlowTimer = 0;
        }
        else
	    {
	        GlowTimer++;
	    }
	}
}
