/*
 * Sends AddPower to the micro object on the first entry, then turns itself off. TriggerDelay
 * restores isActive after a delay but leaves the game object inactive.
 */
using UnityEngine;
using System.Collections;

public class NukePowerTrigger : MonoBehaviour
{
	public GameObject micro;
	bool isActive = true;
	
	void OnTriggerEnter(Collider other)
	{
		if (isActive)
		{
			micro.SendMessage("AddPower");
			isActive = false;
			this.gameObject.active = false;
		}
	}
	public IEnumerator TriggerDelay(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		isActive = true;
	}
}
