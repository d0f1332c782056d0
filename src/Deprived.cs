/*
 * Runs a melee enemy once per physics step. When alerted, it chases the player, or the player's
 * last seen position, until it is in hitRange. Each attack then backs away during a telegraph and
 * lunges forward at four times its speed, damaging every Player-tagged collider near it on each
 * lunge step. Lunges chain through atkNum: the enemy does not resume walking mid-combo unless it
 * is pursuing, and it waits out recoveryTimer only after the combo ends. Telegraph, attack and
 * recovery state live in shared enemy fields, and the branches advance them in a fixed order
 * within a single step.
 */
using UnityEngine;

public class Deprived:BaseEnemy{
	
	//Counts the consecutive melee lunges before the enemy needs to recover
	private int atkNum;
	
	//MonoBehavior Functions :::::::::::::::::::::::::::::::::::::
	
	private void Start(){
		//To mute all Update based behaivor, put in pause mode
		
		animScript.Pause(true);
		// Starting above recoveryDuration lets the first attack begin without waiting for a
		// recovery period.
		recoveryTimer = recoveryDuration + 1;
		prevPaused = true;
	}
	
	
	private void FixedUpdate(){
		
		if(!Util.paused && dying){
			
			EnemyInheritence();
			DeathCheck();
			
		}else if(!Util.paused && !dead && (alert || rangedPull)){
			
				//Resume animation if it was paused
				if(prevPaused){
					animScript.Pause(false);
					prevPaused = false;
				}
				EnemyInheritence();
			// While the player is inside the nav area or it was pulled by a ranged hit, it targets
			// the player's live position; otherwise it heads for the last seen position and flags
			// pursuit.
			if(myNavMeshArea.playerInside || rangedPull){
				
				distance = Vector2.Distance(Util.player.transform.position,gameObject.transform.position);
				enemyTarget = Util.player.transform.position;
				inPursuit = false;
				
			}else{
				
				distance = Vector2.Distance(myNavMeshArea.playerLastSeenPos,gameObject.transform.position);
				enemyTarget = myNavMeshArea.playerLastSeenPos;
				inPursuit = true;
				
			}
				
			
			// Pursuit always means walking; otherwise it walks only when out of range, not
			// stunned, not mid-telegraph or attack, and between combos (atkNum 0), so a combo
			// continues in place even if the player steps away.
			if(inPursuit || (distance > hitRange && !parryStun && !hitStun && !telegraphing && !attacking && atkNum==0)){
				// While parried or parry-stunned it neither walks nor attacks, because the attack
				// branch below checks the same flags.
				if(!parried && !parryStun){
					animScript.Moving(true);
					movementDirection = (enemyTarget - gameObject.transform.position).normalized;
					MotionToDirection(movementDirection);
					movementDirection = Vector3CollisionCorrection(movementDirection,speed);
					gameObject.transform.position += new Vector3(movementDirection.x,movementDirection.y,0)*speed;
				}
			}else{
				animScript.Moving(false);
				//Check warm up timer
				if(recoveryTimer >= recoveryDuration && !parried && !parryStun){
					
					// The lunge direction is fixed here at telegraph start and reused for the
					// retreat and the lunge.
					if(!telegraphing && !attacking){
						animScript.Telegraph(true);
						
						movementDirection = (enemyTarget - gameObject.transform.position).normalized;
						MotionToDirection(movementDirection);
						
						telegraphing=true;
					}
						
					if(telegraphing && !attacking){
						// The attack animation starts from the second telegraph step onward, after
						// the first step has raised telegraphTimer above zero.
						if(telegraphTimer>0){
							animScript.Attack(true);
						}
						if(telegraphTimer<telegraphDuration){
							// During the telegraph it backs away from movementDirection by one
							// speed step each frame, with collision correction, to gain room
							// before the lunge.
							Vector3 retreat = Vector3CollisionCorrection(new Vector3(-movementDirection.x,-movementDirection.y,0),speed);
							gameObject.transform.position += retreat*speed;
							
							telegraphTimer++;
						}else{
							// When the telegraph finishes, the next two blocks also run in this
							// step, so the first lunge frame, with its damage check and movement,
							// happens at once.
							telegraphTimer=0;
							attacking=true;
						}
					}
					if(telegraphing && attacking){
						animScript.Telegraph(false);
						telegraphing=false;
					}
					
					// Each lunge step gathers every collider in a 20 by 20 square centered on the
					// enemy (±10 on each axis), so damage is not tied to a hitbox.
					if(!telegraphing && attacking){
						//Find all colliders within range
						Collider2D[] allColliders = Physics2D.OverlapAreaAll(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y-10),new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y+10));
						
						
						//DEBUG----------
						Debug.DrawLine(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y-10),new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y+10),Color.white);
						// Debug.DrawLine only draws in the editor Scene view: white outlines the
						// query square, and red outlines the same square one unit ahead along
						// movementDirection and joins the two.
						Debug.DrawLine(new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y-10),new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y+10),Color.white);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y-10),new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y-10),Color.white);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y+10),new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y+10),Color.white);
						
						Vector2 nextPostion = new Vector2(gameObject.transform.position.x+movementDirection.x,gameObject.transform.position.y+movementDirection.y);
						
						Debug.DrawLine(new Vector2(nextPostion.x-10,nextPostion.y-10),new Vector2(nextPostion.x-10,nextPostion.y+10),Color.red);
						Debug.DrawLine(new Vector2(nextPostion.x+10,nextPostion.y-10),new Vector2(nextPostion.x+10,nextPostion.y+10),Color.red);
						
						Debug.DrawLine(new Vector2(nextPostion.x-10,nextPostion.y-10),new Vector2(nextPostion.x+10,nextPostion.y-10),Color.red);
						Debug.DrawLine(new Vector2(nextPostion.x-10,nextPostion.y+10),new Vector2(nextPostion.x+10,nextPostion.y+10),Color.red);
						
						//Draw edges
						Debug.DrawLine(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y-10),new Vector2(nextPostion.x-10,nextPostion.y+10),Color.red);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y+10),new Vector2(nextPostion.x-10,nextPostion.y+10),Color.red);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y+10),new Vector2(nextPostion.x-10,nextPostion.y+10),Color.red);
						
						Debug.DrawLine(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y-10),new Vector2(nextPostion.x-10,nextPostion.y-10),Color.red);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y-10),new Vector2(nextPostion.x-10,nextPostion.y-10),Color.red);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y+10),new Vector2(nextPostion.x-10,nextPostion.y-10),Color.red);
						
						Debug.DrawLine(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y-10),new Vector2(nextPostion.x+10,nextPostion.y-10),Color.red);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y-10),new Vector2(nextPostion.x+10,nextPostion.y-10),Color.red);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y+10),new Vector2(nextPostion.x+10,nextPostion.y-10),Color.red);
						
						Debug.DrawLine(new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y-10),new Vector2(nextPostion.x+10,nextPostion.y+10),Color.red);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x+10,gameObject.transform.position.y+10),new Vector2(nextPostion.x+10,nextPostion.y+10),Color.red);
						Debug.DrawLine(new Vector2(gameObject.transform.position.x-10,gameObject.transform.position.y+10),new Vector2(nextPostion.x+10,nextPostion.y+10),Color.red);
						//-------------
						
						//Damage all "Player" objects
						foreach(Collider2D c in allColliders){
							// Handlers run on every lunge step for each Player-tagged collider
							// found, so a player who stays in the square is hit again each step.
							if(c.gameObject.tag.Equals("Player")){
								PlayerHitboxHandler playerHitbox = c.GetComponent<PlayerHitboxHandler>();
								//Determine hit direction on target
								Vector2 direction = new Vector2((gameObject.transform.position-c.gameObject.transform.position).normalized.x,(gameObject.transform.position-c.gameObject.transform.position).normalized.y);
								// The direction points from the player to the enemy, and x is
								// tested before y, so diagonals resolve east or west; for example,
								// an enemy at (0,0) and a player at (5,0) give (-1,0), which is
								// West.
								if(direction.x < -0.71f){
									playerHitbox.parent.OnEnemyWeaponCollisionEnterWest(this,damage);
								}else if(direction.x > 0.71f){
									playerHitbox.parent.OnEnemyWeaponCollisionEnterEast(this,damage);
								}else if(direction.y < -0.71f){
									playerHitbox.parent.OnEnemyWeaponCollisionEnterSouth(this,damage);
								}else if(direction.y > 0.71f){
									playerHitbox.parent.OnEnemyWeaponCollisionEnterNorth(this,damage);
								}
								
								
							}
						}
						
						// The lunge moves four times the walk speed per step, with collision
						// correction against that larger step.
						Vector3 advance = Vector3CollisionCorrection(new Vector3(movementDirection.x,movementDirection.y,0),speed*4);
						gameObject.transform.position += advance*(speed*4);
						
						attackTimer++;
						// An attack lasts attackDuration plus one steps, because the timer must
						// exceed attackDuration, not just reach it.
						if(attackTimer > attackDuration){
							attackTimer = 0;
							attacking = false;
							ResetHitBoxes();
							
							animScript.Telegraph(false);
							animScript.Attack(false);
							// atkNum counts 0, 1, 2, 3 across lunges, and the lunge that ends at 3
							// resets it and starts recovery, so each combo has four lunges.
							if(atkNum > 2){
								recoveryTimer = 0;
								atkNum = 0;
							}else{
								atkNum++;
								animScript.Telegraph(false);
								telegraphTimer = 0;
							}
							
						}
					}
						
					//End Melee behavior inner if
				}//End time warm up timer if
			}
				
		}else{
			// Reached when the game is paused, the enemy is dead, or it is neither alert nor
			// pulled; prevPaused makes the resume branch unpause only once.
			animScript.Pause(true);
			prevPaused = true;
		}
		
		
	}
}
