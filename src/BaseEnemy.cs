using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy behaviour on top of Entity: chase, wall sliding, knockback and stun states, bleeding and a
/// delayed death. All timers count logic steps, not seconds.
/// </summary>
public class BaseEnemy : Entity {

    //Damage: done to target on hit
    public int damage;

    //On hitStun: enemy is unable to action while set to true
    public bool hitStun;
    /// <summary>
    /// Set by shield blocks; runs the shorter knockback branch in InitializeStun, ending once the
    /// timer passes half of hitStunDuration.
    /// </summary>
    public bool stun;
    
    //Status flags prior to getting vision on player 
    public bool alert;

    //timers/TicksHolders for short actionchange states
    public int hitStunTimer;
    /// <summary>
    /// Counts steps while dying; the enemy is removed once it passes 6, so death plays out over
    /// about 8 steps.
    /// </summary>
    public int deathDelayTimer;
	
    //Can either be set or inherited based on enemy to set stun length on each enemy hit
    public int hitStunDuration;

    //Knockback vector3 on enemy
    protected Vector3 knockback;
    //Contains distance between enemy and player this cycle -- used more in subclasses
    public float distance;

    //Movement direction of enemy this cycle
    public Vector2 movementDirection;

    //Distance between enemy and player where they stop moving and start attacking 
    public float hitRange;

    //status flags when damage dealt on parried weapon
    public bool parried;
    /// <summary>
    /// Follows a finished parry knockback; the enemy stops approaching and shows yellow until the
    /// timer passes 40 times hitStunDuration.
    /// </summary>
    public bool parryStun;

    //Status flags when enemy is attacking, telegraphing, or cooling down for attack
    public bool attacking;
    /// <summary>
    /// Not read in this class; subclasses drive the attack stages with the durations and timers
    /// below.
    /// </summary>
    public bool telegraphing;

    //duration for each stage of an attack
    public int telegraphDuration;
    public int attackDuration;
    /// <summary>
    /// recoveryTimer counts up to this value; a sword hit pushes the timer 50 above it, and it does
    /// not count down again.
    /// </summary>
    public int recoveryDuration;

    //counters for each stage of attack
    public int telegraphTimer;
    public int attackTimer;
    public int recoveryTimer;

    //enemy death status and descriptors
    protected bool dead;
    protected bool dying;
    protected bool surprised;
    protected int bleedCount;

    /// <summary>
    /// Not read in this class; subclasses may fill these lists.
    /// </summary>
    public ArrayList MovementInterrupts;
    public List<bool> AttackInterrupts;

    protected Vector3 enemyTarget;

    //Whether or not enemy is pursuing a path
    public bool inPursuit;

    //Set when enemy is hit by a ranged attack
    public bool rangedPull;

    //Navigation mesh area enemy currently belongs to 
    public NavMeshObject myNavMeshArea;

    //Initialization

    void Start () {
    }

    //Logic Step - Happens on simulation timer

    void FixedUpdate()
    {
        //If death status is true, should call the death animations
        if (!Util.paused && dying)
        {
            // While dying, only stun, bleed and cooldown logic run; chasing is skipped so the
            // death plays in place.
            EnemyInheritence();
            // DeathCheck keeps dying set and advances deathDelayTimer until the enemy is removed.
            DeathCheck();
        }
        //If entity is not dead, and alert is true -subclasses must turn alert status to true - then do movement implementations
        else if (!Util.paused && !dead && alert)
        {
            //If enemy and player are in same area -- then distance is distance between them 
            if (myNavMeshArea.playerInside) { distance = Vector2.Distance(Util.player.transform.position, gameObject.transform.position); }
            //Else distance is distance between pre-recorded player position -- from last time period player and enemy existed in the same environment
            else { distance = Vector2.Distance(myNavMeshArea.playerLastSeenPos, gameObject.transform.position); };

            //Direction of movement is towards, vector normalized in direction of player
            movementDirection = (Util.player.transform.position - gameObject.transform.position).normalized;

            //Converts *new* movement vector to a direction for the entity and its animations
            MotionToDirection(movementDirection);

            //If distance is greater than required distance to player   AND   enemy is not currently in parry stun
            if (distance > hitRange && !parryStun ) {

                //Zeros out any directions into wall for enemy, for sliding along walls, no clipping through
                if (neutralCollideNorth && movementDirection.y > 0)
                {
                    // Wall sliding: only the axis pushing into a flagged wall is zeroed, so the
                    // other axis still moves. A wall straight ahead leaves a zero vector and the
                    // enemy stands still.
                    movementDirection = new Vector2(movementDirection.x, 0);
                };
                if (neutralCollideSouth && movementDirection.y < 0)
                {
                    movementDirection = new Vector2(movementDirection.x, 0);
                };
                if (neutralCollideEast && movementDirection.x > 0)
                {
                    movementDirection = new Vector2(0, movementDirection.y);
                };
                if (neutralCollideWest && movementDirection.x < 0)
                {
                    movementDirection = new Vector2(0, movementDirection.y);
                };

                // Moving away from a side clears the flag on the opposite side, so a stale contact
                // cannot keep blocking that axis.
                if (direction.Equals("N")) { neutralCollideSouth = false; }
                else if (direction.Equals("S")) { neutralCollideNorth = false; }
                else if (direction.Equals("E")) { neutralCollideWest = false; }
                else if (direction.Equals("W")) { neutralCollideEast = false; };

                //moves transform in direction, normalized already earlier
                transform.Translate(movementDirection * speed * Time.deltaTime);
            };            

            // Stun and bleed run every alert step, even inside hitRange, so knockback continues
            // while the enemy is in range.
            InitializeStun();
            BleedEffect();
        }
    }

    //enemy logic that doesn't prevent death animations
    protected virtual void EnemyInheritence()
    {
        // Called every step while dying; subclasses that override it must still handle stun, bleed
        // and the sprite layer restore.
        BleedEffect();
        InitializeStun();
        AttackCooldown();
        

        //Restores sprite to the Entity layer a short while after its layer was changed 
        if (mySpriteRenderer != null && !mySpriteRenderer.sortingLayerName.Equals("Entity")) { 
            // Holds the new layer for 4 steps (timer 0 to 3) before restoring Entity with order 1.
            if (spriteChangeDelayTimer < 3) { spriteChangeDelayTimer++; }
            else { mySpriteRenderer.sortingOrder = 1; mySpriteRenderer.sortingLayerName = "Entity"; };
        }; 
    }

    //attackCooldown: Simple method to decrement attack cool down every logic step.
    protected void AttackCooldown()
    {
        // Counts up and stops at recoveryDuration; a timer already above it, as after a sword hit,
        // stays where it is.
        if (recoveryTimer < recoveryDuration)
        {
            recoveryTimer++;
        };
    }

    /// <summary>
    /// Same wall sliding as in FixedUpdate, for subclasses that compute their own
    /// movementDirection.
    /// </summary>
    protected void NegotiateWalls()
    {
        //Negotiate Wall changes in sliding along walls for enemies
        if (neutralCollideNorth && movementDirection.y > 0)
        {
            movementDirection = new Vector2(movementDirection.x, 0);
        };
        if (neutralCollideSouth && movementDirection.y < 0)
        {
            movementDirection = new Vector2(movementDirection.x, 0);
        };
        if (neutralCollideEast && movementDirection.x > 0)
        {
            movementDirection = new Vector2(0, movementDirection.y);
        };
        if (neutralCollideWest && movementDirection.x < 0)
        {
            movementDirection = new Vector2(0, movementDirection.y);
        };

        //Define wall-trust for collision
        if (direction.Equals("N")) { neutralCollideSouth = false; }
        else if (direction.Equals("S")) { neutralCollideNorth = false; }
        else if (direction.Equals("E")) { neutralCollideWest = false; }
        else if (direction.Equals("W")) { neutralCollideEast = false; };
    }

    //initializeStun: props up on parent class impacts to enemies and is shared for all child classes
    //Stun effects: flash and move enemy away 
    protected virtual void InitializeStun()
    {
        //Enemy in hitstun, has been stabbed or cut with sword, end here
        if (hitStun)
        {
            //Currently uses vector corrections to stop enemies from clipping through walls on attacks
            if (hitStunTimer > hitStunDuration) {
                // Ends after hitStunDuration + 2 steps, since the timer counts from 0 and must
                // exceed the duration.
                hitStun = false;
                mySpriteRenderer.color = Color.white;
                hitStunTimer = 0;
            }
            else
            {
                // Knockback is rechecked every step, so a wall reached partway through stops that
                // axis. The probe is 5 units, matching the push distance.
                knockback = Vector3CollisionCorrection(knockback, 5);
                gameObject.transform.position += knockback * 5;
                hitStunTimer++;
            };            
        }
        //stun, ranged attack analog for hitstun
        else if (stun)
        {
            //Same scenario as for hitstun, shoot enemy and it flashes and is knocked back like cut with sword
            if (hitStunTimer > hitStunDuration / 2f)
            {
                // Half length: with hitStunDuration 10 this ends once the timer passes 5, after 7
                // steps.
                stun = false;
                mySpriteRenderer.color = Color.white;
                hitStunTimer = 0;
            }
            else
            {
                knockback = Vector3CollisionCorrection(knockback, 5);
                transform.position += knockback * 5;
                hitStunTimer++;
            }
        }
        //Enemy got sword parried, additional timer, they will be knocked back sufficiently far to create an opportunity for player movement
        else if (parried)
        {
            //knockback is greater, times are longer
            if (hitStunTimer > hitStunDuration * 7)
            {
                // Parry goes straight into parryStun with a fresh timer, so the enemy stays unable
                // to approach for longer.
                hitStunTimer = 0;
                parried = false;
                parryStun = true;
            }
            else
            {
                // A small push of 0.1 per step, spread over about 7 times hitStunDuration steps.
                knockback = Vector3CollisionCorrection(knockback, .1f);
                gameObject.transform.position += knockback * .1f;
                hitStunTimer++;
            };
        }
        //after sword parry, the enemy just stands there, can't move, flashes for a while
        else if (parryStun)
        {
            // With hitStunDuration 10 the yellow stand-still lasts 402 steps.
            if(hitStunTimer > hitStunDuration * 40)
            {
                hitStunTimer = 0;
                parryStun = false;
                mySpriteRenderer.color = Color.white;
            }
            else {
                mySpriteRenderer.color = Color.yellow;
                hitStunTimer++;
            }
        }
    }

    //Mark an enemy as 'alert' and surprised
    protected virtual void SetAlert(bool alertEnemy)
    {
        // Only the first alert sets surprised, so a subclass can react once to spotting the
        // player.
        if (alertEnemy && !alert)
        {            
            alert = true;
            surprised = true;                        
        }
    }

    //Bleeding: after enough bleed stacks, deal flat extra damage
    protected void BleedEffect ()
    {
        // Resets on the third bleeding hit, dealing 5 damage with a red spark; below 3 nothing
        // happens.
        if(bleedCount > 2)
        {
            GameObject hitSpark = (GameObject)Instantiate(Util.player.HitSpark, gameObject.transform.position, Quaternion.identity);
            hitSpark.GetComponent<SpriteRenderer>().color = Color.red;
            healthChange(-5, 0);
            bleedCount = 0;
        };
    }	

    //Required for keeping track of player position after loss of line of sight
    public void ChangeNavArea(NavMeshObject navi)
    {
        // An enemy with no starting area never takes on a new one and keeps logging.
        if(myNavMeshArea == null) { Debug.Log("Enemy not assigned NavMeshArea: " + gameObject.name); }
        else if(navi != myNavMeshArea && !myNavMeshArea.playerInside) {
            myNavMeshArea = navi;
        };
    }

    ///called in hitbox method
    virtual public void OnTriggerEnter2D(Collider2D other)
    {
		// Sword hit: 5 units of knockback right away, hitStun starts, 1 damage, and the enemy
		// becomes alert.
		if (other.gameObject.tag.Equals ("FriendlyWeapon")){
            knockback = Vector3CollisionCorrection((transform.position - Util.player.transform.position).normalized, 5);
            hitStun = true;
            transform.position += knockback * 5;
            // Pushes recovery 50 steps past its current value, which delays attacks that wait for
            // the full recovery.
            recoveryTimer += 50; 
            // Places the spark offset from the enemy by the same gap as between the player and the
            // spark emitter.
            Instantiate(Util.player.HitSpark, gameObject.transform.position + (Util.player.transform.position - Util.player.HitSparkEmitter.position), Quaternion.identity);         
            healthChange(-1, 0);
			alert = true;
		} else if (other.gameObject.tag.Equals ("Navigation")) {
            // Navigation zones answer IsPlayerWithin with this enemy, which lets them set its
            // area.
            other.gameObject.SendMessage("IsPlayerWithin", this);
		}
    }


    //Makes a legal-ish movement direction Vector2 from a vector3
    protected Vector2 Vector3CollisionCorrection(Vector3 oldVec, float magnitude)
    {
        // Probes each axis on its own with a 20x20 box cast over the given length. An axis that
        // would hit a blocker is zeroed and its wall flag set. z is dropped.
        Vector2 newVector = new Vector2(oldVec.x, oldVec.y);

        //Horizontal corrections
        if (newVector.x < 0)
        {
            neutralCollideWest = false;
            // The flag is cleared first, so it ends up true only if this cast finds a blocker.
            RaycastHit2D[] myVectorCheckHitsX = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(20, 20), 0.0f, new Vector2(newVector.x, 0), magnitude);

            foreach (RaycastHit2D myHit in myVectorCheckHitsX)
            {
                // When not attacking, the player blocks movement like a wall. When attacking, only
                // Neutral and Fence block, so the enemy can close on the player.
                if (!attacking)
                {
                    if (myHit.collider.gameObject.tag.Equals("Neutral") || myHit.collider.gameObject.tag.Equals("Player") || myHit.collider.gameObject.CompareTag("Fence"))
                    {
                        neutralCollideWest = true;
                        newVector.x = 0;
                        break;
                    };
                }
                else if (attacking)
                {
                    if (myHit.collider.gameObject.tag.Equals("Neutral") || myHit.collider.gameObject.CompareTag("Fence"))
                    {
                        neutralCollideWest = true;
                        newVector.x = 0;
                        break;
                    };
                };
            };
        }
        else if (newVector.x > 0)
        {
            neutralCollideEast = false;
            RaycastHit2D[] myVectorCheckHitsX = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(20, 20), 0.0f, new Vector2(newVector.x, 0), magnitude);

            foreach (RaycastHit2D myHit in myVectorCheckHitsX)
            {
                if (!attacking)
                {
                    if (myHit.collider.gameObject.tag.Equals("Neutral") || myHit.collider.gameObject.tag.Equals("Player") || myHit.collider.CompareTag("Fence"))
                    {
                        neutralCollideEast = true;
                        newVector.x = 0;
                        break;
                    };
                }
                else if (attacking)
                {
                    if (myHit.collider.gameObject.tag.Equals("Neutral") || myHit.collider.CompareTag("Fence"))
                    {
                        neutralCollideEast = true;
                        newVector.x = 0;
                        break;
                    };
                };
            };
        };

        //Vertical corrections
        if (newVector.y < 0)
        {
            neutralCollideSouth = false;
            RaycastHit2D[] myVectorCheckHitsY = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(20, 20), 0.0f, new Vector2(0, newVector.y), magnitude);

            foreach (RaycastHit2D myHit in myVectorCheckHitsY)
            {
                if (!attacking)
                {
                    if (myHit.collider.gameObject.tag.Equals("Neutral") || myHit.collider.gameObject.tag.Equals("Player") || myHit.collider.CompareTag("Fence"))
                    {
                        neutralCollideSouth = true;
                        newVector.y = 0;
                        break;
                    };
                }
                else if (attacking)
                {
                    if (myHit.collider.gameObject.tag.Equals("Neutral") || myHit.collider.CompareTag("Fence"))
                    {
                        neutralCollideSouth = true;
                        newVector.y = 0;
                        break;
                    };
                };
            };
        }
        else if (newVector.y > 0)
        {
            neutralCollideNorth = false;
            RaycastHit2D[] myVectorCheckHitsY = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(20, 20), 0.0f, new Vector2(0, newVector.y), magnitude);
            foreach (RaycastHit2D myHit in myVectorCheckHitsY)
            {
                if (!attacking)
                {
                    if (myHit.collider.gameObject.tag.Equals("Neutral") || myHit.collider.gameObject.tag.Equals("Player") || myHit.collider.CompareTag("Fence"))
                    {
                        neutralCollideNorth = true;
                        newVector.y = 0;
                        break;
                    };
                }
                else if (attacking)
                {
                    if (myHit.collider.gameObject.tag.Equals("Neutral") || myHit.collider.CompareTag("Fence"))
                    {
                        neutralCollideNorth = true;
                        newVector.y = 0;
                        break;
                    };
                };
            };
        };

        // A zero axis means blocked or no motion along that axis; the result is not normalized
        // again.
        return newVector;
    }

    //Triggered for each shield parry type
    virtual public void ShieldBlocked(GameObject other) { stun = true; knockback = Vector3CollisionCorrection((transform.position - other.gameObject.transform.position).normalized, 5); }
    /// <summary>
    /// Parry knockback is short: a 0.1 probe, then a 0.1 push each step in InitializeStun.
    /// </summary>
    virtual public void ShieldParry(GameObject other) { parried = true; knockback = Vector3CollisionCorrection((transform.position - other.gameObject.transform.position).normalized, 0.1f); }

    /// <summary>
    /// Subclasses call this on a projectile hit. It counts bleed stacks, deals 1 damage and starts
    /// hitStun with a half-length knockback from the projectile.
    /// </summary>
    protected void ProjectileCollision(ProjectileBehavior other)
    {
        Instantiate(Util.player.HitSpark, other.gameObject.transform.position, Quaternion.identity);
        other.HitReceiver(this);
        if (other.causesBleeding) { bleedCount++; };
        
        healthChange(-1, 0);
        hitStun = true;
        // Not collision corrected here; InitializeStun corrects it on the next step.
        knockback = (transform.position - other.gameObject.transform.position).normalized / 2;
        alert = true;
        rangedPull = true;
        
    }

    //Enemy collide functions
    override public void OnEnemyCollisionEnterNorth(Collider2D other)
    {
    }
    override public void OnEnemyCollisionEnterSouth(Collider2D other)
    {
    }
    override public void OnEnemyCollisionEnterEast(Collider2D other)
    {
    }
    override public void OnEnemyCollisionEnterWest(Collider2D other)
    {
    }

    public void OnEnemyCollisionExitNorth(Collider2D other)
    {
    }
    public void OnEnemyCollisionExitSouth(Collider2D other)
    {
    }
    public void OnEnemyCollisionExitEast(Collider2D other)
    {
    }
    public void OnEnemyCollisionExitWest(Collider2D other)
    {
    }

    //Weapon Collider Collisions
    public void OnEnemyWeaponCollisionEnterNorth(Collider2D other)
    {
    }
    public void OnEnemyWeaponCollisionEnterSouth(Collider2D other)
    {
    }
    public void OnEnemyWeaponCollisionEnterEast(Collider2D other)
    {
    }
    public void OnEnemyWeaponCollisionEnterWest(Collider2D other)
    {
    }

    public void OnEnemyWeaponCollisionExitNorth(Collider2D other)
    {
    }
    public void OnEnemyWeaponCollisionExitSouth(Collider2D other)
    {
    }
    public void OnEnemyWeaponCollisionExitEast(Collider2D other)
    {
    }
    public void OnEnemyWeaponCollisionExitWest(Collider2D other)
    {
    }

    //Projectile collisions
    public void OnEnemyProjectileCollisionEnterNorth(Collider2D other)
    {
    }
    public void OnEnemyProjectileCollisionEnterSouth(Collider2D other)
    {
    }
    public void OnEnemyProjectileCollisionEnterEast(Collider2D other)
    {
    }
    public void OnEnemyProjectileCollisionEnterWest(Collider2D other)
    {
    }

    public void OnEnemyProjectileCollisionExitNorth(Collider2D other)
    {
    }
    public void OnEnemyProjectileCollisionExitSouth(Collider2D other)
    {
    }
    public void OnEnemyProjectileCollisionExitEast(Collider2D other)
    {
    }
    public void OnEnemyProjectileCollisionExitWest(Collider2D other)
    {
    }


    /// <summary>
    /// Touching the player blocks movement on that side the same way a wall does.
    /// </summary>
    protected void OnPlayerCollisionEnterNorth(Collider2D other)
    {
        neutralCollideNorth = true;
    }
    protected void OnPlayerCollisionEnterSouth(Collider2D other)
    {
        neutralCollideSouth = true;
    }
    protected void OnPlayerCollisionEnterEast(Collider2D other)
    {
        neutralCollideEast = true;
    }
    protected void OnPlayerCollisionEnterWest(Collider2D other)
    {
        neutralCollideWest = true;
    }

    protected void OnPlayerCollisionExitNorth(Collider2D other)
    {
        neutralCollideNorth = false;
    }
    protected void OnPlayerCollisionExitSouth(Collider2D other)
    {
        neutralCollideSouth = false;
    }
    protected void OnPlayerCollisionExitEast(Collider2D other)
    {
        neutralCollideEast = false;
    }
    protected void OnPlayerCollisionExitWest(Collider2D other)
    {
        neutralCollideWest = false;
    }

   


    //MovementToDirection:Converts Movement Vector to the correct direction -- defined slightly above diagonal motion
    protected void MotionToDirection(Vector2 movVector)
    {
        // 0.71 is about sin 45°, so only vectors within 45° of an axis change facing. When both
        // axes pass, the vertical call runs last and wins. A zero vector leaves facing unchanged.
        if (movVector.x < -0.71f)
        {
            SetDirection('l');
        }
        else if (movVector.x > 0.71f)
        {
            SetDirection('r');
        }
        if (movVector.y < -0.71f)
        {
            SetDirection('d');
        }
        else if (movVector.y > 0.71f)
        {
            SetDirection('u');
        }
    }

    //HealthChange: plays the hit sound, then applies the parent health change
    override public void healthChange(int healthDamage, int armorDamage)
    {
        // The slash sound plays on every change through here, including bleed damage and healing.
        Sound.playEffect(SoundEffect.SWORD_SLASH);
        base.healthChange(healthDamage, armorDamage);
    }

    //DirectionToAttack: Changes the weapon collider whenever an enemy's direction changes
    protected void DirectionToAttack(Vector2 movVector, bool forwardAtk, bool behindAtk, bool rightAtk, bool leftAtk)
    {

        //Assign proper attack sides to each object based on direction of movement (normalized based on 45 degrees for each direction)
        if (movVector.x < -0.71f)
        {
            SetDirection('l');
            if (forwardAtk) { NeutralColliderWest.gameObject.tag = "EnemyWeapon"; }
            if (behindAtk) { NeutralColliderEast.gameObject.tag = "EnemyWeapon"; }
            if (rightAtk) { NeutralColliderNorth.gameObject.tag = "EnemyWeapon"; }
            if (leftAtk) { NeutralColliderSouth.gameObject.tag = "EnemyWeapon"; }
        }
        else if (movVector.x > 0.71f)
        {
            SetDirection('r');
            if (forwardAtk) { NeutralColliderEast.gameObject.tag = "EnemyWeapon"; }
            if (behindAtk) { NeutralColliderWest.gameObject.tag = "EnemyWeapon"; }
            if (rightAtk) { NeutralColliderSouth.gameObject.tag = "EnemyWeapon"; }
            if (leftAtk) { NeutralColliderNorth.gameObject.tag = "EnemyWeapon"; }
        };

        //for vertical - same as above code
        if (movVector.y < -0.71f)
        {
            SetDirection('d');
            if (forwardAtk) { NeutralColliderSouth.gameObject.tag = "EnemyWeapon"; }
            if (behindAtk) { NeutralColliderNorth.gameObject.tag = "EnemyWeapon"; }
            if (rightAtk) { NeutralColliderWest.gameObject.tag = "EnemyWeapon"; }
            if (leftAtk) { NeutralColliderEast.gameObject.tag = "EnemyWeapon"; }
        }
        else if (movVector.y > 0.71f)
        {
            SetDirection('u');
            if (forwardAtk) { NeutralColliderNorth.gameObject.tag = "EnemyWeapon"; }
            if (behindAtk) { NeutralColliderSouth.gameObject.tag = "EnemyWeapon"; }
            if (rightAtk) { NeutralColliderEast.gameObject.tag = "EnemyWeapon"; }
            if (leftAtk) { NeutralColliderWest.gameObject.tag = "EnemyWeapon"; }
        };
    }

    //ResetHitBoxes: Resets all direction colliders back to plain enemy colliders
    protected void ResetHitBoxes()
    {
        NeutralColliderNorth.gameObject.tag = "Enemy";
        NeutralColliderSouth.gameObject.tag = "Enemy";
        NeutralColliderEast.gameObject.tag = "Enemy";
        NeutralColliderWest.gameObject.tag = "Enemy";
    }

    public virtual void ShadowStrike() {
        Destroy(gameObject);
    }


    //Death Check overwritten to store damage ratio
    override protected void DeathCheck()
    {
        // Runs from healthChange and every dying step, but acts only at health 0.
        if (health < 1)
        {
            if (deathDelayTimer > 6)
            {
                // Counts once, when the delay ends. The sprite and colliders are turned off, but
                // the object is not destroyed.
                Entity.dataCollector.updateDamageRatio("hit", maxHealth);
                dead = true;
                if (mySpriteRenderer != null) { mySpriteRenderer.enabled = false; }
                NoClip(true);
                if (DeathExplosion != null)
                {
                    Sound.playEffect(SoundEffect.THUMP_DISTORTED);
                    Instantiate(DeathExplosion, gameObject.transform.position, gameObject.transform.rotation);
                }
                deathDelayTimer = 0;
                // Clearing dying with dead set stops all further FixedUpdate logic.
                dying = false;
            }
            else
            {
                deathDelayTimer++;
                dying = true;
            }
        }
    }
}
