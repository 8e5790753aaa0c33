/*
 * Serializable holder for one wave's balloon GameObjects, editable in the inspector.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Wave
{
	public GameObject[] balloons;
}
