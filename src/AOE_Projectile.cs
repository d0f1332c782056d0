/*
 * Flies an AOE from its start position to target. On arrival it switches the first Animator from
 * Spin to Crash, spawns AssistantEffects and calls the inherited DamageArea once, without the
 * delay that AOE uses. Arrival means either coming within 2 units of target or, once the distance
 * has been seen to grow, a later step in which it grows again.
 */
using UnityEngine;

public class AOE_Projectile : AOE
{
    // projectile
    public Vector3 target;
    public Vector2 movementdirection;
    public float speed;
    public bool flight;
    bool fluke;

    // effects
    public GameObject AssistantEffects;
    Animator ActiveEffects;

    public float distance;
    public float prevDistance;
    public float startingTime;
    Vector3 startingPosition;

    // Use this for initialization
    void Start()
    {

        // get variable for lerping

        startingPosition = transform.position;
        anim = gameObject.GetComponentsInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        DestroyAfterwards();
    }

    void FixedUpdate()
    {
        if (Util.paused != true)
        {
            if (anim[0].enabled == false) PauseAllAnimations(true);

            prevDistance = distance;
            distance = Vector2.Distance(new Vector2(target.x, target.y), new Vector2(gameObject.transform.position.x, gameObject.transform.position.y));

            // arriving at destination
            if ( (prevDistance < distance && distance > 0 && fluke) || Vector2.Distance(new Vector2(target.x, target.y), new Vector2(gameObject.transform.position.x, gameObject.transform.position.y)) < 2)
            {
                if (flight)
                {
                    // Clearing flight means the strike happens only once, and it also stops the
                    // Lerp below.
                    flight = false;
                    anim[0].SetBool("Crash", true);
                    anim[0].SetBool("Spin", false);

                    Instantiate(AssistantEffects, transform.position, Quaternion.identity);
                    DamageArea();
                }
            }

            // move towards target
            if (flight)
            {
                // Lerp clamps t to the range 0 to 1, so the flight lasts one second after
                // startingTime; half a second in, the projectile is halfway there.
                float distCovered = (Time.time - startingTime) * 1;
                gameObject.transform.position = Vector3.Lerp(startingPosition, target, distCovered);
            }


            if (prevDistance < distance && target != Vector3.zero)
            {
                fluke = true;
            }
        }
        else PauseAllAnimations(false);
    }

    public void setTarget(Vector3 tar)
    {
        // Vector3.zero counts as unset, so only the first call with a non-zero target takes
        // effect.
        if (target == Vector3.zero)
        {
            target = tar;

            if (movementdirection == Vector2.zero)
            {
                movementdirection = (target - gameObject.transform.position).normalized;
            }
        }
    }
}
