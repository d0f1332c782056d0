/*
 * Hitbox that removes the GameObject of its owning ProjectileBehavior.
 */
using UnityEngine;

public class ProjectileHitbox : HitboxHandler
{
    public ProjectileBehavior parent;

    private void DestroyParent()
    {
        Destroy(parent.gameObject);
    }
}
