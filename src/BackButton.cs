using UnityEngine;

public class BackButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Destroys the persistent sound object before loading scene 0, which is expected to create a
	/// new one.
	/// </summary>
	public void OnMouseDown()
	{
		Destroy (Sound.getInstance ().gameObject);
		Application.LoadLevel (0);
	}
}
