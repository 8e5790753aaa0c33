using UnityEngine;
using System.Collections;

/// <summary>
/// BuddyTrigger:  Triggers when a Buddy hits it.
/// </summary>
public class BuddyTrigger : MonoBehaviour 
{
	//-----------------------------------------------------------------------
	// Custom Vars
	//-----------------------------------------------------------------------
	// Sometimes our onTriggerEnter gets called multiple times per the same Fruit.  Add - 
	private bool isActive = true;   // this check with a delay to ensure the mgr_Game class is only getting ONE message.
	
	
	//-----------------------------------------------------------------------
    // Methods
    //-----------------------------------------------------------------------
    private void OnTriggerEnter(Collider other)
    {
        if(isActive)
        {
			// The bonus is awarded before the messages, once per lockout window.
			mgr_Game.s_Instance.BuddyBonus();
			
			// The Buddy that hit it, sends a message downwards to the orange farmer.  Orange doesn't show a special
			// if the Buddy is the Orange >:(
			other.gameObject.SendMessage("BonusBuddyHit");
			
            // Send the message upwards
            SendMessageUpwards("BuddyHit");
			
			isActive = false;
			
			// The two-second lockout, scaled by timeScale, is much longer than the blender's.
			StartCoroutine(TriggerDelay(2f * Time.timeScale));
        }
    }
	
	// Called in OnTriggerEnter to force a delay so only one message gets sent per the Fruit that hit it.
	public IEnumerator TriggerDelay(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		
		isActive = true;
	}
}
