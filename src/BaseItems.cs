using UnityEngine;
/*
 * Base Items are the things that the player touches that cause 
 * abilties to be unlocked as well as cause things to happen in game
 * they derive from the Base Pickups class
 * 
  * 	****Put any script that you need to runs after all the Awake Functions have been called in the start function***
	****Put any Input listener in the Update Function***
 	****Put any physics interactions in the FixedUpdate function***
 	****Put any Animation Code in the LateUpdate Function***
 
 */
public class BaseItems : Util {
	public bool touched = false;

	protected virtual void Start(){
	
	}
	
	void Update() {
	
	}
	
	/// <summary>
	/// Only sets the flag; other code must read touched to react to collection.
	/// </summary>
	protected void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag.Equals ("Player")) {
			touched = true;
		}
	}
}
