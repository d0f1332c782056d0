/*
 * Destroys its GameObject as soon as the Animator, found on the object or else on a child, plays a
 * clip named Invisible on layer 0; checked every frame.
 */
using UnityEngine;

public class DestroyAnimation : MonoBehaviour {
    Animator anim;

	// Use this for initialization
	void Start () {
        anim = gameObject.GetComponent<Animator>();

        if (anim == null) {
            anim = gameObject.GetComponentInChildren<Animator>();
        }
	}
	
	// Update is called once per frame
	void Update () {

        if (anim.GetCurrentAnimationClipState(0).Length > 0) {
            if (anim.GetCurrentAnimationClipState(0)[0].clip.name.Equals("Invisible")) {
                Destroy(this.gameObject);
            }
        }
    }
}
