using UnityEngine;

/// <summary>
/// Shows or hides this object's sprite to act as a pause screen.
/// </summary>
public class PlaceholderUI : Util
{
	private SpriteRenderer mySpriteRenderer;

	// Use this for initialization
	void Start ()
	{
		// PauseScreen needs a SpriteRenderer on the same object.
		mySpriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	// Switch On/Off Pause Screen
	public void PauseScreen(bool on)
	{
		if (on) {
			mySpriteRenderer.enabled = true;
		} else {
			mySpriteRenderer.enabled = false;
		}

	}

}
