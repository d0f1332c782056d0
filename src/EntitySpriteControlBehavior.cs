using UnityEngine;

/// <summary>
/// Sits on an entity's sprite object and drives that object's Animator; Entity finds it with
/// GetComponentInChildren. Each state call sets the Animator bool of the same name and keeps a
/// public copy that BigBoss reads back.
/// </summary>
public class EntitySpriteControlBehavior : MonoBehaviour
{
    // State flags, following the last call of the matching method.
    public bool stun;
    public bool moving;
    public bool attack1;
    public bool attack2;
    public bool ranged;

    // Animator on this sprite object.
    private Animator anim;

    /// <summary>
    /// The Animator is taken in Awake rather than Start, because Archer, BasicKnight and Deprived
    /// call Pause from their own Start, which may run before this one.
    /// </summary>
    private void Awake()
    {
        anim = gameObject.GetComponent<Animator>();
    }

    public void Stun(bool s)
    {
        stun = s;
        SetAnimBool("Stun", s);
    }

    public void Moving(bool m)
    {
        moving = m;
        SetAnimBool("Moving", m);
    }

    // First attack; its flag is attack1.
    public void Attack(bool a)
    {
        attack1 = a;
        SetAnimBool("Attack", a);
    }

    public void Attack2(bool a)
    {
        attack2 = a;
        SetAnimBool("Attack2", a);
    }

    public void Ranged(bool r)
    {
        ranged = r;
        SetAnimBool("Ranged", r);
    }

    // Wind-up before an attack; nothing reads it back, so only the Animator holds it.
    public void Telegraph(bool t)
    {
        SetAnimBool("Telegraph", t);
    }

    // Warrior shield parry pose; set by WarriorShield's ParryOn and ParryOff.
    public void Parry(bool p)
    {
        SetAnimBool("Parry", p);
    }

    /// <summary>
    /// Takes the keypad codes 2, 4, 6, 8 (down, left, right, up) and hands them to the Animator's
    /// integer "Direction" parameter.
    /// </summary>
    public void SetSpriteDirection(int dir)
    {
        anim.SetInteger("Direction", dir);
    }

    /// <summary>
    /// Pause(true) stops the Animator and Pause(false) resumes it, by switching it off and on as
    /// AOE.PauseAllAnimations does.
    /// </summary>
    public void Pause(bool p)
    {
        anim.enabled = !p;
    }

    // Sets one Animator bool.
    private void SetAnimBool(string name, bool value)
    {
        anim.SetBool(name, value);
    }
}
