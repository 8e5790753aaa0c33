using UnityEngine;

/// <summary>
/// BalloonTrigger:  Triggers when a ball hits this object, and sends a message.
/// </summary>
public class BalloonTrigger : MonoBehaviour 
{	
	//-----------------------------------------------------------------------
	// Events
	//-----------------------------------------------------------------------
	// When the ball hits the object, send the message upwards to the Balloon class.
	private void OnTriggerEnter(Collider other)
	{
		// The colliding object is passed along, though BalloonHit takes no argument and ignores
		// it.
		SendMessageUpwards("BalloonHit", other.gameObject);
	}
}
