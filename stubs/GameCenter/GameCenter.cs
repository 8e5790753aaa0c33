// Plain stand-in for the Game Center plug-in, a sign-in service that is not rebuilt: the service
// reports itself available and sign-in always refuses, raising playerFailedToAuthenticate.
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

	internal static void RefuseSignIn()
	{
		Engine.Print("Game Center sign-in refused");
		if (playerFailedToAuthenticate != null) playerFailedToAuthenticate("sign-in is not available");
	}
}

public static class GameCenterBinding
{
	public static bool isGameCenterAvailable() { return true; }
	public static void authenticateLocalPlayer() { GameCenterManager.RefuseSignIn(); }
	public static void showAchievements() { Engine.Print("Game Center achievements are not available"); }
	public static string playerAlias() { return ""; }
}
