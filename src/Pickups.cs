/*
 * Draws two key icons at fixed pixel positions with a count label over each; both labels show
 * playerController.regKeys, the first one over the boss-key icon.
 */
using UnityEngine;

public class Pickups : MonoBehaviour {
    public PlayerController playerController;
    public Texture bossKeyTexture;
    public Texture regKeyTexture;

    // Use this for initialization
    void Start () {  
    }
	
	// Update is called once per frame
	void Update () {
    }

    void OnGUI()
    {
        GUI.DrawTexture(new Rect(24, 100, 64, 64), bossKeyTexture, ScaleMode.ScaleAndCrop, true, 1f);
        GUI.Label(new Rect(24, 100, 100, 100), playerController.regKeys + string.Empty);
        GUI.DrawTexture(new Rect(88, 100, 64, 64), regKeyTexture, ScaleMode.ScaleAndCrop, true, 1f);
        GUI.Label(new Rect(88, 100, 100, 100), playerController.regKeys + string.Empty);
    }

    
}
