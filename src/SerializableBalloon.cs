/*
 * Holds one balloon's spawn settings as read from wave XML: position index, path timing, release
 * delay, path type and fruit type. Print formats them for logging.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class SerializableBalloon
{
	public int startingPosition;
	public float timeOnPath;
	public float timeBeforeRelease;
	public int balloonPathType;
	public Mode_BalloonPop_Fruit.Type fruitType;

	public SerializableBalloon()
	{
	}

	public string Print()
	{
		return "\n\n\tstartingPosition: " + startingPosition + 
		"\n\ttimeOnPath: " + timeOnPath +
		"\n\ttimeBeforeRelease: " + timeBeforeRelease +
		"\n\tballoonPathType: " + balloonPathType + 
		"\n\tfruitType: " + fruitType + 
		"\n";
	}
	
	/// <summary>
	/// Returns four values in field order and leaves out fruitType.
	/// </summary>
	public object[] GetBalloonProperties()
	{
		return new object[] {startingPosition, timeOnPath, timeBeforeRelease, balloonPathType};
	}

}
