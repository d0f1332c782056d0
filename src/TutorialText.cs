/*
 * Shows DisappearingObject while a Player-tagged collider is inside this trigger and hides it
 * again when that collider leaves.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour
{
    public GameObject DisappearingObject;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            DisappearingObject.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            DisappearingObject.SetActive(false);
        }
    }
}
