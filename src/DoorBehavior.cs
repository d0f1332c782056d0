using System;
using UnityEngine;

/// <summary>
/// Moves the player to the tile this door points to when the player touches it, spending a regular
/// key if the door is locked.
/// </summary>
public class DoorBehavior : Util {

    public bool locked;
    public bool bossLocked;
    public bool bossDoor;
    public bool transition;

    public TileData tilePointedTo;
    public TileData tileLeaving;

    public String direction;

    public float borderThickness;

    public DoorBehavior oppositeDoor;

    // Use this for initialization
    void Start() {        
        mainCamera = GameObject.FindObjectOfType<MainCameraBehavior>();
        player = GameObject.FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter2D(Collider2D other) {
        //check to see if player is the thing coming in contact with this component 
        if (other.gameObject.tag.Equals("Player")) {
            //check to see if this is a transition tile. If so then let garbage collector get a crack at it.
            if (transition) {
                // Forces a garbage collection at transition doors before the tile swap happens.
                System.GC.Collect();
            }

            // Contact is ignored while the player is in hit stop, in hit stun, or has controls
            // disabled, so a locked door keeps its key until a later contact.
            if (!player.hitStop && !player.hitStun && !player.controlsDisabled) {
                if (locked && player.regKeys > 0) {
                    // Unlocking is permanent for this door object, so only one key is spent.
                    player.regKeys -= 1;
                    locked = false;
                }

                if (!locked) {
                    if (bossDoor) {
                        Sound.stopMusic(true);
                    }

                    //PlayerController instantiation destroy prevention
                    tilePointedTo.LoadEnvironment();

                    mainCamera.LoadNextTile(direction, borderThickness);
                    player.LoadTileLocation(direction, oppositeDoor, this);
                    tileLeaving.UnloadTile();

                    tilePointedTo.LoadEnvironment();
                }
            }
        }
    }

    public void LoadNewTile(){
        tilePointedTo.LoadTile();
    }
}
