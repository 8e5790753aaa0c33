/*
 * Reports each collision that starts on this object to its parents by sending DishHit up the
 * hierarchy.
 */
using UnityEngine;

public class DishCollider : MonoBehaviour {
	
	void OnCollisionEnter(Collision other)
	{
		SendMessageUpwards ("DishHit");
	}
	
}
