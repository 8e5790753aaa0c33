/*
 * Works out once which store build is running by looking for marker objects in the scene, and
 * caches the result in static fields for the rest of the process.
 */
using UnityEngine;

public enum Build {
	Default,
	NamedDifferently,
	BarnesNoble,
	iPhoneLite,
	GooglePlayLite,
	AmazonLite,
	BarnesNobleLite,
		}

public class Builds : MonoBehaviour {
	
	public const string editorBuildOverrideKey = "editorBuildOverride";
	private static Build calculatedBuild;
	private static bool buildCalculated = false;
	/// <summary>
	/// Markers are checked in order: iPhoneLite, GooglePlayLite, AmazonLite, BarnesNobleLite, and
	/// the first one found wins. If none is present, the result is Default. This getter never
	/// returns NamedDifferently or BarnesNoble, and it does not look again after a scene change.
	/// </summary>
	public static Build build {
		get {
			if(!buildCalculated)
			{
				GameObject buildGameObject = GameObject.Find("Build_iPhoneLite");
				
				if(buildGameObject != null)
				{ calculatedBuild = Build.iPhoneLite;
					buildCalculated = true;	
					}	
				
				if(!buildCalculated)
				{
					buildGameObject = GameObject.Find("Build_GooglePlayLite");
				
					if(buildGameObject != null)
					{ calculatedBuild = Build.GooglePlayLite;
						buildCalculated = true;	
						}	
				}
				
				if(!buildCalculated)
				{
					buildGameObject = GameObject.Find("Build_AmazonLite");
				
					if(buildGameObject != null)
					{ calculatedBuild = Build.AmazonLite;
						buildCalculated = true;	
						}	
				}
				
				if(!buildCalculated)
				{
					buildGameObject = GameObject.Find("Build_BarnesNobleLite");
				
					if(buildGameObject != null)
					{ calculatedBuild = Build.BarnesNobleLite;
						buildCalculated = true;	
						}	
				}
				

				if(!buildCalculated)
				{ calculatedBuild = Build.Default;
					buildCalculated = true;
				}
			}
			
			return calculatedBuild;
		}
	}
}
