/*
 * Moves an arrow forward along its up axis by SpeedMagnitude on each unpaused physics step,
 * sweeping a box ahead first to find what it would hit. A player arrow stops at Neutral-tagged
 * walls and notifies every enemy it crosses without being removed. An enemy arrow tells the player
 * which side it came from and also stays alive, ending only at walls or on timeout.
 */
using UnityEngine;

public class ArrowBehavior : ProjectileBehavior
{
    public float SpeedMagnitude;
    public bool enemy;
    public int height;
    public int width;

    // Use this for initialization
    void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void FixedUpdate ()
    {
        if (Util.paused)
            return;
        FlyForward();

        // Inside FixedUpdate, Time.deltaTime is the fixed timestep, so timeOutDuration is measured
        // in seconds of game time.
        timeOutTimer += Time.deltaTime;
	    if(timeOutTimer>=timeOutDuration)
	        Destroy(gameObject);
	}

    private void FlyForward()
    {
        // The sweep length is this step's travel, SpeedMagnitude, plus height.
        RaycastHit2D[] hit = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(width, 1), 0,                                           //<-- using brid(box)cast specify size of collider as first(width of area we want to project onto) and third is the angle. 
                                               gameObject.transform.up,                                             // the angle is the direction of projection
                                               SpeedMagnitude + height);

        
        foreach (RaycastHit2D a in hit)
        {
            if (!enemy)
            {
                // wall
                if (a.collider.gameObject.tag.Equals("Neutral"))
                {
                    Destroy(gameObject);
                    break;
                }
                // Enemy
                else if (a.collider.gameObject.tag.Equals("Enemy"))
                {
                    // get hitbox
                    var other = a.collider.gameObject.GetComponent<EnemyHitbox>();
                    if (other != null)
                    {
                        // get BaseEnemy
                        var baseEnemy = other.parent;
                        if (baseEnemy != null)
                        {
                            baseEnemy.gameObject.SendMessage("ProjectileCollision", this);
                        }
                    }
                }
            }
            else
            {
                if (a.collider.gameObject.CompareTag("Player"))
                {
                    // get hitbox
                    var other = a.collider.gameObject.GetComponent<PlayerHitboxHandler>();


                    // Receiver collision direction check
                    Vector2 direction = (gameObject.transform.position - a.collider.gameObject.transform.position).normalized;

                    if (direction.x < -.71f)
                    {
                        other.parent.OnEnemyProjectileCollisionEnterWest(this);
                    }
                    else if (direction.x > .71f)
                    {
                        other.parent.OnEnemyProjectileCollisionEnterEast(this);
                    }
                    else if (direction.y < -.71f)
                    {
                        other.parent.OnEnemyProjectileCollisionEnterSouth(this);
                    }
                    else if (direction.y > .71f)
                    {
                        other.parent.OnEnemyProjectileCollisionEnterNorth(this);
                    }

                }
                else if (a.collider.gameObject.tag.Equals("Neutral"))
                {
                    // Destroy is deferred to the end of the frame, so after the break the move at
                    // the end of FlyForward still runs this step.
                    Destroy(gameObject);
                    break;
                }
            }
        }
        transform.position += transform.up * SpeedMagnitude;
    }
}
