/*
 * Tells the colliding object which door was hit and sends DoorHit upward, then ignores further
 * collisions until a short delay passes.
 */
using UnityEngine;
using System.Collections;

public class DoorCollider : MonoBehaviour
{
	/// <summary>
	/// Cleared on a hit and set again by TriggerDelay, so repeated contacts count once.
	/// </summary>
	private bool isActive = true;

	void OnCollisionEnter(Collision other)
    {
		if (isActive)
		{
			isActive = false;
			other.gameObject.SendMessage ("ObjectHit", transform.parent.name);
			SendMessageUpwards ("DoorHit");
			// timeScale scaled seconds last about one real second while timeScale holds.
			StartCoroutine(TriggerDelay(1f * Time.timeScale));
		}
    }
	
	public IEnumerator TriggerDelay(float theDelay)
	{
		yield return new WaitForSeconds (theDelay);
		isActive = true;
	}

}
