/*
 * Removes its game object once the frame time added in each Update exceeds LifeDuration, so each
 * after-image lasts about that many seconds.
 */
using System;
using UnityEngine;

public class AfterImageBehavior : MonoBehaviour
{
    public float LifeDuration;

    private float LifeTimer;
	// Use this for initialization
	private void Start () {
        
	}

    private void Update()
    {
        if (LifeTimer > LifeDuration)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else
        {
            LifeTimer += Time.deltaTime;
        }
    }
}
