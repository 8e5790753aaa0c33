/*
 * Sends WallHit to anything entering the trigger; objects without that method are skipped without
 * error.
 */
using UnityEngine;


public class WallCollider : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		other.gameObject.SendMessage("WallHit", SendMessageOptions.DontRequireReceiver);
	}
}
