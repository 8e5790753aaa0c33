/*
 * Builds the end-of-game results screen. It computes the score from pop ratio and accuracy, fills
 * in per-wave hit and miss counts, updates the stored high score, triggers the host's closing line
 * and offers sharing buttons. DisplayResults drives the sequence and must run after the manager's
 * counters are final. Posts go through the Twitter and Facebook plugins, with messages chosen by
 * store build and lite flag, and events are logged to Flurry. The Android back button returns to
 * the main menu only after results are shown and UI input is not blocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode_BalloonPop_Results : MonoBehaviour
{
	public SpriteText gameScore;
	public SpriteText highScore;
	public SpriteText totalHits;
	public SpriteText totalMisses;
	public SpriteText totalFruitsThrown;
	public SpriteText balloonPopPercent;
	public SpriteText accuracyPercent;
	public SpriteText[] hitsPerWave;
	public SpriteText[] missesPerWave;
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
	
	private float BalloonPopPercentMaxWeight;
	private float AccuracyPercentMaxWeight;
	private float AccuracyGaussCenterPosition;
	private float AccuracyGaussBellWidth;
	
	private float BonusPercentMaxWeight;
	private float BonusGaussCenterPosition;
	private float BonusGaussBellWidth;
	
	private float balloonPopPercentValue;
	private float accuracyPercentValue;
	private float bonusPercentValue;
	
	private float calculatedScoreBeforePointConversion;
	private int calculatedScoreAfterPointConversion;
	
	private int pointConversionFactor;
	
	private bool isTwitterLoggedIn = false;
	private bool isFacebookLoggedIn = false;
	
	public float BalloonPopPercentValue
	{
		get { return this.balloonPopPercentValue; }
	}
	
	private string[] buttons = new string[] 
	{
		"OK"
	};
	
	#region Unity Lifecycle

	/// <summary>
	/// Score weights: pop ratio counts for up to 0.95 and accuracy for up to 0.05. A perfect game
	/// without bonus therefore scores 1.0, which is 1,000,000 after the conversion factor. The
	/// bonus curve can add up to 1.0 more.
	/// </summary>
	void Awake ()
	{
		BalloonPopPercentMaxWeight = 0.95f;
		AccuracyPercentMaxWeight = 0.05f;
		AccuracyGaussCenterPosition = 1.0f;
		AccuracyGaussBellWidth = 0.285f;
		
		BonusPercentMaxWeight = 1.0f;
		BonusGaussCenterPosition = 78.0f;
		BonusGaussBellWidth = 35.34f;
		
		pointConversionFactor = 1000000;
		
		balloonPopPercentValue = 0.0f;
		accuracyPercentValue = 0.0f;
		bonusPercentValue = 0.0f;
		calculatedScoreBeforePointConversion = 0.0f;
		calculatedScoreAfterPointConversion = 0;
		
	}
	
	void Start()
	{
		fbButton.gameObject.SetActiveRecursively(false);
	}
	
	void OnDestroy()
	{
		mgr_AndroidInput.s_Instance.RemoveHardwareBackButtonInputDelegate(OnAndroidHardwareBackButton);
	}
	
	void OnAndroidHardwareBackButton(KeyCode kc)
	{
		if(resultsDisplayed && !UIManager.instance.blockInput)
		{
			MainMenu();
		}
	}
	
	void OnEnable()
	{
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
	#endregion
	
	/// <summary>
	/// When the player is not logged in, only the login dialog opens. The post comes later, through
	/// the loginDidSucceedEvent handler wired up in OnEnable.
	/// </summary>
	public void TwitterButton()
	{
		isTwitterLoggedIn = TwitterAndroid.isLoggedIn();
		if (isTwitterLoggedIn)
		{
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

	/// <summary>
	/// The message depends on store build and lite flag. The Amazon lite build, and any build that
	/// is neither Google nor Amazon, returns before posting, so no alert or analytics event is sent
	/// for them.
	/// </summary>
	public void TwitterPost(string thePost)
	{
		string defaultPostMessage = string.Empty;
		
		if(mgr_Settings.s_Instance.isGoogleBuild)
		{
			if( mgr_BalloonPop.s_Instance.isLiteVersion )
			{
				defaultPostMessage = "I scored " + gameScore.Text + " playing @SampleBrand: #KitchenCarnage Free for Android by @SampleStudio. http://links.example/lite-google";
			}
			else
			{
				defaultPostMessage = "I scored " + gameScore.Text + " playing @SampleBrand: #KitchenCarnage Balloon Pop Mode for Android by @SampleStudio. http://links.example/full-google";
			}
		}
		else if(mgr_Settings.s_Instance.isAmazonBuild)
		{
			if( mgr_BalloonPop.s_Instance.isLiteVersion )
			{
				// The Amazon lite build has no message to post.
				return;
			}
			else
			{
				defaultPostMessage = "I scored " + gameScore.Text + " playing @SampleBrand: #KitchenCarnage Balloon Pop Mode for Android by @SampleStudio. http://links.example/full-amazon";
			}
		}
		else
		{
			return;
		}
		
		TwitterAndroid.postUpdate(defaultPostMessage);
		EtceteraAndroid.showAlert("Post Complete", "Your game score has been posted to your Twitter feed!", "OK");
		FlurryAndroid.logEvent("g_Twitter Post");
	}

	public void TwitterPostFailed(string theError)
	{
	}
	
	public void FBButton()
	{
		isFacebookLoggedIn = FacebookAndroid.isSessionValid();
		if (isFacebookLoggedIn)
		{
			FBPost();
		}
		else
		{
			FacebookAndroid.login();
		}
	}

	public void FBLoginFailed(string theError)
	{
	}
	
	/// <summary>
	/// Unlike TwitterPost, the Amazon branch logs the analytics event even for the lite build,
	/// where no dialog is shown.
	/// </summary>
	public void FBPost()
	{
		if(mgr_Settings.s_Instance.isGoogleBuild)
		{
			if( mgr_BalloonPop.s_Instance.isLiteVersion )
			{
				FacebookAndroid.showPostMessageDialogWithOptions("http://links.example/lite-google", "Annoying Orange: Kitchen Carnage Free for Android", "http://apps.example/carnage/FBImage.jpg", "Don't be an Apple!");
			}
			else
			{
				FacebookAndroid.showPostMessageDialogWithOptions("http://links.example/full-google", "Annoying Orange: Kitchen Carnage Game for Android", "http://apps.example/carnage/FBImage.jpg", "Don't be an Apple!");
			}
			FlurryAndroid.logEvent("g_Facebook Post");
		}
		else if(mgr_Settings.s_Instance.isAmazonBuild)
		{
			if( mgr_BalloonPop.s_Instance.isLiteVersion )
			{
			}
			else
			{
				FacebookAndroid.showPostMessageDialogWithOptions("http://links.example/full-amazon", "Annoying Orange: Kitchen Carnage Game for Android", "http://apps.example/carnage/FBImage.jpg", "Don't be an Apple!");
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
		prompt.Text = "LOADING...";
		mgr_BalloonPop.s_Instance.RestartGame();
	}

	public void MainMenu()
	{
		prompt.Text = "LOADING...";
		mgr_BalloonPop.s_Instance.MainMenu();
	}

	/// <summary>
	/// Resuming from pause rechecks connectivity so the share buttons follow the current network
	/// state.
	/// </summary>
	public void OnApplicationPause(bool theState)
	{
		if (!theState)
		{
			// Get out of suspend mode and check connectivity.
			CheckConnectivity();
		}
	}
	
	/// <summary>
	/// In the editor the reachability check is skipped and the post buttons are left as they are.
	/// The lite build hides the full buttons and shows the in-app purchase orange; the full build
	/// hides the lite buttons and that orange. The game-center button is hidden in every case.
	/// </summary>
	public void CheckConnectivity()
	{
		if (Application.isEditor )
		{
			// Do nothing.
		}
		else
		{
			// Enable buttons if internet is reachable.
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				postButtons.SetActiveRecursively(true);
			}
			// Disable buttons and display appropriate instruction text.
			else
			{
				postButtons.SetActiveRecursively(false);
				prompt.Text = "TAP ABOVE TO PLAY AGAIN";
			}
		}
		
		if( mgr_BalloonPop.s_Instance.isLiteVersion )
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
		
		gcButton.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Pop ratio is hits divided by poppable balloons, and accuracy is hits divided by flings; each
	/// is 0 when its divisor is 0 or less. The texts are written before the clamp below, so an
	/// accuracy above 1 shows as more than 100.0.
	/// </summary>
	private void CalculateGameStats()
	{
		// Point Components
		if (mgr_BalloonPop.s_Instance.totPoppableBalloons <= 0)
		{
			balloonPopPercentValue = 0f;
		}
		else 
		{
			balloonPopPercentValue = (float)mgr_BalloonPop.s_Instance.totBalloonHits / (float)mgr_BalloonPop.s_Instance.totPoppableBalloons;
		}
		
		if (mgr_BalloonPop.s_Instance.gameFlings <= 0)
		{
			accuracyPercentValue = 0f;
		}
		else
		{
			accuracyPercentValue = mgr_BalloonPop.s_Instance.totBalloonHits / mgr_BalloonPop.s_Instance.gameFlings;			
		}

			
		// Update result scene.								
		balloonPopPercent.Text = (balloonPopPercentValue * 100f).ToString("0.0");
		accuracyPercent.Text = ((accuracyPercentValue) * 100f).ToString("0.0");
		totalHits.Text = mgr_BalloonPop.s_Instance.totBalloonHits.ToString();
		totalMisses.Text = mgr_BalloonPop.s_Instance.totBalloonMisses.ToString();
		totalFruitsThrown.Text = Mathf.FloorToInt(mgr_BalloonPop.s_Instance.gameFlings).ToString();
		
		// An accuracy above 1 (more hits than flings) is split into a bonus: accuracy 1.2 becomes
		// bonus 0.2 and accuracy 1. With a pop ratio of 0.8, the score is 0.95*0.8 = 0.76, plus
		// 0.05 for accuracy at the curve's center, plus about 0.089 for the bonus
		// (exp(-(77.8^2)/(2*35.34^2))), which totals about 0.899.
		if (accuracyPercentValue > 1f)
		{
			bonusPercentValue = accuracyPercentValue - 1f;
			accuracyPercentValue = 1f;
			
			// calculate final score here
			calculatedScoreBeforePointConversion =  ( BalloonPopPercentMaxWeight * balloonPopPercentValue ) +
													( GaussianPercentage( accuracyPercentValue, AccuracyPercentMaxWeight, AccuracyGaussCenterPosition, AccuracyGaussBellWidth ) ) +
													( GaussianPercentage( bonusPercentValue, BonusPercentMaxWeight, BonusGaussCenterPosition, BonusGaussBellWidth ) );
		}
		else
		{
			bonusPercentValue = 0;
			
			// Zero accuracy adds nothing, instead of the roughly 0.0001 the Gaussian would still
			// give at 0.
			if (accuracyPercentValue > 0f)
			{
				calculatedScoreBeforePointConversion =	(BalloonPopPercentMaxWeight * balloonPopPercentValue) +
														(GaussianPercentage( accuracyPercentValue, AccuracyPercentMaxWeight, AccuracyGaussCenterPosition, AccuracyGaussBellWidth ));
			}
			else
			{
				calculatedScoreBeforePointConversion =	(BalloonPopPercentMaxWeight * balloonPopPercentValue);
			}
		}
		
		// Floors the score into whole points, e.g. 0.81 * 1,000,000 = 810,000.
		calculatedScoreAfterPointConversion = Mathf.FloorToInt(calculatedScoreBeforePointConversion  * pointConversionFactor);
		gameScore.Text = calculatedScoreAfterPointConversion.ToString();
	}
	
	/// <summary>
	/// Returns gaussPeakHeight at the center and falls off with squared distance from it. With the
	/// accuracy settings, a percent of 0.715 is one bell width away and gives 0.05 * exp(-0.5),
	/// about 0.030.
	/// </summary>
	private float GaussianPercentage (float percent, float gaussPeakHeight, float gaussCenterPosition, float gaussBellWidth)
	{
		return ( gaussPeakHeight * Mathf.Exp (-1f * ( ( ( percent - gaussCenterPosition ) * ( percent - gaussCenterPosition ) ) / ( 2f * gaussBellWidth * gaussBellWidth ) ) ) );
	}
	
	/// <summary>
	/// hitsPerWave, missesPerWave and the manager's hit and miss counts must each hold at least as
	/// many entries as there are configured waves. The miss percentage is logged only when there
	/// were poppable balloons; for example, 12 misses out of 48 gives "25.0".
	/// </summary>
	private void FillWaveBreakdownData()
	{	
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		
		// Fill wave breakdown.
		for (int i = 0; i < mgr_Config_BalloonPop.s_Instance.waves.Length; i++)
		{
			hitsPerWave[i].Text = mgr_BalloonPop.s_Instance.hitCounts[i].ToString();
			missesPerWave[i].Text = mgr_BalloonPop.s_Instance.missCounts[i].ToString();
		}
		
		float missPercentage = 0;
		if( mgr_BalloonPop.s_Instance.totPoppableBalloons > 0 )
		{
			missPercentage = (((float)mgr_BalloonPop.s_Instance.totBalloonMisses / (float)mgr_BalloonPop.s_Instance.totPoppableBalloons) * 100);
			string missPercentageString =  missPercentage.ToString("F1");
			
			flurryParams.Add("Miss_Percentage", missPercentageString);
			FlurryAndroid.logEvent("g_EndOfGame_Total_Balloon_Miss_Percentage", flurryParams);
		}
	}
	
	/// <summary>
	/// Order matters here: CalculateGameStats sets the score and pop ratio that the high-score
	/// check and the host's GameOver line read. Only a strictly higher score replaces the stored
	/// one and triggers the new-high-score line. The very first game stores its score but plays the
	/// normal game-over line.
	/// </summary>
	public void DisplayResults()
	{
		// Check Connectivity
		CheckConnectivity();
		
		// Calculate Game Stats
		CalculateGameStats();
		
		// Fill Wave Breakdown Data
		FillWaveBreakdownData();
		
		// Update High Score Data
		if (PlayerPrefs.HasKey("pf_modeBalloonPop_highScore"))
		{
			int highScoreFromPrefs = PlayerPrefs.GetInt("pf_modeBalloonPop_highScore");
			
			if (calculatedScoreAfterPointConversion > highScoreFromPrefs)
			{
				// Set new high score, update text.
				PlayerPrefs.SetInt("pf_modeBalloonPop_highScore", calculatedScoreAfterPointConversion);
				highScore.Text = "HIGH  SCORE : " + gameScore.Text;
				Mode_BalloonPop_Orange.s_Instance.NewHS();
			}
			else
			{
				highScore.Text = "HIGH  SCORE : " + highScoreFromPrefs.ToString();
				Mode_BalloonPop_Orange.s_Instance.GameOver();
			}
		}
		else
		{
			highScore.Text = "HIGH  SCORE : " + gameScore.Text;
			PlayerPrefs.SetInt("pf_modeBalloonPop_highScore", calculatedScoreAfterPointConversion);
			Mode_BalloonPop_Orange.s_Instance.GameOver();
		}
		
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		
		//Total Flings
		string totalFruitsThrownString = Mathf.FloorToInt(mgr_BalloonPop.s_Instance.gameFlings).ToString();
		flurryParams.Add("Total Fruits Flung",totalFruitsThrownString);
		FlurryAndroid.logEvent("g_FruitsFlung", flurryParams);
		
		// Enables the Android back-button shortcut to the main menu.
		resultsDisplayed = true;
	}
}
