/*
 * Each frame, sweeps a width by 1 box from height units above this object straight down to its
 * position. Every player hitbox and enemy hitbox it touches is told to change its sprite layer to
 * layerName and layerOrderNum, and Enemy-tagged colliders without an EnemyHitbox are skipped.
 */
using UnityEngine;

/// <summary>
/// Used if the hitbox/render sprite needs to change layers on specific tiles.
/// </summary>
public class SwitchLayerCollider : MonoBehaviour 
{
	public string layerName; 
	
	public int layerOrderNum;

	public int height;

	public int width;

	void Start () 
	{
	
	}

	void Update()
	{
	    // At (4,0) with height 3, the sweep starts at (4,3) and ends at (4,0).
	    RaycastHit2D[] hit = Physics2D.BoxCastAll(new Vector2(this.gameObject.transform.position.x,this.gameObject.transform.position.y+height), new Vector2(width, 1), 0,                                           
                                               -Vector2.up,                                             
                                               height);

	    foreach(RaycastHit2D a in hit)
	    {
	        if(a.collider.gameObject.tag.Equals("Player"))
	        {
                var other = a.collider.gameObject.GetComponent<PlayerHitboxHandler>();
                other.parent.ChangeSpriteLayer(layerName, layerOrderNum);
	        }

		    if(a.collider.gameObject.tag.Equals("Enemy"))
		    {
			    var other = a.collider.gameObject.GetComponent<EnemyHitbox>();
			    if(other != null)
				    other.parent.ChangeSpriteLayer(layerName, layerOrderNum);
		    }
	    }
	}
}
