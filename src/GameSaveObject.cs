using System;
using UnityEngine;
using Assets.MelsalioAssets.Scripts.Data;

public class GameSaveObject : Util
{
    public String SavePointName;
    public GameObject SpawnPoint;
    public TileData SpawnTile;
    public SphereGlow glow;

    // Use this for initialization
    void Start()
    {
        // Registers under SavePointName, so the manager must already exist when this starts.
        FindObjectOfType<SavePointManager>().addToList(SavePointName, this);
        if (glow != null)
        {
            // The glow starts hidden.
            glow.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
