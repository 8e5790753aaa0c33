/*
 * Forwards each entering collider's object up the hierarchy as a FruitCatch message.
 */
using UnityEngine;

public class MicroTrigger : MonoBehaviour 
{

	void OnTriggerEnter(Collider other)
	{
		SendMessageUpwards("FruitCatch", other.gameObject);
	}
}
