using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared player behaviour on top of Entity, for WarriorController and NinjaController: hits and
/// hit effects, death and respawn at the checkpoint, room changes through doors, and the pause
/// toggle. All timers count logic steps, not seconds.
/// </summary>
public abstract class PlayerController : Entity {

    //Name of the player, read from the save file
    public string playerName;

    //Save slot this player writes to
    public int saveFileID;

    //Regular keys held; spent on locked doors
    public int regKeys;

    //On hitStop: the player stands still for a few steps after a block
    public bool hitStop;

    //On hitStun: the player is pushed along knockback
    public bool hitStun;

    //Set while moving to the next room; the controllers then only run TileTransition
    public bool controlsDisabled;

    //Save point the player comes back at after death
    public GameSaveObject checkPoint;

    //Spark spawned on enemies hit by the player, and the point it is offset from
    public GameObject HitSpark;
    public Transform HitSparkEmitter;

    //Durations of the hit states, in logic steps, set per player object
    public int hitStopDuration = 5;
    public int hitStunDuration = 5;
    public int hitInvincibilityDuration = 60;

    //Type of the player, written to the save file
    protected string characterClass;

    //Names of whatever hurt the player since the last death
    protected List<string> hitInfo = new List<string>();

    //Health bar on screen
    protected PlayerHealth playerGUI;

    //Set from death until the player is back at the checkpoint
    protected bool GameOver;

    //Set while touching a save point
    protected bool ableToSave;
    protected GameSaveObject savePoint;

    //Knockback vector3 on player
    protected Vector3 knockback;

    //On hitInvincibility: damage is not taken
    protected bool hitInvincibility;

    //Save files as read by the XMLReader
    protected List<Dictionary<string, string>> archive;

    //timers for the hit states
    private int hitStopTimer;
    private int hitStunTimer;
    private int hitInvincibilityTimer;

    //Door the player went through, whose room is woken once the camera arrives
    private DoorBehavior transitionDoor;

    //PlayerPause: keeps the Escape toggle in step when the pause menu unpauses
    public void PlayerPause(bool p)
    {
        prevPaused = p;
    }

    //LoadTileLocation: disables the controls and places the player past the door of the next room
    public void LoadTileLocation(string direction, DoorBehavior oppositeDoor, DoorBehavior door)
    {
        controlsDisabled = true;
        transitionDoor = door;

        // 30 units past the door's centre, so the player no longer touches it. The direction words
        // are those of MainCameraBehavior.LoadNextTile.
        Vector3 doorPosition = oppositeDoor.transform.position;
        Vector3 offset;
        if (direction.Equals("up") || direction.Equals("Up"))
        {
            offset = new Vector3(0, 30, 0);
        }
        else if (direction.Equals("down") || direction.Equals("Down"))
        {
            offset = new Vector3(0, -30, 0);
        }
        else if (direction.Equals("left") || direction.Equals("Left"))
        {
            offset = new Vector3(-30, 0, 0);
        }
        else if (direction.Equals("right") || direction.Equals("Right"))
        {
            offset = new Vector3(30, 0, 0);
        }
        else
        {
            Debug.Log("Error: Mislabeled Direction LoadTileLocation()");
            return;
        }
        // The player keeps its own z.
        transform.position = new Vector3(doorPosition.x + offset.x, doorPosition.y + offset.y, transform.position.z);
    }

    //TileTransition: gives the controls back and wakes the new room once the camera has arrived
    protected void TileTransition()
    {
        if (!Util.mainCamera.transition)
        {
            controlsDisabled = false;
            // The door is forgotten after use, so its room is woken only once.
            if (transitionDoor != null)
            {
                transitionDoor.LoadNewTile();
                transitionDoor = null;
            }
        }
    }

    //Enemy weapon collisions: each player class handles hits, blocks and counters its own way
    public abstract void OnEnemyWeaponCollisionEnterNorth(BaseEnemy other, int damage);
    public abstract void OnEnemyWeaponCollisionEnterSouth(BaseEnemy other, int damage);
    public abstract void OnEnemyWeaponCollisionEnterEast(BaseEnemy other, int damage);
    public abstract void OnEnemyWeaponCollisionEnterWest(BaseEnemy other, int damage);

    //Enemy projectile collisions: 1 damage credited to the shooter, knockback away from the side hit
    virtual public void OnEnemyProjectileCollisionEnterNorth(ProjectileBehavior other)
    {
        ProjectileHit(other, -Vector3.up);
    }
    virtual public void OnEnemyProjectileCollisionEnterSouth(ProjectileBehavior other)
    {
        ProjectileHit(other, Vector3.up);
    }
    virtual public void OnEnemyProjectileCollisionEnterEast(ProjectileBehavior other)
    {
        ProjectileHit(other, Vector3.left);
    }
    virtual public void OnEnemyProjectileCollisionEnterWest(ProjectileBehavior other)
    {
        ProjectileHit(other, Vector3.right);
    }

    private void ProjectileHit(ProjectileBehavior other, Vector3 away)
    {
        healthChange(-1, 0, other.firedFrom);
        hitStun = true;
        knockback = away;
        // The projectile is destroyed even when the hit is not taken.
        other.gameObject.SendMessage("DestroyParent");
        DeathCheck();
    }

    //PlayerMovement: input driven movement of each player class
    protected abstract void PlayerMovement();

    //healthChange: the player's health change, with the object that caused it
    protected void healthChange(int healthDamage, int armorDamage, GameObject source)
    {
        // Damage is not taken during hit invincibility. Taken damage records its source for the
        // death tracking and starts the invincibility; a heal records nothing.
        if (healthDamage < 0)
        {
            if (hitInvincibility)
            {
                return;
            }
            hitInfo.Add(source.name);
            hitInvincibility = true;
            hitInvincibilityTimer = 0;
        }
        healthChange(healthDamage, armorDamage);
        // Refreshes the health bar.
        playerGUI.adjustCurrentHealth();
    }

    //StunEffects: runs the hit states each unpaused step before movement
    protected void StunEffects()
    {
        // Hit stop ends once the timer passes hitStopDuration.
        if (hitStop)
        {
            if (hitStopTimer > hitStopDuration)
            {
                hitStop = false;
                hitStopTimer = 0;
            }
            else
            {
                hitStopTimer++;
            }
        }

        // Hit stun pushes the player along knockback, corrected against walls every step, then
        // puts the colour back.
        if (hitStun)
        {
            if (hitStunTimer > hitStunDuration)
            {
                hitStun = false;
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

        // Hit invincibility ends once the timer passes hitInvincibilityDuration.
        if (hitInvincibility)
        {
            if (hitInvincibilityTimer > hitInvincibilityDuration)
            {
                hitInvincibility = false;
                hitInvincibilityTimer = 0;
            }
            else
            {
                hitInvincibilityTimer++;
            }
        }
    }

    //Makes a legal movement direction Vector2 from a vector3
    protected virtual Vector2 Vector3CollisionCorrection(Vector3 oldVec, float magnitude)
    {
        // Probes each axis on its own with a 20x20 box cast over the given length. An axis that
        // would hit a Neutral, Enemy or Fence collider is zeroed and its wall flag set. z is dropped.
        Vector2 newVector = new Vector2(oldVec.x, oldVec.y);

        //Horizontal corrections
        if (newVector.x < 0)
        {
            neutralCollideWest = AxisBlocked(new Vector2(newVector.x, 0), magnitude);
            if (neutralCollideWest) { newVector.x = 0; }
        }
        else if (newVector.x > 0)
        {
            neutralCollideEast = AxisBlocked(new Vector2(newVector.x, 0), magnitude);
            if (neutralCollideEast) { newVector.x = 0; }
        }

        //Vertical corrections
        if (newVector.y < 0)
        {
            neutralCollideSouth = AxisBlocked(new Vector2(0, newVector.y), magnitude);
            if (neutralCollideSouth) { newVector.y = 0; }
        }
        else if (newVector.y > 0)
        {
            neutralCollideNorth = AxisBlocked(new Vector2(0, newVector.y), magnitude);
            if (neutralCollideNorth) { newVector.y = 0; }
        }

        return newVector;
    }

    //AxisBlocked: whether a 20x20 box cast along the axis meets a wall, an enemy or a fence
    private bool AxisBlocked(Vector2 axis, float magnitude)
    {
        RaycastHit2D[] myVectorCheckHits = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(20, 20), 0.0f, axis, magnitude);
        foreach (RaycastHit2D myHit in myVectorCheckHits)
        {
            if (myHit.collider.gameObject.tag.Equals("Neutral") || myHit.collider.gameObject.tag.Equals("Enemy") || myHit.collider.gameObject.CompareTag("Fence"))
            {
                return true;
            }
        }
        return false;
    }

    //Death Check overwritten for game over and respawn at the checkpoint
    override protected void DeathCheck()
    {
        if (!GameOver)
        {
            // First call at 0 health: the game is over, and whatever hurt the player since the
            // last death goes to the death tracking. The controllers then fade the screen out.
            if (health < 1)
            {
                GameOver = true;
                dataCollector.updateDeathTracking(hitInfo);
                hitInfo.Clear();
            }
        }
        else if (Util.mainCamera.fadingcard.isSolid)
        {
            // Once the fade card is solid the player comes back at the checkpoint; a call during
            // the fade does nothing. SpawnHere places player and camera, and falls back to the
            // default point when there is no checkpoint.
            Util.savePointManager.SpawnHere(checkPoint != null ? checkPoint.SavePointName : null);

            // Full health and a clean state. Set directly, since healthChange would call
            // DeathCheck again.
            health = maxHealth;
            playerGUI.adjustCurrentHealth();
            mySpriteRenderer.color = Color.white;
            hitStun = false;
            hitStunTimer = 0;
            hitStop = false;
            hitStopTimer = 0;
            GameOver = false;
            Util.mainCamera.fadingcard.FadeIn();
        }
    }
}
