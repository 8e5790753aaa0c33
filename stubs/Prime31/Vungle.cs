// Plain stand-in for the Prime31 Vungle video ads plug-in (an ad service, not rebuilt): no video is
// ever available, and a video asked for is printed and not shown.
using System;
using UnityEngine;

public static class VungleAndroid
{
	public static void init(string appId) { }
	public static bool isVideoAvailable() { return false; }
	public static void displayIncentivizedAdvert(bool showCloseButton) { Engine.Print("Video ad asked for: none available"); }
	public static void onPause() { }
	public static void onResume() { }
}

/// <summary>The video plug-in's event object: it names itself and stays across loads.</summary>
public class VungleAndroidManager : MonoBehaviour
{
	public static event Action onVungleAdStartEvent;
	public static event Action onVungleAdEndEvent;
	public static event Action<double, double> onVungleViewEvent;

	void Awake()
	{
		gameObject.name = GetType().Name;
		DontDestroyOnLoad(gameObject);
	}
}
