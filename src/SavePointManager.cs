using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Maps save point names to their GameSaveObject and moves the player and camera to one of them.
/// </summary>
public class SavePointManager : Util
{
    public string defaultStartingPoint;

    private Dictionary<string,GameSaveObject> SavePointList = new Dictionary<string, GameSaveObject>();

    // Use this for initialization
	void Start ()
    {
        // An empty name in the inspector falls back to the "Blacksmith" point, so that name must
        // be registered through addToList.
        if(defaultStartingPoint.Equals(string.Empty))
	    {
            defaultStartingPoint = "Blacksmith";
	    }
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

    /// <summary>
    /// A null or unknown name spawns at defaultStartingPoint; if that key is missing too, the
    /// dictionary lookup throws KeyNotFoundException.
    /// </summary>
    public void SpawnHere(string input)
    {
        if (input != null)
        {
            if (SavePointList.ContainsKey(input))
            {
                var temp = SavePointList[input];
                // Loads the room's toggle tiles before the player is moved there.
                temp.SpawnTile.LoadEnvironment();
                player.transform.position = temp.SpawnPoint.transform.position;
                player.checkPoint = temp;
                // The camera takes the spawn x and y but keeps its own z, so its depth never
                // changes.
                mainCamera.transform.position = new Vector3(temp.SpawnPoint.transform.position.x, temp.SpawnPoint.transform.position.y, mainCamera.transform.position.z);
                return;
            }
            else
            {
                var temp = SavePointList[defaultStartingPoint];
                temp.SpawnTile.LoadEnvironment();
                player.transform.position = temp.SpawnPoint.transform.position;
                mainCamera.transform.position = new Vector3(temp.SpawnPoint.transform.position.x, temp.SpawnPoint.transform.position.y, mainCamera.transform.position.z);
                player.checkPoint = temp;
            }
        }
        else
        {
            var temp = SavePointList[defaultStartingPoint];
            temp.SpawnTile.LoadEnvironment();
            player.transform.position = temp.SpawnPoint.transform.position;
            mainCamera.transform.position = new Vector3(temp.SpawnPoint.transform.position.x, temp.SpawnPoint.transform.position.y, mainCamera.transform.position.z);
            player.checkPoint = temp;
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate name, so each save point name may be registered only
    /// once.
    /// </summary>
    public void addToList(string a,GameSaveObject b)
    {
        SavePointList.Add(a, b);
    }
}
