/*
 * Passes each collision on as a ShelfHit message to the object that hit, carrying the parent's
 * name.
 */
using UnityEngine;

public class ShelfCollider : MonoBehaviour {
	
	void OnCollisionEnter( Collision other )
	{
		other.gameObject.SendMessage( "ShelfHit", transform.parent.name );	
	}
}
