/*
 * Keeps a room's enemies and toggle tiles switched off until the room is entered. Start copies
 * each enemy's position into spawnLocations at the same index and then deactivates everything.
 * LoadTile activates the enemies, UnloadTile deactivates them and puts survivors back at their
 * spawn positions, and LoadEnvironment shows the toggle tiles.
 */
using UnityEngine;

public class TileData : Util
{
    public bool bossRoom;

	public GameObject[] EnemyList;

    public GameObject[] ToggleTiles;

    public Vector3[] spawnLocations;

    int debugcount;

	// Use this for initialization
	void Start ()
	{
        debugcount = 0;
	    int counter = 0;
        // Overwrites any inspector values, so after Start spawnLocations matches EnemyList in
        // length.
        spawnLocations = new Vector3[EnemyList.Length];
		foreach (var enemy in EnemyList) 
		{
		    debugcount++;
            spawnLocations[counter] = enemy.transform.position;
			enemy.SetActive (false);
		    counter++;
		}
	    UnloadTile();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

    public void UnloadTile()
    {
        int counter = 0;

        foreach (var enemy in EnemyList)
        {
            if (enemy != null)
            {
                enemy.SetActive(false);
                enemy.transform.position = spawnLocations[counter];
            }
            // Advanced even for destroyed entries, which keeps each enemy paired with its own
            // spawn slot.
            counter++;
        }

        foreach (var ToggleTile in ToggleTiles)
        {
            ToggleTile.SetActive(false);
        }
    }

    public void LoadTile()
    {
		foreach (var enemy in EnemyList) 
		{
		    if (enemy != null)
		    {
		        enemy.SetActive(true);
            }

            // In a boss room every entry must carry BigBoss. A destroyed entry is skipped.
            if(bossRoom && enemy != null)
            {
                enemy.GetComponent<BigBoss>().prevAlert = false;
            }
            
		}
    }

    public void LoadEnvironment()
    {
        foreach (var ToggleTile in ToggleTiles)
        {
            if (ToggleTile != null)
            {
                ToggleTile.SetActive(true);
            }
        }
    }
}
