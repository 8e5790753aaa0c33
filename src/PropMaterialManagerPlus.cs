/*
 * Its Awake only runs the base Prop_MaterialManager Awake.
 */
using UnityEngine;

public class PropMaterialManagerPlus : Prop_MaterialManager
{
	protected override void Awake()
	{
		base.Awake();
	}
}
