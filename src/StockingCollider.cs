/*
 * Debounces collisions: the first hit sends ObjectHit to the other object with the parent's name
 * and sends StockingHit upward for the hit sound, then ignores hits for one timeScale-scaled
 * second.
 */
using UnityEngine;
using System.Collections;

public class StockingCollider : MonoBehaviour {
	
	private bool isActive = true;
	
	void OnCollisionEnter( Collision other )
	{
		if ( isActive )
		{	
			isActive = false;
			other.gameObject.SendMessage( "ObjectHit", transform.parent.name );
			SendMessageUpwards( "StockingHit" );
			
			StartCoroutine( TriggerDelay( 1f * Time.timeScale ) );
		}
	}

	public IEnumerator TriggerDelay( float theDelay )
	{
		yield return new WaitForSeconds( theDelay );
		
		isActive = true;
	}
}
