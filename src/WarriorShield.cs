using UnityEngine;

public class WarriorShield : MonoBehaviour
{
    public bool parry = false;

    // store temporary rotation.
    private Quaternion tempRotation;
    private bool once = false;

    public EntitySpriteControlBehavior anim;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Sets parry every call but rotates and plays the parry animation only on the first call after
    /// ParryOff, so repeated calls never stack the 90 degree turn.
    /// </summary>
    private void ParryOn()
    {
        parry = true;
        if (once == false)
        {
            anim.Parry(true);
            tempRotation = this.gameObject.transform.rotation;
            // Turns the shield 90 degrees about z; tempRotation holds the pose from before the
            // turn so ParryOff can put it back.
            this.gameObject.transform.Rotate(0, 0, 90);
            once = true;
        }
    }

    private void ParryOff()
    {
        // Revert rotation
        this.gameObject.transform.rotation = tempRotation;

        // Set parry variables accordingly
        once = false;
        parry = false;
        anim.Parry(false);
    }
}
