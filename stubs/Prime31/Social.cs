// Plain stand-ins for the Prime31 Twitter and Facebook plug-ins (sign-in services, not rebuilt): no
// session is ever signed in, and every sign-in is refused (Twitter raises loginDidFailEvent).
using System;
using UnityEngine;

public static class TwitterAndroid
{
	public static void init(string consumerKey, string consumerSecret) { }
	public static bool isLoggedIn() { return false; }
	public static void showLoginDialog()
	{
		Engine.Print("Twitter sign-in refused");
		TwitterAndroidManager.RaiseLoginFailed("sign-in is not available");
	}
	public static void postUpdate(string update) { Engine.Print("Twitter post refused: not signed in"); }
}

public static class TwitterAndroidManager
{
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;

	internal static void RaiseLoginFailed(string error) { if (loginDidFailEvent != null) loginDidFailEvent(error); }
}

public static class FacebookAndroid
{
	public static void init(string appId) { }
	public static bool isSessionValid() { return false; }
	public static void login() { Engine.Print("Facebook sign-in refused"); }
	public static void loginWithRequestedPermissions(string[] permissions) { login(); }
	public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
	{
		Engine.Print("Facebook post refused: not signed in");
	}
}
