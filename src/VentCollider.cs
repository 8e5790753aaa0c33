/*
 * Reports each collision to the colliding object, its ancestors and the camera, then ignores
 * collisions until TriggerDelay sets isActive again.
 */
using UnityEngine;
using System.Collections;


public class VentCollider : MonoBehaviour {
	
	public GameObject myCam;
	
	public bool isActive = true;
	
	void OnCollisionEnter (Collision other) {
		if(isActive){
			isActive = false;
			other.gameObject.SendMessage("ObjectHit", transform.parent.name);
			SendMessageUpwards("VentHit");
			myCam.SendMessage("Shake", 1);
			// WaitForSeconds counts scaled time, so scaling by timeScale makes this wait about
			// half a real second.
			StartCoroutine(TriggerDelay(0.5f * Time.timeScale));
		}
	}
	
	public IEnumerator TriggerDelay(float theDelay){
		yield return new WaitForSeconds(theDelay);
		isActive = true;
	}
}
