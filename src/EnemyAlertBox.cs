/*
 * Alerts every listed enemy when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class EnemyAlertBox : MonoBehaviour {
    public BaseEnemy[] parentEntityList;
	
	private void OnTriggerEnter2D  (Collider2D other){
        if (other.gameObject.tag.Equals  ("Player")){
            foreach(BaseEnemy e in parentEntityList) {
                // Null slots are logged and skipped, so the remaining enemies still get alerted.
                if (e == null) { Debug.Log("AlertBox Error: Enemy is null : " + gameObject.name); } else {
                    e.alert = true;
                }
            }
		}
	}
}
