// Plain stand-in for the Game Center plug-in, a sign-in service that is not rebuilt: the service
// reports itself available, sign-in signs in the machine's user and raises playerAuthenticated, and
// the achievements are printed as shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameCenterPlayer
{
	public string playerId, alias;
}

public static class GameCenterManager
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action playerLoggedOut;
	public static event Action<List<GameCenterPlayer>> playerDataLoaded;
	public static event Action<string> loadPlayerDataFailed;

	internal static void SignIn()
	{
		Engine.Print("Game Center signed in: " + GameCenterBinding.playerAlias());
		if (playerAuthenticated != null) playerAuthenticated();
	}
}

public static class GameCenterBinding
{
	public static bool isGameCenterAvailable() { return true; }
	public static void authenticateLocalPlayer() { GameCenterManager.SignIn(); }
	public static void showAchievements() { Engine.Print("Game Center achievements shown"); }
	public static string playerAlias() { return Environment.UserName; }
}
