/*
 * Fills the end-of-game results screen and saves lasting stats. DisplayResults reads the per-game
 * counters on mgr_Game.s_Instance, writes them to the SpriteText labels, updates the stored high
 * score and level, and adds this game's numbers to several running totals in PlayerPrefs.
 * CheckConnectivity runs at the start of DisplayResults and again when the app resumes. It shows
 * or hides the share buttons based on network reachability and on whether this is the lite or full
 * version. The share buttons post straight away if already logged in, or open a login first. The
 * Android back button is handled only after DisplayResults has set resultsDisplayed.
 */
using UnityEngine;

public class Results : MonoBehaviour 
{
	public SpriteText gameScore;
	public SpriteText highScore;
	public SpriteText appleKills;
	public SpriteText bananaKills;
	public SpriteText tomatoKills;
	public SpriteText cantaloupeKills;
	public SpriteText pineappleKills;
	public SpriteText strawberryKills;
	public SpriteText figglecornKills;
	public SpriteText accuracy;
	public SpriteText overallKills;
	public SpriteText level;
	public SpriteText prompt;
	public GameObject postButtons;
	public GameObject fbButton; 
	public GameObject twitterButton;
	public GameObject fbButtonLite; 
	public GameObject twitterButtonLite;
	public GameObject gcButton;
	public GameObject IAPOrangeResults;
		
	private bool twitterActive;
	private bool facebookActive;
	/// <summary>
	/// Set to true only at the end of DisplayResults in this class, so back presses are ignored
	/// until the labels have been filled.
	/// </summary>
	private bool resultsDisplayed;
	/// <summary>
	/// Cached from the plugin each time TwitterButton is pressed; nothing else in this class reads
	/// it.
	/// </summary>
	private bool isTwitterLoggedIn;
	private bool isFacebookLoggedIn;
	
	private string[] buttons = { "OK" };

	private void OnAndroidHardwareBackButton( KeyCode kc )
	{
		// Both conditions must hold, so a back press while the UI manager blocks input, or before
		// results are shown, does nothing.
		if( resultsDisplayed && !UIManager.instance.blockInput )
		{
			// for lite version, state machine to exit out proper IAP Alert then main menu
			if( mgr_Game.s_Instance.isLiteVersion )
			{		
				// In the lite version, a back press while the results purchase popup is open only
				// runs PurchaseCleanup. A later press, once the popup is gone, goes to the main
				// menu.
				if( mgr_Game.s_Instance.IAP_ResultsAlertPopup.isShowing  )
				{
					mgr_Game.s_Instance.PurchaseCleanup();
				}
				else
				{	
					MainMenu();
				}	
			}
			else
			{
				MainMenu();
			}
		}
	}
	
	
    // Use this for initialization
    void Start () 
    {
        // fbButton is also hidden on every CheckConnectivity call, in both the lite and full
        // branches.
        fbButton.gameObject.SetActiveRecursively(false);
    }
	
	void OnEnable()
	{
		// Makes TwitterPost run when the plugin reports a successful login, so the post goes out
		// after the login dialog from TwitterButton. The string the event passes is not read by
		// TwitterPost.
		TwitterAndroidManager.loginDidSucceedEvent += TwitterPost;
		TwitterAndroidManager.loginDidFailEvent += TwitterLoginFailed;
		
		// Registered only while enabled and removed in OnDisable, so a disabled results screen no
		// longer reacts to the back button.
		mgr_AndroidInput.s_Instance.AddHardwareBackButtonInputDelegate( OnAndroidHardwareBackButton );
	}
	
	void OnDisable()
	{
		// These removals mirror OnEnable exactly; without them the static plugin events would keep
		// calling into this component after it is disabled.
		TwitterAndroidManager.loginDidSucceedEvent -= TwitterPost;
		TwitterAndroidManager.loginDidFailEvent -= TwitterLoginFailed;
		
		mgr_AndroidInput.s_Instance.RemoveHardwareBackButtonInputDelegate( OnAndroidHardwareBackButton );
	}

    public void TwitterButton()
    {
        isTwitterLoggedIn = TwitterAndroid.isLoggedIn();

        if ( isTwitterLoggedIn )
        {
            // The argument is ignored; TwitterPost builds its own message from gameScore.Text.
            TwitterPost("player");
        }
        else
        {
            // No post happens here; it happens later through the loginDidSucceedEvent handler set
            // up in OnEnable.
            TwitterAndroid.showLoginDialog();
        }
    }
    
    public void TwitterLogin( string textOne, string textTwo )
    {
        
    }
    
    public void TwitterLoginFailed( string theError )
    {
        
    }
    
    public void TwitterPost( string thePost )
    {	
		// The text is picked by store build flag and lite/full flag. It embeds gameScore.Text, so
		// DisplayResults must already have filled that label.
		string tweetUpdateString = string.Empty;
		
		if ( mgr_Settings.s_Instance.isGoogleBuild )
		{
			Debug.Log("about to post to twitter isGoogleBuild");
			
			if ( mgr_Game.s_Instance.isLiteVersion )
			{
				tweetUpdateString = "I scored " + gameScore.Text + " playing @ExampleBrand: #KitchenCarnage Free for Android by @ExampleStudio. http://bit.ly/KCLiteGoogle";
			}
			else
			{
				tweetUpdateString = "I scored " + gameScore.Text + " playing @ExampleBrand: #KitchenCarnage Classic Mode for Android by @ExampleStudio. http://bit.ly/sZ3JXq";
			}
		}
		else if ( mgr_Settings.s_Instance.isAmazonBuild )
		{
			Debug.Log("about to post to twitter isAmazonBuild");
			
			if ( mgr_Game.s_Instance.isLiteVersion )
			{
				// The Amazon lite build has no message to post.
				return;
			}
			else
			{
				tweetUpdateString = "I scored " + gameScore.Text + " playing @ExampleBrand: #KitchenCarnage Classic Mode for Android by @ExampleStudio. http://amzn.to/TI5uin";
			}
		}
		else
		{
			Debug.Log("Could not determine Android build target");
			// If neither build flag is set, nothing is posted and no alert is shown.
			return;
		}
		
        TwitterAndroid.postUpdate( tweetUpdateString );            
        // The alert and the analytics event follow the postUpdate call directly, with no check of
        // its result in this method.
        EtceteraAndroid.showAlert( "Post Complete", "Your game score has been posted to your Twitter feed!", "OK" );
        FlurryAndroid.logEvent( "g_Twitter Post" );
    }
    
    public void TwitterPostFailed( string theError )
    {
        
    }
    
    public void FBButton()
    {
		isFacebookLoggedIn = FacebookAndroid.isSessionValid();
		
		if ( isFacebookLoggedIn )
		{
			FBPost();
		}
		else
		{
			// Only starts a login; this method makes no post after it.
			FacebookAndroid.login();
		}
    }

    public void FBLoginFailed( string theError )
    {
    }
    
    public void FBPost()
    {	
		if ( mgr_Settings.s_Instance.isGoogleBuild )
		{
			if ( mgr_Game.s_Instance.isLiteVersion )
			{
				FacebookAndroid.showPostMessageDialogWithOptions("http://bit.ly/KCLiteGoogle", "Annoying Orange: Kitchen Carnage Free for Android", "http://apps.studio.example/aocarnage/AOANDFBImage.jpg", "Don't be an Apple!");
			}
			else
			{
				FacebookAndroid.showPostMessageDialogWithOptions("http://bit.ly/sZ3JXq", "Annoying Orange: Kitchen Carnage Game for Android", "http://apps.studio.example/aocarnage/AOANDFBImage.jpg", "Don't be an Apple!");
			}
			
			// The analytics event is logged inside each store branch, whether or not a dialog was
			// shown. For the Amazon lite build it is logged even though no dialog is opened.
			FlurryAndroid.logEvent("g_Facebook Post");
		}
		else if ( mgr_Settings.s_Instance.isAmazonBuild )
		{
			if ( mgr_Game.s_Instance.isLiteVersion )
			{
			}
			else
			{
				FacebookAndroid.showPostMessageDialogWithOptions("http://amzn.to/TI5uin", "Annoying Orange: Kitchen Carnage Game for Android", "http://apps.studio.example/aocarnage/AOANDFBImage.jpg", "Don't be an Apple!");
			}
			
			FlurryAndroid.logEvent("g_Facebook Post");
		}
		else
		{
			// Unsupported distro to post to Facebook
		}
    }
	
    public void FBPostFailed( string theError )
    {
        
    }

    public void RestartGame()
    {
        // The prompt is set before the hand-off so the player sees the loading text while mgr_Game
        // changes scenes.
        prompt.Text = "LOADING...";
        mgr_Game.s_Instance.RestartGame();
    }
    
    public void MainMenu()
    {
        // Reached from the back-button handler as well as from a button.
        prompt.Text = "LOADING...";
        mgr_Game.s_Instance.MainMenu();
    }
    
    public void OnApplicationPause( bool theState )
    {
        // When the app resumes, recheck connectivity
        if ( !theState )
        {
            CheckConnectivity();
        }
    }
    
    public void CheckConnectivity()
    {
		// Only turn of the buttons if needed.
        if ( !Application.isEditor )
        {
            if ( Application.internetReachability != NetworkReachability.NotReachable )
            {
				postButtons.SetActiveRecursively( true );
            }
            else 
            {
                postButtons.SetActiveRecursively( false );
                // With no network the share group is hidden and the prompt points the player to
                // replay instead.
                prompt.Text = "TAP ABOVE TO PLAY AGAIN";
            }
        }
		
		// Turn on/off buttons depending on lite or full version.
		if ( mgr_Game.s_Instance.isLiteVersion )
		{
			fbButtonLite.SetActiveRecursively(false);
			IAPOrangeResults.SetActiveRecursively(true);
			gcButton.SetActiveRecursively(false);
			fbButton.SetActiveRecursively(false);
			twitterButton.SetActiveRecursively(false);
		}
		else
		{
			fbButton.gameObject.SetActiveRecursively(false);
			fbButtonLite.SetActiveRecursively(false);
			twitterButtonLite.SetActiveRecursively(false);
			IAPOrangeResults.SetActiveRecursively(false);
		}
		
		// In a release version we don't want the Google Challenge App Running, so here is the cover.
		gcButton.SetActiveRecursively(false);
    }
    
    public void DisplayResults()
    {
        // Runs first so the button layout is settled before the labels are filled.
        CheckConnectivity();
        // The label is set before the high-score logic because that logic reuses gameScore.Text
        // for the high-score line.
        gameScore.Text = mgr_Game.s_Instance.gameScore.ToString();
        
        // With no stored high score (first game), this score is saved as the high score and paired
        // with its level. Orange.GameOver is still called, not NewHS.
        if ( PlayerPrefs.HasKey("pf_highScore") )
        {
            int gameHigh = PlayerPrefs.GetInt("pf_highScore");
            
            // Only a strictly higher score replaces the record. With a stored 500, a score of 700
            // saves 700 and the current level and calls NewHS; a score of exactly 500 keeps 500
            // and calls GameOver.
            if ( mgr_Game.s_Instance.gameScore > gameHigh )
            {   
                PlayerPrefs.SetInt("pf_highScore", mgr_Game.s_Instance.gameScore);
				PlayerPrefs.SetInt("pf_highLevel", mgr_Game.s_Instance.currLevel);
                highScore.Text = "HIGH  SCORE : " + gameScore.Text;
                
                Orange.s_Instance.NewHS();
            }
            else
            {
                highScore.Text = "HIGH  SCORE : " + gameHigh.ToString();   
                Orange.s_Instance.GameOver();
            }
        }
        else
        {
            highScore.Text = "HIGH  SCORE : " + gameScore.Text;
            PlayerPrefs.SetInt("pf_highScore", mgr_Game.s_Instance.gameScore);
			PlayerPrefs.SetInt("pf_highLevel", mgr_Game.s_Instance.currLevel);
            
            Orange.s_Instance.GameOver();
        }
        
        // killCounts index 0 to 6 maps to apple, banana, tomato, cantaloupe, pineapple, strawberry
        // and figglecorn in that order. The array needs at least seven entries, and the same
        // indices feed the totals below.
        appleKills.Text = mgr_Game.s_Instance.killCounts[0].ToString();
        bananaKills.Text = mgr_Game.s_Instance.killCounts[1].ToString();
        tomatoKills.Text = mgr_Game.s_Instance.killCounts[2].ToString();
        cantaloupeKills.Text = mgr_Game.s_Instance.killCounts[3].ToString();
        pineappleKills.Text = mgr_Game.s_Instance.killCounts[4].ToString();
        strawberryKills.Text = mgr_Game.s_Instance.killCounts[5].ToString();
        figglecornKills.Text = mgr_Game.s_Instance.killCounts[6].ToString();
        accuracy.Text = mgr_Game.s_Instance.gamePercent.ToString() + "  PCT.";
        
        overallKills.Text = mgr_Game.s_Instance.gameKills.ToString();
        
        // Lifetime kills are kept as a float and grow by this game's kills on each call. With 120
        // stored and 30 this game, 150 is saved.
        if (PlayerPrefs.HasKey("pf_ach_total_gameKills"))
        {
            float pKills = PlayerPrefs.GetFloat("pf_ach_total_gameKills");
            pKills += mgr_Game.s_Instance.gameKills;
            PlayerPrefs.SetFloat("pf_ach_total_gameKills", pKills);
        }
        else
        {
            PlayerPrefs.SetFloat("pf_ach_total_gameKills", mgr_Game.s_Instance.gameKills);
        }
        
        if (PlayerPrefs.HasKey("pf_ach_total_nukePct"))
        {
            float pPct = PlayerPrefs.GetFloat("pf_ach_total_nukePct");
            // Each nuke this game adds 0.25; three nukes add 0.75.
            pPct += (mgr_Game.s_Instance.nukesThisGame * 0.25f);
            PlayerPrefs.SetFloat("pf_ach_total_nukePct", pPct);
        }
        else
        {
            float newPct = (mgr_Game.s_Instance.nukesThisGame * 0.25f);
            PlayerPrefs.SetFloat("pf_ach_total_nukePct", newPct);
        }
        
        level.Text = "LVL : " + mgr_Game.s_Instance.currLevel.ToString();
        
        // Each of these totals follows the same pattern: a missing key starts at this game's
        // amount, otherwise the amount is added. Apples add 0.25 each, so 8 apples add 2.0.
        if (PlayerPrefs.HasKey("pf_ach_total_appleKillPct"))
        {
            float pPct = PlayerPrefs.GetFloat("pf_ach_total_appleKillPct");
            pPct += (mgr_Game.s_Instance.killCounts[0] * 0.25f);
            PlayerPrefs.SetFloat("pf_ach_total_appleKillPct", pPct);
        }
        else
        {
            float newPct = (mgr_Game.s_Instance.killCounts[0] * 0.25f);
            PlayerPrefs.SetFloat("pf_ach_total_appleKillPct", newPct);
        }
        
        if (PlayerPrefs.HasKey("pf_ach_total_balloonKillPct"))
        {
            float pPct = PlayerPrefs.GetFloat("pf_ach_total_balloonKillPct");
            // Balloon pops add 0.4 each; 5 pops add 2.0.
            pPct += (mgr_Game.s_Instance.balloonPops * 0.4f);
            PlayerPrefs.SetFloat("pf_ach_total_balloonKillPct", pPct);
        }
        else
        {
            float newPct = (mgr_Game.s_Instance.balloonPops * 0.4f);
            PlayerPrefs.SetFloat("pf_ach_total_balloonKillPct", newPct);
        }
        
        if (PlayerPrefs.HasKey("pf_ach_total_bananaKillPct"))
        {
            float pPct = PlayerPrefs.GetFloat("pf_ach_total_bananaKillPct");
            // Bananas add 0.286 each; 7 bananas add about 2.002.
            pPct += (mgr_Game.s_Instance.killCounts[1] * 0.286f);
            PlayerPrefs.SetFloat("pf_ach_total_bananaKillPct", pPct);
        }
        else
        {
            float newPct = (mgr_Game.s_Instance.killCounts[1] * 0.286f);
            PlayerPrefs.SetFloat("pf_ach_total_bananaKillPct", newPct);
        }
        
        if (PlayerPrefs.HasKey("pf_ach_total_tomatoKillPct"))
        {
            float pPct = PlayerPrefs.GetFloat("pf_ach_total_tomatoKillPct");
            // Tomatoes add 0.333 each; 3 tomatoes add 0.999.
            pPct += (mgr_Game.s_Instance.killCounts[2] * 0.333f);
            PlayerPrefs.SetFloat("pf_ach_total_tomatoKillPct", pPct);
        }
        else
        {
            float newPct = (mgr_Game.s_Instance.killCounts[2] * 0.333f);
            PlayerPrefs.SetFloat("pf_ach_total_tomatoKillPct", newPct);
        }
        
        if (PlayerPrefs.HasKey("pf_ach_total_cantaloupeKillPct"))
        {
            float pPct = PlayerPrefs.GetFloat("pf_ach_total_cantaloupeKillPct");
            // Cantaloupes add 0.4 each; 5 add 2.0.
            pPct += (mgr_Game.s_Instance.killCounts[3] * 0.4f);
            PlayerPrefs.SetFloat("pf_ach_total_cantaloupeKillPct", pPct);
        }
        else
        {
            float newPct = (mgr_Game.s_Instance.killCounts[3] * 0.4f);
            PlayerPrefs.SetFloat("pf_ach_total_cantaloupeKillPct", newPct);
        }
        
        if (PlayerPrefs.HasKey("pf_ach_total_pineappleKillPct"))
        {
            float pPct = PlayerPrefs.GetFloat("pf_ach_total_pineappleKillPct");
            // Pineapples add 0.667 each; 3 add about 2.001.
            pPct += (mgr_Game.s_Instance.killCounts[4] * 0.667f);
            PlayerPrefs.SetFloat("pf_ach_total_pineappleKillPct", pPct);
        }
        else
        {
            float newPct = (mgr_Game.s_Instance.killCounts[4] * 0.667f);
            PlayerPrefs.SetFloat("pf_ach_total_pineappleKillPct", newPct);
        }
        
        if (PlayerPrefs.HasKey("pf_ach_total_strawberryKillPct"))
        {
            float pPct = PlayerPrefs.GetFloat("pf_ach_total_strawberryKillPct");
            // Strawberries add 1 each, so the total grows by the raw kill count.
            pPct += (mgr_Game.s_Instance.killCounts[5] * 1f);
            PlayerPrefs.SetFloat("pf_ach_total_strawberryKillPct", pPct);
        }
        else
        {
            float newPct = (mgr_Game.s_Instance.killCounts[5] * 1f);
            PlayerPrefs.SetFloat("pf_ach_total_strawberryKillPct", newPct);
        }
        
        if (PlayerPrefs.HasKey("pf_ach_total_figglecornKillPct"))
        {
            float pPct = PlayerPrefs.GetFloat("pf_ach_total_figglecornKillPct");
            // Figglecorns add 2 each; 2 figglecorns add 4.
            pPct += (mgr_Game.s_Instance.killCounts[6] * 2f);
            PlayerPrefs.SetFloat("pf_ach_total_figglecornKillPct", pPct);
        }
        else
        {
            float newPct = (mgr_Game.s_Instance.killCounts[6] * 2f);
            PlayerPrefs.SetFloat("pf_ach_total_figglecornKillPct", newPct);
        }
        
        // From here on, the back button can leave the results screen.
        resultsDisplayed = true; 
    }

}
