using UnityEngine;

/// <summary>
/// Credits roll spawned by MainMenuGUI at CreditsSpawner. It scrolls upward and destroys its own
/// object after duration seconds; the menu stays faded out until it is gone.
/// </summary>
public class CreditsRoll : MonoBehaviour
{
    // Upward scroll in world units per second.
    public float speed = 1;

    // Seconds the roll lives before removing itself.
    public float duration = 10;

    private float timer;

    private void Update()
    {
        // The object is destroyed on the first frame after its age exceeds duration, timed as
        // AfterImageBehavior is.
        if (timer > duration)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else
        {
            // Scroll up at a frame-rate independent speed.
            transform.position += Vector3.up * speed * Time.deltaTime;
            timer += Time.deltaTime;
        }
    }
}
