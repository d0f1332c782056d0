/*
 * Forwards trigger entries on this collider to the parent enemy's hit handling.
 */
using UnityEngine;

public class EnemyHitbox : HitboxHandler {
	public BaseEnemy parent;

	private void OnTriggerEnter2D (Collider2D other)
	{
		parent.OnTriggerEnter2D (other);
	}
}
