/*
 * Holds one GameObject reference, parentID, for other scripts to read.
 */
using UnityEngine;

public class HitboxHandler : MonoBehaviour
{
    public GameObject parentID;
}
