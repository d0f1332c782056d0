/*
 * Holds the data shared by projectiles: damage, speed, a bleeding flag and a timeout counter that
 * subclasses advance. HitReceiver and DestroyParent both just destroy the projectile's GameObject.
 */
using Assets.MelsalioAssets.Scripts;
using UnityEngine;

public class ProjectileBehavior : MonoBehaviour
{
    public int damage;
    public Vector2 speed; 

    public float timeOutDuration;
    protected float timeOutTimer;

    public bool causesBleeding;

    public GameObject firedFrom;

    // Use this for initialization
    void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    public void HitReceiver(BaseEnemy other)
    {
        Destroy(gameObject);
    }

    public void DestroyParent()
    {
        Destroy(gameObject);
    }
}
