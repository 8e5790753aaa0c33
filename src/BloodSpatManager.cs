using UnityEngine;

/// <summary>
/// BloodSpatManager:  Keep track of all our splats, so we know how many we have active
/// </summary>
public class BloodSpatManager : MonoBehaviour 
{
	// NOTE:  This class is currently not in use
	
	//-----------------------------------------------------------------------
    // Methods
    //-----------------------------------------------------------------------
	private void Start()
	{
	}
	
	/// <summary>
	/// Empty Start and Update methods leave this component with no behaviour.
	/// </summary>
	private void Update()
	{
	}
}
