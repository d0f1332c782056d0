using UnityEngine;

/// <summary>
/// Holds no behaviour; Start and Update do nothing.
/// </summary>
public class Crossbowman : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
