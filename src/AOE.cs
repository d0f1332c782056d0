/*
 * Damages the player once, in a width by height rectangle centred on this object, after
 * delayDuration physics steps, then destroys the object once its first Animator plays a clip named
 * Invisible. While the shared Util.paused flag is set, every child Animator is disabled, and they
 * are re-enabled on the first unpaused step. anim[0] is read every frame, so at least one child
 * Animator is required.
 */
using UnityEngine;
using System;

public class AOE : Util {

	public float height;
	public float width;
	public int damage;
	/// <summary>
	/// Enemy credited with the hit. Its position decides which side is reported to the player, so
	/// it must be set before the strike.
	/// </summary>
	public BaseEnemy parent;

    public Animator[] anim;

    public int delayDuration;
    private int delayTimer;
    private bool struck;

    // Use this for initialization
	void Start ()
    {
		anim = gameObject.GetComponentsInChildren<Animator>();
	}
	


	// Update is called once per frame
	void Update () 
    {
        DestroyAfterwards();
	}

    void FixedUpdate()
    {
        if (Util.paused != true)
        {
            if (anim[0].enabled == false) PauseAllAnimations(true);

            // delayTimer counts FixedUpdate steps, not seconds. Once it reaches delayDuration,
            // damage is checked every step until it strikes.
            if (delayTimer >= delayDuration && !struck) DamageArea();
            else delayTimer++;
        }
        else PauseAllAnimations(false);
    }

    protected void DamageArea()
    {

        // Corners are the centre minus and plus half the size: at (10,4) with width 6 and height
        // 2, the area runs from (7,3) to (13,5).
        Collider2D[] colliders = Physics2D.OverlapAreaAll(new Vector2(this.gameObject.transform.position.x - width / 2, this.gameObject.transform.position.y - height / 2),
                                                   new Vector2(this.gameObject.transform.position.x + width / 2, this.gameObject.transform.position.y + height / 2));

        foreach (var other in colliders)
        {
            if (other.gameObject.tag.Equals("Player"))
            {
                var playerHitbox = other.GetComponent<PlayerHitboxHandler>();
                // Points from the player toward the parent: parent at (0,0) and player at (5,1)
                // give about (-0.98,0.2), so West is chosen. The small 0.03 thresholds let the x
                // tests win unless the two are almost vertically aligned, and if the positions
                // coincide no side is reported.
                Vector2 direction = (parent.gameObject.transform.position - other.gameObject.transform.position).normalized;

                if (direction.x < -.03f)
                {
                    playerHitbox.parent.OnEnemyWeaponCollisionEnterWest(parent, damage);
                }
                else if (direction.x > .03f)
                {
                    playerHitbox.parent.OnEnemyWeaponCollisionEnterEast(parent, damage);
                }
                else if (direction.y < -.03f)
                {
                    playerHitbox.parent.OnEnemyWeaponCollisionEnterSouth(parent, damage);
                }
                else if (direction.y > .03f)
                {
                    playerHitbox.parent.OnEnemyWeaponCollisionEnterNorth(parent, damage);
                }

                // No more damage is dealt; the GameObject stays until its animation reaches
                // "Invisible".
                struck = true;
            }
        }
    }

    protected void DestroyAfterwards()
    {
        if (anim[0].GetCurrentAnimationClipState(0).Length > 0 && anim[0].GetCurrentAnimationClipState(0)[0].clip.name.Equals("Invisible"))
        {
            Destroy(gameObject);
        }
    }
    public void PauseAllAnimations(bool p)
    {
        foreach (Animator a in anim) a.enabled = p;
    }
}
