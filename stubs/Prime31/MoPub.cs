// Plain stand-in for the Prime31 MoPub ads plug-in (an ad service, not rebuilt): a banner or an
// interstitial asked for is printed, none is shown, and the failure event says so a frame later.
using System;
using UnityEngine;

public enum MoPubAdPlacement { Top, TopCenter, BottomCenter }

public static class MoPubAndroid
{
	public static void createBanner(string adUnitId, MoPubAdPlacement position)
	{
		Engine.Print("Banner asked for (" + position + "): no ad shown");
		Engine.Invoke(null, MoPubAndroidManager.RaiseAdFailed, 0);
	}
	public static void destroyBanner() { }
	public static void hideBanner(bool shouldHide) { }
	public static void setBannerKeywords(string keywords) { }
	public static void showInterstitalAd()
	{
		Engine.Print("Interstitial ad asked for: no ad shown");
		Engine.Invoke(null, MoPubAndroidManager.RaiseInterstitialFailed, 0);
	}
}

/// <summary>The ads plug-in's event object: it names itself for the game to find and stays across loads.</summary>
public class MoPubAndroidManager : MonoBehaviour
{
	public static event Action onAdLoadedEvent;
	public static event Action onAdFailedEvent;
	public static event Action onInterstitialLoadedEvent;
	public static event Action onInterstitialFailedEvent;

	void Awake()
	{
		gameObject.name = GetType().Name;
		DontDestroyOnLoad(gameObject);
	}

	internal static void RaiseAdFailed() { if (onAdFailedEvent != null) onAdFailedEvent(); }
	internal static void RaiseInterstitialFailed() { if (onInterstitialFailedEvent != null) onInterstitialFailedEvent(); }
}
