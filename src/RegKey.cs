using UnityEngine;

public class RegKey : BaseItems
{
	
	// Update is called once per frame
	void Update ()
    {

        // The item counts only once: the object is destroyed in the same frame that touched is
        // seen.
        if (touched)
        {
            player.regKeys++;
            Destroy(this.gameObject);
        }
	}
}
