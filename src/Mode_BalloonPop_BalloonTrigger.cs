using UnityEngine;


// This class attached to a separate game object childed to each balloon sent into the playfield.
// If a fruit collides with one, the SendMessageUpwards () function will be used to notify the parent class that a hit has been made.
public class Mode_BalloonPop_BalloonTrigger : MonoBehaviour {
	
	public Mode_BalloonPop_Balloon 		balloonParent;			// A reference to the parent class.
	public UltimateTimer 				balloonParentTimer;		// A reference to the parent balloon's timer.
	
	
	private void OnTriggerEnter (Collider other) {
		// Passes itself so the balloon handler can reach balloonParent.
		SendMessageUpwards("BalloonHitByServedFruit", this);
	}
}
