/*
 * Tracks whether Game Center is available and whether the local player is signed in, and shows the
 * player's alias in a text field after sign-in. OnEnable checks availability and subscribes to the
 * manager's static events, and OnDisable removes the same handlers. GCAuthenticate either shows
 * achievements or starts sign-in; the success event later sets gcAuth and fills in the alias.
 */
using UnityEngine;

public class mgr_GameCenter : MonoBehaviour {

	public bool gcAva = false;
	public bool gcAuth = false;
	public SpriteText GCAliasTxt;
	
	void OnEnable () {
		// Availability is read once per enable, so gcAva keeps that value until the next OnEnable.
		gcAva = GameCenterBinding.isGameCenterAvailable(); 
		GameCenterManager.loadPlayerDataFailed += loadPlayerDataFailed;
		GameCenterManager.playerDataLoaded += playerDataLoaded;
		GameCenterManager.playerAuthenticated += playerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate += playerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut += playerLoggedOut;
	}

    /// <summary>
    /// Subscribed in OnEnable and removed here; the GameCenterManager events are static and would
    /// otherwise keep this object alive.
    /// </summary>
    void OnDisable()
    {
        GameCenterManager.loadPlayerDataFailed -= loadPlayerDataFailed;
        GameCenterManager.playerDataLoaded -= playerDataLoaded;
        GameCenterManager.playerAuthenticated -= playerAuthenticated;
        GameCenterManager.playerFailedToAuthenticate -= playerFailedToAuthenticate;
        GameCenterManager.playerLoggedOut -= playerLoggedOut;
    }

	private void GCAuthenticate(){
		// Both flags must be true; if either is false, sign-in is requested instead of showing
		// achievements.
		if(gcAva && gcAuth){
			GameCenterBinding.showAchievements();
		}
		else {
			GameCenterBinding.authenticateLocalPlayer();
		}
	}
	
	private void GCShowUN(){
		string un = GameCenterBinding.playerAlias();
		// GCAliasTxt must be assigned before the first successful sign-in, since the alias is
		// written through it.
		GCAliasTxt.Text = un;
	}
	
	#region Events
	
	void playerAuthenticated()
	{
		gcAuth = true;
		GCShowUN();
	}
	
	
	void playerFailedToAuthenticate( string error )
	{

	}
	
	
	void playerLoggedOut()
	{
		// Clearing gcAuth makes the next GCAuthenticate call request sign-in again; the shown
		// alias text is left unchanged.
		gcAuth = false;
	}
	
	
	void playerDataLoaded( System.Collections.Generic.List<GameCenterPlayer> players )
	{

	}

	void loadPlayerDataFailed( string error )
	{

	}
	#endregion
}
