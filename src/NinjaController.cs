/*
 * Drives a ninja player character on each physics tick. It reads keyboard input to walk on a 2D
 * plane, checking ahead with box casts, and runs three ability state machines: a sword swipe, a
 * shadow shroud that becomes a step or a counter, and a shuriken throw with up to three spent
 * throws that recharge over time. FixedUpdate is the single driver: it handles pause toggling and
 * the game-over fade, then calls PlayerMovement and advances each ability's tick counters in a
 * fixed order. The private swipe and shadow flags are shared by FixedUpdate, PlayerMovement (which
 * stops walking during any swipe phase), Vector3CollisionCorrection (which lets steps pass
 * enemies) and the four enemy-weapon hit handlers (which turn an open shroud into a counter).
 * Start must run first to set the cooldowns and fetch the NinjaRefresh gauge component that all
 * three abilities update.
 */
using Assets.YomiAssets.Scripts.Data;
using UnityEngine;

/// <summary>
/// Relies on members not declared here, such as direction, speed, acceleration, animScript,
/// savePoint, ableToSave, hitStop and the neutralCollide flags, which come from the
/// PlayerController chain; this class overrides walking, collision correction, facing and the four
/// enemy-weapon hit handlers.
/// </summary>
public class NinjaController : PlayerController
{
	/**
		Abilities variables
	*/
	public GameObject SwordHurtBox;

	/// <summary>
	/// Swipe cooldown in ticks. A swipe may start only while this is above 48; it counts up one per
	/// idle tick and is zeroed when recovery ends. Start sets 48, so the first swipe is ready after
	/// one counting tick.
	/// </summary>
	public int swipeSkillTimer;
	/// <summary>
	/// One frame counter shared by the startup, active and recovery phases; each phase change sets
	/// it back to 0 before the next phase counts.
	/// </summary>
	private int swordSwipeTimer;
	/// <summary>
	/// The three phase flags run in the order startup, active, recovery; each transition clears one
	/// before setting the next, and while any is set both walking and a new swipe are blocked.
	/// </summary>
	private bool swipeStartUp;
	private bool swipeActive;
	private bool swipeRecovery;

	public GameObject CloneGraphicUp;
	public GameObject CloneGraphicRight;
	public GameObject CloneGraphicLeft;
	public GameObject CloneGraphicDown;
	/// <summary>
	/// Clone prefab last picked from the four directional ones; it persists between calls, so a
	/// ShadowStep with an unrecognised direction code spawns whichever was picked before.
	/// </summary>
	private GameObject CloneGraphic;

	/// <summary>
	/// Shroud cooldown: usable at 300 or more, reset to 0 on use, and counted up one per tick only
	/// while no window or recovery is running. Start sets 300, so the shroud is ready at once.
	/// </summary>
	public int shadowSkillTimer;
	/// <summary>
	/// Shared counter for the step, the counter clones and recovery. It is zeroed only when a
	/// shroud starts, so recovery runs on from wherever stepping or countering left it: after a
	/// full step it goes from 7 to 10, but after a shroud that lapses unused it runs from 0 to 10.
	/// </summary>
	private int shadowStepTimer;
	/// <summary>
	/// Ticks spent waiting in an open shroud; once above 19 the shroud lapses into recovery.
	/// </summary>
	private int shadowActiveTimer;
	/// <summary>
	/// Direction code of the running step, read by ShadowStep as 8 up, 2 down, 4 left and 6 right,
	/// kept so every step tick moves the same way.
	/// </summary>
	private int pMoveDir;

	/// <summary>
	/// shadowActive is the waiting window in which a direction starts a step and an enemy hit
	/// starts a counter; shadowInvincible makes the hit handlers skip damage and lets the
	/// correction casts ignore enemies; shadowStepping and shadowCountering mark which follow-up is
	/// running.
	/// </summary>
	private bool shadowActive;
	private bool shadowInvincible;
	private bool shadowRecovery;
	private bool shadowStepping;
	private bool shadowCountering;

	/// <summary>
	/// Projectile prefab handed to FireProjectileFromEmitter; the emitter object supplies only the
	/// rotation, which SetDirection turns to match facing.
	/// </summary>
	public ProjectileBehavior Shuriken;
    public GameObject ShurikenEmitter;

	/// <summary>
	/// Shuriken recharge timer: throws need it above 60; it grows by one per tick while
	/// replenishAmmo is set, stopping at 180, and drops to 0 when the third throw is spent.
	/// </summary>
	public int shurikenTimer;
	/// <summary>
	/// Per-throw return counter: a spent shuriken comes back once this passes 180 with one spent or
	/// 270 with two spent.
	/// </summary>
	public int shurikenIntermediateTimer;
	/// <summary>
	/// Count of shurikens spent, from 0 to 3; ThrowShuriken raises it and the recharge logic lowers
	/// it one at a time.
	/// </summary>
	public int projHitNumber;
	/// <summary>
	/// Lets shurikenTimer grow; cleared by each throw and set again when a spent shuriken returns
	/// or all three are gone.
	/// </summary>
	public bool replenishAmmo;
	/// <summary>
	/// Latch so one key press throws only once; cleared when the key is released.
	/// </summary>
	private bool shurikenKeyDown;

	/// <summary>
	/// Set by PlayerMovement's box casts when an enemy, or on some branches a save point, lies
	/// ahead, and read by Vector3CollisionCorrection; each is cleared only when a cast in its own
	/// direction runs, so the correction can see values from earlier ticks.
	/// </summary>
	private bool enemyCollideWest;
	private bool enemyCollideEast;
	private bool enemyCollideNorth;
	private bool enemyCollideSouth;

	/// <summary>
	/// Ability gauge component; slot 1 is the swipe, 2 the shroud and 3 the shurikens throughout
	/// FixedUpdate.
	/// </summary>
	NinjaRefresh myGUI;

	// Use this for initialization
	void Start()
	{
		Sound.playMusic(Music.DUNGEON_EARTH);

		// characterClass is set before Inheritance() runs and is also the class name the Space-key
		// save writes out.
		characterClass = "Ninja";
		Inheritance();

		// These starting values put the shroud and shurikens at ready and the swipe one counting
		// tick short of ready.
		swipeSkillTimer = 48;

		shadowSkillTimer = 300;

		shurikenTimer = 180;

		// Both GUI components are taken from this same GameObject; FixedUpdate and GUITurnOff use
		// them with no null check, so they must be attached.
		myGUI = gameObject.GetComponent<NinjaRefresh>();
		playerGUI = gameObject.GetComponent<PlayerHealth>();
		
		// Points the shared static collector at the data singleton; the ability code below reports
		// sword and shuriken use, parries and punished whiffs to it.
		Entity.dataCollector = DataInfoHolder.Instance;

		archive = Util.xmlReader.saveFileList;
	}

	// Update is called once per frame
	void FixedUpdate()
	{
		// Pause freezes the animation each tick; the matching unpause happens inside the
		// active-play branch, so animation resumes on the first unpaused tick.
		if(Util.paused)
		{
			animScript.Pause(true);
		}

        // Escape toggles pause on key release; prevPaused records the last toggle made here, so
        // the next release does the opposite.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!prevPaused)
            {
                Entity.util.PauseGameState(true);
                animScript.Pause(true);
                prevPaused = true;
            }
            else
            {
                Entity.util.PauseGameState(false);
                animScript.Pause(false);
                prevPaused = false;
            }
        }

		// During game over the screen fades out first, and DeathCheck runs on every tick once the
		// fade card is solid.
		if(GameOver)
		{
			if(Util.mainCamera.fadingcard.isSolid)
			{
				DeathCheck();
			}
			else
			{
				Util.mainCamera.fadingcard.FadeOut();
			}
		}

		/**
		Game is not paused
		*/
		if(!Util.paused && !controlsDisabled && !GameOver)
		{
			// Active play: reached only when not paused, controls are enabled and the game is not
			// over; all walking and ability timers advance only here.
			if(animScript.enabled)
			{
				animScript.Pause(false);
			}

			StunEffects();

			/**
			Movement
			*/
			PlayerMovement();

			// Saving needs a movement cast to have touched a SavePoint and set savePoint; because
			// the check uses GetKey, holding Space writes the save every tick. Walking clears
			// savePoint unless that tick's cast finds the save point again.
			if(ableToSave && Input.GetKey(KeyCode.Space))
			{
				Util.xmlReader.WriteData(saveFileID, playerName, savePoint.SavePointName, characterClass);
				checkPoint = savePoint;
				healthChange(maxHealth, 0, checkPoint.gameObject);
				mySpriteRenderer.color = Color.white;
			}

			//SWIPE BEGIN===================================================================
			if(swipeSkillTimer > 48 && !swipeStartUp && !swipeActive && !swipeRecovery)
			{
				// GetKey rather than GetKeyDown, so holding 1 or J starts a swipe on the first
				// tick the cooldown allows.
				if(Input.GetKey("1") || Input.GetKey("j"))
				{
					animScript.Attack(true);
					Sound.playEffect(SoundEffect.SWORD_SWIPE);
					swipeStartUp = true;
					swordSwipeTimer = 0;
				}
			}
			else if(!swipeStartUp && !swipeActive && !swipeRecovery)
			{
				// The cooldown counts only while no swipe phase is running, refilling gauge 1 one
				// step per tick.
				swipeSkillTimer++;
				myGUI.replenish(1);
			}

			if(swipeStartUp)
			{
				// The press tick already counts to 1, so startup ends on the ninth tick (counter
				// 8), when the hurt box turns on and the active phase starts counting in the same
				// tick.
				if(swordSwipeTimer > 7)
				{
					swipeStartUp = false;
					SwipeSword();
					swipeActive = true;
					swordSwipeTimer = 0;
				}
				else
				{
					swordSwipeTimer++;
				}
			}
			if(swipeActive)
			{
				// Any direction press during the active phase cancels it at once and skips
				// recovery; only recovery resets swipeSkillTimer and empties gauge 1, so after a
				// cancel the cooldown is still ready for another swipe.
				if(Input.GetKeyDown("w") ||
					Input.GetKeyDown("up") ||
					Input.GetKeyDown("a") ||
					Input.GetKeyDown("left") ||
					Input.GetKeyDown("d") ||
					Input.GetKeyDown("right") ||
					Input.GetKeyDown("s") ||
					Input.GetKeyDown("down"))
				{
					Sound.playEffect(SoundEffect.FOOTSTEP_DASH_SHORT);
					animScript.Attack(false);
					Entity.dataCollector.updateGamePlanInference("cancel");
					SwordHurtBox.SetActive(false);
					swordSwipeTimer= 0;
					swipeRecovery = false;
					swipeActive = false;
				}

				// The active phase ends when the counter passes 8, so the hurt box stays on for
				// nine ticks including the startup-end tick; the recovery block then starts
				// counting in that same tick.
				swordSwipeTimer++;
				if(swordSwipeTimer > 8)
				{
					swipeActive = false;
					swipeRecovery = true;
					SwordHurtBox.SetActive(false);
					swordSwipeTimer = 0;
				}
			}

			// Key 9 asks the data collector to classify the player; it sits inside active play, so
			// it works only while unpaused.
			if (Input.GetKeyDown("9"))
			{
				Entity.dataCollector.classifyPlayer();
			}

            if (swipeRecovery)
			{
				swordSwipeTimer++;
				if(swordSwipeTimer > 8)
				{
					animScript.Attack(false);
					swordSwipeTimer = 0;
					// Recovery is where the cooldown restarts from 0, so the next swipe needs 49
					// counting ticks.
					swipeSkillTimer = 0;
					myGUI.empty(1);
					swipeRecovery = false;
				}
			}//SWIPE END========================================================

			//SHADOW BEGIN=======================================================
			if(shadowSkillTimer >= 300  && !shadowActive && !shadowRecovery)
			{
				// Pressing 2 or K with the shroud ready zeroes all three shroud counters before
				// ShadowShroud opens the window, so a later step, counter or recovery counts from
				// 0.
				if(Input.GetKey("2") || Input.GetKey("k"))
				{
					shadowSkillTimer = 0;
					shadowStepTimer = 0;
					shadowActiveTimer = 0;
					ShadowShroud();
				}
			}
			else if(!shadowActive && !shadowRecovery)
			{
				// The cooldown and gauge 2 refill only while neither the window nor recovery is
				// open; stepping and countering alone do not stop it.
				shadowSkillTimer++;
				myGUI.replenish(2);
			}

			// The first held direction, checked up, down, left, right, turns the window into a
			// step: damage is skipped and one step is taken at once, and the stepping block below
			// takes another in the same tick.
			if(shadowActive)
			{
				if((Input.GetKey("up") || Input.GetKey("w")))
				{
					shadowActive = false;
					shadowInvincible = true;
					shadowStepping = true;
					ShadowStep(8);
					pMoveDir = 8;
				}
				else if((Input.GetKey("down") || Input.GetKey("s")))
				{
					shadowActive = false;
					shadowInvincible = true;
					shadowStepping = true;
					ShadowStep(2);
					pMoveDir = 2;
				}
				else if((Input.GetKey("left") || Input.GetKey("a")))
				{
					shadowActive = false;
					shadowInvincible = true;
					shadowStepping = true;
					ShadowStep(4);
					pMoveDir = 4;
				}
				else if((Input.GetKey("right") || Input.GetKey("d")))
				{
					shadowActive = false;
					shadowInvincible = true;
					shadowStepping = true;
					ShadowStep(6);
					pMoveDir = 6;
				}
			}

			// Once the window has waited 20 ticks with no step or counter it goes straight to
			// recovery; this runs after the direction check, so a direction held on the last tick
			// still wins.
			if(shadowActive && shadowActiveTimer > 19)
			{
				shadowInvincible = false;
				shadowActive = false;
				shadowStepping = false;
				shadowRecovery = true;
			}
			else if(shadowActive)
			{
				shadowActiveTimer++;
			}

			// ShadowStep runs once per tick while the counter is below 7; with the extra step on
			// the opening tick that is eight calls in all, each up to 4 units, so an unblocked
			// step covers up to 32 units.
			if(shadowStepping)
			{
				if(shadowStepTimer< 7)
				{
					shadowStepTimer++;
					ShadowStep(pMoveDir);
				}
				else
				{
					shadowInvincible = false;
					shadowRecovery = true;
					shadowStepping = false;
				}
			}
			else if(shadowCountering)
			{
				// A counter started by an enemy hit spawns one clone per tick for seven ticks at
				// the player's current spot; facings other than N, S, E and W, such as NW, fall to
				// the up graphic.
				if(shadowStepTimer< 7)
				{
					// need to determine which graphic to use.		
					switch (direction)
					{
					case "N":
						CloneGraphic = CloneGraphicUp;
						break;
					case "S":
						CloneGraphic = CloneGraphicDown;
						break;
					case "E":
						CloneGraphic = CloneGraphicRight;
						break;
					case "W":
						CloneGraphic = CloneGraphicLeft;
						break;
					default:
						CloneGraphic = CloneGraphicUp;
						break;
					}

					Instantiate(CloneGraphic, gameObject.transform.position, gameObject.transform.rotation);
					shadowStepTimer++;
				}
				else
				{
					// When the clones finish, a parry entry (with 5 passed) is logged and recovery
					// takes over with the shared counter at 7.
					Entity.dataCollector.SkilledDefense.add("parry",5 );
					shadowInvincible = false;
					shadowRecovery = true;
					shadowCountering = false;
				}
			}

			// Recovery lasts until the shared counter reaches 10; while it runs the shroud can
			// neither start nor recharge, and a hit taken is logged as a punished whiff.
			if(shadowRecovery)
			{
				if(shadowStepTimer< 10)
				{
					shadowStepTimer++;
				}
				else
				{
					shadowRecovery = false;
				}
			}//SHADOW END=================================================================

			//SHURIKEN BEGIN==============================================================

			if(shurikenTimer > 60 && projHitNumber < 3) //60 is 1 second
			{
				if(shurikenTimer < 183)
				{
					myGUI.depletebar(3);
				}

				// GetKeyDown together with the shurikenKeyDown latch gives one throw per press; a
				// throw also needs shurikenTimer above 60 and fewer than three spent.
				if(Input.GetKeyDown("3") || Input.GetKeyDown("l"))
				{
					if(!shurikenKeyDown)
					{
						replenishAmmo = false;
						shurikenKeyDown = true;

						if(projHitNumber < 3)
						{
							// The return counter is set from the count before this throw: 90 with
							// none spent and 180 with one, so that shuriken returns 91 ticks
							// later. With two spent it is left alone, and the all-spent step below
							// pins it at 270.
							if(projHitNumber == 0)
							{
								shurikenIntermediateTimer = 90;
							}
							else if(projHitNumber == 1)
							{
								shurikenIntermediateTimer = 180;
							}

							Entity.dataCollector.updateWeaponPreference("arrow");
							ThrowShuriken();

							// The third throw empties the recharge timer, so no throw is possible
							// until it passes 60 again.
							if(projHitNumber > 2)
							{
								shurikenTimer = 0;
							}
						}
					}
				}
			}
			// Recharge runs only after a shuriken has returned or all three are spent, since each
			// throw clears replenishAmmo.
			if(replenishAmmo && shurikenTimer < 180)// 180 is 3 seconds
			{
				shurikenTimer++;
				myGUI.replenish(3);
			}

			if(Input.GetKeyUp("3") || Input.GetKeyUp("l"))
			{
				shurikenKeyDown = false;
			}

			// While one to three are spent, the return counter advances one per tick until the
			// threshold for the current count is passed; with three spent neither threshold
			// applies, so it only counts.
			if(projHitNumber < 4 && projHitNumber > 0) //not no ammo, no ammo, or full ammo
			{
				if(shurikenIntermediateTimer> 180 && projHitNumber == 1 ||
					shurikenIntermediateTimer > 270 && projHitNumber == 2) //90 frames intermediate
				{
					projHitNumber--;
					// Returning a shuriken realigns both timers with the new count: from 1 spent
					// the count becomes 0, shurikenTimer (3-0-1)*60 = 120 and the counter 0; from
					// 2 spent it becomes 1, with timer 60 and counter 90.
					shurikenTimer = (3 - projHitNumber - 1) * 60; //adjust timer to be in line with hit number
					shurikenIntermediateTimer = projHitNumber * 90; //adjust intermediate timer to be inline with hit number
					replenishAmmo = true;
				}
				else
				{
					shurikenIntermediateTimer++;
				}
			}

			// While recharging, the recharge timer can also return a shuriken: 3 spent drop to 2
			// above 60, 2 to 1 above 120, and 1 to 0 at 180. After a third throw with no further
			// throws, this path returns them at timer 61, 121 and 180, before the return counter
			// reaches its thresholds.
			if(replenishAmmo)
			{
				//safety checks for when recharge has desynced
				if(projHitNumber == 1 && shurikenTimer >= 180)
				{
					projHitNumber--;
					shurikenIntermediateTimer = 0;
				}
				if(projHitNumber == 2 && shurikenTimer > 120)
				{
					projHitNumber--;
					shurikenIntermediateTimer = 90;
				}
				if(projHitNumber == 3 && shurikenTimer > 60)
				{
					projHitNumber--;
					shurikenIntermediateTimer = 180;
				}
			}

			// With all three spent, the return counter is pinned at 270 and recharge forced on
			// every tick, so only the recharge timer can bring the first one back.
			if(projHitNumber > 2)
			{
				shurikenIntermediateTimer = 270;
				replenishAmmo = true;
			}//SHURIKEN END==================================================================
		}
		else if(GameOver)
		{
			//do nothing
		}
		else if(!Util.paused && controlsDisabled)
		{
			// With controls disabled while unpaused and not game over, only the tile transition
			// advances; abilities and their timers wait.
			TileTransition();
		}

		//LAYERFORCE

		/* by using a timer, the layer depth is forced. This is a temporary fix */
		if (spriteChangeDelayTimer < 3)
		{
			// Runs in every state, paused or not: for the first three ticks the counter rises, and
			// from then on the sprite's sorting order and layer are rewritten every tick.
			spriteChangeDelayTimer++;
		}
		else
		{
			mySpriteRenderer.sortingOrder = 2;
			mySpriteRenderer.sortingLayerName = "Entity";
		}
	}//Update

	/**Ability Functions
	 */

	void SwipeSword()
	{
		// Runs on the tick startup ends; switches the hurt box on for the active phase and logs a
		// sword use.
		swordSwipeTimer = 0;
		SwordHurtBox.SetActive(true);
		Entity.dataCollector.WeaponPreference.add("sword");
	}

	/// <summary>
	/// Opens the shroud window and empties gauge 2, then leaves a clone at the current spot in the
	/// facing's graphic; diagonal facings such as NE get the up graphic.
	/// </summary>
	void ShadowShroud()
	{
		Sound.playEffect(SoundEffect.NINJA_RUSH);

		shadowActive = true;
		myGUI.empty(2);

		switch (direction)
		{
		case "N":
			CloneGraphic = CloneGraphicUp;
			break;

		case "S":
			CloneGraphic = CloneGraphicDown;
			break;

		case "E":
			CloneGraphic = CloneGraphicRight;
			break;

		case "W":
			CloneGraphic = CloneGraphicLeft;
			break;

		default:
			CloneGraphic = CloneGraphicUp;
			break;
		}

		Instantiate(CloneGraphic, gameObject.transform.position, gameObject.transform.rotation);
	}

	/// <summary>
	/// Moves one stride in a cardinal direction: picks a unit vector and graphic, leaves a clone at
	/// the starting spot, lets Vector3CollisionCorrection zero any blocked axis within a cast of 4,
	/// then moves by the result times 4. Example: code 6 with nothing in the way gives (1,0), so x
	/// rises by 4; with a wall within 4 to the east, x stays put. An unknown code keeps the zero
	/// vector and the previous clone graphic, so nothing moves.
	/// </summary>
	void ShadowStep(int movementdirection)
	{
		Sound.playEffect(SoundEffect.WHOOSH);

		Vector3 moveVec = new Vector3(0,0,0);
		switch(movementdirection)
		{
		case 2:
			moveVec = new Vector3(0,-1,0);
			CloneGraphic = CloneGraphicDown;
			break;
		case 4:
			moveVec = new Vector3(-1,0,0);
			CloneGraphic = CloneGraphicLeft;
			break;
		case 6:
			moveVec = new Vector3(1,0,0);
			CloneGraphic = CloneGraphicRight;
			break;
		case 8:
			moveVec = new Vector3(0,1,0);
			CloneGraphic = CloneGraphicUp;
			break;
		default:
			break;
		}

		Instantiate(CloneGraphic, gameObject.transform.position, gameObject.transform.rotation);
		// The returned Vector2 becomes a Vector3 with z 0, so a step never changes depth.
		moveVec = Vector3CollisionCorrection(moveVec, 4f);
		gameObject.transform.position += moveVec * 4f;
	}

	/// <summary>
	/// Spawns from the player's own position with the emitter's rotation, which SetDirection keeps
	/// aligned with facing, then counts the throw as spent.
	/// </summary>
	void ThrowShuriken()
	{
		Sound.playEffect(SoundEffect.SHURIKEN_THROW);
		FireProjectileFromEmitter<ProjectileBehavior>(Shuriken, transform.position, ShurikenEmitter.transform.rotation);
		projHitNumber++;
	}

	/// <summary>
	/// Walks the player: west takes priority over east, and east over north and south, and a
	/// vertical key held with west or east makes a diagonal. Each direction casts a 20 by 20 box
	/// from the player's position along its axis for one stride, records what lies ahead in that
	/// direction's flags, and moves only on open axes; all walking is skipped during hit stop or
	/// any swipe phase.
	/// </summary>
	protected override void PlayerMovement()
	{
		// Any direction held
		if(!hitStop && !swipeStartUp && !swipeActive && !swipeRecovery &&
			(Input.GetKey("a") ||
				Input.GetKey("left") ||
				Input.GetKey("w") ||
				Input.GetKey("up") ||
				Input.GetKey("s") ||
				Input.GetKey("down") ||
				Input.GetKey("d") ||
				Input.GetKey("right")))
		{

			// Any walk turns off the current save point's glow and clears saving, so a save point
			// stays armed only while no direction is held or a cast finds it again.
			if (savePoint != null && savePoint.glow != null)
			{
				savePoint.glow.gameObject.SetActive(false);
			}
			animScript.Moving(true);
			ableToSave = false;
			savePoint = null;
		}
		else
		{
			animScript.Moving(false);
		}

		// Either branch leaves speed equal to acceleration, so every cast distance and stride
		// below uses acceleration's value.
		if(speed < acceleration)
		{
			speed = acceleration;
		}
		else if(speed > acceleration)
		{
			speed = acceleration;
		}

		// West held
		if(Input.GetKey("a") || Input.GetKey("left"))
		{
			if(!hitStop && !swipeStartUp && !swipeActive && !swipeRecovery)
			{
				// The cast reaches one stride ahead; the loop stops at the first wall, fence or
				// enemy in hit order, while a save point sets the blocking flag, arms saving and
				// lets the scan go on.
				var ray = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20f, 20f), 0f, -Vector2.right, speed);

				Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), -Vector2.right * 10, Color.red);

				// Flags are cleared just before the cast so only this tick's hits count for this
				// direction.
				neutralCollideWest = false;
				enemyCollideWest = false;
				
				foreach (RaycastHit2D r in ray)
				{
					if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.tag.Equals("Fence"))
					{
						neutralCollideWest = true;
						break;
					}
					if (r.collider.gameObject.tag.Equals("Enemy"))
					{
						enemyCollideWest = true;
                        break;
					}
					if(r.collider.gameObject.tag.Equals("SavePoint"))
					{
						enemyCollideWest = true;
						if (!ableToSave)
						{
							savePoint =	r.collider.gameObject.GetComponent<GameSaveObject>();

							if (savePoint.glow != null)
							{
								savePoint.glow.gameObject.SetActive(true);
							}
							ableToSave = true;
						}
					}
				}
				// West and North held
				if(Input.GetKey("w") || Input.GetKey("up"))
				{
					if(!hitStop && !swipeStartUp && !swipeActive && !swipeRecovery)
					{
						// North-west: the vertical cast runs as well, and its result decides
						// whether the move is diagonal.
						var ray2 = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20f, 20f), 0f, Vector2.up, speed);

						Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), Vector2.up * 10, Color.red);

						neutralCollideNorth = false;
						enemyCollideNorth = false;

						foreach (RaycastHit2D r in ray2)
						{
							if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
							{
								neutralCollideNorth = true;
								break;
							}
							if (r.collider.gameObject.tag.Equals("Enemy"))
							{
								enemyCollideNorth = true;
								break;
							}
							if(r.collider.gameObject.tag.Equals("SavePoint"))
							{
								enemyCollideNorth = true;
								if (!ableToSave)
								{
									savePoint =	r.collider.gameObject.GetComponent<GameSaveObject>();
									if (savePoint.glow != null)
									{
										savePoint.glow.gameObject.SetActive(true);
									}
									ableToSave = true;
								}
							}
						}

						// If north is open the facing turns north-west, and the move is diagonal
						// when west is also open, otherwise a straight slide up. If north is
						// blocked the player slides west only, with facing unchanged.
						if(!neutralCollideNorth && !enemyCollideNorth)
						{
							SetDirection('w');
							if(!neutralCollideWest && !enemyCollideWest)
							{
								// Diagonal stride: with speed 2 this moves x by -(1.414*2)/2 =
								// -1.414 and y by 2/2 = 1.
								gameObject.transform.position = new Vector3(transform.position.x - (Mathf.Sqrt(2)*speed)/2, transform.position.y + speed/2, transform.position.z);
							}
							else
							{
								gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + speed, transform.position.z);
							}
						}
						else if(!neutralCollideWest && !enemyCollideWest)
						{
							gameObject.transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
						}
					}
				}

				// West and South held
				else if(Input.GetKey("s") || Input.GetKey("down"))
				{
					if(!hitStop && !swipeStartUp && !swipeActive && !swipeRecovery)
					{
						// South-west mirrors north-west with a downward cast and the 'z' facing
						// code.
						var ray2 = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20f, 20f), 0f, -Vector2.up, speed);

						Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), -Vector2.up * 10, Color.red);

						neutralCollideSouth = false;
						enemyCollideSouth = false;

						foreach (RaycastHit2D r in ray2)
						{
							if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
							{
								neutralCollideSouth = true;
								break;
							}
							if (r.collider.gameObject.tag.Equals("Enemy"))
							{
								enemyCollideSouth = true;
								break;
							}
							if(r.collider.gameObject.tag.Equals("SavePoint"))
							{
								enemyCollideSouth = true;
								if (!ableToSave)
								{
									savePoint =	r.collider.gameObject.GetComponent<GameSaveObject>();
									if (savePoint.glow != null)
									{
										savePoint.glow.gameObject.SetActive(true);
									}
									ableToSave = true;
								}
							}
						}

						if(!neutralCollideSouth && !enemyCollideSouth)
						{
							SetDirection('z');
							if(!neutralCollideWest && !enemyCollideWest)
							{
								gameObject.transform.position = new Vector3(transform.position.x - (Mathf.Sqrt(2)*speed)/2, transform.position.y - speed/2, transform.position.z);
							}
							else
							{
								gameObject.transform.position = new Vector3(transform.position.x, transform.position.y - speed, transform.position.z);
							}
						}
						else if(!neutralCollideWest && !enemyCollideWest)
						{
							gameObject.transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
						}
					}
				}

				// West Held {not North or South}
				else
				{
					// West alone: face west and move one stride unless the west cast was blocked.
					SetDirection('l');
					if(!neutralCollideWest && !enemyCollideWest)
					{
						gameObject.transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
					}
				}
			}
		}

		// East Held
		else if(Input.GetKey("d") || Input.GetKey("right"))
		{
			if(!hitStop && !swipeStartUp && !swipeActive && !swipeRecovery)
			{
				// East mirrors west with a rightward cast; its diagonals use facing codes 'x' for
				// north-east and 'y' for south-east.
				var ray = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20f, 20f), 0f, Vector2.right, speed);

				Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), Vector2.right * 10, Color.red);


				neutralCollideEast = false;
				enemyCollideEast = false;
				
				foreach (RaycastHit2D r in ray)
				{
					if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
					{
						neutralCollideEast = true;
						break;
					}
					if (r.collider.gameObject.tag.Equals("Enemy"))
					{
						enemyCollideEast = true;
						break;
					}
					if(r.collider.gameObject.tag.Equals("SavePoint"))
					{
						enemyCollideEast = true;
						if (!ableToSave)
						{
							savePoint =	r.collider.gameObject.GetComponent<GameSaveObject>();
							if (savePoint.glow != null)
							{
								savePoint.glow.gameObject.SetActive(true);
							}
							ableToSave = true;
						}
					}
				}
				
				// East and North held
				if(Input.GetKey("w") || Input.GetKey("up"))
				{
					if(!hitStop && !swipeStartUp && !swipeActive && !swipeRecovery)
					{
						var ray2 = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20f, 20f), 0f, Vector2.up, speed);

						Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), Vector2.up * 10, Color.red);

						neutralCollideNorth = false;
						enemyCollideNorth = false;

						foreach (RaycastHit2D r in ray2)
						{
							if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
							{
								neutralCollideNorth = true;
								break;
							}
							if (r.collider.gameObject.tag.Equals("Enemy"))
							{
								enemyCollideNorth = true;
								break;
							}
							if(r.collider.gameObject.tag.Equals("SavePoint"))
							{
								enemyCollideNorth = true;
								if (!ableToSave)
								{
									savePoint =	r.collider.gameObject.GetComponent<GameSaveObject>();
									if (savePoint.glow != null)
									{
										savePoint.glow.gameObject.SetActive(true);
									}
									ableToSave = true;
								}
							}
						}
						
						if(!neutralCollideNorth && !enemyCollideNorth)
						{
							SetDirection('x');
							if(!neutralCollideEast && !enemyCollideEast)
							{
								gameObject.transform.position = new Vector3(transform.position.x + (Mathf.Sqrt(2)*speed)/2, transform.position.y + speed/2, transform.position.z);
							}
							else
							{
								gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + speed, transform.position.z);
							}
						}
						else if(!neutralCollideEast && !enemyCollideEast)
						{
							gameObject.transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
						}
					}
				}

				// East and South held
				else if(Input.GetKey("s") || Input.GetKey("down"))
				{
					if(!hitStop && !swipeStartUp && !swipeActive && !swipeRecovery)
					{
						var ray2 = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20f, 20f), 0f, -Vector2.up, speed);

						Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), -Vector2.up * 10, Color.red);

						neutralCollideSouth = false;
						enemyCollideSouth = false;

						foreach (RaycastHit2D r in ray2)
						{
							if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
							{
								neutralCollideSouth = true;
								break;
							}
							if (r.collider.gameObject.tag.Equals("Enemy"))
							{
								enemyCollideSouth = true;
								break;
							}
							if(r.collider.gameObject.tag.Equals("SavePoint"))
							{
								// In this cast and the plain north and south ones a save point
								// sets the neutral flag, and a stored neutral flag stops shadow
								// steps in that direction too; the west, east and north-east casts
								// set the enemy flag for it instead.
								neutralCollideSouth = true;
								if (!ableToSave)
								{
									savePoint =	r.collider.gameObject.GetComponent<GameSaveObject>();
									if (savePoint.glow != null)
									{
										savePoint.glow.gameObject.SetActive(true);
									}
									ableToSave = true;
								}
							}
						}

						if(!neutralCollideSouth && !enemyCollideSouth)
						{
							SetDirection('y');
							if(!neutralCollideEast && !enemyCollideEast)
							{
								gameObject.transform.position = new Vector3(transform.position.x + (Mathf.Sqrt(2)*speed)/2, transform.position.y - speed/2, transform.position.z);
							}
							else
							{
								gameObject.transform.position = new Vector3(transform.position.x, transform.position.y - speed, transform.position.z);
							}
						}
						else if(!neutralCollideEast && !enemyCollideEast)
						{
							gameObject.transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
						}
					}
				}

				// East Held {not North and not South}
				else
				{
					SetDirection('r');
					if(!neutralCollideEast && !enemyCollideEast)
					{
						gameObject.transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
					}
				}
			}
		}

		// North Held
		else if(Input.GetKey("w") || Input.GetKey("up"))
		{
			if(!hitStop && !swipeStartUp && !swipeActive && !swipeRecovery)
			{
				var ray2 = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20f, 20f), 0f, Vector2.up, speed);

				Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), Vector2.up * 10, Color.red);

				neutralCollideNorth = false;
				enemyCollideNorth = false;

				foreach (RaycastHit2D r in ray2)
				{
					if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
					{
						neutralCollideNorth = true;
						break;
					}
					if (r.collider.gameObject.tag.Equals("Enemy"))
					{
						enemyCollideNorth = true;
						break;
					}
					if(r.collider.gameObject.tag.Equals("SavePoint"))
					{
						neutralCollideNorth = true;
						if (!ableToSave)
						{
							savePoint =	r.collider.gameObject.GetComponent<GameSaveObject>();
							if (savePoint.glow != null)
							{
								savePoint.glow.gameObject.SetActive(true);
							}
							ableToSave = true;
						}
					}
				}

				// Straight north sets the facing even when the way is blocked, whereas the
				// diagonals turn only when their vertical side is open.
				SetDirection('u');
				if(!neutralCollideNorth && !enemyCollideNorth)
				{
					gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + speed, transform.position.z);			
				}
			}
		}

		// South Held
		else if(Input.GetKey("s") || Input.GetKey("down"))
		{
			if(!hitStop && !swipeStartUp && !swipeActive && !swipeRecovery)
			{
				var ray2 = Physics2D.BoxCastAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(20f, 20f), 0f, -Vector2.up, speed);

				Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), -Vector2.up * 10, Color.red);

				neutralCollideSouth = false;
				enemyCollideSouth = false;

				foreach (RaycastHit2D r in ray2)
				{
					if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
					{
						neutralCollideSouth = true;
						break;
					}
					if (r.collider.gameObject.tag.Equals("Enemy"))
					{
						enemyCollideSouth = true;
						break;
					}
					if(r.collider.gameObject.tag.Equals("SavePoint"))
					{
						neutralCollideSouth = true;
						if (!ableToSave)
						{
							savePoint =	r.collider.gameObject.GetComponent<GameSaveObject>();
							if (savePoint.glow != null)
							{
								savePoint.glow.gameObject.SetActive(true);
							}
							ableToSave = true;
						}
					}
				}
				// Straight south likewise turns to face south before checking whether the way is
				// blocked.
				SetDirection('d');
				if(!neutralCollideSouth && !enemyCollideSouth)
				{
					gameObject.transform.position = new Vector3(transform.position.x, transform.position.y - speed, transform.position.z);
				}
			}
		}
	}

	/// <summary>
	/// Trims a stride vector against obstacles axis by axis and returns the trimmed x and y. For
	/// each nonzero axis it first checks the stored direction flags; otherwise it casts a box from
	/// the player's position along that axis for the given distance, zeroes the axis on a hit and
	/// records it in the flags. During a step or shadow invincibility only walls and fences stop
	/// it, so steps pass through enemies.
	/// </summary>
	protected override Vector2 Vector3CollisionCorrection(Vector3 oldVec, float magnitude)
	{
		Vector2 temp = new Vector2(oldVec.x, oldVec.y);
		if(oldVec.x < 0) //west of current position
		{
			// && binds tighter than ||, so this blocks on a stored wall flag always, and on a
			// stored enemy flag only when not stepping.
			if(neutralCollideWest || (enemyCollideWest) && !shadowStepping)
			{
				temp.x = 0;
			}
			else
			{
				// The box is 20 wide and 21 tall for horizontal casts and 21 by 20 for vertical
				// ones; hits found here update the flags that later calls and ticks read.
				var ray = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(20f,21f), 0,   new Vector2 (temp.x, 0), magnitude);

				foreach (RaycastHit2D r in ray)
				{
					// Stepping or invincible: only Neutral and Fence tags stop the axis; enemies
					// and save points are passed.
					if (shadowStepping || shadowInvincible)
					{
						if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
						{
							neutralCollideWest = true;
							temp.x = 0;
							break;
						}
					}
					else
					{
						if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
						{
							neutralCollideWest = true;
							temp.x = 0;
							break;
						}
						if (r.collider.gameObject.tag.Equals("Enemy"))
						{
							enemyCollideWest = true;
							temp.x = 0;
							break;
						}
					}
				}
			}
		}
		else if(oldVec.x > 0) //east of current position
		{
			// East, south and north repeat the same test with their own flags.
			if(neutralCollideEast || (enemyCollideEast) && !shadowStepping)
			{
				temp.x = 0;
			}
			else
			{
				var ray = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(20f,21f), 0,   new Vector2 (temp.x, 0), magnitude);

				foreach (RaycastHit2D r in ray)
				{
					if (shadowStepping || shadowInvincible)
					{
						if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
						{
							neutralCollideEast = true;
							temp.x = 0;
							break;
						}
					}
					else
					{
						if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
						{
							neutralCollideEast = true;
							temp.x = 0;
							break;
						}
						if (r.collider.gameObject.tag.Equals("Enemy"))
						{
							enemyCollideEast = true;
							temp.x = 0;
							break;
						}
					}
				}
			}
		}

		if(oldVec.y < 0)//below current position
		{
			if(neutralCollideSouth || (enemyCollideSouth) && !shadowStepping)
			{
				temp.y = 0;
			}
			else
			{
				var ray = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(21f,20f), 0,   new Vector2 (0, temp.y), magnitude);

				foreach (RaycastHit2D r in ray)
				{
					if (shadowStepping || shadowInvincible)
					{
						if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
						{
							neutralCollideSouth = true;
							temp.y = 0;
							break;
						}
					}
					else
					{
						if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
						{
							neutralCollideSouth = true;
							temp.y = 0;
							break;
						}
						if (r.collider.gameObject.tag.Equals("Enemy"))
						{
							enemyCollideSouth = true;
							temp.y = 0;
							break;
						}
					}
				}
			}
		}
		else if(oldVec.y > 0) //above current position
		{
			if(neutralCollideNorth || (enemyCollideNorth) && !shadowStepping)
			{
				temp.y = 0;			
			}
			else
			{
				var ray = Physics2D.BoxCastAll(gameObject.transform.position, new Vector2(21f,20f), 0,   new Vector2 (0, temp.y), magnitude);

				foreach (RaycastHit2D r in ray)
				{
					if (shadowStepping || shadowInvincible)
					{
						if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
						{
							neutralCollideNorth = true;
							temp.y = 0;
							break;
						}
					}
					else
					{
						if (r.collider.gameObject.tag.Equals("Neutral") || r.collider.gameObject.CompareTag("Fence"))
						{
							neutralCollideNorth = true;
							temp.y = 0;
							break;
						}
						if (r.collider.gameObject.tag.Equals("Enemy"))
						{
							enemyCollideNorth = true;
							temp.y = 0;
							break;
						}
					}
				}
			}
		}
		// An axis that was zero on input is never checked and stays zero; for example (0,1) with a
		// fence above returns (0,0).
		return temp;
	}  

	/// <summary>
	/// Maps a movement code to a compass facing, a sprite direction and a shuriken emitter rotation
	/// about z, and returns the facing. Codes 'l', 'u', 'r', 'd' set W, N, E, S with sprites 4, 8,
	/// 6, 2; 'w', 'x', 'y', 'z' set NW, NE, SE, SW. An unknown code changes nothing and returns the
	/// current facing.
	/// </summary>
	public override string SetDirection(char directionCode)
	{
		if(directionCode.Equals('l')) //moving left only overriding any current orientation
		{
			direction = "W";
			animScript.SetSpriteDirection(4);
			ShurikenEmitter.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
		}
		else if(directionCode.Equals('w')) //moving left and up (west/northwest)
		{
			// A diagonal keeps the current sprite when already facing one of its two parts or the
			// same diagonal; otherwise NW and NE show sprite 8 and SE and SW show sprite 2.
			// Example: facing E and pressing up-left switches to sprite 8, while facing W keeps
			// the west sprite.
			if(direction.Equals("N") || direction.Equals("W") || direction.Equals("NW"))
			{ 
				//don't change animation state
			}
			else
			{
				//sprite animation
				animScript.SetSpriteDirection(8);
			}
			direction = "NW";
			// Emitter angles step by 45 degrees: N is 0, NW 45, W 90, SW 135, S 180, SE -135, E
			// -90, NE -45.
			ShurikenEmitter.transform.rotation = Quaternion.AngleAxis(45, Vector3.forward);
		}
		else if(directionCode.Equals('u'))
		{
			direction = "N";
			animScript.SetSpriteDirection(8);
			ShurikenEmitter.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);

		}
		else if(directionCode.Equals('x'))
		{
			if(direction.Equals("N") || direction.Equals("E") || direction.Equals("NE"))
			{
				//don't change animation state
			}
			else
			{
				//sprite animation
				animScript.SetSpriteDirection(8);
			}
			direction = "NE";
			ShurikenEmitter.transform.rotation = Quaternion.AngleAxis(-45, Vector3.forward);
		}
		else if(directionCode.Equals('r'))
		{
			direction = "E";
			animScript.SetSpriteDirection(6);
			ShurikenEmitter.transform.rotation = Quaternion.AngleAxis(-90, Vector3.forward);
		}
		else if(directionCode.Equals('y'))
		{
			if(direction.Equals("S") || direction.Equals("E") || direction.Equals("SE"))
			{
				//don't change animation state
			}
			else
			{
				//sprite animation
				animScript.SetSpriteDirection(2);
			}
			direction = "SE";
			ShurikenEmitter.transform.rotation = Quaternion.AngleAxis(-135, Vector3.forward);
		}
		else if(directionCode.Equals('d'))
		{
			direction = "S";
			animScript.SetSpriteDirection(2);
			ShurikenEmitter.transform.rotation = Quaternion.AngleAxis(180, Vector3.forward);
		}
		else if(directionCode.Equals('z'))
		{
			if(direction.Equals("S") || direction.Equals("W") || direction.Equals("SW"))
			{
				//don't change animation state
			}
			else
			{
				//sprite animation
				animScript.SetSpriteDirection(2);
			}
			direction = "SW";
			ShurikenEmitter.transform.rotation = Quaternion.AngleAxis(135, Vector3.forward);
		}
		return direction;
	}

	//ABILITIES==============================================================================
	//Melee Abilities//
	public override void OnEnemyWeaponCollisionEnterNorth(BaseEnemy other, int damage)
	{
		// Hits from an enemy that is stunned or parry-stunned are ignored entirely.
		if(!other.stun && !other.parryStun)
		{
			// An open shroud turns the hit into a counter: the enemy gets ShadowStrike, the player
			// moves onto the enemy's position, the window closes with invincibility on, and
			// FixedUpdate's countering block starts spawning clones from the shared counter, which
			// the shroud start left at 0.
			if(shadowActive)
			{
				other.ShadowStrike();
				gameObject.transform.position = other.gameObject.transform.position;
				shadowActive = false;
				shadowInvincible = true;
				Entity.dataCollector.DefensiveAccuracy.add("successfulparry");
				shadowCountering = true;
			}
			else
			{
				// Damage needs both hit invincibility and shadow invincibility to be off; in this
				// handler the knockback points down.
				if(!hitInvincibility)
				{
					if(!shadowInvincible)
					{
						GameObject attacker = other.gameObject;
						Sound.playEffect(SoundEffect.GRUNT_NINJA);
						healthChange(damage, 0, attacker);
						hitStun = true;
						knockback = -(Vector3.up);
						DeathCheck();
						// A hit taken while shroud recovery is running is logged as a punished
						// whiff.
						if (shadowRecovery)
						{
							Entity.dataCollector.DefensiveAccuracy.add("whiffpunished");
						}
					}
				}
			}
		}
	}

	public override void OnEnemyWeaponCollisionEnterSouth(BaseEnemy other, int damage) 
	{
		// Same rules as the north handler, but the knockback points up.
		if(!other.stun && !other.parryStun)
		{
			if(shadowActive)
			{
				other.ShadowStrike();
				gameObject.transform.position = other.gameObject.transform.position;
				shadowActive = false;
				shadowInvincible = true;
				Entity.dataCollector.DefensiveAccuracy.add("successfulparry");
				shadowCountering = true;
			}
			else
			{
				if(!hitInvincibility)
				{
					if(!shadowInvincible)
					{
						GameObject attacker = other.gameObject;
						Sound.playEffect(SoundEffect.GRUNT_NINJA);
						healthChange(damage, 0, attacker);
						hitStun = true;
						knockback = (Vector3.up);
						DeathCheck();
						if (shadowRecovery)
						{
							Entity.dataCollector.DefensiveAccuracy.add("whiffpunished");
						}
					}
				}
			}
		}
	}

	public override void OnEnemyWeaponCollisionEnterEast(BaseEnemy other, int damage) 
	{
		// Same rules; the knockback points left.
		if(!other.stun && !other.parryStun)
		{
			if(shadowActive)
			{
				other.ShadowStrike();
				gameObject.transform.position = other.gameObject.transform.position;
				shadowActive = false;
				shadowInvincible = true;
				Entity.dataCollector.DefensiveAccuracy.add("successfulparry");
				shadowCountering = true;
			}
			else
			{
				if(!hitInvincibility)
				{
					if(!shadowInvincible)
					{
						GameObject attacker = other.gameObject;
						Sound.playEffect(SoundEffect.GRUNT_NINJA);
						healthChange(damage, 0, attacker);
						hitStun = true;
						knockback = (Vector3.left);
						DeathCheck();
						if (shadowRecovery)
						{
							Entity.dataCollector.DefensiveAccuracy.add("whiffpunished");
						}
					}
				}
			}
		}
	}

	public override void OnEnemyWeaponCollisionEnterWest(BaseEnemy other, int damage) 
	{
		// Same rules; the knockback points right.
		if(!other.stun && !other.parryStun)
		{
			if(shadowActive)
			{
				other.ShadowStrike();
				gameObject.transform.position = other.gameObject.transform.position;
				shadowActive = false;
				shadowInvincible = true;
				Entity.dataCollector.DefensiveAccuracy.add("successfulparry");
				shadowCountering = true;
			}
			else
			{
				if(!hitInvincibility)
				{
					if(!shadowInvincible)
					{
						GameObject attacker = other.gameObject;
						Sound.playEffect(SoundEffect.GRUNT_NINJA);
						healthChange(damage, 0, attacker);
						hitStun = true;
						knockback = (Vector3.right);
						DeathCheck();
						if (shadowRecovery)
						{
							Entity.dataCollector.DefensiveAccuracy.add("whiffpunished");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Switches off both GUI components fetched in Start; nothing in this class turns them back on.
	/// </summary>
	public void GUITurnOff()
	{
		myGUI.enabled = false;
		playerGUI.enabled = false;
	}
}
