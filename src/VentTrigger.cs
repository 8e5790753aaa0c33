using UnityEngine;




// Responsible for sending a message to notify the parent what fruit hit the vent trigger.
public class VentTrigger : MonoBehaviour {

	/// <summary>
	/// Forwards the fruit that entered to VentFruitCatch on a parent.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		SendMessageUpwards("VentFruitCatch", other.gameObject);
	}
}
