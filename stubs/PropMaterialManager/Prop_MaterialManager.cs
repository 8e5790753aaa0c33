// Small working replacement for the Prop_MaterialManager plug-in: keeps materials by key; Instance is
// set in Awake. A key the scene did not give gets a new material, kept from then on.
using System.Collections.Generic;
using UnityEngine;

public class Prop_MaterialManager : MonoBehaviour
{
	public static Prop_MaterialManager Instance;
	public string[] materialKeys = new string[0];
	public Material[] materials = new Material[0];
	readonly Dictionary<string, Material> byKey = new Dictionary<string, Material>();

	protected virtual void Awake()
	{
		Instance = this;
		for (int i = 0; i < materialKeys.Length && i < materials.Length; i++) byKey[materialKeys[i]] = materials[i];
	}

	public Material MaterialForKey(string key)
	{
		Material m;
		if (!byKey.TryGetValue(key, out m)) byKey[key] = m = new Material { name = key };
		return m;
	}
}
