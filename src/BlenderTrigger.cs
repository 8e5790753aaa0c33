using UnityEngine;
using System.Collections;

/// <summary>
/// BlenderTrigger:  Triggers when a fruit hits the blender
/// </summary>
public class BlenderTrigger : MonoBehaviour 
{
	//-----------------------------------------------------------------------
	// Custom Vars
	//-----------------------------------------------------------------------
	private bool isActive = true;   // Sometimes our onTriggerEnter gets called multiple times per the same Fruit.  Add - 
									// this check with a delay to ensure the mgr_Game class is only getting ONE message.
	
	
	//-----------------------------------------------------------------------
	// Events
	//-----------------------------------------------------------------------
    private void OnTriggerEnter(Collider other)
    {
        if(isActive)
        {
            // Send the message upwards to 'Blender'
            SendMessageUpwards("FruitCatch", other.gameObject);
			
			isActive = false;
			
			// A quarter second of lockout, scaled by timeScale, keeps repeated trigger events from
			// one fruit down to a single catch.
			StartCoroutine(TriggerDelay(0.25f * Time.timeScale));
        }
    }
	
	// Called in OnTriggerEnter to force a delay so only one message gets sent per the Fruit that hit it.
	public IEnumerator TriggerDelay(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		
		isActive = true;
	}
}
