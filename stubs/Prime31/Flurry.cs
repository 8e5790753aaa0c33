// Plain stand-in for the Prime31 Flurry analytics plug-in (an analytics service): every event, and the session's end, is printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInAppPurchases, bool enableTestAds) { }
	public static void onEndSession() { Engine.Print("Analytics session ended"); }
	public static void setContinueSessionMillis(long milliseconds) { }
	public static void logEvent(string eventName) { Engine.Print("Analytics event: " + eventName); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Engine.Print("Analytics event: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
	}
}
