/*
 * Runs the end-of-game results screen. DisplayResults refreshes which share and purchase buttons
 * show, fills the score, high score, kill and accuracy labels from mgr_Zen, updates the saved high
 * score in PlayerPrefs and has the orange say its new-high-score or game-over line. After that the
 * Android back button is live and leads to the main menu, or closes the lite build's purchase
 * popup. The Twitter and Facebook buttons post at once when already signed in and otherwise start
 * a sign-in; Twitter's sign-in success event is wired straight to TwitterPost.
 */
using UnityEngine;

public class Mode_Zen_Results : MonoBehaviour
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
    public SpriteText prompt;
    public GameObject postButtons;
    public GameObject gcButton;
    public GameObject fbButton;
    public GameObject twitterButton;
    public GameObject fbButtonLite;
    public GameObject twitterButtonLite;
    public GameObject IAPOrangeResults;
    private bool twitterActive = false;
    private bool facebookActive = false;
    private bool resultsDisplayed = false;
    
    //Score var for twitter/fb
    private int myGameScore = 0;
    
    private bool isTwitterLoggedIn = false;
    private bool isFacebookLoggedIn = false;
    private string[] buttons = new string[]{ "OK" };
       
    private void OnAndroidHardwareBackButton(KeyCode kc)
    {
        // Ignored until DisplayResults has finished and while the UI manager blocks input, so an
        // early press cannot leave the screen.
        if (resultsDisplayed && !UIManager.instance.blockInput)
        {
            if (mgr_Zen.s_Instance.isLiteVersion == true)
            {
                // In the lite build an open purchase popup is closed through PurchaseCleanup
                // instead of leaving the screen.
                if (mgr_Zen.s_Instance.IAP_ResultsAlertPopup.isShowing == true)
                {
                    mgr_Zen.s_Instance.PurchaseCleanup();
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

	void Awake()
	{
		myGameScore = 0;
	}

    void OnEnable()
    {
        // A successful Twitter sign-in goes straight to TwitterPost, completing the post begun by
        // TwitterButton; both handlers are removed again in OnDisable.
        TwitterAndroidManager.loginDidSucceedEvent += TwitterPost;
        TwitterAndroidManager.loginDidFailEvent += TwitterLoginFailed;

        mgr_AndroidInput.s_Instance.AddHardwareBackButtonInputDelegate(OnAndroidHardwareBackButton);
    }

    void OnDisable()
    {
        TwitterAndroidManager.loginDidSucceedEvent -= TwitterPost;
        TwitterAndroidManager.loginDidFailEvent -= TwitterLoginFailed;

        mgr_AndroidInput.s_Instance.RemoveHardwareBackButtonInputDelegate(OnAndroidHardwareBackButton);
    }

    //Twitter Login
    public void TwitterButton()
    {
        // Checked on each press rather than cached, so the current sign-in state decides between
        // posting and the login dialog.
        isTwitterLoggedIn = TwitterAndroid.isLoggedIn();

        if (isTwitterLoggedIn)
        {
            // TwitterPost builds its own text and does not read its argument.
            TwitterPost("player");
        }
        else
        {
            TwitterAndroid.showLoginDialog();
        }
    }

    public void TwitterLogin(string textOne, string textTwo)
    {
    }

    public void TwitterLoginFailed(string theError)
    {
    }

    public void TwitterPost(string thePost)
    {
        // The text depends on the build flags: Google builds have lite and full texts, Amazon full
        // builds have one, and any other case returns without posting, alerting or logging. It
        // reads gameScore.Text, so it relies on DisplayResults having filled that label.
        string tPost = string.Empty;
        if (mgr_Settings.s_Instance.isGoogleBuild == true)
        {
            if (mgr_Zen.s_Instance.isLiteVersion == true)
                tPost = "I scored " + gameScore.Text + " playing @AnnoyingOrange: #KitchenCarnage Free for Android by @KitchenStudio. http://get.example/kc-lite-google";
            else
                tPost = "I scored " + gameScore.Text + " playing @AnnoyingOrange: #KitchenCarnage Endless Mode for Android by @KitchenStudio. http://get.example/kc-google";
        }
        else if (mgr_Settings.s_Instance.isAmazonBuild == true)
        {
            if (mgr_Zen.s_Instance.isLiteVersion == true)
            {
                // The Amazon lite build has no message to post.
                return;
            }
            else
                tPost = "I scored " + gameScore.Text + " playing @AnnoyingOrange: #KitchenCarnage Endless Mode for Android by @KitchenStudio. http://get.example/kc-amazon";
        }
        else
        {
            return;
        }

        // The alert and the analytics event follow the post call directly, without waiting for any
        // result from it.
        TwitterAndroid.postUpdate(tPost);
        EtceteraAndroid.showAlert("Post Complete", "Your game score has been posted to your Twitter feed!", "OK");
        FlurryAndroid.logEvent("g_Twitter Post");
    }


    public void TwitterPostFailed(string theError)
    {
    }

    //FB Login
    public void FBButton()
    {
        // A valid session posts at once; otherwise a permission request starts sign-in and this
        // method does not post.
        isFacebookLoggedIn = FacebookAndroid.isSessionValid();

        if (isFacebookLoggedIn)
        {
            FBPost();
        }
        else
        {
            FacebookAndroid.loginWithRequestedPermissions(new string[] { "publish_stream, email" });
        }
    }

    public void FBLoginFailed(string theError)
    {
    }

    public void FBPost()
    {
        // Opens the share dialog with a link, title, image and caption chosen by build; an
        // analytics event is logged for Google and Amazon builds, and other builds return with
        // nothing shown.
        if (mgr_Settings.s_Instance.isGoogleBuild == true)
        {
            if (mgr_Zen.s_Instance.isLiteVersion == true)
            {
                FacebookAndroid.showPostMessageDialogWithOptions("http://get.example/kc-lite-google", "Annoying Orange: Kitchen Carnage Free for Android", "http://media.example/kc/fbimage.jpg", "Don't be an Apple!");
            }
            else
            {
                FacebookAndroid.showPostMessageDialogWithOptions("http://get.example/kc-google", "Annoying Orange: Kitchen Carnage Game for Android", "http://media.example/kc/fbimage.jpg", "Don't be an Apple!");
            }
            FlurryAndroid.logEvent("g_Facebook Post");
        }
        else if (mgr_Settings.s_Instance.isAmazonBuild == true)
        {
            if (mgr_Zen.s_Instance.isLiteVersion == true)
            {
            }
            else
            {
                FacebookAndroid.showPostMessageDialogWithOptions("http://get.example/kc-amazon", "Annoying Orange: Kitchen Carnage Game for Android", "http://media.example/kc/fbimage.jpg", "Don't be an Apple!");
            }
            FlurryAndroid.logEvent("g_Facebook Post");
        }
        else
        {
            return;
        }
    }

    public void FBPostFailed(string theError)
    {
    }

    public void RestartGame()
    {
        // The prompt changes first so the player sees feedback while mgr_Zen handles the restart.
        prompt.Text = "LOADING...";
        mgr_Zen.s_Instance.RestartGame();
    }

    public void MainMenu()
    {
        prompt.Text = "LOADING...";
        mgr_Zen.s_Instance.MainMenu();
    }

    public void OnApplicationPause(bool theState)
    {
        // theState false means the app is resuming; connectivity may have changed while paused, so
        // the share buttons are rechecked.
        if(theState == false)
        {
            CheckConnectivity();
        }
    }

    public void CheckConnectivity()
    {
        //Turn off post button
        if (!Application.isEditor)
        {
            // The reachability check is skipped in the editor, which leaves the post buttons as
            // they are there.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                postButtons.SetActiveRecursively(true);
            }
            else
            {
                postButtons.SetActiveRecursively(false);
            
                // Offline, the prompt points the player to replaying instead of sharing.
                prompt.Text = "TAP ABOVE TO PLAY AGAIN";
            }
        }
        
        // Lite shows the purchase panel and hides the full share buttons; full hides the lite
        // buttons and the purchase panel.
        if(mgr_Zen.s_Instance.isLiteVersion == true)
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
        
        // The gcButton ends hidden in every case.
        gcButton.SetActiveRecursively(false);
    }

    public void DisplayResults()
    {
        CheckConnectivity();

        //Display GScore and HS
        gameScore.Text = mgr_Zen.s_Instance.gameScore.ToString();
        myGameScore = mgr_Zen.s_Instance.gameScore;

        // High score rules, e.g. with 500 stored: a score of 620 is saved, shown and gets the
        // NewHS line; 400 shows 500 and gets the GameOver line. A score equal to the stored one
        // counts as not new.
        if (PlayerPrefs.HasKey("pf_modeZen_highScore"))
        {
            int tScore = PlayerPrefs.GetInt("pf_modeZen_highScore");

            if (mgr_Zen.s_Instance.gameScore > tScore)
            {
                PlayerPrefs.SetInt("pf_modeZen_highScore", mgr_Zen.s_Instance.gameScore);
                highScore.Text = "HIGH  SCORE : " + gameScore.Text;
                Mode_Zen_Orange.s_Instance.NewHS();
            }
            else
            {
                highScore.Text = "HIGH  SCORE : " + tScore.ToString();
                Mode_Zen_Orange.s_Instance.GameOver();
            }
        }
        else
        {
            // With no saved score the current one becomes the high score, but the orange still
            // plays GameOver, not NewHS.
            highScore.Text = "HIGH  SCORE : " + gameScore.Text;
            PlayerPrefs.SetInt("pf_modeZen_highScore", mgr_Zen.s_Instance.gameScore);
            Mode_Zen_Orange.s_Instance.GameOver();
        }

        //Display Kill value
        appleKills.Text = mgr_Zen.s_Instance.killCounts[0].ToString();
        // Slots 1 to 6 continue the order begun with slot 0 for apple: banana, tomato, cantaloupe,
        // pineapple, strawberry, figglecorn.
        bananaKills.Text = mgr_Zen.s_Instance.killCounts[1].ToString();
        tomatoKills.Text = mgr_Zen.s_Instance.killCounts[2].ToString();
        cantaloupeKills.Text = mgr_Zen.s_Instance.killCounts[3].ToString();
        pineappleKills.Text = mgr_Zen.s_Instance.killCounts[4].ToString();
        strawberryKills.Text = mgr_Zen.s_Instance.killCounts[5].ToString();
        figglecornKills.Text = mgr_Zen.s_Instance.killCounts[6].ToString();

        //Display Accuracy value
        accuracy.Text = mgr_Zen.s_Instance.gamePercent.ToString() + "  PCT.";

        //Overall Kills
        overallKills.Text = mgr_Zen.s_Instance.gameKills.ToString();

        // Set last, so the back button only acts once every label is filled.
        resultsDisplayed = true;
    }
}
