using UnityEngine;

/// <summary>
/// Sits on the player's hitbox tagged "Player". Enemy weapons, AOEs, projectiles and layer
/// switchers find it on the collider they hit and reach the player through parent.
/// </summary>
public class PlayerHitboxHandler : HitboxHandler {
	// The player this hitbox belongs to, as EnemyHitbox holds its BaseEnemy.
	public PlayerController parent;
}
