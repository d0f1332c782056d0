/*
 * Runs a ranged enemy once per physics step. While it is dying it runs the shared enemy update and
 * death check. While it is alert or pulled by a ranged hit, it picks a target: the player's live
 * position if the player is inside its nav area, otherwise the last seen position. It walks toward
 * that target unless it is stationary or in range, and otherwise runs a recovery-gated cycle of
 * aim, commit and fire. In every other case it freezes its animation until it is alert again.
 */
using UnityEngine;

public class Archer:BaseEnemy{
	
	public GameObject ProjectileEmitter;
	public ProjectileBehavior Projectile;
	
	public bool stationary;
	
	
	
	private void Start(){
		animScript.Pause(true);
		// Looks up the sprite controller on this object or its children, and later Pause and
		// Moving calls go to this instance.
		animScript = gameObject.GetComponentInChildren<EntitySpriteControlBehavior>();
		prevPaused = true;
	}
	
	
	private void FixedUpdate(){
		
		// Called every physics step before any branch, including while the game is paused or the
		// archer is dead.
		InitializeStun();
		
		if(!Util.paused && dying){
			
			EnemyInheritence();
			DeathCheck();
			
		}else if(!Util.paused && !dead && (alert || rangedPull)){
			
			//Regular behavior
				
				//Resume animation if it was paused
				if(prevPaused){
					animScript.Pause(false);
					prevPaused = false;
				}
				EnemyInheritence();
				
				//Pursuit/turn towards target code
				if(myNavMeshArea.playerInside || rangedPull){
					distance = Vector2.Distance(Util.player.transform.position,gameObject.transform.position);
					enemyTarget = Util.player.transform.position;
					inPursuit = false;
				}else{
					distance = Vector2.Distance(myNavMeshArea.playerLastSeenPos,gameObject.transform.position);
					enemyTarget = myNavMeshArea.playerLastSeenPos;
					inPursuit = true;
				}
				
				// A stationary archer always aims at the player's live position, even when the
				// player is outside its nav area, which overrides the last seen target chosen
				// above.
				if(stationary){
					enemyTarget = Util.player.gameObject.transform.position;
					movementDirection = (enemyTarget - gameObject.transform.position).normalized;
				}
				
				// Walking happens only for a non-stationary archer that is pursuing a last seen
				// position, or that is beyond hitRange and is not parry-stunned, telegraphing or
				// attacking; otherwise it stands and runs the shot cycle.
				if(!stationary && (inPursuit || (distance > hitRange && !parryStun && !telegraphing && !attacking))){
					//If not in range but not currently attacking, follow the player
						animScript.Moving(true);
						movementDirection = (enemyTarget - gameObject.transform.position).normalized;
						MotionToDirection(movementDirection);
						movementDirection = Vector3CollisionCorrection(movementDirection,speed);
						gameObject.transform.position += new Vector3(movementDirection.x,movementDirection.y,0)*speed;
					}else{
						//The archer is stationary or the player is in range
							//Archers dont fire on the move :0
					#region Ranged Attack Block
					//******************************************************************
					#region Ranged
					if(recoveryTimer >= recoveryDuration){
						animScript.Moving(false);
						
						if(!telegraphing && !attacking){
							movementDirection = (enemyTarget - gameObject.transform.position).normalized;
							telegraphing = true;
						}
							
						if(telegraphing && !attacking){
							if(telegraphTimer < telegraphDuration){
								movementDirection = (enemyTarget - gameObject.transform.position).normalized;
								MotionToDirection(movementDirection);
								ProjectileEmitter.transform.LookAt(Util.player.transform.position);
								// The fixed offset after LookAt sets the emitter rotation, and
								// that rotation is what the projectile is spawned with when the
								// shot fires.
								ProjectileEmitter.transform.Rotate(new Vector3(0,90,90));
								telegraphTimer++;
							}
							else{
								// The shot commits once telegraphTimer reaches telegraphDuration,
								// and the two blocks below run in this same step; with
								// telegraphDuration 30 the arrow leaves on the 31st telegraph
								// step.
								MotionToDirection(movementDirection);
								telegraphTimer=0;
								attacking=true;
							}
						}
						if(telegraphing && attacking){
							telegraphing=false;
							DirectionToAttack(movementDirection,true,false,false,false);
						}
						
						if(!telegraphing && attacking){
							MotionToDirection(movementDirection);
							ProjectileBehavior pb = FireProjectileFromEmitter(Projectile,ProjectileEmitter.transform.position,ProjectileEmitter.transform.rotation);
							pb.firedFrom = this.gameObject;
							
							attackTimer = 0;
							attacking = false;
							ResetHitBoxes();
							// Resetting recoveryTimer makes the outer check fail until it is again
							// at least recoveryDuration, which spaces out the shots.
							recoveryTimer = 0;
						}
						
					}
					#endregion
					//******************************************************************
					#endregion
					}
				if(surprised){
					surprised = false;
					MotionToDirection(movementDirection);
				}
			
		}else{
					
					// Reached when the game is paused, the archer is dead, or it is neither alert
					// nor pulled; prevPaused lets the resume branch unpause the animation only
					// once.
					animScript.Pause(true);
					prevPaused = true;
		}
	}
}
