using UnityEngine;
using System.Collections.Generic;

/* Main camera Behavior takes care of everything camera located.
 * currently things being tracked are the tile borders so the movment of the locks
 * will work dynamically
 * Keep in mind that this will have to be manually set up for every level so everything that you are working on is 
 * going to look really really weird when you are setting up the tiles
 * 
 * NOTE THIS IS NONFUNCTIONAL ON ITS OWN: THE BASE UTIL CLASS
 * KEEPS ALL VALUES AS GLOBAL THUS THIS CAN ONLY BE RUN ON A NEW FILE AFTER
 * THIS IS CALLED!!!!!
 * 
 	****Put any script that you need to runs after all the Awake Functions have been called in the start function***
	****Put any Input listener in the Update Function***
 	****Put any physics interactions in the FixedUpdate function***
 	****Put any Animation Code in the LateUpdate Function***
 */
public class MainCameraBehavior : Util{

	
	
	//these are the movment variables how is the camera moving
	//we default the camera to only track the Y axis becasue of the level design
	//if that would change these trackers will have to be adjusted.
	public bool left 		= false;
	public bool right 		= false;
	public bool down 		= false;
	public bool up   		= false;
	public bool lockYaxis   = false;
	public bool lockXaxis  	= false; 
	public bool gameActive  = false;
	
	//used when checking something of importance
	public List<string> lockList;
	
	//these are our variables for the transitions
	public float width;
	public float height;
	public bool transition = false;
	public Vector3 transitionVector;
	public Vector3 initialVector;
	private float  transitionTime;
	private float lerpFrac;
	
	public CameraSensor [] mCamControlSensors; 

	public GameObject SaveIcon;
	
	public FadeMaterial fadingcard;
	
	public GameObject CharacterSelectMenu;
	
	// Use this for initialization
	//this funcion sets up variable setup adjust accordingly if you need to.
	void Awake () {
		// Awake throws if no SelectionIcon is in the scene.
		player = FindObjectOfType<PlayerController>();
		lockList = new List<string>(4);
		fadingcard = FindObjectOfType<FadeMaterial>();
		CharacterSelectMenu = FindObjectOfType<SelectionIcon>().parentMenu;
		// The camera starts locked on Y with down set.
		lockYaxis = true;
		down = true;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		if(zoomed){
			CinematicZoom();
		}
		
		//if the game is active and meant to track the camera this is run
		if(gameActive){
			//if the camera is meant to do a transition this is run
			if(transition){
				// The divisor 1 makes the slide last one second; Lerp clamps frac above 1.
				lerpFrac = (Time.time - transitionTime)/1;
				transform.position = Vector3.Lerp(initialVector, transitionVector, lerpFrac);
				// Ending within 0.1 units leaves the camera slightly short of the target; the axes
				// stay locked until sensors unlock them.
				if(Vector3.Distance(transform.position, transitionVector) < .1f){
					transition = false;
				}
			//if we arent transitioning track the player on the correct axis as long as the axis isnt locked
			}else{
				TrackPlayerXAxis();
				TrackPlayerYAxis();		
			}
		}

	}
	
	public void SaveGUI(bool on) {
                if(SaveIcon != null) {
                        if(on) {
                                SaveIcon.SetActive(true);
                        }
                        else {
                                SaveIcon.SetActive(false);
                        }
                }
	}
	
	//if the player isnt on a border tracky on the Y Axis 
	//check locks and set the camera as well as only move if there isnt a lock there.
	public void TrackPlayerYAxis(){
		
		//if you are to track the camera on this axis this is what is run
		if(!lockYaxis){
			transform.position = new Vector3(transform.position.x, player.transform.position.y, transform.position.z);
			up = false;
			down = false;
		}
		
	}
	
	//if the player isnt on a border tracky on the X Axis
	//check locks and set the camera as well as only move if there isnt a lock there. 
	public void TrackPlayerXAxis(){
		
		//if you are to track the camera on this axis this is what is run
		if(!lockXaxis){
			transform.position = new Vector3(player.transform.position.x, transform.position.y, transform.position.z);
			left = false;
			right = false;
		}
		
	}

	//this function is called for a transition which causes the camera to intialize
	//variables to lerp between settings in update
	public void LoadNextTile(string direction, float borderThickness) {
		 transition = true; 
		 lockYaxis = true;
		lockXaxis = true;
		initialVector = transform.position;
		 transitionTime = Time.time;
		if(direction.Equals("up")||direction.Equals("Up")){
			// The offset is a tile's height or width plus borderThickness so the camera lands on
			// the centre of the next tile.
			transitionVector = new Vector3(transform.position.x, transform.position.y + height+borderThickness, transform.position.z);
		}else if(direction.Equals("down")||direction.Equals("Down")){
			transitionVector =new Vector3(transform.position.x, transform.position.y - height - borderThickness, transform.position.z);
		}else if(direction.Equals("left")||direction.Equals("Left")){
			transitionVector =new Vector3(transform.position.x - width -borderThickness, transform.position.y, transform.position.z);
		}else if(direction.Equals("right")||direction.Equals("Right")){
			transitionVector =new Vector3(transform.position.x + width + borderThickness, transform.position.y, transform.position.z);
		}else{
			Debug.Log("Error: Mislabeled Direction LoadNextTile()");
		}
		
	}

	
	
	//these vars control the zoomed functions
 	public bool zoomed				= false;
 	/// <summary>
 	/// zoomTimer counts FixedUpdate steps, not seconds.
 	/// </summary>
 	public int zoomTimer			= 0;
 	public int zoomDuration			= 0;
 	private Vector3 preZoomLocation;
	
	//called the first time a boss is seen, starts up the zoom values
	public void CinematicZoom(Vector3 loc, int duration){
		Debug.Log("called zoom");
		if(!zoomed){
			zoomed = true;
			preZoomLocation = this.gameObject.transform.position;
			zoomDuration = duration;
		}
		// Moves to loc only on the first step; after duration steps the camera returns to where it
		// stood before the zoom.
		if(zoomTimer == 0){
			this.gameObject.transform.position = loc;
		}
		zoomTimer++;
		if(zoomTimer > duration){
			this.gameObject.transform.position = preZoomLocation;
			zoomTimer = 0;
			zoomed = false;
		}
	}
	
	//called each time, checks timer values to see if it is done or not
	public void CinematicZoom(){
		Debug.Log("continued zoom");
		zoomTimer++;
		if(zoomTimer > zoomDuration){
			this.gameObject.transform.position = preZoomLocation;
			zoomTimer = 0;
			zoomed = false;
		}
	}
	
	//used for telling if the list actually has what it says it has
	public void printLockList(){
		Debug.Log (lockList.Count);
		foreach(string s in lockList){
			Debug.Log(s);
		}
	}

	
	//turns the sensors on if they are meant to be on or off
	public void ActivateGame(bool on, int SaveFileID) {
		if(on){
			// I am putting this here to speed up the loading process
			// This makes it so the game only triggers loading after
			// The activate Game boolean is fired. 
			
			InitializeUtilTools(SaveFileID);
			gameActive = true;
			
			foreach(CameraSensor c in mCamControlSensors) {
			    c.gameObject.SetActive(true);
			}
		}
		else{
				// deactivate all the sensors.
				gameActive = false;
			foreach(CameraSensor c in mCamControlSensors) {
					c.gameObject.SetActive(false);
			}
		}
	}
}
