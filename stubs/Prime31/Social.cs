// Plain stand-ins for the Prime31 Twitter and Facebook plug-ins (sign-in services, not rebuilt).
// Twitter signs in the machine's user a frame after the dialog is asked for, stays signed in for the
// rest of the run and prints each post; Facebook has no session and refuses.
using System;
using UnityEngine;

public static class TwitterAndroid
{
	public static void init(string consumerKey, string consumerSecret) { }
	internal static bool signedIn;

	public static bool isLoggedIn() { return signedIn; }
	public static void showLoginDialog()
	{
		Engine.Print("Twitter sign-in asked for");
		Engine.Invoke(null, () =>
		{
			signedIn = true;
			Engine.Print("Twitter signed in: " + Environment.UserName);
			TwitterAndroidManager.RaiseLoginSucceeded(Environment.UserName);
		}, 0);
	}
	public static void postUpdate(string update) { Engine.Print("Twitter post: " + update); }
}

public static class TwitterAndroidManager
{
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;

	internal static void RaiseLoginSucceeded(string user) { if (loginDidSucceedEvent != null) loginDidSucceedEvent(user); }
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
