using UnityEngine;
using Assets.MelsalioAssets.Scripts.Data;
using Assets.YomiAssets.Scripts.Data;

//The Big Boss LOL
public class BigBoss : BaseEnemy {
	
	/// <summary>
	/// Number of fixed steps between random rerolls of hitRange when mixedRange is active.
	/// </summary>
	public int RecheckValuesCooldownTimer;

	//Data Metric variables
	static DataInfoHolder dataCollector;
	string weaponPref;
	string GamePlanPref;
	string DeathTrackingPref;
	string SkilledDefensePref;
	string AccuracyPref;
	string DamageRPref;
	//Behavior modification variables
	public bool prevAlert;
	public float rangedDist;
	public float meleeDist;

	private float mixedDist;
	public float angleDist;

	private int distanceTimer;
	public bool rangeChange;
	public bool mixedRange;

	//Automatically switches the enemy's target
	public bool switchUpTarget;
	public int switchUpTimer;

	//Prevent faults in the system
	public int failureCount;

	//Attack animation modifiers
	public int slamframecounter;
	public int slamframetimer;
	public bool slammed;
	private bool stunnedprev;

	//Object variables
	public GameObject GraphicalParent;
	public GameObject EnemyObject;
	public AOE GroundSlamDust;
	public GameObject GroundSlamEmitter;

	public GameObject RockEmitter;
	public GameObject RockShadowEmitter;
	public AOE_Projectile Rock;
	public AOE_Projectile ThrownRock;
	public MovingShadow rockShadow;

	public GameObject DefeatAnimation;
	public GUIText DefeatedText;

	private BossHealth bossHealth;

	/// <summary>
	/// Starting recovery past its duration allows an immediate first attack; dataCollector is a
	/// shared static singleton reference.
	/// </summary>
	void Start () {
		recoveryTimer = recoveryDuration + 1;
		dataCollector = DataInfoHolder.Instance;
		bossHealth = GetComponent<BossHealth>();
	}

	void FixedUpdate(){
		// Dying is checked here while paused and below while unpaused, once a step.
		if(Util.paused && dying){	
			DeathCheck();
		}
		//All entity updates are performed
		if(!Util.paused && dying){
			EnemyInheritence();
			DeathCheck();
		//If the enemy is not in any forms of death or suspended
		}else if(!Util.paused && !dead){
			//Initial check on updates
			if(alert || rangedPull){
				//Sets the alert check to true, activates battleplan to ready adjusted stats
				if(!prevAlert){
					// BattlePlan runs once, on the first alerted step, and fixes hitRange, range
					// mixing and maybe maxHealth from the collected player data.
					prevAlert = true;
					Sound.playMusic(Music.BOSS_EARTH);
					BattlePlan();
				}

				EnemyObject = Util.player.gameObject;
				//Incase entity leaves the alive state
				if(prevPaused){
					animScript.Pause(false);
					prevPaused = false;
				}

				//Stun reset
				if(stun){
					// The stun flag only clears after one step where the animator reports no stun
					// following a step that did.
					if(animScript.stun){
						animScript.Stun(false);
					}else{
						if(!animScript.stun && stunnedprev){
							animScript.Stun(false);
							stun = false;
							stunnedprev = false;
						}else{
							stunnedprev = true;
						}
					}
					animScript.Stun(true);
				}else if(animScript.stun){
					animScript.Stun(false);
				}

				EnemyInheritence();
				//Tracks the player while alerted
				if(alert || rangedPull){
					RecheckValues();
					distance = Vector2.Distance(new Vector2(EnemyObject.transform.position.x, EnemyObject.transform.position.y), new Vector2(gameObject.transform.position.x, gameObject.transform.position.y));
					if(!attacking && !telegraphing)
						movementDirection = (EnemyObject.transform.position - new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, EnemyObject.transform.position.z)).normalized;


					// The y and z components are swapped so LookRotation works on the ground
					// plane, matching the rotated graphical parent.
					Quaternion FaceChange = Quaternion.LookRotation((new Vector3(this.transform.position.x, this.transform.position.z, this.transform.position.y) - new Vector3(enemyTarget.x, this.transform.position.z, enemyTarget.y)));
					angleDist = Quaternion.Angle(FaceChange, GraphicalParent.transform.rotation);
					if(!switchUpTarget)
						enemyTarget = EnemyObject.transform.position;
					// If the target is more than 120 degrees off facing, the boss backs away for
					// about 80 steps before targeting the player again.
					if(angleDist > 120){
						if(!switchUpTarget){
							movementDirection = -movementDirection;
						}
						switchUpTarget = true;
					}
					if(switchUpTarget){
						if(switchUpTimer > 80){
							enemyTarget = EnemyObject.transform.position;
							switchUpTarget = false;
							switchUpTimer = 0;
						}
						else
							switchUpTimer++;
					}
				}

				//If not facing the target or not within hit range, then move
				if((angleDist > 30 || (distance > hitRange)) && !telegraphing && !attacking){
					if(!stun && !parryStun && !parried){
						animScript.Moving(true);
						movementDirection = (new Vector2(enemyTarget.x, enemyTarget.y) - new Vector2(gameObject.transform.position.x, gameObject.transform.position.y)).normalized;
						if(switchUpTarget ){
							movementDirection = -movementDirection;
						}
						Quaternion FaceChange = Quaternion.LookRotation((new Vector3(this.transform.position.x, this.transform.position.z, this.transform.position.y) - new Vector3(enemyTarget.x, this.transform.position.z, enemyTarget.y)));
						if(animScript.moving)
							GraphicalParent.transform.rotation = Quaternion.RotateTowards(GraphicalParent.transform.rotation, FaceChange, 2);
						//Collision revision, does not allow movement against another collider
						if(gameObject.transform.eulerAngles.z != 0){ 
							movementDirection = Vector3CollisionCorrection(movementDirection, speed);
						}

						//Moves the enemy
						if(animScript.moving){
							gameObject.transform.position += new Vector3(movementDirection.x, movementDirection.y, 0) * speed;
						}
					}
				}else{
					animScript.Moving(false);
					//Attack Handler
					if(recoveryTimer >= recoveryDuration && !stun && !parryStun && !parried){
						//Starting position of the Telegraph
						if(!telegraphing && !attacking){
							animScript.Telegraph(true);
							movementDirection = (new Vector2(enemyTarget.x, enemyTarget.y) - new Vector2(gameObject.transform.position.x, gameObject.transform.position.y)).normalized;
							telegraphing = true;
						}

						//Telegraph behaviors
						if(telegraphing && !attacking){
							// If hitRange is below rangedDist the boss melees, choosing the
							// overhead attack when the target is above it (y > .06), otherwise the
							// side attack; at rangedDist or more it throws a rock.
							if(hitRange < rangedDist){
								if(telegraphTimer > 0){
									if(movementDirection.y > .06){
										animScript.Attack2(true);
										// attackDuration values double as attack-type tags: 114
										// and 110 count slam frames for attack2 and ranged, 95 for
										// attack1, as checked below.
										attackDuration = 114;
										slamframecounter = 60;
									}
									else{
										animScript.Attack(true);
										slamframecounter = 85;
										attackDuration = 95;
									}
								}
							}
							else{
								animScript.Ranged(true);
								slamframecounter = 0;
								attackDuration = 110;
							}
							if(telegraphTimer < telegraphDuration){
								telegraphTimer++;
							//End of the Telegraph
							}else{
								telegraphTimer = 0;
								attacking = true;
							}
						} 

						//Check for end of the Telegraphing phase and continued into the Attacking phase
						if(telegraphing && attacking){
							animScript.Telegraph(false);
							telegraphing = false;
						}

						//Attacking behavior
						if(!telegraphing && attacking){
							//Damage detection
							
							if(animScript.attack1 || animScript.attack2 || animScript.ranged){
							attackTimer++;
							}
							if(attackDuration >= 110){
								if(animScript.attack2 || animScript.ranged){
								slamframetimer++;
								}
							}else if(attackDuration == 95 && animScript.attack1){
								slamframetimer++;	
							}

							// slamframecounter is the frame on which the slam dust spawns: 60 for
							// attack2, 85 for attack1; slammed ensures one spawn per attack.
							if(slamframecounter > 0 && !slammed && slamframetimer >= slamframecounter){
								slammed = true;
								AOE NewObj;
								if(movementDirection.y > .7){
									// The dust is offset +50 when striking up and -30 when
									// striking down, so it lands in front of the boss.
									NewObj = (AOE)Instantiate(GroundSlamDust, new Vector3(GroundSlamEmitter.transform.position.x, GroundSlamEmitter.transform.position.y + 50, GroundSlamEmitter.transform.position.z), Quaternion.identity);
									NewObj.parent = this;
								}
								else if(movementDirection.y < -.7){
									NewObj = (AOE)Instantiate(GroundSlamDust, new Vector3(GroundSlamEmitter.transform.position.x, GroundSlamEmitter.transform.position.y - 30, GroundSlamEmitter.transform.position.z), Quaternion.identity);
									NewObj.parent = this;									
								}
								else{
									NewObj = (AOE)Instantiate(GroundSlamDust, new Vector3(GroundSlamEmitter.transform.position.x, GroundSlamEmitter.transform.position.y, GroundSlamEmitter.transform.position.z), Quaternion.identity);
									NewObj.parent = this;
								}

								
								NewObj.gameObject.transform.eulerAngles = new Vector3(0, gameObject.transform.eulerAngles.y, 0);
								GroundSlamDust.transform.eulerAngles = new Vector3(0, GroundSlamDust.transform.eulerAngles.y, 0);
							}else if(slamframecounter == 0){
								// For the ranged attack the rock spawns at frame 60 and is
								// launched from frame 65 at the player's position at that moment.
								if(!slammed && slamframetimer >= 60){
									slammed = true;
									ThrownRock = (AOE_Projectile)Instantiate(Rock, RockEmitter.transform.position, Quaternion.identity);
								}else if(slamframetimer >= 65 && ThrownRock != null){
									ThrownRock.setTarget(EnemyObject.transform.position);
									ThrownRock.flight = true;
									ThrownRock.parent = this;
									ThrownRock.anim[0].SetBool("Spin", true);
									MovingShadow shadow = (MovingShadow)Instantiate(rockShadow, RockShadowEmitter.transform.position, Quaternion.identity);
									ThrownRock.startingTime = Time.time;
									shadow.parent = ThrownRock;
									shadow.target = ThrownRock.target;
									// Clearing ThrownRock makes the launch happen once per throw.
									ThrownRock = null;
								}
							}
							//Countdown timer for how long the Attack phase is active
							if(attackTimer > attackDuration){
								// All per-attack state resets together so the next attack can slam
								// or throw again.
								slammed = false;
								attackTimer = 0;
								slamframetimer = 0;
								//End of the Attack, reset for next attack
								attacking = false;
								recoveryTimer = 0;
								animScript.Telegraph(false);
								animScript.Attack2(false);
								animScript.Attack(false);
								animScript.Ranged(false);
							}
						}
					}
				}
			}else{
				animScript.Pause(true);
				prevPaused = true;
			}
		}else{
			animScript.Pause(true);
			prevPaused = true;
		}
	}

	//Special death check
	protected override void DeathCheck(){
		// Death runs in stages: for the first 60 steps the game pauses and ending music plays;
		// after that the boss becomes dead, unpauses and hides its sprite.
		if(health < 1){
			// An explosion spawns every 11 steps within 30 units of the boss, up to step 400.
			if(deathDelayTimer %11 == 0 && deathDelayTimer < 400){
				Sound.playEffect(SoundEffect.SWORD_SWIPE);
				Instantiate(DeathExplosion, new Vector3(gameObject.transform.position.x + Random.RandomRange(-30f, 30f), gameObject.transform.position.y + Random.RandomRange(-30f, 30f), gameObject.transform.position.z), Quaternion.identity);
			}
			if(deathDelayTimer > 60){
				if(DefeatedText != null && deathDelayTimer > 200){
					DefeatedText.gameObject.SetActive(true);
				}
				// After step 60 the timer advances twice per call, so the 200 threshold for the
				// defeat text is reached sooner than the step count suggests.
				deathDelayTimer++;
				// The defeat animation and GUI shutdown run only on the step dead first becomes
				// true.
				if(!dead && DefeatAnimation != null){
					Util.player.gameObject.SendMessage("GUITurnOff");
					Instantiate(DefeatAnimation,  this.gameObject.transform.position, Quaternion.identity);
				}
				dead = true;
				Util.paused = false;
				Util.cinimaticPause = false;
				NoClip(true);
				animScript.gameObject.SetActive(false);
			}
			else{
				Sound.playMusic(Music.BOSS_EARTH_END);
				Util.cinimaticPause = true;
				Util.paused = true;
				dying = true;
			}
			deathDelayTimer++;
		}
	}

	//BattlePlan algorithm, consolidates the values recieved from the DataCollector script
	void BattlePlan(){
		
		//Collect all the values necessary to determine enemy behavior patterns
		CompileData();
		
		//Preferences and BattlePlan details below
		//Arrow/Running uses preferences
		//Checks to see if the weaponPref is healthy
		if(weaponPref != null && !weaponPref.Equals(string.Empty)){
			// Arrow players get the ranged range and sword players the melee range; other values
			// leave hitRange as it is.
			if(weaponPref.Equals("arrow")){
				hitRange = rangedDist;
			}else if(weaponPref.Equals("sword")){
				hitRange = meleeDist;
			}
		}
		//Checks to see if the player is a balanced type player
		//Balanced players allows for range adjustments, 
		//This style of play adds more range to the boss
		if(GamePlanPref != null && !GamePlanPref.Equals(string.Empty)){				
			// Balanced players make hitRange reroll periodically, with the first reroll forced on
			// the next RecheckValues call.
			if(GamePlanPref.Equals("balanced")){
				rangeChange = true;
				mixedRange = true;
			}
		}
		//Check for death tracking preferences
		if(DeathTrackingPref != null && !DeathTrackingPref.Equals(string.Empty)){
			// Health is only cut when the latest death was to this boss, by name; the fifth cut
			// comes after failureCount exceeds 2.
			if(DeathTrackingPref.Equals(this.gameObject.name)){
				if(maxHealth > 5){
					if(failureCount > 2){
						// Integer division: a maxHealth of 23 becomes 4.
						maxHealth = maxHealth / 5;
						failureCount = 0;
					}else{
						failureCount ++;
					}
				}
			}
		}
	}
	//Gathers needed metrics
	//Conversion of DataConvert to Metrics must occur before this occurs
	void CompileData(){
		//Collects the data from DataCollector and converts it to DataMetrics
		dataCollector.classifyPlayer ();
		//Collect Player Weapon Preference
		if (!dataCollector.WeaponPreference.isEmpty())
			weaponPref = dataCollector.WeaponPreference.peek ().getValue();
		//Collect the inferences from the game play style
		if (!dataCollector.GamePlanInference.isEmpty())
			GamePlanPref = dataCollector.GamePlanInference.peek ().getValue();
		//Collect the data from the death stack
		if (!dataCollector.DeathTracking.isEmpty ())
			DeathTrackingPref = dataCollector.DeathTracking.peek ().getValue ();
		//Collect the data from the skilled defense 
		if (!dataCollector.SkilledDefense.isEmpty ())
			SkilledDefensePref = dataCollector.SkilledDefense.peek ().getValue ();
		//Collect the data from the defensive accuracy
		if(!dataCollector.DefensiveAccuracy.isEmpty())
			AccuracyPref = dataCollector.DefensiveAccuracy.peek().getValue();
		//Collect the games damage expectation modifier
		if (!dataCollector.DamageRatio.isEmpty ())
			DamageRPref = dataCollector.DamageRatio.peek ().getValue ();
	}
	//Checks to see if need to rerandomizing the hitRange
	void RecheckValues(){
		if(mixedRange){
			//Woah cool consolidated if statement
			if( (rangeChange) || (distanceTimer > RecheckValuesCooldownTimer) ){
				// Range is drawn between melee and ranged + (ranged − melee): with melee 20 and
				// ranged 100, hitRange falls in 20 to 180.
				hitRange = Random.Range(meleeDist, rangedDist + (rangedDist - meleeDist));
				distanceTimer = 0;
				rangeChange = false;
			}
		}

		//Recheck time for range values
		if(mixedRange){
		distanceTimer++;
		}
	}

	protected override void EnemyInheritence(){
		AttackCooldown();
		InitializeStun();
		//Realign sprites with regards to the second (offender) obj in collision
		if(mySpriteRenderer != null){
			// Sorting resets to layer "Entity", order 1 only after three steps.
			if(spriteChangeDelayTimer < 3){
				spriteChangeDelayTimer ++;	
			}else{
				mySpriteRenderer.sortingOrder = 1;
				mySpriteRenderer.sortingLayerName = "Entity";
			}
		}
	}

	/// <summary>
	/// The health bar is refreshed after base damage is applied, so it shows the new value.
	/// </summary>
	public override void healthChange(int healthDamage, int armorDamage){
		Sound.playEffect(SoundEffect.SWORD_SLASH);
		base.healthChange(healthDamage, armorDamage);
		bossHealth.adjustCurrentHealth();
	}
	//Knockback and hitstun information for the enemy type
	protected override void InitializeStun(){
		//Alters the enemys direction when direct contact is made with their facing direction
		if(hitStun){
			//Determines duration of Stun
			if(hitStunTimer > hitStunDuration){
				hitStun = false;
				hitStunTimer = 0;
			}else{
				//Enemy knocked backwards
				knockback = Vector3CollisionCorrection(knockback, 5);
				gameObject.transform.position += knockback * 5;
				hitStunTimer ++;
			}
		}
		else if(stun){
			//Determines duration of Stun
			if(hitStunTimer > hitStunDuration/2f){
				stun = false;
				hitStunTimer = 0;
			}else{
				//Enemy knocked backwards
				knockback = Vector3CollisionCorrection(knockback, 5);
				gameObject.transform.position += knockback * 5;
				hitStunTimer ++;
			}
		}
		//Alters the enemys direction when their block is broken, enemy gets knockback
		else if(parried){
			//Determines duration of Stun
			if(hitStunTimer > hitStunDuration * 7){
				hitStunTimer = 0;
				parried = false;
				parryStun = true;
				//Prevent knock back from being settup irregularly when animation fails
			}else{
				//Significantly reduces knockback when hitting a tank
				knockback = Vector3CollisionCorrection(knockback, .1f);
				gameObject.transform.position += knockback * .1f;
				hitStunTimer ++;
			}
		}
		//Need seperate stun for parry, can be far more severe than block breaking
		else if(parryStun){
			// parryStun lasts forty times hitStunDuration with no movement.
			if(hitStunTimer > hitStunDuration * 40f){
				hitStunTimer = 0;
				parryStun = false;
			}else{
				hitStunTimer ++;
			}
		}
	}

	//Creates a more initimidating block against physical attacks off enemies
	//Tough love for the player, they shouldn't spam attack into a well prepared enemy
	//Forces and rewards player to challange the block discipline against other players and the enemies
	public override void ShieldBlocked(GameObject other){
		stun = true;
		knockback = Vector3CollisionCorrection((transform.position - other.gameObject.transform.position).normalized, 5);
	}
	public override void ShieldParry(GameObject other){
		stun = true;
		knockback = Vector3CollisionCorrection((transform.position - other.gameObject.transform.position).normalized, 5);
	}
	/// <summary>
	/// A shadow strike stuns, pushes away from enemyTarget and deals 5 health damage.
	/// </summary>
	public override void ShadowStrike(){
		stun = true;
		knockback = Vector3CollisionCorrection((transform.position - enemyTarget).normalized, 5);
		healthChange(-5, 0);
	}
}
