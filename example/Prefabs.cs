// The prefabs the scripts load with Resources.Load.
using UnityEngine;

namespace Example
{
	public static class Prefabs
	{
		public static void Register()
		{
			// Each prefab is registered under the same name as its GameObject. pf_Settings is the
			// only one that carries an AudioSource next to its manager component.
			Resources.Register("pf_Settings", new GameObject("pf_Settings", typeof(AudioSource), typeof(mgr_Settings)));
			Resources.Register("pf_AndroidInput", new GameObject("pf_AndroidInput", typeof(mgr_AndroidInput)));
			Resources.Register("MoPubAndroidManager", new GameObject("MoPubAndroidManager", typeof(MoPubAndroidManager)));
			Resources.Register("VungleAndroidManager", new GameObject("VungleAndroidManager", typeof(VungleAndroidManager)));
		}
	}
}
