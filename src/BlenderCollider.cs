using UnityEngine;

/// <summary>
/// BlenderCollider:  Triggers when something hits the Blender
/// </summary>
public class BlenderCollider : MonoBehaviour 
{
	//-----------------------------------------------------------------------
	// Events
	//-----------------------------------------------------------------------
	private void OnCollisionEnter(Collision other)
	{
        // The hit object gets this blender's name, which is the value FruitCatch compares against
        // lastHit.
        other.gameObject.SendMessage("CupHit", transform.parent.name, SendMessageOptions.DontRequireReceiver);
		
		// The parent Blender plays the cup-hit sound.
		SendMessageUpwards("CupHit");
	}
}
