/*
 * Runs a melee enemy as a frame-by-frame state machine inside FixedUpdate, using flags and timers
 * inherited from BaseEnemy. Once alerted or pulled by a ranged hit, it walks toward the player, or
 * toward the player's last seen position if the player has left its nav mesh area. In range, it
 * telegraphs by stepping back, then lunges forward while checking a box around itself for the
 * player. After each attack, recoveryTimer is set to 0, and it must climb back to recoveryDuration
 * before the next telegraph can start.
 */
using UnityEngine;

//The most simplistic enemy constructed. No custom variables
public class BasicKnight : BaseEnemy {

	//Temporary variable for debugging
	public float distl;

	void Start(){
		animScript.Pause(true);
		prevPaused = true;
		animScript = gameObject.GetComponentInChildren<EntitySpriteControlBehavior>();
		// Starting above recoveryDuration lets the first attack begin as soon as the knight is in
		// range, with no recovery wait.
		recoveryTimer = recoveryDuration + 1;
	}

	void FixedUpdate(){
		//All entity updates are performed
		if(!Util.paused && dying){
			EnemyInheritence();
			DeathCheck();
		}else if(!Util.paused && !dead){
			if(alert || rangedPull){
				//Incase entity leaves the alive state
				if(prevPaused){
					animScript.Pause(false);
					prevPaused = false;
				}
				EnemyInheritence();
				//If the player is within the nav mesh area of the enemy
				if(myNavMeshArea.playerInside || rangedPull){
					distance = Vector2.Distance(Util.player.transform.position, gameObject.transform.position);
					distl = distance;
					enemyTarget = Util.player.transform.position;
					inPursuit = false;
				//If the player has left the nav mesh area, but the enemy was already aggroed
				}else{
					distance = Vector2.Distance(myNavMeshArea.playerLastSeenPos, gameObject.transform.position);
					distl = distance;
					enemyTarget = myNavMeshArea.playerLastSeenPos;
					// In pursuit the knight always takes the movement branch below, whatever the
					// distance, so no attack can begin until the player is back in the area.
					inPursuit = true;
				}
				//If in pursuit state or not within hit range, then move
				if(inPursuit || (distance > hitRange && !telegraphing && !attacking)){
					// Any stun or parry flag freezes movement for this step, but the chase
					// decision is made again next step.
					if(!stun && !hitStun && !parryStun && !parried){
						animScript.Moving(true);
						// The direction is normalised, so each step moves at most speed units,
						// reduced where the collision correction blocks it.
						movementDirection = (enemyTarget - gameObject.transform.position).normalized;
						MotionToDirection(movementDirection);
						//Collision revision, does not allow movement against another collider
						movementDirection = Vector3CollisionCorrection(movementDirection, speed);

						//Moves the enemy
						gameObject.transform.position += new Vector3(movementDirection.x, movementDirection.y, 0) * speed;
					}
				}else{
					animScript.Moving(false);
					//Attack Handler
					if(recoveryTimer >= recoveryDuration && !stun && !hitStun && !parryStun && !parried){
						
						//Starting position of the Telegraph
						if(!telegraphing && !attacking){
							animScript.Telegraph(true);
							// The attack direction is fixed here and reused for the back-step and
							// the lunge, so the lunge does not track a player who moves during the
							// telegraph.
							movementDirection = (enemyTarget - gameObject.transform.position).normalized;
							telegraphing = true;
						}

						//Telegraph behaviors
						if(telegraphing && !attacking){
							// The attack animation starts from the second telegraph step, because
							// the timer is still 0 on the first.
							if(telegraphTimer > 0){
								animScript.Attack(true);
							}

							//While still within the Telegraph window
							if(telegraphTimer < telegraphDuration){
								Vector3 telregraphDir = Vector3CollisionCorrection(new Vector3(-movementDirection.x, -movementDirection.y, 0), (speed / 10));
								gameObject.transform.position += telregraphDir * (speed / 10);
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
							
							Collider2D[] attackAreaCheck = Physics2D.OverlapAreaAll(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y - 10f), 
								new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y + 10f));
							
							// The white lines outline the 20 by 20 box actually tested by
							// OverlapAreaAll above.
							Debug.DrawLine(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y - 10f), new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y + 10f), Color.white);
							Debug.DrawLine(new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y - 10f), new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y + 10f), Color.white);
							Debug.DrawLine(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y - 10f), new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y - 10f), Color.white);
							Debug.DrawLine(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y + 10f), new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y + 10f), Color.white);
							
							
							// This box is shifted one unit along movementDirection and is only
							// drawn in red, together with lines joining it to the white box.
							Vector2 hitBoxOffest = new Vector2(gameObject.transform.position.x + movementDirection.x, gameObject.transform.position.y + movementDirection.y);
							
							Debug.DrawLine(new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y - 10f), new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y + 10f), Color.red);
							Debug.DrawLine(new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y - 10f), new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y + 10f), Color.red);
							Debug.DrawLine(new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y - 10f), new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y - 10f), Color.red);
							Debug.DrawLine(new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y + 10f), new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y + 10f), Color.red);
							
							Debug.DrawLine(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y - 10f), new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y + 10f), Color.red);
							Debug.DrawLine(new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y + 10f), new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y + 10f), Color.red);
							Debug.DrawLine(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y + 10f), new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y + 10f), Color.red);
							
							Debug.DrawLine(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y - 10f), new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y - 10f), Color.red);
							Debug.DrawLine(new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y - 10f), new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y - 10f), Color.red);
							
							Debug.DrawLine(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y + 10f), new Vector2(hitBoxOffest.x - 10f, hitBoxOffest.y - 10f), Color.red);
							
							Debug.DrawLine(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y - 10f), new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y - 10f), Color.red);
							Debug.DrawLine(new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y - 10f), new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y - 10f), Color.red);
							
							Debug.DrawLine(new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y + 10f), new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y - 10f), Color.red);
							
							Debug.DrawLine(new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y - 10f), new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y + 10f), Color.red);
							
							Debug.DrawLine(new Vector2(gameObject.transform.position.x + 10f, gameObject.transform.position.y + 10f), new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y + 10f), Color.red);
							
							Debug.DrawLine(new Vector2(gameObject.transform.position.x - 10f, gameObject.transform.position.y + 10f), new Vector2(hitBoxOffest.x + 10f, hitBoxOffest.y + 10f), Color.red);
							
							
							// The player is hit on every attack step it stays inside the box, not
							// just once per attack.
							foreach(Collider2D other in attackAreaCheck){
								if(other.gameObject.tag.Equals("Player")){
									PlayerHitboxHandler playerHitbox = other.GetComponent<PlayerHitboxHandler>();
									Vector2 direction = (gameObject.transform.position - other.gameObject.transform.position).normalized;
									// direction points from the player to the knight, and 0.71 is
									// about the cosine of 45 degrees. For example, with the knight
									// at (0,0) and the player at (10,0), direction is (-1,0), so
									// the West handler runs. An exact diagonal (0.707, 0.707)
									// passes none of the four tests, so no handler is called.
									if(direction.x < -0.71){
										playerHitbox.parent.OnEnemyWeaponCollisionEnterWest(this, damage);
									}else if(direction.x > 0.71){
										playerHitbox.parent.OnEnemyWeaponCollisionEnterEast(this, damage);
									}else if(direction.y < -0.71){
										playerHitbox.parent.OnEnemyWeaponCollisionEnterSouth(this, damage);
									}else if(direction.y > 0.71){
										playerHitbox.parent.OnEnemyWeaponCollisionEnterNorth(this, damage);
									}
								}
							}

							//Movement forward during the Attack phase
							Vector3 frontTelregraphDir = Vector3CollisionCorrection(new Vector3(movementDirection.x, movementDirection.y, 0), (4 * speed / 5));
							// The lunge moves at four fifths of walking speed along the stored
							// direction, pushing the knight back past where the telegraph began.
							gameObject.transform.position += frontTelregraphDir * (4 * speed / 5);

							//Countdown timer for how long the Attack phase is active
							attackTimer++;
							// The test is "greater than", so with attackDuration = 30 the attack
							// lasts 31 steps before everything resets.
							if(attackTimer > attackDuration){
								attackTimer = 0;
								//End of the Attack, reset for next attack
								attacking = false;
								ResetHitBoxes();
								// Resetting recoveryTimer here is what holds the next telegraph
								// back until it has grown to recoveryDuration again.
								recoveryTimer = 0;
								animScript.Telegraph(false);
								animScript.Attack(false);
							}
						}
					}
				}
			}else{
				// When no longer alerted, the animation is frozen, and prevPaused makes the next
				// alerted step unfreeze it.
				animScript.Pause(true);
				prevPaused = true;
			}
		}else{
			// This branch covers a global pause and a dead, non-dying enemy alike.
			animScript.Pause(true);
			prevPaused = true;
		}
	}
}
