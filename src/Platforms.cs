/*
 * Works out the device class on the first read of platform and caches it in two static fields, so
 * every later read returns that value without checking the runtime or the screen again.
 */
using UnityEngine;

public class Platforms : MonoBehaviour {
	
	private static Platform calculatedPlatform;
	private static bool platformCalculated = false;
	/// <summary>
	/// Worked out once per run from Application.platform; on iPhone the screen size tells the device.
	/// </summary>
	public static Platform platform {
		get {
			if(!platformCalculated)
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					calculatedPlatform = Platform.Android;
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					// The longer side is used so either orientation gives the same answer, and the
					// bands are checked from largest down; for example 640x1136 gives 1136, misses
					// 2048 and lands on iPhone568h2x.
					int longSide = Mathf.Max(Screen.width, Screen.height);
					if(longSide >= 2048)
						calculatedPlatform = Platform.iPadRetina;
					else if(longSide >= 1136)
						calculatedPlatform = Platform.iPhone568h2x;
					else if(longSide >= 1024)
						calculatedPlatform = Platform.iPad;
					else if(longSide >= 960)
						calculatedPlatform = Platform.iPhoneRetina;
					else
						calculatedPlatform = Platform.iPhone;
				}
				else
				{
					calculatedPlatform = Platform.Standalone;
				}
				// Set only after a value is stored, so later reads keep that value even if the
				// screen size changes.
				platformCalculated = true;
			}
			
			return calculatedPlatform;
		}
	}
}
