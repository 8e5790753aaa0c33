/*
 * Runs one timed round of a fruit-flinging kitchen game from its countdown to the results screen,
 * and handles pausing, Android hardware keys, ads and the remove-ads purchase. Init resets state
 * and starts a delayed three-step countdown whose tween callbacks lead to StartGame. In PlayTime,
 * Update turns upward swipes in a screen zone into flings, and each fling loads the next fruit.
 * Other scene objects call back by message into ScoreFruit, the cabinet, microwave and nuke
 * handlers, TimerExpired and GameOver. ScoreFruit drives level progress, and NextLevel swaps the
 * fruit set. A repeating timer offers "mistletoe" mini-game zones through static delegates, based
 * on which kitchen doors are closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mgr_Game : MonoBehaviour 
{	
	/// <summary>
	/// Update reads touch and shake input only in PlayTime, LoadFruit does nothing in TimerExpired,
	/// and pause and back-button handling skip Init, GameOver and Results.
	/// </summary>
	public enum GameMode {Init=0, Countdown=1, PlayTime=2, TimerExpired=3, GameOver=4, Results=5, Restart=6}
	public GameMode myMode;
	
	public delegate void NukeBoardHandler();
	/// <summary>
	/// Raised by NukeBoard after the camera shake and optional vibration, and only when something
	/// has subscribed.
	/// </summary>
	public static event NukeBoardHandler onNukeBoard;
	
	/// <summary>
	/// Start receives the indices (0–3) of zones that are free when the mini-game timer fires; End
	/// receives one zone index and is sent whenever a door opens or the game ends.
	/// </summary>
	public delegate void MistletoeStartGamePlay(int[] validZoneData);
	public delegate void MistletoeEndGamePlay(int zone);
	public static MistletoeStartGamePlay StartMistletoeGamePlay;
	public static MistletoeEndGamePlay EndMistletoeGamePlay;
	
	//fruit state NEW
	public int fruitState;
	
	//pause game
	public bool isGamePaused;
	
	//game menu
	public UIPanelManager gameMenu;
	public UIButton pauseButton;
	
	//screen
	public Camera myCam;
	private int CountDownStep;
	
	//instance
	public static mgr_Game s_Instance;
	
	//game speed
	public float gameSpeed;
	
	//platform
	public int myPlatform;
	
	//kitchen levels
	public int totLevels;
	public int currLevel;
	
	//progress bar
	public GameObject progBar;
	/// <summary>
	/// Fraction of the current level's point gate reached, computed as lvlScore /
	/// lvlPointGates[currLevel]; it can briefly reach 1 or more before NextLevel subtracts the
	/// gate.
	/// </summary>
	private float lvlProg;
	public UIProgressBar lvlProgressDisplay;
	/// <summary>
	/// Indexed by currLevel, which starts at 1, so lvlPointGates, levelBonusTime and buddyBonusTime
	/// need more than totLevels entries.
	/// </summary>
	public float[] lvlPointGates;
	/// <summary>
	/// Set when a level is crossed and cleared by ProgRefillComplete; while it is set, ScoreFruit
	/// skips its own progress-bar tween.
	/// </summary>
	private bool progRefill;
	public float[] levelBonusTime;
	public float[] buddyBonusTime;
	
	//timer
	public UltimateTimer mistletoeSystemTimer;
	/// <summary>
	/// Read only in Start, so changing it later neither starts nor stops the mini-game timer.
	/// </summary>
	public bool runMistletoeGameSystem;
	public Timer gameTimer;
	public Material timerMat;
	/// <summary>
	/// Holds the timer colour saved by PauseGame so that ResumeGame can restore it after the pause
	/// shows it white.
	/// </summary>
	private Color tempPauseColor;
	public float startGameTime;
	private float currGameTime;
	public SpriteText timeDisplay;
	
	//scoring
	public int gameScore;
	/// <summary>
	/// Points toward the current level's gate; when a level is crossed, the gate is subtracted so
	/// the overflow carries into the next level.
	/// </summary>
	private int lvlScore;
	public SpriteText scoreDisplay;
	/// <summary>
	/// Grows by one per scored fruit; Update opens the vent and resets it when it reaches 10.
	/// </summary>
	public int hitStreak;
	/// <summary>
	/// Init zeroes entries 0 to 6, so the array needs at least seven slots.
	/// </summary>
	public int[] killCounts;
	public int nukesThisGame;
	/// <summary>
	/// gameFlings counts launched fruits and gameKills counts scored ones; GameStats turns them
	/// into gamePercent.
	/// </summary>
	public float gameFlings;
	public float gameKills;
	public float gamePercent;
	
	//countdown
	public GameObject cdObj;
	public PackedSprite cdSprite;
	/// <summary>
	/// Countdown step index: 0, 1 and 2 each play a sprite frame and a punch tween, and reaching 3
	/// starts play.
	/// </summary>
	private int cdStep;
	
	//kitchen
	public GameObject kitchen;
	public float knockScore;
	/// <summary>
	/// While true, a strong shake in Update or a tap on the matching cabinet opens the cabinet and
	/// clears it.
	/// </summary>
	public bool knockActive;
	/// <summary>
	/// Keeps KnockStart to once per level; NextLevel and ProgRefillComplete clear it.
	/// </summary>
	private bool knockUsed;
	public Kitchen theKitchen;
	
	//fruit transforms
	public Transform fruitParent;
	public Transform[] lvlParents;
	
	//fruit checkout
	public int checkedOutFruits;
	
	//fruit arrays
	public GameObject[] currLvlFruits;
	public GameObject[] lvl1Fruits;
	public GameObject[] lvl2Fruits;
	public GameObject[] lvl3Fruits;
	public GameObject[] lvl4Fruits;
	public GameObject[] lvl5Fruits;
	public GameObject[] lvl6Fruits;
	public GameObject[] lvl7Fruits;
	/// <summary>
	/// Index of the next fruit LoadFruit hands out; it wraps to 0 after the last entry, and
	/// UpdateFruitHUD shows the fruit at this index.
	/// </summary>
	private int currFruitCount;
	private GameObject activeFruit;
	
	//holiday fruit
	public GameObject holidayFruit;
	/// <summary>
	/// The fruit replaced by the holiday fruit, its index and level, kept so ResetHolidayBonus can
	/// put it back.
	/// </summary>
	private GameObject fruitSwappedForHolidayFruit;
	private int fruitSwappedForHolidayFruitIndex;
	private int levelThatSwapOccured; //level in which the holiday fruit was swapped in
	
	//serving
	public GameObject servingBoard;
	
	//fruit display
	public PackedSprite fruitDisplay;

	//fruit parents
	public Transform blenderParent;
	
	//stocking
	public Transform stocking;
	public Transform cuttingBoard;
	
	//balloon
	public GameObject balloon;
	/// <summary>
	/// Guards StartBalloon so that only one balloon is placed until ResetBalloonFruit clears it.
	/// </summary>
	private bool isBalloonActive;
	public int balloonPops;
	
	//nuke
    public bool isMicroActive;
	
	//kitchen
	public GameObject microwave;
	public GameObject lime;
	/// <summary>
	/// Progress fraction at which the lime is placed once per level; it is drawn from 0–0.75 in
	/// Init and from 0.25–0.5 on each new level.
	/// </summary>
	private float limeDeployPct;
	private bool isLimeDeployed;
	
	//flick gestures
	public Rect[] flickZones;
	/// <summary>
	/// Bottom-centre rectangle in screen pixels, set by SetInputZones; a touch must begin inside it
	/// to start a flick.
	/// </summary>
	private Rect flickZone;
	/// <summary>
	/// True from a touch that began in the zone while a fruit is ready (fruitState 1) until that
	/// touch ends or is cancelled.
	/// </summary>
	private bool flickLocked;
	private Vector2 touchStartPosition;
	private float touchStartTime;
	/// <summary>
	/// The flick test compares the bucketed swipeDist with minSwipeDist and swipeTime with
	/// maxSwipeTime; maxSwipeDist is not read here.
	/// </summary>
	public float minSwipeDist;
	public float maxSwipeDist;
	public float maxSwipeTime;
	public float swipeDist;
	public float swipeTime;
	public float swipeVelocity;
	public float touchStopXPos;
	
	//titles
	public GameObject titleKitchen;
	public GameObject titleCarnage;
	public GameObject titleSplat;
	
	//sound
	public bool isVOActive;
    public bool isSFXActive;
    public bool isMUSActive;
	public AudioClip swipeSound;

	//special
	public bool isSpecialActive;
	
	//vibration
	public bool isVibrationActive;
	
	//messages
	public GameObject messages;
	public PackedSprite messageSprite;
	
	//results menu
	public GameObject results;
	
	//info
	public int fruitActive;
	
	//pause menu objects
	public GameObject pauseLoadingTxtGO;
	
	//timer expired
	public bool timerExpired;
	
	//social
	private int socialType;
	
	//Lite Version
	[HideInInspector]
	public bool isLiteVersion = false;
	
	//Vungle
	private bool vungleAdPlaying = false;
	
	//Determine whether or not to use VungleInterstialAdManager or not
	[HideInInspector]
	public bool useVungleInterstialManager = false;
	
	//Lite Version
	[HideInInspector]
	public MoPubAndroidManager adManager;
	
	//IAP
	[HideInInspector]
	public string lastIAPButtonPressed = string.Empty;
	public AlertPopup IAP_PauseAlertPopup;
	public AlertPopup IAP_ResultsAlertPopup;
	public GameObject IAP_ZeroAddsGO;
	public GameObject IAP_OrangeBtn;
	public GameObject blackScreen;
	public GameObject blackScreenRes;
	
	//Mistletoe Mini-Game System Script Variables
	private bool zone1Available = true;
	private bool zone2Available = true;
	private bool zone3AvailableMicrowave = true;
	private bool zone3AvailableLeftCabinet = true;
	private bool zone4Available = true;
	/// <summary>
	/// Passed to the microwave's ScoreNuke in NukeComplete and then reset to 1, so a raised
	/// multiplier applies to one nuke only.
	/// </summary>
	public int nukeMultiplier = 1;
	
	
	
	/// <summary>
	/// On the first enable isLiteVersion is still false, so Start adds the listeners; this branch
	/// re-adds them when the component is enabled again later.
	/// </summary>
	void OnEnable()
	{
		if (isLiteVersion == true)
		{
			AddLiteListeners();
		}
	}
	
	/// <summary>
	/// Removes the same handlers AddLiteListeners adds, choosing the Google or Amazon set by the
	/// same build flags.
	/// </summary>
	void OnDisable()
	{
		if (isLiteVersion == true)
		{
			MoPubAndroidManager.onAdLoadedEvent -= onAdLoaded;
			MoPubAndroidManager.onAdFailedEvent -= onAdFailed;
			MoPubAndroidManager.onInterstitialLoadedEvent -= interstitialDidLoadAdEvent;
			MoPubAndroidManager.onInterstitialFailedEvent -= interstitialDidFailToLoadAdEvent;
		
			if (mgr_Settings.s_Instance.isGoogleBuild == true)
			{
				VungleAndroidManager.onVungleAdStartEvent -= onVungleAdStartEvent;
				VungleAndroidManager.onVungleAdEndEvent -= onVungleAdEndEvent;
				VungleAndroidManager.onVungleViewEvent -= onVungleViewEvent;
				GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
				GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
			}
			else if (mgr_Settings.s_Instance.isAmazonBuild == true)
			{
				//Nothing needed here at this time.
			}
			else
			{
				Debug.LogError("Could not determine Android build target.");
			}
		}
	}
	
	/// <summary>
	/// Ad callbacks are always added; video-ad and billing callbacks are added only for the Google
	/// build.
	/// </summary>
	private void AddLiteListeners()
	{
		//MoPub Events:
		MoPubAndroidManager.onAdLoadedEvent += onAdLoaded;
		MoPubAndroidManager.onAdFailedEvent += onAdFailed;
		MoPubAndroidManager.onInterstitialLoadedEvent += interstitialDidLoadAdEvent;
		MoPubAndroidManager.onInterstitialFailedEvent += interstitialDidFailToLoadAdEvent;
		
		if (mgr_Settings.s_Instance.isGoogleBuild == true)
		{
			//Vungle Events:
			VungleAndroidManager.onVungleAdStartEvent += onVungleAdStartEvent;
			VungleAndroidManager.onVungleAdEndEvent += onVungleAdEndEvent;
			VungleAndroidManager.onVungleViewEvent += onVungleViewEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		}
		else if (mgr_Settings.s_Instance.isAmazonBuild == true)
		{
			//Nothing needed here at this time.
		}
		else
		{
			Debug.LogError("Could not determine Android build target.");
		}
	}
	
	private void onVungleAdStartEvent()
	{
		//Called when any Vungle ad is started.
	}
	
	/// <summary>
	/// Clearing vungleAdPlaying lets OnApplicationPause reset the results interstitial counter on
	/// the next resume.
	/// </summary>
	private void onVungleAdEndEvent()
	{
		//Called when any Vungle ad is ended.
		vungleAdPlaying = false;
	}
	
	private void onVungleViewEvent(double watched, double length)
	{
		//Called when any Vungle view event is generated.
		vungleAdPlaying = false;
	}
	
	private void vungleViewDidDisappearEvent()
	{
		vungleAdPlaying = false;
	}
	
	#region MoPubManager Event Handlers
	void onAdLoaded()
	{
		//Called when an ad is loaded:
	}
	void onAdFailed()
	{
		//Called when an ad fails to load:
	}
	
	/// <summary>
	/// A loaded interstitial is shown only while the round is over (GameOver or Results); loads
	/// during play are ignored.
	/// </summary>
	void interstitialDidLoadAdEvent()
	{
		if (this.isLiteVersion == true)
		{
			if (this.myMode == GameMode.Results || this.myMode == GameMode.GameOver)
			{
				MoPubAndroid.showInterstitalAd();
			}
		}
	}
	
	/// <summary>
	/// When the interstitial fails during GameOver or Results, a top banner is shown instead.
	/// </summary>
	void interstitialDidFailToLoadAdEvent()
	{
		if (this.isLiteVersion == true)
		{
			if (this.myMode == GameMode.Results || this.myMode == GameMode.GameOver)
			{
				string IAP_MOPUB_RemoveAdsOnlyBannerUnitID = "YOUR_MOPUB_RESULTS_BANNER_UNIT_ID";
				MoPubAndroid.createBanner(IAP_MOPUB_RemoveAdsOnlyBannerUnitID, MoPubAdPlacement.Top);
				MoPubAndroid.hideBanner(false);
			}
		}
	}
	#endregion

	
	//awake
	public void Awake() 
	{
		// Caps rendering at 30 fps and publishes this instance through s_Instance before any Start
		// method runs.
		Application.targetFrameRate = 30;
		s_Instance = this;
	}
	
	//startGame, mode time
	public void Start()
	{
		//Start up the mgr_Settings if not already running.
		if (!mgr_Settings.s_Instance)
		{
			// Instantiating the prefab is expected to set mgr_Settings.s_Instance, which the next
			// line marks to survive scene loads.
			Instantiate(Resources.Load("pf_Settings"));
			DontDestroyOnLoad(mgr_Settings.s_Instance);
		}
		//Run Mistletoe Mini-game system start
		if (this.runMistletoeGameSystem == true)
		{
			// Started before the lite and settings setup below; the coroutine waits one frame
			// before subscribing and starting the timer.
			StartCoroutine(this.StartTimer());
		}
		//Start up the Android Input Manager if not already done so.
		if (!mgr_AndroidInput.s_Instance)
		{
			Instantiate(Resources.Load("pf_AndroidInput"));
			DontDestroyOnLoad(mgr_AndroidInput.s_Instance);
		}
		
		//Settings up the event listeners
		EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;
		
		//Add delegates for Android Hardware INPUT handling.
		mgr_AndroidInput.s_Instance.AddHardwareBackButtonInputDelegate(OnAndroidHardwareBackButton);
		mgr_AndroidInput.s_Instance.AddHardwareMenuButtonInputDelegate(OnAndroidHardwareMenuButton);
		
		//Lite game code.
		GameObject adMgrGameObject = GameObject.Find("MoPubAndroidManager");
		if (adMgrGameObject != null)
		{
			adManager = adMgrGameObject.GetComponent<MoPubAndroidManager>();
		}
		if (adManager != null)
		{
			this.isLiteVersion = true;
			AddLiteListeners();
			
			this.IAP_ZeroAddsGO.SetActiveRecursively(true);
			
			//set black screen to invisible
			iTween.FadeTo(this.blackScreen, iTween.Hash("alpha", 0f, "time", 0f));
			iTween.FadeTo(this.blackScreenRes, iTween.Hash("alpha", 0f, "time", 0f));
			
			// If the stored purchase flag equals 1, ads are unlocked; a missing key or any other
			// value keeps ads on and hides the titles.
			if (EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
			{
				if (EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") == 1)
				{
					this.UnlockAds();
				}
				else
				{
					this.InitializeAdsEnabled();
				}
			}
			else
			{
				this.InitializeAdsEnabled();
			}
		}
		else
		{
			// In the full version every purchase and overlay object is switched off.
			this.isLiteVersion = false;
			this.blackScreen.gameObject.SetActiveRecursively(false);
			this.blackScreenRes.gameObject.SetActiveRecursively(false);
			this.IAP_OrangeBtn.gameObject.SetActiveRecursively(false);
			this.IAP_PauseAlertPopup.gameObject.SetActiveRecursively(false);
			this.IAP_ResultsAlertPopup.gameObject.SetActiveRecursively(false);
			this.IAP_ZeroAddsGO.gameObject.SetActiveRecursively(false);
		}
		
		// Init runs last so that isLiteVersion is already known when it picks the round length.
		this.Init();
	}
	
	//Mistletoe
	
	IEnumerator StartTimer()
	{
		// The one-frame wait lets the timer component finish its own start-up before it is
		// subscribed and started.
		yield return null;
		
		mistletoeSystemTimer.UltimateTimerEventComplete += MistletoeSystemTimerComplete;
		mistletoeSystemTimer.StartTimer();
	}
	/// <summary>
	/// Builds the list of free zones in order 0–3. For example, with the microwave open and
	/// everything else closed it sends [0, 1, 3]. It then re-arms the timer for one more 35-second
	/// run (35 000 ms).
	/// </summary>
	private void MistletoeSystemTimerComplete(object sender, UltimateTimerEventArgs e)
	{
		List<int> validZones = new List<int>();
		if (this.zone1Available == true)
		{
			validZones.Add(0);
		}
		if (this.zone2Available == true)
		{
			validZones.Add(1);
		}
		// Both the microwave and the left cabinet map to zone 2, so either one open removes it.
		if (this.zone3AvailableMicrowave == true && this.zone3AvailableLeftCabinet == true)
		{
			validZones.Add(2);
		}
		if (this.zone4Available == true)
		{
			validZones.Add(3);
		}
		int[] validZoneData = validZones.ToArray();
		if (StartMistletoeGamePlay != null)
		{
			StartMistletoeGamePlay(validZoneData);
		}
		
		mistletoeSystemTimer.seconds = 35;
		mistletoeSystemTimer.RepeatCount = 1;
		mistletoeSystemTimer.SetTimer((mistletoeSystemTimer.seconds * 1000), mistletoeSystemTimer.RepeatCount, true);
	}
	//end Mistletoe
	
	private void InitializeAdsEnabled()
	{
		this.FormatResultsMenuForAdsEnabled();
	}
	
	/// <summary>
	/// Hides the three title objects; UnlockAds turns them back on after a purchase.
	/// </summary>
	private void FormatResultsMenuForAdsEnabled()
	{
		this.titleKitchen.gameObject.SetActiveRecursively(false);
		this.titleCarnage.gameObject.SetActiveRecursively(false);
		this.titleSplat.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Unsubscribes from the timer, alert and hardware-key sources so that they do not call a
	/// destroyed manager after a scene change.
	/// </summary>
	void OnDestroy()
	{
		//Mistletoe
		mistletoeSystemTimer.UltimateTimerEventComplete -= MistletoeSystemTimerComplete;
		//end Mistletoe
		
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
		
		//Remove delegates for Android Input Handling
		mgr_AndroidInput.s_Instance.RemoveHardwareBackButtonInputDelegate(OnAndroidHardwareBackButton);
		mgr_AndroidInput.s_Instance.RemoveHardwareMenuButtonInputDelegate(OnAndroidHardwareMenuButton);
	}

	//mgr_Game
	public void Update() 
	{
		// While paused or outside PlayTime, no shake, streak or touch is handled.
		if (myMode == GameMode.PlayTime && !isGamePaused) 
		{
			//knockActive
			if (knockActive) 
			{
				//get accelerometer input	
				if (Input.acceleration.sqrMagnitude > 2.25f)
				{
					kitchen.SendMessage("OpenCabinetStart");
					knockActive = false;
				}
			}
			
			//checks hit streak for vent
			if (hitStreak == 10) 
			{
				kitchen.SendMessage("OpenVentStart");
				ResetHitStreak();
			}
			
			foreach(Touch touchReviewed in Input.touches)
			{
				if (touchReviewed.phase == TouchPhase.Began)
				{
                	// A flick can only begin inside flickZone and only while a fruit is waiting on
                	// the board (fruitState 1); otherwise the touch is ignored.
                	if (IsFingerInsideBounds(touchReviewed.position, flickZone)) 
					{
							//check for flick
							if (fruitState == 1) 
							{
								
								this.touchStartPosition = touchReviewed.position;
								this.touchStartTime = Time.time;
								this.flickLocked = true;
							}
                    }
                }
				else if (touchReviewed.phase == TouchPhase.Ended || touchReviewed.phase == TouchPhase.Canceled)
				{
                	if (this.flickLocked)
					{
                    	//get info useful for flick
						
						float touchEnd = this.touchStartPosition[1];
						float touchCurr = touchReviewed.position[1];
	                	
						// The raw pixel distance is divided by a factor picked by screen height.
						// For example, a 360-pixel drag on a 1280-pixel-high screen gives 360 /
						// 2.4 = 150.
						if (this.myPlatform == 2)
						{
							if (Screen.height <= 480)
							{
								//Android 1
								this.swipeDist = (touchCurr - touchEnd) / 0.9f;
							}
							else if (Screen.height <= 640)
							{
								//Android 2
								this.swipeDist = (touchCurr - touchEnd) / 1.2f;
							}
							else if (Screen.height <= 800)
							{
								//===== Phones =====
								//Android 3 - Galaxy Nexus
								this.swipeDist = (touchCurr - touchEnd) / 1.5f;
							}
							else if (Screen.height <= 854)
							{
								//Android 4 - Epic 4G Touch
								this.swipeDist = (touchCurr - touchEnd) / 1.60125f;
							}
							else if (Screen.height <= 960)
							{
								//Android 5 - Moto-X
								this.swipeDist = (touchCurr - touchEnd) / 1.8f;
							}
							else if (Screen.height <= 1024)
							{
								//Android 6 - Galaxy S
								this.swipeDist = (touchCurr - touchEnd) / 1.92f;
							}
							else if (Screen.height <= 1280)
							{
								//Android 7 - Galaxy S4
								this.swipeDist = (touchCurr - touchEnd) / 2.4f;
							}
							
							//===== Phablets ====
							else if (Screen.height <= 1536)
							{
								//Android 8 - Galaxy Note II
								//Android 9 - Galaxy Note III
								this.swipeDist = (touchCurr - touchEnd) / 3.2f;
							}
							
							//===== Tablets =====
							else if (Screen.height <= 1920)
							{
								//Android 10 - Asus Transformer Prime
								this.swipeDist = (touchCurr - touchEnd) / 3.6f;
							}
							else if (Screen.height <= 2048)
							{
								//Android 11 - Nexus 9
								this.swipeDist = (touchCurr - touchEnd) / 3.84f;
							}
							else if (Screen.height <= 2560)
							{
								//Android 12 - Nexus 10
								this.swipeDist = (touchCurr - touchEnd) / 4.8f;
							}
							else
							{
								//Later model device
								this.swipeDist = (touchCurr - touchEnd) / 4.8f;
							}
						}
						else if (this.myPlatform == 1)
						{
							//current resolution is most similar to iphone4
							this.swipeDist = (touchCurr - touchEnd) / 1.80f;
						}
						else
						{
							//current resolution is most similar to iphone
							this.swipeDist = (touchCurr - touchEnd) / 0.90f;
						}
						
						// The scaled distance is snapped into fixed buckets. For example, 150
						// falls in [150, 200) and becomes 180, and 60 becomes 125. Values below 25
						// and exactly 300 are left unchanged.
						if (this.swipeDist >= 25 && this.swipeDist < 100)
						{
							this.swipeDist = 125;
						}
						else if (this.swipeDist >= 100 && this.swipeDist < 150)
						{
							this.swipeDist = 155;
						}
						else if (this.swipeDist >= 150 && this.swipeDist < 200)
						{
							this.swipeDist = 180;
						}
						else if (this.swipeDist >= 200 && this.swipeDist < 250)
						{
							this.swipeDist = 200;
						}
						else if (this.swipeDist >= 250 && this.swipeDist < 300)
						{
							this.swipeDist = 230;
						}
						else if (this.swipeDist > 300)
						{
							this.swipeDist = 245;
						}
						
						// Velocity is the bucketed distance over elapsed seconds: 180 over 0.2 s
						// gives 900.
						this.swipeTime = Time.time - this.touchStartTime;
						this.swipeVelocity = this.swipeDist / this.swipeTime;
						
						this.touchStopXPos = touchReviewed.position[0];
						
  						//check for flick
						if (this.swipeDist < this.minSwipeDist) 
						{
						}
						else 
						{
							if (this.swipeTime > this.maxSwipeTime) 
							{
								//flick is too slow
							}
							else 
							{
								//flick is good, launch fruit!
								fruitState = 0;
								gameFlings = gameFlings + 1;
								activeFruit.SendMessage("Fling");
								
								//play fling sound
								if (isSFXActive)
								{
									audio.PlayOneShot(swipeSound);
								}
								
								LoadFruit();
							}
						}
						this.flickLocked = false;
                	}
                }
			}
		}
	}
	
	//initialize
	public void Init() 
	{
		// Resets every per-round value, reads the saved preferences and starts the countdown, in
		// that order; Start calls it once per scene load.
		myMode = GameMode.Init;
		
		AudioListener.volume = 1;
		isGamePaused = false;
		
		fruitActive = 0;
		
		fruitState = 0;
		
		//see if sfx is on or not
		if (PlayerPrefs.GetInt("pf_sfxState") == AudioPref.ON) 
		{
			isSFXActive = true;
		}
		else 
		{
			isSFXActive = false;
		}
		
		//see if fruit voiceover is on or not
		if (PlayerPrefs.GetInt("pf_fvoiceState") == AudioPref.ON) 
		{
			isVOActive = true;
		}
		else 
		{
			isVOActive = false;
		}
		
		//see if music is on or not
		if (PlayerPrefs.GetInt("pf_musState") == AudioPref.ON) 
		{
			isMUSActive = true;
		}
		else 
		{
			isMUSActive = false;
		}
		
		//see if special effects are on or not
		if (PlayerPrefs.GetInt("pf_specialState") == AudioPref.ON) 
		{
			isSpecialActive = true;
		}
		else 
		{
			isSpecialActive = false;
		}
		
		//see if vibration is on or not
		if (PlayerPrefs.GetInt("pf_vibrationState") == AudioPref.ON) 
		{
			isVibrationActive = true;
		}
		else 
		{
			isVibrationActive = false;
		}
		
		//level
		currLevel = 1;
		
		//progress bar
		lvlProg = 0;
		UpdateProgressHUD(lvlProg);
		
		//level
		lvlProgressDisplay.Text = "LEVEL : 1";
		
		//gestures
		gameFlings = 0;
		gameKills = 0;
		
		//scoring
		lvlScore = 0;
		hitStreak = 0;
		gamePercent = 0;
		// gameScore itself is not cleared here, so this shows whatever total the field holds when
		// the scene starts.
		UpdateScoreHUD(false);
		killCounts[0] = 0;
		killCounts[1] = 0;
		killCounts[2] = 0;
		killCounts[3] = 0;
		killCounts[4] = 0;
		killCounts[5] = 0;
		killCounts[6] = 0;
		nukesThisGame = 0;
		
		//start game loop
		cdStep = 0;
		// Shows countdown frame 0 now; StartCountdown plays its tween after the start delay.
		cdSprite.PlayAnim(cdStep);
		
		//kitchen
		kitchen.SendMessage("Init");
		
		//knock
		knockScore = lvlPointGates[currLevel] / 2;
		knockActive = false;
		
		//fruit
		currFruitCount = 0;
		checkedOutFruits = 0;
		// Level 1 starts at its first fruit; UpdateFruitHUD right after shows that fruit's tag.
		currLvlFruits = lvl1Fruits;
		UpdateFruitHUD();
		blenderParent.BroadcastMessage("Init");
		cuttingBoard.BroadcastMessage("Init");
		stocking.BroadcastMessage("Init");
		
		//balloon
		isBalloonActive = false;
		balloon.SendMessage("Init");
		balloonPops = 0;
		
		//lime
		limeDeployPct = Random.Range(0.00f, 0.75f);
		
		SetInputZones();
		flickLocked = false;
		
		
		
		// The round lasts 100 seconds in the full version or after the purchase flag is set to 1,
		// and 85 seconds otherwise; the timer text matches.
		if (this.isLiteVersion == true)
		{
			if (EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
			{
				if (EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") == 1)
				{
					startGameTime = 100.0f;
					gameTimer.SetText("1:40");
				}
				else
				{
					startGameTime = 85.0f;
					gameTimer.SetText("1:25");
				}
			}
			else
			{
				startGameTime = 85.0f;
				gameTimer.SetText("1:25");
			}
		}
		else
		{
			startGameTime = 100.0f;
			gameTimer.SetText("1:40");
		}
		
		//delay before starting game
		StartCoroutine(StartDelay(1.0f * Time.timeScale));
	}
	
	IEnumerator StartDelay(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		StartCountdown();
	}
	
	/// <summary>
	/// Shows the countdown object, plays the first step and enters Countdown mode.
	/// </summary>
	private void StartCountdown() 
	{
		cdObj.active = true;
		CountdownStep(cdStep);
		myMode = GameMode.Countdown;
	}
	
	private void CountdownStep(int theStep) 
	{
		Orange.s_Instance.RSG(theStep);
		// iTween calls CDStepComplete by name on this object when the punch ends, so renaming that
		// method breaks the countdown.
		iTween.PunchScale(cdObj, iTween.Hash("amount", new Vector3(2, 2, 0), "time", 1.5f * Time.timeScale, "oncomplete", "CDStepComplete", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Steps 1 and 2 play their frame and punch again; after the third punch cdStep reaches 3, and
	/// the round starts with the level theme.
	/// </summary>
	private void CDStepComplete() 
	{
		cdStep++;
		
		if (cdStep == 3) 
		{
			cdObj.active = false;
			StartGame();
			mgr_Audio.s_Instance.PlayTheme(currLevel);
		}
		else 
		{
			cdSprite.PlayAnim(cdStep);
			CountdownStep(cdStep);
		}
	}
	
	/// <summary>
	/// The timer starts before the first fruit is loaded, and the mode becomes PlayTime last.
	/// </summary>
	private void StartGame() 
	{
		gameTimer.StartTimer(startGameTime);
		LoadFruit();
		cuttingBoard.BroadcastMessage("RandomPlace");
		myMode = GameMode.PlayTime;
	}
	
	/// <summary>
	/// checkedOutFruits counts fruits handed out minus fruits returned; LoadFruit checks one out
	/// for each fruit it activates.
	/// </summary>
	public void FruitCheckOut() 
	{
		checkedOutFruits++;
	}
	
	public void FruitCheckIn() 
	{
		checkedOutFruits--;
	}
	
	//start game
	public void ExtendedPlay() 
	{
		myMode = GameMode.PlayTime;
		LoadFruit();
	}
	
	//load fruit
	public void LoadFruit() 
	{
		if (myMode != GameMode.TimerExpired) 
		{
			//take the next fruit of the current level
			activeFruit = currLvlFruits[currFruitCount];
			activeFruit.active = true;
			FruitCheckOut();
			
			if (currFruitCount == (currLvlFruits.Length - 1)) 
			{
				currFruitCount = 0;
			}
			else 
			{
				currFruitCount++;
			}
			
			servingBoard.SendMessage("LoadFruit", activeFruit);
		}
	}
	
	/// <summary>
	/// Detaches the fruit from its parent and sets fruitState 1, which arms flick input in Update;
	/// the HUD now shows the next fruit to load.
	/// </summary>
	public void ServeFruit() 
	{
		activeFruit.transform.parent = null;
		UpdateFruitHUD();
		
		fruitState = 1;
		activeFruit.SendMessage("MoveOnServingBoard");
	}
	
	//increment score and return adjustment
	//called from Fruit when fruit is sent to kitchen
	public void ScoreFruit(int calcVal) 
	{
		gameKills = gameKills + 1;
		
		//score
		lvlScore = lvlScore + calcVal;
		gameScore = gameScore + calcVal;
		
		//bonusing
		hitStreak = hitStreak + 1;
		
		//HUD
		UpdateScoreHUD(false);
		
		//calculate
		lvlProg = lvlScore / lvlPointGates[currLevel];
		// The lime is placed once per level, the first time progress reaches limeDeployPct.
		if (isLimeDeployed == false && lvlProg >= limeDeployPct)
		{
			lime.SendMessage("PlaceLime");
			isLimeDeployed = true;
		}
		
		if (lvlProg >= 1) 
		{
			UpdateProgressHUD(lvlProg);
			
			// Marked before NextLevel so that the refill, which calls ProgRefillComplete, can
			// clear it and the tween below still runs.
			progRefill = true;
			int lvlValToJump = (int)lvlPointGates[currLevel];
			lvlScore = lvlScore - lvlValToJump;
			NextLevel();
		}
		
		//HUD
		if (!progRefill) 
		{

			iTween.ValueTo(gameObject, iTween.Hash("from", lvlProgressDisplay.Value, "to", lvlProg, "time", 1.5f * Time.timeScale, "onupdate", "UpdateProgressHUD"));
		}
		
		//flag if the knock is ready
		if (lvlProg >= 0.5f && !knockUsed) 
		{
			kitchen.SendMessage("KnockStart");
			knockUsed = true;
			
			StartCoroutine(ShowMessage(6));
		}
	}
	
	/// <summary>
	/// Opens the cabinet only when a knock is pending and the kitchen's current cabinet is the left
	/// one (0); CabinetTapRight expects 1.
	/// </summary>
	public void CabinetTapLeft() 
	{
		if (!isGamePaused && knockActive) 
		{
			if (theKitchen.currCabinet == 0) 
			{
				kitchen.SendMessage("OpenCabinetStart");
				knockActive = false;
			}
		}
	}
	
	public void CabinetTapRight() 
	{
		if (!isGamePaused && knockActive) 
		{
			if (theKitchen.currCabinet == 1) 
			{
				kitchen.SendMessage("OpenCabinetStart");
				knockActive = false;
			}
		}
	}
	
	// award bonus for extra time
	public void BuddyBonus() 
	{
		// The extra time comes from buddyBonusTime for the current level, followed by message 1.
		gameTimer.BonusTime(buddyBonusTime[currLevel]);
		StartCoroutine(ShowMessage(1));
	}
	
	// award bonus for extra time earned by balloon pops
	public void BalloonBonus() 
	{
		// Each balloon pop adds a fixed 5 seconds.
		gameTimer.BonusTime(5);
		balloonPops++;
	}
	
	// places a balloon if one isn't active
	public void StartBalloon() 
	{
		if (!isBalloonActive) 
		{
			balloon.SendMessage("PlaceBalloon");
			isBalloonActive = true;
		}
	}
	
	// resets balloon when balloon fruit is destroyed
	public void ResetBalloonFruit() 
	{
		isBalloonActive = false;
	}
	
	// handles pausing / resuming the timer
	public bool PauseTimer() 
	{
		if (myMode != GameMode.TimerExpired) 
		{
			gameTimer.PauseTimer(true);
			return true;
		}
		else 
		{
			return false;
		}
	}
	
	public void ResumeTimer() 
	{
		gameTimer.PauseTimer(false);		
	}
	
	//Mistletoe
	
	IEnumerator JustInCaseMistletoeSystemCheck(float delay, int zone)
	{
	  yield return new WaitForSeconds(delay);
	  if (EndMistletoeGamePlay != null)
		{
			EndMistletoeGamePlay(zone);
		}
	}
	
	/// <summary>
	/// Opening a door marks its zone busy, ends any mini-game there and repeats that end after 0.3
	/// scaled seconds; closing only frees the zone for the next timer tick.
	/// </summary>
	public void LeftCabinetOpened()
	{
		this.zone3AvailableLeftCabinet = false;
		if (EndMistletoeGamePlay != null)
		{
			EndMistletoeGamePlay(2);
		}
		StartCoroutine(this.JustInCaseMistletoeSystemCheck(0.3f * Time.timeScale, 2));
	}
	public void LeftCabinetClosed()
	{
		this.zone3AvailableLeftCabinet = true;
	}
	
	public void RightCabinetOpened()
	{
		this.zone2Available = false;
		if (EndMistletoeGamePlay != null)
		{
			EndMistletoeGamePlay(1);
		}
		StartCoroutine(this.JustInCaseMistletoeSystemCheck(0.3f * Time.timeScale, 1));
	}
	public void RightCabinetClosed()
	{
		this.zone2Available = true;
	}
	
	public void MicrowaveDoorOpened()
	{
		this.zone3AvailableMicrowave = false;
		if (EndMistletoeGamePlay != null)
		{
			EndMistletoeGamePlay(2);
		}
		StartCoroutine(this.JustInCaseMistletoeSystemCheck(0.3f * Time.timeScale, 2));
	}
	public void MicrowaveDoorClosed()
	{
		this.zone3AvailableMicrowave = true;
	}
	
	//end Mistletoe
	
	
	// triggered when microwave is clicked
	public void MicroActive(bool isActive) 
	{
		if (isActive) 
		{
			isMicroActive = true;
		}
		else 
		{
			isMicroActive = false;
		}
	}
	
	// uses powerup to score fruits on board
	public void NukeBoard() 
	{
		// Shakes the camera, vibrates if enabled and raises onNukeBoard; scoring is left to
		// NukeComplete.
		myCam.SendMessage("Shake", 1);
		
		if (s_Instance.isVibrationActive)
		{
			Handheld.Vibrate();
		}
		
		//Mistletoe
		if (onNukeBoard != null)
		{
			onNukeBoard();
		}
		//end Mistletoe
	}
	
	/// <summary>
	/// Resumes the game timer, clears the microwave flag and scores the nuke with the current
	/// multiplier before resetting it.
	/// </summary>
	public void NukeComplete() 
	{
		ResumeTimer();
        isMicroActive = false;
		microwave.SendMessage("ScoreNuke", nukeMultiplier);
		nukeMultiplier = 1;
		mgr_Audio.s_Instance.RaiseAudioLevels();
	}
	
	/// <summary>
	/// Below totLevels it advances the level, adds bonus time, switches the fruit set from the
	/// first entry and schedules the new theme. At the top level it only fills the bar. In both
	/// cases the knock can fire again.
	/// </summary>
	public void NextLevel() 
	{
		if (currLevel < totLevels) 
		{
			currLevel++;
			lvlProgressDisplay.Text = "LEVEL : " + currLevel;
			gameTimer.BonusTime(levelBonusTime[currLevel]);
			
			Orange.s_Instance.LevelUp();
			
			currFruitCount = 0;
			
			// Levels 2–7 each have their own array; any other level keeps the current set while
			// currFruitCount still resets to 0.
			if (currLevel == 2) 
			{
				currLvlFruits = lvl2Fruits;
			}
			else if (currLevel == 3) 
			{
				currLvlFruits = lvl3Fruits;
			}
			else if (currLevel == 4) 
			{
				currLvlFruits = lvl4Fruits;
			}
			else if (currLevel == 5) 
			{
				currLvlFruits = lvl5Fruits;
			}
			else if (currLevel == 6) 
			{
				currLvlFruits = lvl6Fruits;
			}
			else if (currLevel == 7) 
			{
				currLvlFruits = lvl7Fruits;
			}
			
			blenderParent.BroadcastMessage("SetBlenders", currLevel);
			
			Kitchen.s_Instance.NewLevel(currLevel);
		
			// lvlProg is still at or above 1 here, so the bar is emptied and ProgRefillComplete
			// recomputes progress from the carried-over score.
			ResetProgressHUD();
			
			UpdateFruitHUD();
			
			limeDeployPct = Random.Range(0.25f, 0.50f);
			isLimeDeployed = false;
			
			//delay switching theme
			
			StartCoroutine(NewTheme(2f * Time.timeScale));
		}
		else
		{
			UpdateProgressHUD(1);
		}
		
		knockUsed = false;
	}
	
	IEnumerator NewTheme(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		mgr_Audio.s_Instance.PlayTheme(currLevel);
	}
	
	//timer expired
	public void TimerExpired() 
	{
		timerExpired = true;
		myMode = GameMode.TimerExpired;
		
		activeFruit.SendMessage("ResetFruit");
		
		servingBoard.SendMessage("TimerExpired");
		
		//Vibrate Phone
		if (s_Instance.isVibrationActive)
		{
			Handheld.Vibrate();
		}
	}
	
	//game over
	public void GameOver() 
	{
		myMode = GameMode.GameOver;
		
		//insures that the Mistletoe system is off
		mistletoeSystemTimer.StopTimer();
		if (EndMistletoeGamePlay != null)
		{
			EndMistletoeGamePlay(0);
			EndMistletoeGamePlay(1);
			EndMistletoeGamePlay(2);
			EndMistletoeGamePlay(3);
		}
		
		pauseButton.gameObject.active = false;
		cuttingBoard.SendMessage("GameOver");
		blenderParent.BroadcastMessage("GameOver");
		//stocking
		stocking.BroadcastMessage("GameOver");
		
		// Flurry logging
		FlurryAndroid.logEvent("g_Games Completed_MODE_CLASSIC");
		GameStats();
		
		//finish off
		StartCoroutine(ShowMessage(5));
		
		StartCoroutine(ResultsDelay(3.5f * Time.timeScale));
	}
	
	IEnumerator GameOverDelay(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		ResultsScreen();
	}
	
	
	/// <summary>
	/// Hides messages and sets gamePercent to a whole-number percentage truncated down. For
	/// example, 7 kills out of 9 flings gives floor(77.7) = 77, then 0.77 × 100 = 77.
	/// </summary>
	private void GameStats() 
	{
		messages.active = false;
		// Gather data about fruits hit vs flings
		if (gameKills > 0) 
		{
			gamePercent = Mathf.Floor((this.gameKills / this.gameFlings) * 100) / 100 * 100;
		}
		else 
		{
			gamePercent= 0;
		}
	}
	
	// gives players a chance to check out the fruit random image before showing results
	IEnumerator ResultsDelay(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		
		messages.active = false;
		ResultsScreen();
	}
	
	//gameover screen
	private void ResultsScreen() 
	{
			if (this.isLiteVersion == true)
			{
				if (EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
				{
					if (EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") != 1)
					{
						this.CreateResultsMenuAdBanner();
					}
				}
				else
				{
					this.CreateResultsMenuAdBanner();
				}
			}
		results.SendMessage("DisplayResults");
		gameMenu.BringIn("pnl_Results");
	}
	
	//HUD update methods
	
	//reset hitstreak
	public void ResetHitStreak() 
	{
		hitStreak = 0;
	}
	
	/// <summary>
	/// Also the onupdate target of the progress tweens, which call it by name each tween step.
	/// </summary>
	public void UpdateProgressHUD(float tgtVal) 
	{
		lvlProgressDisplay.Value = tgtVal;
	}
	
	/// <summary>
	/// Does nothing while progress is 0; otherwise empties the bar and tweens it up to the
	/// recomputed progress.
	/// </summary>
	public void ResetProgressHUD() 
	{
		if (lvlProg > 0) 
		{
			lvlProgressDisplay.Value = 0;
			ProgRefillComplete();
		}
	}
	
	/// <summary>
	/// Recomputes lvlProg for the current gate, tweens the bar to it and clears the refill and
	/// knock state for the new level.
	/// </summary>
	public void ProgRefillComplete() 
	{
		//calculate
		lvlProg = lvlScore / lvlPointGates[currLevel];
		iTween.ValueTo(gameObject, iTween.Hash("from", lvlProgressDisplay.Value, "to", lvlProg, "time", 1.5f * Time.timeScale, "onupdate", "UpdateProgressHUD"));
		
		progRefill = false;
		knockActive = false;
		knockUsed = false;
	}
	
	public void UpdateScoreHUD(bool punchScore) 
	{
		scoreDisplay.Text = gameScore.ToString();
		
		if (punchScore) 
		{
			iTween.PunchScale(scoreDisplay.gameObject, new Vector3(2, 2, 0), 1 * Time.timeScale);
		}
	}
	
	/// <summary>
	/// Shows the tag of the fruit LoadFruit will hand out next; the local variable hides the field
	/// of the same name.
	/// </summary>
	public void UpdateFruitHUD() 
	{
		GameObject activeFruit = currLvlFruits[currFruitCount];
		fruitDisplay.PlayAnim(activeFruit.tag);
	}
	
	/// <summary>
	/// Runs only when special effects are on. Message 5 has no completion callback and is hidden by
	/// ResultsDelay; message 6 shakes; 0 and all other messages scale in and hide on completion.
	/// </summary>
	public IEnumerator ShowMessage(int theMessage) 
	{
		if (isSpecialActive) 
		{
			// Stops any running tween on the message object and waits a moment before resetting
			// its scale and showing it.
			iTween.Stop(messages);
			yield return new WaitForSeconds(0.1f);
			
			messages.transform.localScale = new Vector3(1, 1, 1);
			messages.active = true;
			messageSprite.PlayAnim(theMessage);
			
			if (theMessage == 5) 
			{
				iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1), "time", 3 * Time.timeScale));
			}
			else if (theMessage == 6) 
			{
				//set scale just in case
				messages.transform.localScale = new Vector3(1, 1, 1);
				
				iTween.ShakePosition(messages, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0), "time", 1.5f * Time.timeScale, "oncomplete", "MessageComplete", "oncompletetarget", gameObject));
			}
			else if (theMessage == 0) 
			{
				iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1), "time", 1.5f * Time.timeScale, "oncomplete", "MessageCompleteLvlUp", "oncompletetarget", gameObject));
			}
			else 
			{
				iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1), "time", 1.5f * Time.timeScale, "oncomplete", "MessageComplete", "oncompletetarget", gameObject));
			}
		}
	}
	
	public void MessageComplete() 
	{
		messages.active = false;
	}
	
	public void MessageCompleteLvlUp() 
	{
		messages.active = false;
	}
	
	//general
	private void SetInputZones() 
	{
		float flickWidth = Screen.width * 0.50f;
		float flickDist = Screen.height * 0.25f;
		
		float flickLeftX = flickWidth - Screen.width / 2f / 2f;
		
		flickZone.x = flickLeftX;
		flickZone.y = 0;
		flickZone.width = flickWidth;
		flickZone.height = flickDist;
		
		// A settings width up to 320 gives platform 0 (swipe factor 0.9); anything wider gives
		// platform 2 (height-based factors).
		if (mgr_Settings.s_Instance.screenWidth <= 320)
		{
			myPlatform = 0; //Android
		}
		else if (mgr_Settings.s_Instance.screenWidth > 320 && mgr_Settings.s_Instance.screenWidth <= 640)
		{
			myPlatform = 2; //Android
		}
		else
		{
			myPlatform = 2; //Android
		}
	}
	
	public void OnApplicationPause(bool theState) 
	{
		// Unity passes false on resume. A round that is counting down, playing or timer-expired is
		// then put into the pause menu.
		if (!theState) 
		{
			//Resume
			FlurryAndroid.logEvent("g_App Resumed");
			
			if (myMode != GameMode.GameOver && myMode != GameMode.Results && myMode != GameMode.Init && !isGamePaused) 
			{
				//pause game
				PauseGame();
			}
			
			if (mgr_Settings.s_Instance.isGoogleBuild == true)
			{
				//Vungle
				if (this.isLiteVersion == true)
				{
					// After a resume without a video ad playing, the results ad counter is reset
					// to 0.
					if (this.vungleAdPlaying == false)
					{
						PlayerPrefs.SetInt("Results_Interstitial_Manager", 0);
					}
				}
				
				VungleAndroid.onResume();
			}
			else if (mgr_Settings.s_Instance.isAmazonBuild == true)
			{
				//Nothing needed here at this time.
			}
		}
		else 
		{
			//Pause
			FlurryAndroid.logEvent("g_App Suspended");
			
			if (mgr_Settings.s_Instance.isGoogleBuild == true)
			{
				VungleAndroid.onPause();
			}
			else
			{
				if (mgr_Settings.s_Instance.isAmazonBuild == true)
				{
					//Nothing needed here at this time.
				}
				else
				{
					Debug.LogError("Could not determine Android build target!");
				}
			}
		}
	}
	
	#region Ads and IAP
	
	/// <summary>
	/// Shows a top banner on Google builds; other builds only log or do nothing.
	/// </summary>
	private void CreatePauseMenuAdBanner()
	{
		if (mgr_Settings.s_Instance.isGoogleBuild == true)
		{
			//MoPub:
			string IAP_MOPUB_RemoveAdsOnlyBannerUnitID = "YOUR_MOPUB_PAUSE_BANNER_UNIT_ID";
			MoPubAndroid.createBanner(IAP_MOPUB_RemoveAdsOnlyBannerUnitID, MoPubAdPlacement.Top);
			MoPubAndroid.hideBanner(false);
		}
		else if (mgr_Settings.s_Instance.isAmazonBuild == true)
		{
			//Nothing needed here at this time.
		}
		else
		{
			Debug.LogError("Could not determine Android build target!");
		}
	}
	
	private void DestroyPauseMenuAdBanner()
	{
		if (mgr_Settings.s_Instance.isGoogleBuild == true)
		{
			//MoPub:
			MoPubAndroid.hideBanner(true);
		}
		else if (mgr_Settings.s_Instance.isAmazonBuild == true)
		{
			//Nothing needed here at this time.
		}
		else
		{
			Debug.LogError("Could not determine Android build target!");
		}
	}
	
	/// <summary>
	/// The saved counter alternates the choice: with no key it is set to 1 (video); a stored 0
	/// becomes 1 (video); a stored 1 becomes 2 and is reset to 0 (banner). With
	/// useVungleInterstialManager false, video is always preferred.
	/// </summary>
	private void CreateResultsMenuAdBanner()
	{
		bool useVungle = false;
		
		if (PlayerPrefs.HasKey("Results_Interstitial_Manager"))
		{
			PlayerPrefs.SetInt("Results_Interstitial_Manager", (PlayerPrefs.GetInt("Results_Interstitial_Manager") + 1));
			if (PlayerPrefs.GetInt("Results_Interstitial_Manager") < 2)
			{
				useVungle = true;
			}
			else
			{
				PlayerPrefs.SetInt("Results_Interstitial_Manager", 0);
			}
		}
		else
		{
			PlayerPrefs.SetInt("Results_Interstitial_Manager", 1);
			useVungle = true;
		}
		
		if (this.useVungleInterstialManager == false)
		{
			useVungle = true;
		}
		
		if (mgr_Settings.s_Instance.isGoogleBuild == true)
		{
			//MoPub:
			if (useVungle == true && VungleAndroid.isVideoAvailable())
			{
				this.vungleAdPlaying = true;
				VungleAndroid.displayIncentivizedAdvert(false);
			}
			else
			{
				string IAP_MOPUB_RemoveAdsOnlyBannerUnitID = "YOUR_MOPUB_RESULTS_BANNER_UNIT_ID";
				MoPubAndroid.createBanner(IAP_MOPUB_RemoveAdsOnlyBannerUnitID, MoPubAdPlacement.Top);
				MoPubAndroid.hideBanner(false);
			}
		}
		else if (mgr_Settings.s_Instance.isAmazonBuild == true)
		{
			//Nothing needed here at this time.
		}
		else
		{
			Debug.LogError("Could not determine Android build target!");
		}
	}
	
	public void PurchasePauseAlertCancel()
	{
		this.PurchaseCleanup();
	}
	
	public void PurchasePauseAlertFullVersion()
	{
		FlurryAndroid.logEvent("m_Full Version Launched From Pause Menu");
		this.PurchaseCleanup();
		Application.OpenURL("https://store.example/full-version");
	}
	
	/// <summary>
	/// A purchase starts only with a network connection and billing support, and shows a progress
	/// dialog that PurchaseCleanup hides.
	/// </summary>
	public void PurchasePauseAlertRemoveAds()
	{
		FlurryAndroid.logEvent("m_Remove Ads Launched From Pause Menu");
		
		//Also Test for internet connection
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (mgr_Settings.s_Instance.isBillingSupported)
			{
				EtceteraAndroid.showProgressDialog("Processing", "Please Wait...");
				
				//Google Game Play Store:
				GoogleIAB.purchaseProduct("aokclt_iap_remads");
			}
			else
			{
				var message = "User is not allowed to authorize payment.";
				EtceteraAndroid.showAlert("Error", message, "OK");
			}
		}
		else
		{
			EtceteraAndroid.showAlert("No Internet Connection", "Making a purchase requires a connection to the internet.", "OK");
		}
	}
	
	public void PurchaseResultsAlertCancel()
	{
		this.PurchaseCleanup();
	}
	
	public void PurchaseResultsAlertFullVersion()
	{
		FlurryAndroid.logEvent("m_Full Version Launched From Results Menu");
		this.PurchaseCleanup();
		Application.OpenURL("https://store.example/full-version");
	}
	
	public void PurchaseResultsAlertRemoveAds()
	{
		FlurryAndroid.logEvent("m_Remove Ads Launched From Results Menu");
		
		//Also Test for internet connection
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (mgr_Settings.s_Instance.isBillingSupported)
			{
				EtceteraAndroid.showProgressDialog("Processing", "Please Wait...");
				
				//Google Game Play Store:
				GoogleIAB.purchaseProduct("aokclt_iap_remads");
			}
			else
			{
				var message = "User is not allowed to authorize payment.";
				EtceteraAndroid.showAlert("Error", message, "OK");
			}
		}
		else
		{
			EtceteraAndroid.showAlert("No Internet Connection", "Making a purchase requires a connection to the internet.", "OK");
		}
	}
	
	// Handles a button interaction to one of the past alert popups.
	private void AlertButtonClicked (string buttonName)
	{
	}
	
	#region Purchase (In-App) Events
	//--------------------------------------------------------------------------------
	// Purchase Events
	//--------------------------------------------------------------------------------
	
	void purchaseSignatureVerifiedEvent(Hashtable table)
	{
	}
	
	/// <summary>
	/// Stores the purchase flag as 1, which Start, Init, PauseGame and ResultsScreen read for ad
	/// handling and the 100-second round. It also removes the banner and restores the titles.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		if (purchase.productId == "aokclt_iap_remads")
		{
			//Log Event.
			if (this.lastIAPButtonPressed == "PAUSE")
			{
				FlurryAndroid.logEvent("g_Remove Ads Purchased From Pause Menu");
			}
			else if (this.lastIAPButtonPressed == "RESULTS")
			{
				FlurryAndroid.logEvent("g_Remove Ads Purchased From Results Menu");
			}
			
			EncryptedPlayerPrefs.SetInt("AOKCLT_IAP_REMADS Purchased", 1);
			this.UnlockAds();
			
			PurchaseCleanup();
			
			// Let the user know the purchase is completed.
			EtceteraAndroid.showAlert("Purchase Successful", "The purchase successfully completed.", "Okay");
		}
	}
	
	void purchaseCancelledEvent( string itemId, string developerPayload )
	{
		PurchaseCleanup();
	}
	
	void purchaseRefundedEvent( string itemId, string developerPayload )
	{
		PurchaseCleanup();
	}
	
	/// <summary>
	/// Hides the dialog, popups and overlays before showing the failure alert.
	/// </summary>
	void purchaseFailedEvent( string error )
	{
		PurchaseCleanup();
		// Let the user know the purchase failed.
		EtceteraAndroid.showAlert("Purchase Failed", "The purchased failed to complete.", "Okay");
	}
	
	void transactionsRestoredEvent()
	{
		PurchaseCleanup();
	}
	
	void transactionRestoreFailedEvent( string error )
	{
		PurchaseCleanup();
		// Let the user know the restore could not complete.
		EtceteraAndroid.showAlert("Could Not Restore Purchases", "Restoring purchases is unavailable at this time.", "Okay");
	}
	#endregion
	
	void UnlockAds()
	{
		//MoPub:
		MoPubAndroid.destroyBanner();
		
		//Titles
		this.titleKitchen.gameObject.SetActiveRecursively(true);
		this.titleCarnage.gameObject.SetActiveRecursively(true);
		this.titleSplat.gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Hides the progress dialog and both popups. The overlays are faded with ignoretimescale, so
	/// the fade still runs while the game is paused at time scale 0.
	/// </summary>
	public void PurchaseCleanup()
	{
		EtceteraAndroid.hideProgressDialog();
		
		this.IAP_PauseAlertPopup.HideAlert();
		this.IAP_ResultsAlertPopup.HideAlert();
		
		//set black screen to invisible
		iTween.FadeTo(this.blackScreen, iTween.Hash("alpha", 0.0f, "time", 0.5f, "ignoretimescale", true));
		iTween.FadeTo(this.blackScreenRes, iTween.Hash("alpha", 0.0f, "time", 0.5f, "ignoretimescale", true));
		
	}
	
	#region Pause Menu Methods
	//PAUSE
	public void PurchaseAdRemovalFromPause()
	{
		this.lastIAPButtonPressed = "PAUSE";
		
		FlurryAndroid.logEvent("g_Upgrade Button Launched From Pause Menu");
		
		//set black screen to visible
		this.blackScreen.active = true;
		
		float secondsToFade = 0.5f;
		iTween.FadeTo(this.blackScreen, iTween.Hash("alpha", 0.5f, "time", secondsToFade, "ignoretimescale", true));
		
		//play alert
		this.IAP_PauseAlertPopup.ShowAlert();
	}
	
	#endregion
	
	#region Results Menu Methods
	//RESULTS
	public void PurchaseAdRemovalFromResults()
	{
		this.lastIAPButtonPressed = "RESULTS";
		
		FlurryAndroid.logEvent("g_Upgrade Button Launched From Results Menu");
		
		//set black screen to visible
		this.blackScreenRes.active = true;
		
		float secondsToFade = 0.5f;
		iTween.FadeTo(this.blackScreenRes, iTween.Hash("alpha", 0.5f, "time", secondsToFade, "ignoretimescale", true));
		
		//play alert
		this.IAP_ResultsAlertPopup.ShowAlert();
	}
	
	private void DestroyResultsMenuAdBanner()
	{
		MoPubAndroid.hideBanner(true);
	}
	#endregion
	
	#endregion
		
	#region pause menu methods	
	//pause
	public void PauseGame() 
	{
		//color last timer value white
		tempPauseColor = timerMat.color;
		timerMat.color = Color.white;
		
		//camera stop shaking
		myCam.SendMessage("CancelShake");
		
		gameMenu.BringInImmediate("pnl_Pause");
		
		isGamePaused = true;
		
		if (this.isLiteVersion == true)
		{
			if (EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
			{
				if (EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") != 1)
				{
					this.CreatePauseMenuAdBanner();
				}
			}
			else
			{
				this.CreatePauseMenuAdBanner();
			}
		}
		
		AudioListener.volume = 0;
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Restores the saved timer colour and sets timeScale to 2.0, the speed the delays elsewhere
	/// are scaled against.
	/// </summary>
	public void ResumeGame() 
	{
		//return color to orange
		timerMat.color = tempPauseColor;
		
		//resume without slide in
		gameMenu.BringInImmediate("pnl_Game");
		Time.timeScale = 2.0f;
		AudioListener.volume = 1;
		isGamePaused = false;
		
		
		if (this.isLiteVersion == true)
		{
			DestroyPauseMenuAdBanner();
		}
	}
	
	public void RestartGame() 
	{
		mgr_Audio.s_Instance.FadeOutTheme();
		timerMat.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		pauseLoadingTxtGO.active = true;
		// Called from the pause menu at time scale 0, this gives a 0-second wait, so the scene
		// reloads after about one frame.
		StartCoroutine(RestartDelay(0.5f * Time.timeScale));
	}
	
	IEnumerator RestartDelay(float waitTime) 
	{
		// Time scale is set back to 2 before waiting, because a scaled wait would never finish at
		// 0.
		Time.timeScale = 2.0f;
		yield return new WaitForSeconds(waitTime);
		
		//destroy ads if game was paused
		if (this.isLiteVersion == true)
		{
			DestroyPauseMenuAdBanner();
		}
		
		Application.LoadLevel("Mode_Classic");
	}
	
	public void MainMenu() 
	{
		mgr_Audio.s_Instance.FadeOutTheme();
		timerMat.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		pauseLoadingTxtGO.active = true;
		// The saved flag records that the menu is being entered from a game.
		PlayerPrefs.SetInt("pf_fromGame", 1);
		StartCoroutine(MainMenuDelay(0.5f * Time.timeScale));
	}
	
	IEnumerator MainMenuDelay(float waitTime) 
	{
		Time.timeScale = 2.0f;
		yield return new WaitForSeconds(waitTime);
		
		//destroy ads if game was paused
		if (this.isLiteVersion == true)
		{
			DestroyPauseMenuAdBanner();
		}
		
		Application.LoadLevel("Menu");
	}
	#endregion
	
	//input methods
	public bool IsFingerInsideBounds(Vector2 touchPosition, Rect analogBounds) 
	{
		return analogBounds.Contains(touchPosition);
	}
	
	//go holiday
	public void InitializeHolidayBonus() 
	{
		levelThatSwapOccured = currLevel;
		fruitSwappedForHolidayFruitIndex = currFruitCount;
		fruitSwappedForHolidayFruit = currLvlFruits[currFruitCount];
		currLvlFruits[currFruitCount] = holidayFruit;
		UpdateFruitHUD();
	}

	/// <summary>
	/// The original fruit is restored only if the level has not changed since the swap.
	/// </summary>
	public void ResetHolidayBonus() 
	{
		// Check if the current level is the same value as the level that an HR fruit was swapped.
		//     If yes keep the level stats as current for the beginning of the next level
		//     If no then make the next level's stats the prior level stats
		if(levelThatSwapOccured == currLevel)
		{
			currLvlFruits[fruitSwappedForHolidayFruitIndex] = fruitSwappedForHolidayFruit;
		}
	}
	
	/// <summary>
	/// The back button pauses an active round; if the game is already paused and the pause purchase
	/// popup is showing in lite mode, it closes that popup instead.
	/// </summary>
	private void OnAndroidHardwareBackButton(KeyCode keyCode)
	{
		if (this.isGamePaused == false && this.myMode != GameMode.GameOver && this.myMode != GameMode.Results && this.myMode != GameMode.Init)
		{
			PauseGame();
		}
		else if (this.isLiteVersion == true && this.IAP_PauseAlertPopup.isShowing)
		{
			this.PurchaseCleanup();
		}
	}
	
	/// <summary>
	/// The menu button only pauses an active, unpaused round.
	/// </summary>
	private void OnAndroidHardwareMenuButton(KeyCode keyCode)
	{
		if (this.isGamePaused == false)
		{
			if (this.myMode != GameMode.GameOver && this.myMode != GameMode.Results && this.myMode != GameMode.Init)
			{
				PauseGame();
			}
		}
	}
}
