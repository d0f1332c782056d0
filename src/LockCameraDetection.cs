using UnityEngine;

//this is the class which will lock and unlock the locations of the tile borders
public class LockCameraDetection : Util {
	
	public  string AxisLabel;
	
	
	// Use this for initialization
	void Start () {
		mainCamera = FindObjectOfType<MainCameraBehavior>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//if the the player passed a lock sensor lock the camera in that view
	public void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag.Equals("Camera")) {
			// Corner sensor names decide which directions lock; each enter adds an entry, so
			// overlapping borders can add duplicates.
			if (AxisLabel.Equals("X")|| AxisLabel.Equals("x")) {
				mainCamera.lockXaxis = true;
				if(other.gameObject.name.Equals("CameraSensorNW") || other.gameObject.name.Equals("CameraSensorSW")){
					mainCamera.lockList.Add ("left");
				}
				if(other.gameObject.name.Equals("CameraSensorNE") || other.gameObject.name.Equals("CameraSensorSE")){
					mainCamera.lockList.Add ("right");
				}
			}else if (AxisLabel.Equals("Y")|| AxisLabel.Equals("y")) {
				mainCamera.lockYaxis = true;
				if(other.gameObject.name.Equals("CameraSensorNW") || other.gameObject.name.Equals("CameraSensorNE")){
					mainCamera.lockList.Add ("up");
				}
				if(other.gameObject.name.Equals("CameraSensorSW") || other.gameObject.name.Equals("CameraSensorSE")){
					mainCamera.lockList.Add ("down");
				}
			}else{
				Debug.Log("Mislabeled Border Axis: "+AxisLabel+" on "+this.gameObject);
			}
			
		}
	}
	
	//if the the player leaves a lock sensor remove that lock from the list
	public void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.tag.Equals("Camera")) {			
			if (AxisLabel.Equals("X")|| AxisLabel.Equals("x")) {
				if(other.gameObject.name.Equals("CameraSensorNW") || other.gameObject.name.Equals("CameraSensorSW")){
					// List.Remove deletes just one entry, so a duplicate from a second enter stays
					// until its own exit.
					mainCamera.lockList.Remove ("left");
				}
				if(other.gameObject.name.Equals("CameraSensorNE") || other.gameObject.name.Equals("CameraSensorSE")){
					mainCamera.lockList.Remove ("right");
				}
			}else if (AxisLabel.Equals("Y")|| AxisLabel.Equals("y")) {
				if(other.gameObject.name.Equals("CameraSensorNW") || other.gameObject.name.Equals("CameraSensorNE")){ 
					mainCamera.lockList.Remove ("up");
				}
				if(other.gameObject.name.Equals("CameraSensorSW") || other.gameObject.name.Equals("CameraSensorSE")){
					mainCamera.lockList.Remove ("down");
				}
			}else{
				Debug.Log("Mislabeled Border Axis: "+AxisLabel+" on "+this.gameObject);
			}
		}
	}
	
	
}
