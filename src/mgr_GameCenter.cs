using UnityEngine;

public class mgr_GameCenter : MonoBehaviour {

	public bool gcAva = false;
	public bool gcAuth = false;
	public SpriteText GCAliasTxt;
	
	// Use this for initialization
	void Start () {
		gcAva = GameCenterBinding.isGameCenterAvailable(); 
		GameCenterManager.loadPlayerDataFailed += loadPlayerDataFailed;
		GameCenterManager.playerDataLoaded += playerDataLoaded;
		GameCenterManager.playerAuthenticated += playerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate += playerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut += playerLoggedOut;
	}

    /// <summary>
    /// Subscribed in Start but removed here, so a re-enabled component does not get its handlers
    /// back; the GameCenterManager events are static and would otherwise keep this object alive.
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
		// Achievements open only when the service is available and sign-in has succeeded;
		// otherwise every call asks for sign-in again.
		if(gcAva && gcAuth){
			GameCenterBinding.showAchievements();
		}
		else {
			GameCenterBinding.authenticateLocalPlayer();
		}
	}
	
	private void GCShowUN(){
		string un = GameCenterBinding.playerAlias();
		// Needs GCAliasTxt assigned in the inspector.
		GCAliasTxt.Text = un;
	}
	
	#region Events
	
	void playerAuthenticated()
	{
		// Stays true once set, since playerLoggedOut leaves it unchanged.
		gcAuth = true;
		GCShowUN();
	}
	
	
	void playerFailedToAuthenticate( string error )
	{

	}
	
	
	void playerLoggedOut()
	{

	}
	
	
	void playerDataLoaded( System.Collections.Generic.List<GameCenterPlayer> players )
	{

	}

	void loadPlayerDataFailed( string error )
	{

	}
	#endregion
}
