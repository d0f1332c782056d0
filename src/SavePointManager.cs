/*
 * Maps save point names to GameSaveObjects and respawns the player at one of them. SpawnHere loads
 * that point's tile environment, moves the player and the camera there, and records the point as
 * the player's checkpoint. A null or unregistered name falls back to defaultStartingPoint, which
 * Start sets to Blacksmith when it is left empty. It relies on the player and mainCamera fields
 * that Util fills in.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavePointManager : Util
{
    public string defaultStartingPoint;

    private Dictionary<string,GameSaveObject> SavePointList = new Dictionary<string, GameSaveObject>();

    // Use this for initialization
	void Start ()
    {
        if(defaultStartingPoint.Equals(string.Empty))
	    {
            defaultStartingPoint = "Blacksmith";
	    }
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

    public void SpawnHere(string input)
    {
        if (input != null)
        {
            if (SavePointList.ContainsKey(input))
            {
                var savePoint = SavePointList[input];
                savePoint.SpawnTile.LoadEnvironment();
                player.transform.position = savePoint.SpawnPoint.transform.position;
                player.checkPoint = savePoint;
                // The camera keeps its own z, so only its x and y follow the spawn point.
                mainCamera.transform.position = new Vector3(savePoint.SpawnPoint.transform.position.x, savePoint.SpawnPoint.transform.position.y, mainCamera.transform.position.z);
                return;
            }
            else
            {
                // If defaultStartingPoint was never registered, this indexer throws
                // KeyNotFoundException.
                var savePoint = SavePointList[defaultStartingPoint];
                savePoint.SpawnTile.LoadEnvironment();
                player.transform.position = savePoint.SpawnPoint.transform.position;
                mainCamera.transform.position = new Vector3(savePoint.SpawnPoint.transform.position.x, savePoint.SpawnPoint.transform.position.y, mainCamera.transform.position.z);
                player.checkPoint = savePoint;
            }
        }
        else
        {
            var savePoint = SavePointList[defaultStartingPoint];
            savePoint.SpawnTile.LoadEnvironment();
            player.transform.position = savePoint.SpawnPoint.transform.position;
            mainCamera.transform.position = new Vector3(savePoint.SpawnPoint.transform.position.x, savePoint.SpawnPoint.transform.position.y, mainCamera.transform.position.z);
            player.checkPoint = savePoint;
        }
    }

    public void addToList(string savePointName,GameSaveObject savePoint)
    {
        // Dictionary.Add throws ArgumentException when the name is already registered.
        SavePointList.Add(savePointName, savePoint);
    }
}
