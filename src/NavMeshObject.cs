using System;
using UnityEngine;

public class NavMeshObject : MonoBehaviour
{
    /// <summary>
    /// True only between a Player-tagged collider entering and leaving this trigger.
    /// </summary>
    public Boolean playerInside;
    public Vector2 playerLastSeenPos;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            playerInside = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            playerInside = false;
            // The exit position is kept so the player's last location in this area stays known
            // after leaving.
            playerLastSeenPos = new Vector2(other.transform.position.x, other.transform.position.y);
        }
    }

    //A method of an enemy script that takes in a NavMeshObject as a parameter. From there you can track your enemy's current location in
    //relation to this Nav Mesh Area and construct various states from there.
    void IsPlayerWithin(BaseEnemy NavAI)
    {
        NavAI.ChangeNavArea(this);
    }
}
