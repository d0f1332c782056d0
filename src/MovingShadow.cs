/*
 * While parent.flight is set, slides a shadow from its spawn point to target over one second from
 * parent.startingTime, and removes itself once the parent is gone.
 */
using UnityEngine;

public class MovingShadow : MonoBehaviour 
{
	public AOE_Projectile parent;
	public Vector3 target;
	private Vector3 startingPosition;
	// Use this for initialization
	void Start () 
	{
		startingPosition = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( parent == null) 
		{
			Destroy(this.gameObject);
			return;
		}
		Vector2 direction = (target - this.gameObject.transform.position).normalized;
		if (parent.flight) 
		{
			// Half a second in gives 0.5; Lerp clamps values above 1, which keeps the shadow on
			// target.
			float transitionPercent = (Time.time - parent.startingTime)/1f;
			this.gameObject.transform.position = Vector3.Lerp(startingPosition, target, transitionPercent);
		}
	}
}
