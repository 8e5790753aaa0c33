/*
 * Polls the Android back (Escape) and menu keys each frame and, when one is released, invokes the
 * delegate chain registered for that key; other scripts reach s_Instance and manage those chains
 * through the Set, Add and Remove methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class mgr_AndroidInput : MonoBehaviour {
	
	#region Variables
	
	public const string IAP_REMOVE_ADS = "aokclt_iap_remads";
	
	//List of delegates..
	public delegate void AndroidHardwareInputDelegate(KeyCode keyCode);
	//List of hardware buttons...
	protected AndroidHardwareInputDelegate hardwareBackButtonInputDelegate;
	protected AndroidHardwareInputDelegate hardwareMenuButtonInputDelegate;
	#endregion
	
	
	#region Singleton Functions
	public static mgr_AndroidInput s_Instance;
	
	public void Awake() { Init(); }
	public void Init()
	{
		// The most recently awakened instance wins, so a second copy would overwrite the first.
		s_Instance = this;
	}
	#endregion
	
	
	
	#region Hardware Input Management
	private void Update()
	{
		// Escape is checked first, so when both keys are released in the same frame only the back
		// handlers run.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// The delegate is null until a handler is set or added, and again once the last one is
			// removed.
			if (hardwareBackButtonInputDelegate != null)
				hardwareBackButtonInputDelegate(KeyCode.Escape);
		}
		else if (Input.GetKeyUp(KeyCode.Menu))
		{
			if (hardwareMenuButtonInputDelegate != null)
				hardwareMenuButtonInputDelegate(KeyCode.Menu);
		}
	}
	#region Hardware Back Button
	public virtual void SetHardwareBackButtonInputDelegate(AndroidHardwareInputDelegate del) {
		// Set replaces any handlers already chained, whereas Add appends to them.
		hardwareBackButtonInputDelegate = del;
	}
	public virtual void AddHardwareBackButtonInputDelegate(AndroidHardwareInputDelegate del) {
		hardwareBackButtonInputDelegate += del;
	}
	public virtual void RemoveHardwareBackButtonInputDelegate(AndroidHardwareInputDelegate del) {
		hardwareBackButtonInputDelegate -= del;
	}
	#endregion
	
	#region Hardware Menu Button
	public virtual void SetHardwareMenuButtonInputDelegate(AndroidHardwareInputDelegate del) {
		hardwareMenuButtonInputDelegate = del;
	}
	public virtual void AddHardwareMenuButtonInputDelegate(AndroidHardwareInputDelegate del) {
		hardwareMenuButtonInputDelegate += del;
	}
	public virtual void RemoveHardwareMenuButtonInputDelegate(AndroidHardwareInputDelegate del) {
		hardwareMenuButtonInputDelegate -= del;
	}
	#endregion
	#endregion
}
