using UnityEngine;
using System.Collections.Generic;
using Assets.MelsalioAssets.Scripts.Data;
using Assets.YomiAssets.Scripts.Data;

//Base class for all moving, damageable entities
public class Entity : Util {

    /// <summary>
    /// Shared by all entities; each call to Inheritance overwrites it.
    /// </summary>
    protected static Util util;

    //int health on entity
    public int health;                  

    //maximum health for status values after health damage
    public int maxHealth;               

    //player resource, used for parries on shield
    public int resources;

    public int maxResource;             

    //armor for unrestricted hit/charge attacks
    public int armor;                   

    //armor that can be regained
    public int maxArmor;                

    //movement speed
    public float speed;

    //acceleration for momentum based movement
    public float acceleration;

    //string representing facing direction for entity
    public string direction;            

    public string motionDirection;


    /// <summary>
    /// Not read in these classes.
    /// </summary>
    public bool strafing;               //Temporary root for movement comply while attacking

    // -- collision trust bools
    public bool neutralCollideNorth;    //Collider collide True/False on north End
    /// <summary>
    /// Wall flags set by the neutral colliders and box casts; movement code zeroes the axis toward
    /// a flagged side.
    /// </summary>
    public bool neutralCollideSouth;    //Collider Collide True/False on south end
    public bool neutralCollideEast;     //Collider Collide True/False on East end
    public bool neutralCollideWest;     //Collider Collide True/False on West End
	                                    //neutral collisions to be used for movement intents/collision   	
    

    //Status effects on entity
	public List<string> Buffs;

	//-- Components --

	//Handles the animation of the entity
    public EntitySpriteControlBehavior animScript;

    //Render for sprite
    public SpriteRenderer mySpriteRenderer;

    //For collision with a wall -- not to be used for a static primary wall tracker
    public Collider2D NeutralColliderNorth;
    public Collider2D NeutralColliderSouth;
    public Collider2D NeutralColliderEast;
    public Collider2D NeutralColliderWest;

    //Main hitbox for interaction with weapons
    public Collider2D mainHitbox;       

    //Effect spawned on death
    public GameObject DeathExplosion;

    //Collects gameplay data such as damage ratio
    protected static DataInfoHolder dataCollector;

    public bool prevPaused;

    /// <summary>
    /// Steps since ChangeSpriteLayer; the sprite goes back to the Entity layer once this reaches 3.
    /// </summary>
    protected int spriteChangeDelayTimer;


    void Start () {
        // Sets shared static references, so the last entity to start wins; subclasses that hide
        // Start should call Inheritance instead.
        Util.player = FindObjectOfType <PlayerController>(); 
        Util.mainCamera = FindObjectOfType<MainCameraBehavior>(); 
        animScript = gameObject.GetComponentInChildren <EntitySpriteControlBehavior>(); 
        direction = "N"; 
        mySpriteRenderer = gameObject.GetComponentInChildren < SpriteRenderer>(); 
        dataCollector = DataInfoHolder.Instance;
    
	}

    void Update () {
    }


    //Inheritance: initialization callable from subclasses
    protected void Inheritance ()
    {
		util = FindObjectOfType<Util> ();

		Util.player = FindObjectOfType <PlayerController> (); 
		Util.mainCamera = FindObjectOfType<MainCameraBehavior> (); 
		animScript = gameObject.GetComponentInChildren <EntitySpriteControlBehavior> (); 
		direction = "N"; 
		mySpriteRenderer = gameObject.GetComponentInChildren < SpriteRenderer> (); 
		dataCollector = DataInfoHolder.Instance;
    }

    //healthChange: applies health and armor changes, clamped to their limits
    virtual public void healthChange(int healthDamage, int armorDamage){
        // Tints red on any change, including healing; InitializeStun restores white when a stun
        // ends.
        if (mySpriteRenderer != null) { mySpriteRenderer.color = Color.red; }
        // Health ends in 0..maxHealth. A result below 1 becomes 0, so 3 - 5 gives 0.
        if (healthDamage + health > maxHealth)
        {
            health = maxHealth;
        }
        else if (healthDamage + health < 1)
        {
            health = 0;
        }
        else
        {
            health += healthDamage;
        };
        // Runs before the armor is applied, so a subclass DeathCheck sees the new health but the
        // old armor.
        DeathCheck();

        // Armor is clamped to 0..maxArmor on its own, after health.
        if (armorDamage + armor > maxArmor)
        {
            armor = maxArmor;
        }
        else if(armorDamage + armor < 0)
        {
            armor = 0;
        }
        else
        {
            armor += armorDamage;
        }
    }

    //SetDirection: to be used to set the animations accordingly with a change in direction
    virtual public string SetDirection(char directionCode){
        // Cardinal codes always update the sprite. Diagonal codes keep the current sprite when it
        // already matches a neighbouring direction, e.g. N to NW keeps the north-facing sprite.
        if(directionCode.Equals('l')){
			direction = "W"; 
			animScript.SetSpriteDirection(4);
		} 
        if (directionCode.Equals('w'))
        {
            if (direction.Equals("N") || direction.Equals("W") || direction.Equals("NW")) { } else { animScript.SetSpriteDirection(8); };
            direction = "NW";
			} 
        if (directionCode.Equals('u'))
        { 
				direction = "N"; 
				animScript.SetSpriteDirection(8); 
			} 
        if (directionCode.Equals('x'))
            {
                if (direction.Equals("N") || direction.Equals("E") || direction.Equals("NE")) { } else { animScript.SetSpriteDirection(8); };
                direction = "NE";
        }
        if (directionCode.Equals('r'))
        { 
				direction = "E"; 
				animScript.SetSpriteDirection(6);
			} 
        if (directionCode.Equals('y'))
            {
                if (direction.Equals("S") || direction.Equals("E") || direction.Equals("SE")) { } else { animScript.SetSpriteDirection(2); };
                direction = "SE";
        }
        if (directionCode.Equals('d'))
        {            
                direction = "S";
				animScript.SetSpriteDirection(2);
			}				
        if (directionCode.Equals('z'))
        {
                if (direction.Equals("S") || direction.Equals("W") || direction.Equals("SW")) { } else { animScript.SetSpriteDirection(2); };
                direction = "SW";
        }
        return direction;
	}

    /// <summary>
    /// Resets the delay timer, so the chosen layer holds for only a few steps unless it is Entity.
    /// </summary>
    public void ChangeSpriteLayer(string spriteLayer, int spriteOrder) { mySpriteRenderer.sortingLayerName = spriteLayer; mySpriteRenderer.sortingOrder = spriteOrder; spriteChangeDelayTimer = 0; }

    public void addStatus(string statusName){
		// Duplicates are allowed; Remove drops one copy at a time.
		Buffs.Add (statusName);
	}

	public void removeStatus (string statusName){ 
		Buffs.Remove (statusName); 
	}

	public virtual void resolveStatus(){
	}

	public virtual void applyStatus(){
	}

    virtual protected void DeathCheck()
    {
        Debug.Log("deathcheck");
        // Base version only spawns the explosion. With health at 0 it does so on every later call.
        if (health < 1 && DeathExplosion != null)
        {
            Instantiate(DeathExplosion, gameObject.transform.position, gameObject.transform.rotation);
        }
    }

    //OnNeutralCollision: Sets Flags for wall-definitions precedence
    virtual public void OnNeutralCollisionEnterNorth(Collider2D other)
    {
        neutralCollideNorth = true;
    }
    virtual public void OnNeutralCollisionEnterSouth(Collider2D other)
    {
        neutralCollideSouth = true;
    }
    virtual public void OnNeutralCollisionEnterEast(Collider2D other)
    {
        neutralCollideEast = true;
    }
    virtual public void OnNeutralCollisionEnterWest(Collider2D other)
    {
        neutralCollideWest = true;
    }

    virtual public void OnNeutralCollisionExitNorth(Collider2D other)
    {
        neutralCollideNorth = false;
    }
    virtual public void OnNeutralCollisionExitSouth(Collider2D other)
    {
        neutralCollideSouth = false;
    }
    virtual public void OnNeutralCollisionExitEast(Collider2D other)
    {
        neutralCollideEast = false;
    }
    virtual public void OnNeutralCollisionExitWest(Collider2D other)
    {
        neutralCollideWest = false;
    }

    //Enemy collision hooks for subclasses
	virtual public void OnEnemyCollisionEnterNorth(Collider2D other)
    {
    }
	virtual public void OnEnemyCollisionEnterSouth(Collider2D other)
    {
    }
	virtual public void OnEnemyCollisionEnterEast(Collider2D other)
    {
    }
	virtual public void OnEnemyCollisionEnterWest(Collider2D other)
    {
    }

	virtual public void OnEnemyCollisionExitNorth(Collider2D other)
    {
    }
	virtual public void OnEnemyCollisionExitSouth(Collider2D other)
    {
    }
	virtual public void OnEnemyCollisionExitEast(Collider2D other)
    {
    }
	virtual public void OnEnemyCollisionExitWest(Collider2D other)
    {
    }

	//NoClip: Used for zeroing all colliders during death animation

	protected void NoClip(bool on)
    {
        // Direction colliders may be missing, but mainHitbox must be set. Turning them back on
        // requires all five.
        if (on)
        {
            if (NeutralColliderEast != null) { NeutralColliderEast.enabled = false; }
            if (NeutralColliderNorth != null) { NeutralColliderNorth.enabled = false; }
            if (NeutralColliderWest != null) { NeutralColliderWest.enabled = false; }
            if (NeutralColliderSouth != null) { NeutralColliderSouth.enabled = false; }
            mainHitbox.enabled = false;
        }
        else
        {
            NeutralColliderEast.enabled = true;
            NeutralColliderNorth.enabled = true;
            NeutralColliderWest.enabled = true;
            NeutralColliderSouth.enabled = true;
            mainHitbox.enabled = true;
        }
        
    }

}
