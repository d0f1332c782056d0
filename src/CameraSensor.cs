/*
 * Sets direction flags on the scene's MainCameraBehavior from a trigger whose sensorLabel must be
 * North, South, West or East, capitalized or lowercase. When an object tagged PlayerCamera enters,
 * the sensor raises its own direction and clears the opposite one. Unless lockList already holds a
 * lock for that direction, it also frees that axis and drops every lock for the opposite side.
 * Leaving the trigger only clears the direction flag.
 */
using UnityEngine;

public class CameraSensor : Util {

	public string sensorLabel;
	
	
	
	// Use this for initialization
	void Start () {
		// mainCamera is inherited, not declared here; Start runs after every Awake at scene load,
		// so the camera's lockList already exists by the first trigger.
		mainCamera = FindObjectOfType<MainCameraBehavior>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//if the player enters the sensor activate the movment in the camera
	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag.Equals("PlayerCamera")) {
			
			if(sensorLabel == "North" || sensorLabel == "north") {
				mainCamera.up = true;
				mainCamera.down = false;
				if(!mainCamera.lockList.Contains("up")){				
					mainCamera.lockYaxis = false;
					// Remove drops only the first match, and LockCameraDetection can add the same
					// string twice, so this loops until none is left: ["down","down","left"]
					// becomes ["left"].
					while(mainCamera.lockList.Contains("down")){
						mainCamera.lockList.Remove("down");
					}
				}
			} else if (sensorLabel == "South" || sensorLabel == "south") {
				mainCamera.down = true;
				mainCamera.up = false;
				if(!mainCamera.lockList.Contains("down")){				
					mainCamera.lockYaxis = false;
					while(mainCamera.lockList.Contains("up")){
						mainCamera.lockList.Remove("up");
					}
				}
				
			} else if (sensorLabel == "West" || sensorLabel == "west") {
				mainCamera.left = true;
				mainCamera.right = false;
				if(!mainCamera.lockList.Contains("left")){				
					mainCamera.lockXaxis = false;
					while(mainCamera.lockList.Contains("right")){
						mainCamera.lockList.Remove("right");
					}
				}
					
			} else if (sensorLabel == "East" || sensorLabel == "east") {
				mainCamera.right = true;
				mainCamera.left = false;
				if(!mainCamera.lockList.Contains("right")){				
					mainCamera.lockXaxis = false;
					while(mainCamera.lockList.Contains("left")){
						mainCamera.lockList.Remove("left");
					}
				}
				
			} else {
				Debug.Log("Error: mislabeled sensor OnTriggerEnter2D from" +sensorLabel);
			}
			
		}
	}
	
	//if the player leaves the sensor deactivate the movment in the camera
	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.tag.Equals("PlayerCamera")) {			
			if(sensorLabel == "North" || sensorLabel == "north") {
				mainCamera.up = false;
			} else if (sensorLabel == "South" || sensorLabel == "south") {
				mainCamera.down = false;
			} else if (sensorLabel == "West" || sensorLabel == "west") {
				mainCamera.left = false;
			} else if (sensorLabel == "East" || sensorLabel == "east") {
				mainCamera.right = false;
				
			} else {
				Debug.Log("Error: mislabeled sensor OnTriggerExit2D from " + sensorLabel);
			}
		}
	}
	
}
