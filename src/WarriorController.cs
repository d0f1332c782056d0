/*
 * Drives the warrior player character once per physics step. It reads keyboard input to pause,
 * save and walk with box-cast collision, and it runs three skills: a chained sword lunge, a shield
 * that blocks while held and parries on release, and an arrow shot. Each skill is a small state
 * machine built from the bool phase flags and integer step counters in the fields below.
 * FixedUpdate makes the phase transitions and cooldowns, and PlayerMovement and SetDirection
 * update position and the facing string that the sword lunge, the arrow emitter and the
 * directional hit handlers all read. The enemy weapon and projectile handlers compare the side
 * they fire on with that facing and with the blocking and parry flags to choose block, parry or
 * damage, and they set successfulParry and hitStop, which FixedUpdate and PlayerMovement read.
 * Skill use, cancels, blocks, parries and missed parries are reported to the shared data collector
 * obtained in Start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Uses members not declared here, such as direction, speed, acceleration, animScript,
/// dataCollector, hitStop and the neutralCollide flags. It adds the warrior skills and overrides
/// movement, facing and the directional hit handlers.
/// </summary>
public class WarriorController : PlayerController {
  
  // Components
  WarriorRefresh myGUI;
  
  //Sword
  public int swordDamage;
  /// <summary>
  /// Copied into Arrow.damage once, in Start.
  /// </summary>
  public int arrowDamage;
  public GameObject SwordHurtBox;
  /// <summary>
  /// Sword meter counted in physics steps. It starts at 120, each swing subtracts 40 and idle steps
  /// add 1. A fresh chain needs it above 120; inside an open combo window any value will do, but
  /// falling below 5 ends the chain with depletePenalty.
  /// </summary>
  public int swordSkillTimer;
  /// <summary>
  /// Step counter shared by every sword phase. It times startup (past 12), active (past 30),
  /// recovery (past 10) and the combo-window gap (past 15), and each transition resets it to 0.
  /// </summary>
  public int swordSwipeTimer;
  /// <summary>
  /// Swings in the current chain. SwingSword checks it before incrementing it, and the combo window
  /// clears it after about 16 steps without a new swing.
  /// </summary>
  public int swordSwingNum;
  /// <summary>
  /// Startup phase: the player lunges along chargeDirection before the hurt box turns on.
  /// FixedUpdate moves a swing through startup, then active, then recovery.
  /// </summary>
  public bool swordStartUp;
  /// <summary>
  /// Active phase: SwordHurtBox is on, and pressing a direction key cancels the phase straight into
  /// the combo window.
  /// </summary>
  public bool swordActive;
  /// <summary>
  /// Recovery phase after an uncancelled active phase; it ends by opening the combo window.
  /// </summary>
  public bool swordRecovery;
  /// <summary>
  /// Lets a swing start without the meter being above 120. It is opened after recovery or a cancel,
  /// and closed by a new swing or when the meter is below 5.
  /// </summary>
  public bool comboWindow;
  /// <summary>
  /// Set when the meter runs out mid-chain. With comboWindow closed, the meter must climb back
  /// above 120 through the idle cooldown before the next swing.
  /// </summary>
  public bool depletePenalty;
  /// <summary>
  /// Lunge vector chosen from the facing when a swing is pressed. Diagonals use 0.707 on each axis,
  /// so their length is about 1, like the straight directions.
  /// </summary>
  public Vector3 chargeDirection;

  //Shield
  public GameObject ShieldHitbox;
  /// <summary>
  /// Counts steps within the parry phases: startup ends past 8, active past 18 and recovery past
  /// 30. A successful parry adds 30 to it.
  /// </summary>
  public int shieldParryTimer;
  /// <summary>
  /// Shield cooldown. At 40 or more the shield is ready. It resets to 0 when a block is dropped for
  /// a sword swing or a parry misses, and it climbs by 1 per idle step.
  /// </summary>
  public int shieldSkillTimer;
  /// <summary>
  /// Parry phases, entered in the order startup, active, recovery when the block keys are released.
  /// </summary>
  public bool shieldParryStartup;
  public bool shieldParryActive;
  public bool shieldParryRecovery;
  /// <summary>
  /// True while a shield key is held and ShieldHitbox is on. It stops the arrow from firing, slows
  /// movement and makes hits from the faced side count as blocks.
  /// </summary>
  public bool blocking;
  /// <summary>
  /// True only during the parry active phase. The melee handlers treat a guarded hit as a parry
  /// when this is set and blocking is not.
  /// </summary>
  public bool parry;
  /// <summary>
  /// Set by a melee handler when a parry lands. FixedUpdate reads it to close the active phase, end
  /// recovery at once and refill the shield cooldown, then clears it.
  /// </summary>
  private bool successfulParry;

  //Arrow
  public ProjectileBehavior Arrow;
  /// <summary>
  /// Its rotation is set by SetDirection and used as the firing rotation in FireArrow.
  /// </summary>
  public GameObject ArrowEmitter;
  /// <summary>
  /// Arrow reload counter. Firing sets it to 0 and it rises by 1 per step up to 91; the arrow fires
  /// only above 90.
  /// </summary>
  public int arrowTimer;
  
  
  // Use this for initialization
  void Start () {
  // Sets the class data and the initial skill counters before calling Inheritance(). The sword
  // meter starts at 120 and the arrow counter at 90, so the first FixedUpdate steps raise them to
  // 121 and 91 before either skill can be used.
  Sound.playMusic(Music.DUNGEON_EARTH);
    //Type
    characterClass = "Warrior";
    myGUI = this.gameObject.GetComponent<WarriorRefresh>();

    //Sword
    swordSkillTimer = 120;
    swordSwipeTimer = 10;
    
    //Shield
    shieldSkillTimer = 40;
    
    // Pushes the inspector arrow damage onto the Arrow projectile reference.
    Arrow.damage = arrowDamage;
    arrowTimer = 90;
    
    hitInfo = new List<string>();
    Inheritance();
    myGUI = this.gameObject.GetComponent<WarriorRefresh>();
    playerGUI = this.gameObject.GetComponent<PlayerHealth>();
    // Shared data-collector instance that skill use, cancels, blocks and parries are reported to.
    dataCollector = Assets.YomiAssets.Scripts.Data.DataInfoHolder.Instance;
  }

  // FixedUpdate is called once per physics step
  void FixedUpdate () {
    //Pause for all player functions
    if (Util.paused  == true) {
      // While paused, the animator is paused every step. The gameplay block below does not run,
      // because it also requires Util.paused to be false.
      animScript.Pause(true);
    }
    
    // The order within each step matters: pause toggle, game-over fade, then (unpaused, controls
    // enabled, no game over) stun effects, movement, saving, sword, shield and arrow. The shield
    // and arrow checks read sword flags set earlier in the same step, so reordering these blocks
    // changes which skill wins. Escape toggles pause on key release, using prevPaused to remember
    // the current state.
    if (Input.GetKeyUp(KeyCode.Escape)) {
      if (prevPaused == false) {
        util.PauseGameState(true);
        animScript.Pause(true);
        prevPaused = true;
      }
      else {
        util.PauseGameState(false);
        animScript.Pause(false);
        prevPaused = false;
      }
    }
    
    //Game Over Fade Check
    if (GameOver == true) {
      // After game over, the fade card is faded out each step until it reports solid, and only
      // then is DeathCheck called.
      if (Util.mainCamera.fadingcard.isSolid == true) {
        DeathCheck();
      }
      else {
        Util.mainCamera.fadingcard.FadeOut();
      }
    }

    // Gameplay runs only when unpaused, with controls enabled and no game over. The animator is
    // unpaused here because the pause path leaves it paused.
    if (Util.paused == false && controlsDisabled == false && GameOver == false) {
      if (animScript.enabled == true) {
        animScript.Pause(false);
      }

      StunEffects();
      PlayerMovement();

      //Save Point Check
      if (ableToSave == true) {
        // ableToSave is armed by the box casts in PlayerMovement when they hit a SavePoint.
        // Holding Space writes the save and resets the checkpoint on every step the key stays
        // down, not once per press.
        if (Input.GetKey(KeyCode.Space)) {
          Util.xmlReader.WriteData(saveFileID, playerName, 
                                      savePoint.SavePointName, 
                                      characterClass);
          checkPoint = savePoint;
          healthChange(maxHealth, 0, checkPoint.gameObject);
          mySpriteRenderer.color = Color.white;
        }
      }

      // Skills
      //Sword
      if (swordSkillTimer > 120 && swordStartUp == false && swordActive == false && swordRecovery == false
          || comboWindow == true) {
        // The enclosing test groups as (meter above 120 and no sword phase running) or
        // comboWindow, because && binds tighter than ||. So an open combo window allows a swing at
        // any meter value, while a fresh chain needs a full meter. Inside, the gap counter first
        // climbs to 16, and only then does the meter regenerate, capped here at 120.
        if (swordSwipeTimer > 15) { //Swipe timer is past the combo window
          // A pending penalty is cleared only once the gap counter has passed 15, and clearing it
          // also closes the combo window.
          if (depletePenalty == true) {
            comboWindow = false;
            depletePenalty = false;
          }
          if (swordSkillTimer < 120) {
            swordSkillTimer++;
            myGUI.replenish(1);
          }
        }
        else {
          swordSwipeTimer++;
        }
        // Holding 1 or j starts a swing. The lunge vector follows the current facing, and an
        // unknown facing keeps the previous chargeDirection. Example from a full meter: 121
        // becomes 81, then 41, then 1 across three chained swings; 1 is below 5, so the
        // combo-window check below ends the chain with a penalty.
        if (Input.GetKey("1") || Input.GetKey("j")) {
          comboWindow = false;
          switch (direction) {
            case "N":
              chargeDirection = Vector3.up;
              break;
            case "NE":
              chargeDirection = new Vector3(0.707f, 0.707f, 0f);
              break;
            case "NW":
              chargeDirection = new Vector3(-0.707f, 0.707f, 0f);
              break;
            case "S":
              chargeDirection = -Vector3.up;
              break;
            case "SW":
              chargeDirection = new Vector3(-0.707f, -0.707f, 0f);
              break;
            case "SE":
              chargeDirection = new Vector3(0.707f, -0.707f, 0f);
              break;
            case "W":
              chargeDirection = Vector3.left;
              break;
            case "E":
              chargeDirection = -Vector3.left;
              break;
            default:
              break;
          }
          Sound.playEffect(SoundEffect.SWORD_SWING);
          swordStartUp = true;
          myGUI.depletebar(1);
          swordSkillTimer = swordSkillTimer - 40;
          swordSwipeTimer = 0;
        }
      }
      else {
        //Cooldown
        if (swordStartUp == false && swordActive == false && swordRecovery == false) {
          // Idle cooldown. It only runs while the meter is 120 or less, because a higher idle
          // meter takes the branch above, so it tops out at 121, the value that unlocks a fresh
          // chain. After a penalty at 1, it takes 120 idle steps to reach 121.
          swordSkillTimer++;
          myGUI.replenish(1);
        }
      }
      //Initial Startup Frame
      if (swordStartUp == true) {
        // Every startup step, including the one that switches to active, lunges by half of
        // chargeDirection after Vector3CollisionCorrection adjusts it with 0.5, and z is forced to
        // 0. With the counter running from 0 to 13, that makes 14 half-steps before the hurt box
        // turns on.
        animScript.Attack(true);
        Vector3 temp = Vector3CollisionCorrection(chargeDirection, 0.5f);
        chargeDirection = new Vector3(temp.x, temp.y, 0f);
        transform.position = transform.position + (chargeDirection/2);
        if (swordSwipeTimer > 12) {
          swordStartUp = false;
          swordActive = true;
          swordSwipeTimer = 0;
          // SwingSword resets the counter again, enables the hurt box and reports the swing.
          SwingSword();
        }
        else {
          swordSwipeTimer++;
        }
      }
      //Active Frame
      if (swordActive == true) {
        //detect if player performed another action during the active frame, and if so, transition to recovery frame and cancel (not a combo window)
        if (Input.GetKeyDown("w") || Input.GetKeyDown("up") || Input.GetKeyDown("a") || Input.GetKeyDown("left") ||
          Input.GetKeyDown("d") || Input.GetKeyDown("right") || Input.GetKeyDown("s") || Input.GetKeyDown("down"))
        {
          // Key presses are detected on the press edge only. A cancel skips recovery and opens the
          // combo window immediately, so the next swing can start without waiting out the active
          // and recovery phases. If the meter is already under 5, the chain ends with the penalty
          // instead.
          Sound.playEffect(SoundEffect.FOOTSTEP_DASH_SHORT);
          dataCollector.updateGamePlanInference("cancel");
          SwordHurtBox.SetActive(false);
          animScript.Attack(false);
          swordSwipeTimer = 0;
          swordRecovery = false;
          swordActive = false;
          if (swordSkillTimer < 5) {
            swordSkillTimer = 0;
            swordSwingNum = 0;
            comboWindow = false;
            depletePenalty = true;
          }
          else {
            comboWindow = true;
          }
        }
        
        
        // Without a cancel, the active phase lasts 31 steps. This line also runs on the step of a
        // cancel, so the combo window's gap count starts from 1.
        swordSwipeTimer++;
        if (swordSwipeTimer > 30) {
          swordActive = false;
          swordRecovery = true;
          SwordHurtBox.SetActive(false);
          animScript.Attack(false);
          swordSwipeTimer = 0;
        }
      }

      if (Input.GetKeyDown("9")) {
        // Pressing 9 triggers the data collector's player classification.
        dataCollector.classifyPlayer();
      }

      //Recovery Frame
      if (swordRecovery == true) {
        // Recovery lasts 11 steps, then opens the combo window with the gap counter at 0.
        swordSwipeTimer++;
        if (swordSwipeTimer > 10) {
          swordSwipeTimer = 0;
          comboWindow = true;
          swordRecovery = false;
        }
      }
      //Combo Window
      if (comboWindow == true) {
        // This check runs in the same step the window opens, so an exhausted meter ends the chain
        // before any further swing input is read.
        if (swordSkillTimer < 5) {
          comboWindow = false;
          depletePenalty = true;
        }
        // After about 16 window steps without a new swing, the chain count resets so the next
        // swing is reported as a first swing again, and the gap counter restarts.
        if (swordSwingNum > 0 && swordSwipeTimer > 15) {
          swordSwingNum = 0;
          swordSwipeTimer = 0;
          myGUI.replenish(1);
        }
      }

      if (blocking == true) {
        speed = 0.3f * acceleration;
      }
      
      //Shield
      //Cooldown is done and skill is not being used
      if (shieldSkillTimer >= 40 && shieldParryActive == false && shieldParryRecovery == false && shieldParryStartup == false) {
        // While the shield is ready and no parry phase runs, holding 2 or k raises it; the raise
        // sound plays only on the step blocking turns on.
        if (Input.GetKey("2") || Input.GetKey("k")) { //Pressing the right button
          if (blocking == false) {
            Sound.playEffect(SoundEffect.SHIELD_RAISE);
          }
          BraceShield();
          
        }
        // Any sword phase forces the shield down and restarts its 40-step cooldown.
        if (swordStartUp == true || swordActive == true || swordRecovery == true) {
          if (blocking == true) {
            Sound.playEffect(SoundEffect.SWORD_IN);
            shieldSkillTimer = 0;
            blocking = false;
            ShieldHitbox.SetActive(false);
          }
        }
        // Releasing the shield keys while blocking turns the block into a parry. Startup begins
        // this step, and the ready check above stops running until all three parry phases have
        // ended.
        if (blocking == true && !Input.GetKey("2") && !Input.GetKey("k")) {
          blocking = false;
          Sound.playEffect(SoundEffect.SWORD_SWING);
          shieldParryStartup = true;
        }
      }
      else if (shieldParryActive == false && shieldParryRecovery == false && shieldParryStartup == false) {
        //Cooldown not done and current skill is not being used
        shieldSkillTimer++;
        // The cooldown climbs by 1 per idle step from 0 toward 40 while the shield is not ready.
        myGUI.replenish(2);
      }
      
      //Startup
      if (shieldParryStartup == true) {
        // Startup counts up to 9, then opens the parry window: the bar is emptied, parry becomes
        // true and ParryOn is sent to the shield hit box.
        if (shieldParryTimer > 8) {
          myGUI.empty(2);
          shieldParryTimer = 0;
          shieldParryStartup = false;
          shieldParryActive = true;
          parry = true;
          ShieldHitbox.SendMessage("ParryOn");
        }
        else {
          shieldParryTimer++;
        }
      }
      
      //Active
      if (shieldParryActive == true) {
        // The window closes once the counter passes 18, or on the next FixedUpdate after a
        // successful parry. ParryOff is sent, and recovery starts with the counter at 0.
        if (successfulParry == true || shieldParryTimer > 18) {
          ShieldHitbox.SendMessage("ParryOff");
          parry = false;
          shieldParryActive = false;
          shieldParryRecovery = true;
          shieldParryTimer = 0;
        }
        else {
          shieldParryTimer++;
        }
      }
      
      //Recovery
      if (shieldParryRecovery == true) {
        // ShieldHitbox stays on for the first two recovery steps and is switched off once the
        // counter passes 1.
        if (shieldParryTimer > 1) { //framerate check
          ShieldHitbox.SetActive(false);
        }
        // A miss waits until the counter passes 30 and then restarts the full 40-step cooldown. A
        // successful parry ends recovery on the same step the window closed and sets the cooldown
        // straight to ready.
        if (successfulParry == true || shieldParryTimer > 30) {
          shieldParryRecovery = false;
          shieldParryTimer = 0;
          if (successfulParry == false) {
            shieldSkillTimer = 0;
          }
          else { //successful parry, skip shield cooldown
            shieldSkillTimer = 40;
            successfulParry = false;
            myGUI.replenish(2);
            ShieldHitbox.SetActive(false);
          }
        }
        else {
          shieldParryTimer++;
        }
      }
      
      //Arrow
      if (arrowTimer > 90 && blocking == false && swordStartUp == false && swordRecovery == false && swordActive == false) {
        // The arrow fires only when reloaded and when neither the shield nor any sword phase is in
        // use. Holding 3 or l fires again each time the reload completes.
        if (Input.GetKey("3") || Input.GetKey("l")) {
          Sound.playEffect(SoundEffect.ARROW_SHOT);
          FireArrow();
        }
      }
      else if (arrowTimer <= 90) {
        // The reload climbs to 91. When it is already above 90 but another skill is busy, neither
        // branch runs and the counter just waits.
        myGUI.replenish(3);
        arrowTimer++;
      }
    }

    else if (Util.paused == false && controlsDisabled == true) {
      // With controls disabled and the game unpaused, the step goes to TileTransition instead of
      // gameplay, whether or not the game is over.
      TileTransition();
    }

    // Sprite change
    if (spriteChangeDelayTimer < 3) {
      // This runs even while paused. After 3 steps, the sprite is put on the Entity sorting layer
      // at order 2, and that is reapplied every later step.
      spriteChangeDelayTimer++;
    }
    else {
      mySpriteRenderer.sortingOrder = 2;
      mySpriteRenderer.sortingLayerName = "Entity";
    }
  }
  
  //Projectiles
  void FireArrow() {
    //inform dataCollector of skill used
    dataCollector.updateWeaponPreference("arrow");
    // Reports arrow use and restarts the reload counter, then fires Arrow from the player's
    // position with the emitter rotation, which SetDirection keeps matched to the facing.
    arrowTimer = 0;
    FireProjectileFromEmitter(Arrow, transform.position, ArrowEmitter.transform.rotation);
  }
  
  //Sword Strike
  void SwingSword() {
    //If sword is used first in battle
    if (swordSwingNum == 0) {
      dataCollector.updateWeaponPreference("sword");
    }

    //If player mashes
    if (swordSwingNum == 2) {
      dataCollector.updateGamePlanInference("mash");
    }

    // Called on the step startup becomes active. Because swordSwingNum is checked before it is
    // incremented, a chain's first swing reports the sword preference and its third reports
    // mashing. The counter reset starts the 31-step active phase.
    swordSwipeTimer = 0;
    swordSwingNum++;
    SwordHurtBox.SetActive(true);
    animScript.Attack(true);
  }
  
  /// <summary>
  /// Called on every step a shield key is held while the shield is ready. blocking is cleared again
  /// by the release-to-parry path or by a sword phase in FixedUpdate.
  /// </summary>
  void BraceShield() {
    ShieldHitbox.SetActive(true);
    blocking = true;
  }

  // for data tracking
  public void ParryShieldData(bool meleeAttack) {
    // Records only melee parries, passing 5 as the second argument; a false argument records
    // nothing.
    if (meleeAttack) {
      dataCollector.updateSkilledDefense("parry", 5);
    }
  }

  // for data tracking
  public void BlockingData(bool meleeAttack) {
    // Both branches make the same call, so the melee flag does not change what is recorded. The
    // projectile handlers also call this with true.
    if (meleeAttack) {
      dataCollector.updateSkilledDefense("blocked");
    }
    else {
      dataCollector.updateSkilledDefense("blocked"); // projectile blocked
    }
  }
  
  //Player Movement
  protected override void PlayerMovement() {

    // Disable walk animation if player is preparing to attack with any weapon.
    if (hitStop == false && swordStartUp == false && swordActive == false && swordRecovery == false && 
      shieldParryStartup == false && shieldParryRecovery == false && (Input.GetKey("a") || Input.GetKey("left") || 
      Input.GetKey("w") || Input.GetKey("up") || Input.GetKey("s") || Input.GetKey("down") ||
      Input.GetKey("d") || Input.GetKey("right")))
    {
      // If player left Save Point without a save confirmation.
      if (ableToSave == false
      && savePoint != null
      && savePoint.glow != null
      && savePoint.glow.gameObject.activeSelf)
      {
       // The walk animation needs a held direction key and no hit stop, sword phase, parry startup
       // or parry recovery; blocking and the parry active window do not stop it. A save-point glow
       // left on is switched off here once ableToSave has already been cleared by an earlier
       // moving step.
       savePoint.glow.gameObject.SetActive(false);
      }
      animScript.Moving(true);
      // Any movement clears ableToSave. The box casts below set it again while a save point is
      // still in the path, so the glow goes out on a later moving step once no cast finds it.
      ableToSave = false;
    }
    else {
      animScript.Moving(false);
    }

    // Movement Speed Check
    // If player is no blocking.
    if (blocking == false)
    {
      // If players speed is not normal.
      if (speed < acceleration) {
        // Without a block, these two branches pin speed to acceleration; with a block, it is 0.6
        // of acceleration. Speed is also the distance used by the box casts below.
        speed = acceleration;
      }
      else if (speed > acceleration) {
        speed = acceleration;
        
      }
    }
    else {
      speed = 0.6f * acceleration;
    }

    // MOVEMENT INPUT DETECTION
    // Solo Input
    // WEST
    if (Input.GetKey("a") || Input.GetKey("left"))
    {
      // Keys are resolved in the priority West, East, North, South, so holding left and right
      // together moves West. Diagonals are handled inside the West and East branches, with North
      // taking precedence over South. Each direction casts a 20 by 20 box over speed units, and
      // Neutral, Enemy, Fence or SavePoint hits mark that direction blocked. The DrawRay calls
      // only draw debug lines.
      if (hitStop == false && swordStartUp == false && swordActive == false && swordRecovery == false
          && shieldParryStartup == false && shieldParryRecovery == false)
      {
        //W&SW COLLISION CHECK
        RaycastHit2D[] raycastWest = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20, 20), 0, -Vector2.right, speed);
				Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), -Vector2.right * 10, Color.red);
        // The flag is reset before each cast, so a direction stays blocked only as long as the
        // latest cast still finds something.
        neutralCollideWest = false;
        foreach(RaycastHit2D ray in raycastWest) {
          if (ray.collider.gameObject.tag.Equals("Neutral") || ray.collider.gameObject.tag.Equals("Enemy") || ray.collider.gameObject.CompareTag("Fence")) {
            neutralCollideWest = true;
          }
          else if (ray.collider.gameObject.tag.Equals("SavePoint")) {
            neutralCollideWest = true;
            // A save point arms saving on first touch while ableToSave is false, and its glow is
            // shown if it has one.
            if (ableToSave == false) { // player first touched the saver point
              savePoint = ray.collider.gameObject.GetComponent<GameSaveObject>();
              if (savePoint.glow != null) {
                savePoint.glow.gameObject.SetActive(true);
              }
              ableToSave = true;
            }
          }
        }

        if (Input.GetKey("w") || Input.GetKey("up"))
        {
          if (hitStop == false && swordStartUp == false && swordActive == false && swordRecovery == false
              && shieldParryStartup == false && shieldParryRecovery == false)
          {
            //NW COLLISION CHECK
            RaycastHit2D[] raycastNorth = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20, 20), 0, Vector2.up, speed);
            Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), Vector2.up * 10, Color.red);
            neutralCollideNorth = false;
            foreach(RaycastHit2D ray in raycastNorth) {
              if (ray.collider.gameObject.tag.Equals("Neutral") || ray.collider.gameObject.tag.Equals("Enemy") || ray.collider.gameObject.CompareTag("Fence")) {
                neutralCollideNorth = true;
              }
              else if (ray.collider.gameObject.tag.Equals("SavePoint")) {
                neutralCollideNorth = true;
                if (ableToSave == false) {
                  savePoint = ray.collider.gameObject.GetComponent<GameSaveObject>();
                  if (savePoint.glow != null) {
                    savePoint.glow.gameObject.SetActive(true);
                  }
                  ableToSave = true;
                }
              }
            }
            //NW
            //If North is not blocked
            if (neutralCollideNorth == false)
            {
              //Set direction
              SetDirection('w');

              //Set position
              //If West is not blocked
              if (neutralCollideWest == false) {
                // Diagonal step: x moves by √2·speed/2 and y by speed/2; for example, speed 1
                // gives about 0.707 left and 0.5 up.
                gameObject.transform.position = new Vector3(transform.position.x - (Mathf.Sqrt(2) * speed / 2f), transform.position.y + (speed / 2f), transform.position.z);
              }
              //If West is blocked, travel north
              else {
                gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + speed, transform.position.z);
              }
            }
            //If North is blocked, travel west
            else if (neutralCollideWest == false) {
              // With North blocked, SetDirection is not called, so the facing from earlier steps
              // is kept while the player slides west.
              gameObject.transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
            }
          }
        }
        else if (Input.GetKey("s") || Input.GetKey("down"))
        {
          if (hitStop == false && swordStartUp == false && swordActive == false && swordRecovery == false
              && shieldParryStartup == false && shieldParryRecovery == false)
          {
            //SW COLLISION CHECK
            RaycastHit2D[] raycastSouth = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y),  new Vector2(20, 20), 0, -Vector2.up, speed);
            Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), -Vector2.up * 10, Color.red);
            neutralCollideSouth = false;
            foreach(RaycastHit2D ray in raycastSouth) {
              if (ray.collider.gameObject.tag.Equals("Neutral") || ray.collider.gameObject.tag.Equals("Enemy") || ray.collider.gameObject.CompareTag("Fence")) {
                neutralCollideSouth = true;
              }
              else if (ray.collider.gameObject.tag.Equals("SavePoint")) {
                neutralCollideSouth = true;
                if (ableToSave == false) {
                  savePoint = ray.collider.gameObject.GetComponent<GameSaveObject>();
                  if (savePoint.glow != null) {
                    savePoint.glow.gameObject.SetActive(true);
                  }
                  ableToSave = true;
                }
              }
            }
            //SW
            //If South is not blocked
            if (neutralCollideSouth == false)
            {
              //Set direction
              SetDirection('z');

              //Set position
              //If West is not blocked
              if (neutralCollideWest == false) {
                // Same split as the north-west step: about 0.707·speed west and 0.5·speed south.
                gameObject.transform.position = new Vector3(transform.position.x - (Mathf.Sqrt(2) * speed / 2f), transform.position.y - (speed / 2f), transform.position.z);
              }
              //If West is blocked, travel south
              else {
                gameObject.transform.position = new Vector3(transform.position.x, transform.position.y - speed, transform.position.z);
              }
            }
            //If South is blocked, travel west
            else if (neutralCollideWest == false) {
              gameObject.transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
            }
          }
        }
        else {
          //Set direction
          SetDirection('l');

          //Set position
          //If West is not blocked
          if (neutralCollideWest == false) {
            // West alone turns the player to face West even when blocked; only the position change
            // depends on the cast.
            gameObject.transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
          }
        }
      }
    }
    // EAST
    else if (Input.GetKey("d") || Input.GetKey("right"))
    {
      if (hitStop == false && swordStartUp == false && swordActive == false && swordRecovery == false
          && shieldParryStartup == false && shieldParryRecovery == false)
      {
        //E&SE COLLISION CHECK
        RaycastHit2D[] raycastEast = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20, 20), 0, Vector2.right, speed);
        Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), Vector2.right * 10, Color.red);
        // East mirrors the West branch, with every cast toward positive x.
        neutralCollideEast = false;
        foreach(RaycastHit2D ray in raycastEast) {
          if (ray.collider.gameObject.tag.Equals("Neutral") || ray.collider.gameObject.tag.Equals("Enemy") || ray.collider.gameObject.CompareTag("Fence")) {
            neutralCollideEast = true;
          }
          else if (ray.collider.gameObject.tag.Equals("SavePoint")) {
            neutralCollideEast = true;
            if (ableToSave == false) {
              savePoint = ray.collider.gameObject.GetComponent<GameSaveObject>();
              if (savePoint.glow != null) {
                savePoint.glow.gameObject.SetActive(true);
              }
              ableToSave = true;
            }
          }
        }

        if (Input.GetKey("w") || Input.GetKey("up"))
        {
          if (hitStop == false && swordStartUp == false && swordActive == false && swordRecovery == false
              && shieldParryStartup == false && shieldParryRecovery == false)
          {
            //NE COLLISION CHECK
            RaycastHit2D[] raycastNorth = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20, 20), 0, Vector2.up, speed);
            Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), Vector2.up * 10, Color.red);
            neutralCollideNorth = false;
            foreach(RaycastHit2D ray in raycastNorth) {
              if (ray.collider.gameObject.tag.Equals("Neutral") || ray.collider.gameObject.tag.Equals("Enemy") || ray.collider.gameObject.CompareTag("Fence")) {
                neutralCollideNorth = true;
              }
              else if (ray.collider.gameObject.tag.Equals("SavePoint")) {
                neutralCollideNorth = true;
                if (ableToSave == false) {
                  savePoint = ray.collider.gameObject.GetComponent<GameSaveObject>();
                  if (savePoint.glow != null) {
                    savePoint.glow.gameObject.SetActive(true);
                  }
                  ableToSave = true;
                }
              }
            }
            //NE
            //If North is not blocked
            if (neutralCollideNorth == false)
            {
              //Set direction
              SetDirection('x');

              //Set position
              //If East is not blocked
              if (neutralCollideEast == false) {
                // Positive-x version of the diagonal step: speed 1 moves about 0.707 right and 0.5
                // up.
                gameObject.transform.position = new Vector3(transform.position.x + (Mathf.Sqrt(2) * speed / 2f), transform.position.y + (speed / 2f), transform.position.z);
              }
              //If East is blocked, travel north
              else {
                gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + speed, transform.position.z);
              }
            }
            //If North is blocked, travel east
            else if (neutralCollideEast == false) {
              gameObject.transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
            }
          }
        }
        else if (Input.GetKey("s") || Input.GetKey("down"))
        {
          if (hitStop == false && swordStartUp == false && swordActive == false && swordRecovery == false
              && shieldParryStartup == false && shieldParryRecovery == false)
          {
            //SE COLLISION CHECK
            RaycastHit2D[] raycastSouth = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20, 20), 0, -Vector2.up, speed);
            Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), -Vector2.up * 10, Color.red);
            neutralCollideSouth = false;
            foreach(RaycastHit2D ray in raycastSouth) {
              if (ray.collider.gameObject.tag.Equals("Neutral") || ray.collider.gameObject.tag.Equals("Enemy") || ray.collider.gameObject.CompareTag("Fence")) {
                neutralCollideSouth = true;
              }
              else if (ray.collider.gameObject.tag.Equals("SavePoint")) {
                neutralCollideSouth = true;
                if (ableToSave == false) {
                  savePoint = ray.collider.gameObject.GetComponent<GameSaveObject>();
                  if (savePoint.glow != null) {
                    savePoint.glow.gameObject.SetActive(true);
                  }
                  ableToSave = true;
                }
              }
            }
            //SE
            //If South is not blocked
            if (neutralCollideSouth == false)
            {
              //Set direction
              SetDirection('y');

              //Set position
              //If East is not blocked
              if (neutralCollideEast == false) {
                gameObject.transform.position = new Vector3(transform.position.x + (Mathf.Sqrt(2) * speed / 2f), transform.position.y - (speed / 2f), transform.position.z);
              }
              //If East is blocked, travel south
              else {
                gameObject.transform.position = new Vector3(transform.position.x, transform.position.y - speed, transform.position.z);
              }
            }
            //If South is blocked, travel east
            else if (neutralCollideEast == false) {
              gameObject.transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
            }
          }
        }
        else {
          //Set direction
          SetDirection('r');

          //Set position
          //If East is not blocked
          if (neutralCollideEast == false) {
            gameObject.transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
          }
        }
      }
    }
    // NORTH
    else if (Input.GetKey("w") || Input.GetKey("up"))
    {
      if (hitStop == false && swordStartUp == false && swordActive == false && swordRecovery == false
          && shieldParryStartup == false && shieldParryRecovery == false)
      {
        //N COLLISION CHECK
        RaycastHit2D[] raycast = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20, 20), 0, Vector2.up, speed);
        Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), Vector2.up * 10, Color.red);
        neutralCollideNorth = false;
        foreach(RaycastHit2D ray in raycast) {
          if (ray.collider.gameObject.tag.Equals("Neutral") || ray.collider.gameObject.tag.Equals("Enemy") || ray.collider.gameObject.CompareTag("Fence")) {
            neutralCollideNorth = true;
          }
          else if (ray.collider.gameObject.tag.Equals("SavePoint")) {
            neutralCollideNorth = true;
            if (ableToSave == false) {
              savePoint = ray.collider.gameObject.GetComponent<GameSaveObject>();
              if (savePoint.glow != null) {
                savePoint.glow.gameObject.SetActive(true);
              }
              ableToSave = true;
            }
          }
        }
        //Set direction
        SetDirection('u');

        //Set position
        if (neutralCollideNorth == false) {
          // The facing was already set above, so a blocked North still turns the player.
          gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + speed, transform.position.z);
        }
      }
    }
    // SOUTH
    else if (Input.GetKey("s") || Input.GetKey("down"))
    {
      if (hitStop == false && swordStartUp == false && swordActive == false && swordRecovery == false
          && shieldParryStartup == false && shieldParryRecovery == false)
      {
        //S COLLISION CHECK
        RaycastHit2D[] raycast = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20, 20), 0, -Vector2.up, speed);
        Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), -Vector2.up * 10, Color.red);
        // South mirrors North, with the cast toward negative y.
        neutralCollideSouth = false;
        foreach(RaycastHit2D ray in raycast) {
          if (ray.collider.gameObject.tag.Equals("Neutral") || ray.collider.gameObject.tag.Equals("Enemy") || ray.collider.gameObject.CompareTag("Fence")) {
            neutralCollideSouth = true;
          }
          else if (ray.collider.gameObject.tag.Equals("SavePoint")) {
            neutralCollideSouth = true;
            if (ableToSave == false) {
              savePoint = ray.collider.gameObject.GetComponent<GameSaveObject>();
              if (savePoint.glow != null) {
                savePoint.glow.gameObject.SetActive(true);
              }
              ableToSave = true;
            }
          }
        }
        //Set direction
        SetDirection('d');

        //Set position
        if (neutralCollideSouth == false) {
          gameObject.transform.position = new Vector3(transform.position.x, transform.position.y - speed, transform.position.z);
        }
      }
    }
  }

  //Set Sprite
  public override string SetDirection(char directionCode)
  {
    // Maps a one-letter code to the facing string used by the sword lunge and the hit handlers,
    // and rotates ArrowEmitter about z in 45-degree steps: 0 for N, 90 for W, 180 for S, -90 for
    // E, with diagonals halfway between. Diagonal codes change the sprite only when the previous
    // facing was not that diagonal or one of its two neighbours; NW and NE then use the same
    // sprite argument as N, and SW and SE the same as S. An unknown code leaves direction
    // unchanged and returns it.
    if (directionCode.Equals('l'))
    {
      direction = "W";
      animScript.SetSpriteDirection(4); // SET SPRITE
      ArrowEmitter.transform.rotation = Quaternion.AngleAxis(90f, Vector3.forward);
    }
    else if (directionCode.Equals('w'))
    {
      if (direction.Equals("N") || direction.Equals("W") || direction.Equals("NW"))
      {
        //DO NOTHING
      }
      else
      {
        animScript.SetSpriteDirection(8); // SET SPRTIE
      }
      direction = "NW";
      ArrowEmitter.transform.rotation = Quaternion.AngleAxis(45f, Vector3.forward);
    }
    else if (directionCode.Equals('u'))
    {
      direction = "N";
      animScript.SetSpriteDirection(8); // SET SPRITE
      ArrowEmitter.transform.rotation = Quaternion.AngleAxis(0f, Vector3.forward);
    }
    else if (directionCode.Equals('x'))
    {
      if (direction.Equals("N") || direction.Equals("E") || direction.Equals("NE"))
      {
        //DO NOTHING
      }
      else
      {
        animScript.SetSpriteDirection(8); // SET SPRITE
      }
      direction = "NE";
      ArrowEmitter.transform.rotation = Quaternion.AngleAxis(-45f, Vector3.forward);
    }
    else if (directionCode.Equals('r'))
    {
      direction = "E";
      animScript.SetSpriteDirection(6); // SET SPRTIE
      ArrowEmitter.transform.rotation = Quaternion.AngleAxis(-90f, Vector3.forward);
    }
    else if (directionCode.Equals('y'))
    {
      if (direction.Equals("S") || direction.Equals("E") || direction.Equals("SE"))
      {
        //DO NOTHING
      }
      else
      {
        animScript.SetSpriteDirection(2); // SET SPRITE
      }
      direction = "SE";
      ArrowEmitter.transform.rotation = Quaternion.AngleAxis(-135f, Vector3.forward);
    }
    else if (directionCode.Equals('d'))
    {
      direction = "S";
      animScript.SetSpriteDirection(2); // SET SPRITE
      ArrowEmitter.transform.rotation = Quaternion.AngleAxis(180f, Vector3.forward);
    }
    else if (directionCode.Equals('z'))
    {
      if (direction.Equals("S") || direction.Equals("W") || direction.Equals("SW"))
      {
        //DO NOTHING
      }
      else
      {
        animScript.SetSpriteDirection(2); // SET SPRITE
      }
      direction = "SW";
      ArrowEmitter.transform.rotation = Quaternion.AngleAxis(135f, Vector3.forward);
    }
    return direction;
  }

  //Collisions
  public override void OnEnemyWeaponCollisionEnterNorth(BaseEnemy other, int damage) {
    //Do not recheck if currently damaged
    if (other.stun == false && other.parryStun == false) {

      //Blocking
      if ((direction.Equals("N") || direction.Equals("NW") || direction.Equals("NE")) && (blocking == true || parry == true)) {
        // Handles an enemy weapon hit on the north side; hits from enemies that are stunned or
        // parry-stunned are ignored. Facing N, NW or NE with the shield up or the parry window
        // open guards the hit, and blocking wins when both flags are set. A block sets hitStop,
        // which PlayerMovement treats as a reason not to move, and reports the block to the
        // collector twice under different keys.
        if (blocking == true) {
          Sound.playEffect(SoundEffect.SHIELD_PARRY);
          other.ShieldBlocked(gameObject);
          hitStop = true;
          BlockingData(true);
          dataCollector.updateSkilledDefense("successfulblock");
        }
        else {
          // While hitInvincibility is set, a hit that reaches the parry path is dropped without
          // any effect.
          if (hitInvincibility == true) {
            return;
          }
          if (parry == true) {
            // Adding 30 pushes the counter past the active limit of 18, and successfulParry makes
            // the next FixedUpdate close the window, skip the recovery wait and refill the shield
            // cooldown.
            dataCollector.DefensiveAccuracy.add("successfulparry");

            shieldParryTimer = shieldParryTimer + 30; //is used for recovery reduction
            successfulParry = true; //Flag for Parrying (if not used, parry can still be successful sometimes)
            other.ShieldParry(gameObject); //Executes ParryStun in Base Enemy
            ParryShieldData(true);
          }
        }
      }
      else {
        // Unguarded hit: damage is applied with the enemy as its source, knockback points away
        // from the north side, and DeathCheck runs at once. A hit taken during parry recovery is
        // reported as a punished whiff when facing exactly N, otherwise as a whiff.
        GameObject enemy = other.gameObject;
        
        Sound.playEffect(SoundEffect.GRUNT_WARRIOR);
        healthChange(damage, 0, enemy);

        hitStun = true;
        knockback = -Vector3.up;
      
        DeathCheck();

        if (shieldParryRecovery == true) {
          if (direction.Equals("N")) {
            dataCollector.DefensiveAccuracy.add("whiffpunished");
          }
          else {
            dataCollector.DefensiveAccuracy.add("whiff");
          }
        }
      }
    }
  }

  /// <summary>
  /// Mirror of the north handler for the south side: S, SW or SE guards the hit, and an unguarded
  /// hit knocks the player up, away from the south.
  /// </summary>
  public override void OnEnemyWeaponCollisionEnterSouth(BaseEnemy other, int damage) {
    if (other.stun == false && other.parryStun == false) {
      
      //Blocking
      if ((direction.Equals("S") || direction.Equals("SW") || direction.Equals("SE")) && (blocking == true || parry == true)) {
        if (blocking == true) {
          Sound.playEffect(SoundEffect.SHIELD_PARRY);
          other.ShieldBlocked(gameObject);
          hitStop = true;
          BlockingData(true);
          dataCollector.updateSkilledDefense("successfulblock");
        }
        else {
          if (hitInvincibility == true) {
            return;
          }
          if (parry == true) {
            dataCollector.DefensiveAccuracy.add("successfulparry");
            shieldParryTimer = shieldParryTimer + 30; //is used for recovery reduction
            successfulParry = true; //Flag for Parrying (if not used, parry can still be successful sometimes)
            other.ShieldParry(gameObject); //Executes ParryStun in Base Enemy
            ParryShieldData(true);
          }
        }
      }
      else {
        GameObject enemy = other.gameObject;
        
        Sound.playEffect(SoundEffect.GRUNT_WARRIOR);
        healthChange(damage, 0, enemy);

        hitStun = true;
        knockback = Vector3.up;
      
        DeathCheck();

        if (shieldParryRecovery == true) {
          if (direction.Equals("S")) {
            dataCollector.DefensiveAccuracy.add("whiffpunished");
          }
          else {
            dataCollector.DefensiveAccuracy.add("whiff");
          }
        }
      }
    }
  }

  /// <summary>
  /// Mirror for the east side: E, NE or SE guards the hit, knockback is to the left, and a punished
  /// whiff needs facing exactly E.
  /// </summary>
  public override void OnEnemyWeaponCollisionEnterEast(BaseEnemy other, int damage) {
    if (other.stun == false && other.parryStun == false) {
      
      //Blocking
      if ((direction.Equals("E") || direction.Equals("SE") || direction.Equals("NE")) && (blocking == true || parry == true)) {
        if (blocking == true) {
          Sound.playEffect(SoundEffect.SHIELD_PARRY);
          other.ShieldBlocked(gameObject);
          hitStop = true;
          BlockingData(true);
          dataCollector.updateSkilledDefense("successfulblock");
        }
        else {
          if (hitInvincibility == true) {
            return;
          }
          if (parry == true) {
            dataCollector.DefensiveAccuracy.add("successfulparry");
            shieldParryTimer = shieldParryTimer + 30; //is used for recovery reduction
            successfulParry = true; //Flag for Parrying (if not used, parry can still be successful sometimes)
            other.ShieldParry(gameObject); //Executes ParryStun in Base Enemy
            ParryShieldData(true);
          }
        }
      }
      else
      {
        GameObject enemy = other.gameObject;
        
        Sound.playEffect(SoundEffect.GRUNT_WARRIOR);
        healthChange(damage, 0, enemy);

        hitStun = true;
        knockback = Vector3.left;
      
        DeathCheck();

        if (shieldParryRecovery == true) {
          if (direction.Equals("E")) {
            dataCollector.DefensiveAccuracy.add("whiffpunished");
          }
          else {
            dataCollector.DefensiveAccuracy.add("whiff");
          }
        }
      }
    }
  }

  /// <summary>
  /// Mirror for the west side: W, NW or SW guards the hit, knockback is to the right, and a
  /// punished whiff needs facing exactly W.
  /// </summary>
  public override void OnEnemyWeaponCollisionEnterWest(BaseEnemy other, int damage) {
    if (other.stun == false && other.parryStun == false) {
      
      //Blocking
      if ((direction.Equals("W") || direction.Equals("SW") || direction.Equals("NW")) && (blocking == true || parry == true)) {
        if (blocking == true) {
          dataCollector.updateSkilledDefense("successfulblock");
          Sound.playEffect(SoundEffect.SHIELD_PARRY);
          other.ShieldBlocked(gameObject);
          hitStop = true;
          BlockingData(true);
        }
        else {
          if (hitInvincibility == true) {
            return;
          }
          if (parry == true) {
            dataCollector.DefensiveAccuracy.add("successfulparry");
            shieldParryTimer = shieldParryTimer + 30; //is used for recovery reduction
            successfulParry = true; //Flag for Parrying (if not used, parry can still be successful sometimes)
            other.ShieldParry(gameObject); //Executes ParryStun in Base Enemy
            ParryShieldData(true);
          }
        }
      }
      else {
        GameObject enemy = other.gameObject;
        
        Sound.playEffect(SoundEffect.GRUNT_WARRIOR);
        healthChange(damage, 0, enemy);
      
        hitStun = true;
        knockback = Vector3.right;
      
        DeathCheck();

        if (shieldParryRecovery == true) {
          if (direction.Equals("W")) {
            dataCollector.DefensiveAccuracy.add("whiffpunished");
          }
          else {
            dataCollector.DefensiveAccuracy.add("whiff");
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Projectile hits on the north side can only be blocked, not parried: facing N, NW or NE while
  /// blocking stops them. Otherwise the hit passes a fixed -1 to healthChange rather than a damage
  /// value. Either way, the projectile is told to remove itself through DestroyParent, and there is
  /// no stun check on the source here.
  /// </summary>
  public override void OnEnemyProjectileCollisionEnterNorth(ProjectileBehavior other) {
    if ((direction.Equals("N") || direction.Equals("NW") || direction.Equals("NE")) && blocking == true) {
      //Blocking
      dataCollector.updateSkilledDefense("successfulblock");
      Sound.playEffect(SoundEffect.SHIELD_PARRY);
      hitStop = true;
      BlockingData(true);
      other.gameObject.SendMessage("DestroyParent");
    }
    else {
      Sound.playEffect(SoundEffect.GRUNT_WARRIOR);
      // The shooter, through firedFrom, is passed as the source, not the projectile itself.
      healthChange(-1, 0, other.firedFrom.gameObject);
      hitStun = true;
      knockback = -Vector3.up;
      other.gameObject.SendMessage("DestroyParent");
      DeathCheck();

      if (shieldParryRecovery == true) {
        if (direction.Equals("N")) {
          dataCollector.DefensiveAccuracy.add("whiffpunished");
        }
        else {
          dataCollector.DefensiveAccuracy.add("whiff");
        }
      }
    }
  }

  /// <summary>
  /// South projectile version: S, SW or SE blocks the hit, and an unguarded hit knocks the player
  /// upward.
  /// </summary>
  public override void OnEnemyProjectileCollisionEnterSouth(ProjectileBehavior other) {
    if ((direction.Equals("S") || direction.Equals("SW") || direction.Equals("SE")) && blocking == true) {
      //Blocking
      dataCollector.updateSkilledDefense("successfulblock");
      Sound.playEffect(SoundEffect.SHIELD_PARRY);
      hitStop = true;
      BlockingData(true);
      other.gameObject.SendMessage("DestroyParent");
    }
    else {
      Sound.playEffect(SoundEffect.GRUNT_WARRIOR);
      healthChange(-1, 0, other.firedFrom.gameObject);
      hitStun = true;
      knockback = Vector3.up;
      other.gameObject.SendMessage("DestroyParent");
      DeathCheck();

      if (shieldParryRecovery == true) {
        if (direction.Equals("S")) {
          dataCollector.DefensiveAccuracy.add("whiffpunished");
        }
        else {
          dataCollector.DefensiveAccuracy.add("whiff");
        }
      }
    }
  }

  /// <summary>
  /// East projectile version: E, NE or SE blocks the hit, and knockback is to the left.
  /// </summary>
  public override void OnEnemyProjectileCollisionEnterEast(ProjectileBehavior other) {
    if ((direction.Equals("E") || direction.Equals("SE") || direction.Equals("NE")) && blocking == true) {
      //Blocking
      dataCollector.updateSkilledDefense("successfulblock");
      Sound.playEffect(SoundEffect.SHIELD_PARRY);
      hitStop = true;
      BlockingData(true);
      other.gameObject.SendMessage("DestroyParent");
    }
    else {
      Sound.playEffect(SoundEffect.GRUNT_WARRIOR);
      healthChange(-1, 0, other.firedFrom.gameObject);
      hitStun = true;
      knockback = Vector3.left;
      other.gameObject.SendMessage("DestroyParent");
      DeathCheck();

      if (shieldParryRecovery == true) {
        if (direction.Equals("E")) {
          dataCollector.DefensiveAccuracy.add("whiffpunished");
        }
        else {
          dataCollector.DefensiveAccuracy.add("whiff");
        }
      }
    }
  }

  /// <summary>
  /// West projectile version: W, NW or SW blocks the hit, and knockback is to the right.
  /// </summary>
  public override void OnEnemyProjectileCollisionEnterWest(ProjectileBehavior other) {
    if ((direction.Equals("W") || direction.Equals("SW") || direction.Equals("NW")) && blocking == true) {
      //Blocking
      dataCollector.updateSkilledDefense("successfulblock");
      Sound.playEffect(SoundEffect.SHIELD_PARRY);
      hitStop = true;
      BlockingData(true);
      other.gameObject.SendMessage("DestroyParent");
    }
    else {
      Sound.playEffect(SoundEffect.GRUNT_WARRIOR);
      healthChange(-1, 0, other.firedFrom.gameObject);
      hitStun = true;
      knockback = Vector3.right;
      other.gameObject.SendMessage("DestroyParent");
      DeathCheck();

      if (shieldParryRecovery == true) {
        if (direction.Equals("W")) {
          dataCollector.DefensiveAccuracy.add("whiffpunished");
        }
        else {
          dataCollector.DefensiveAccuracy.add("whiff");
        }
      }
    }
  }
  
  //Kills Ui at death
  public void GUITurnOff(){
    // Disables the WarriorRefresh and PlayerHealth components fetched in Start, so neither one
    // receives its update callbacks any more.
    myGUI.enabled = false;
    playerGUI.enabled = false;
  }
}
