/*
 * Maps the runtime platform to an OperatingSystem value and caches it in static fields.
 */
using UnityEngine;

public enum OperatingSystem {
	Unknown,
	Any,
	iOS,
	Android	
}

public class OperatingSystems : MonoBehaviour {
	
	public const string editorOSOverrideKey = "editorOSOverride";
	private static OperatingSystem calculatedOS;
	private static bool osCalculated = false;
	/// <summary>
	/// On any platform other than iPhone or Android, osCalculated stays false. The check then
	/// reruns on every call and returns Unknown, the enum's zero value.
	/// </summary>
	public static OperatingSystem operatingSystem {
		get {
			if(!osCalculated)
			{
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{ calculatedOS = OperatingSystem.iOS;
					osCalculated = true;	
				}
				else if(Application.platform == RuntimePlatform.Android)
				{ calculatedOS = OperatingSystem.Android;
					osCalculated = true;
				}
				else
				{
					osCalculated = false;
				}
			}
			
			return calculatedOS;
		}
	}
}
