/*
 * Runs one session of the kitchen fruit-flinging mode. Start makes sure the shared settings and
 * input objects exist, chooses lite or full mode by whether an ad manager object is present, and
 * calls Init, which resets all state and starts a three-step countdown that ends in StartGame.
 * During PlayTime, Update turns upward swipes in a bottom-centre zone into flings, and each fling
 * is followed by LoadFruit. Public methods such as ServeFruit, ScoreFruit, the cabinet and
 * microwave callbacks and GameOver move fruit, score, zone and mode state forward. A repeating
 * timer offers free kitchen zones through the static mistletoe delegates, and lite mode adds ad
 * banners, timed video ads and an ad-removal purchase to the pause and results screens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class mgr_Zen : MonoBehaviour
{
	/// <summary>
	/// Speed settings. GameConfigChange casts the toggle's StateNum straight to this enum and
	/// labels it StateNum + 1, so state 0 is CONFIG_1 shown as "SPEED 1", and the member order has
	/// to match the toggle's states.
	/// </summary>
	public enum GameConfig
	{
		CONFIG_1,
		CONFIG_2,
		CONFIG_3
	}
	
	public static class Configs
	{
		public const GameConfig Novice = GameConfig.CONFIG_2;
		public const GameConfig Giveaway = GameConfig.CONFIG_3;
	}
	
	public enum MyMessages
	{
		LevelComplete = 0,
		BalloonBonus = 7,
		HolidayBonus = 8
	}
	
	/// <summary>
	/// Init is set by Init, Countdown by StartCountdown, PlayTime by StartGame and GameOver by
	/// GameOver. Update handles input only in PlayTime, and the pause, back-button and config paths
	/// test these values.
	/// </summary>
	public enum GameMode
	{
		Init,
		Countdown,
		PlayTime,
		GameOver,
		Results,
		Restart
	}
	
	/// <summary>
	/// Raised by MistletoeSystemTimerComplete with the indices, 0 to 3, of the zones that are
	/// currently free. Being static, it lets subscribers attach without a reference to this
	/// instance.
	/// </summary>
	public delegate void MistletoeStartGamePlay(int[] validZoneData);
    public static MistletoeStartGamePlay StartMistletoeGamePlay;

    /// <summary>
    /// Raised with one zone index when that zone becomes blocked by an opening door, and for all
    /// four zones at GameOver.
    /// </summary>
    public delegate void MistletoeEndGamePlay(int zone);
    public static MistletoeEndGamePlay EndMistletoeGamePlay;
    
	/// <summary>
	/// Zone flags read by MistletoeSystemTimerComplete. Zone index 2 counts as free only while both
	/// the microwave door and the left cabinet are closed, which is why it has two flags.
	/// </summary>
	private bool zone1Available = true;
	private bool zone2Available = true;
	private bool zone3AvailableMicrowave = true;
	private bool zone3AvailableLeftCabinet = true;
	private bool zone4Available = true;
	public UltimateTimer mistletoeSystemTimer;
	public bool runMistletoeGameSystem;

	public GameObject IAP_ZeroAddsGO;
	public GameObject IAP_OrangeBtn;
	public GameObject blackScreen;
	public GameObject blackScreenRes;
	/// <summary>
	/// Set to "PAUSE" or "RESULTS" by the upgrade buttons. It is read only to pick which analytics
	/// event purchaseSucceededEvent logs.
	/// </summary>
	[HideInInspector]
	public string lastIAPButtonPressed = string.Empty;
	public UltimateTimer iap_VungleTimer;
	/// <summary>
	/// Start sets this from whether an ad manager component is found in the scene, and the ad and
	/// purchase-flow code branches on it.
	/// </summary>
	[HideInInspector]
	public bool isLiteVersion = false;
	[HideInInspector]
	public MoPubAndroidManager adManager = null;
	public AlertPopup IAP_PauseAlertPopup;
	public AlertPopup IAP_ResultsAlertPopup;
	
	// Game vars
	public GameMode myMode;
	/// <summary>
	/// This is 1 while a fruit sits on the serving board ready to flick, set by ServeFruit, and 0
	/// otherwise. A touch can begin a flick only at 1, so a second fling cannot happen before the
	/// next fruit is served.
	/// </summary>
	public int fruitState;
	public bool isGamePaused;
	
	// Game HUD
	public UIPanelManager gameMenu;
	public UIButton pauseButton;
	
	public UIStateToggleBtn btnChangeGameConfig;
	public SpriteText btnChangeConfigText;
	
	// Player vars
	public Camera myCam;
	private int CountDownStep = 0;
	
	// Scoring Vars
	public static mgr_Zen s_Instance;
	public float gameSpeed;
	/// <summary>
	/// Selects the swipe divisor in Update. A value of 2 uses the screen-height table, 1 uses 1.8
	/// and anything else uses 0.9. SetInputZones sets it from the settings screen width.
	/// </summary>
	public int myPlatform= 0;
	
	public GameConfig currentConfig;

	/// <summary>
	/// NukeComplete passes this to the microwave's ScoreNuke and then resets it to 1, so any raise
	/// applies to one nuke only.
	/// </summary>
	public int nukeMultiplier = 1;
	public int gameScore;
	public SpriteText scoreDisplay;
	public int hitStreak;
	/// <summary>
	/// Init clears indices 0 to 6, so the inspector array needs at least seven entries, or Init
	/// throws IndexOutOfRangeException.
	/// </summary>
	public int [] killCounts;
	public int nukesThisGame;
	/// <summary>
	/// Points banked toward the next lime squirter. ScoreFruit and ScoreBalloonHit turn each full
	/// limeReleasePointBarrier into one queued lime and keep the remainder.
	/// </summary>
	public int limeReleasePoints;
	public int limeReleasePointBarrier;
	public float gameFlings;
	public float gameKills;
	public float gamePercent;

	// Countdown
	public GameObject cdObj;
	public PackedSprite cdSprite;
	/// <summary>
	/// Countdown frame index, from 0 to 2. When CDStepComplete raises it to 3, play starts.
	/// </summary>
	private int cdStep;

	// Serving Board
	public GameObject kitchen;
	public Mode_Zen_Kitchen theKitchen;
	/// <summary>
	/// While this is true, either a device knock seen in Update or a tap on the current cabinet
	/// opens that cabinet. Each path clears the flag, so an activation opens the cabinet once.
	/// </summary>
	public bool knockActive;
	private bool knockUsed;
	public Transform fruitParent;
	/// <summary>
	/// Incremented by FruitCheckOut, which LoadFruit calls for every fruit handed out, and
	/// decremented by FruitCheckIn.
	/// </summary>
	public int checkedOutFruits;
	public GameObject[] fruitCycle;
	public int[] fruitIntroVOCycleSetting;
	/// <summary>
	/// Number of the current pass through fruitCycle, starting at 1. LoadFruit compares it with
	/// each slot's fruitIntroVOCycleSetting to decide whether that fruit's intro voice-over plays.
	/// </summary>
	public int currentCycleCount;
	public bool doesActiveFruitNeedToPlayIntroVO;
	/// <summary>
	/// Index of the fruitCycle slot that LoadFruit hands out next. Once LoadFruit returns, it
	/// already points past the active fruit.
	/// </summary>
	private int currFruitCount;
	private GameObject activeFruit;
	public GameObject holidayFruit;
	/// <summary>
	/// Together with the index below, this records the slot and the fruit that
	/// InitializeHolidayBonus replaced, so that ResetHolidayBonus can put the fruit back.
	/// </summary>
	private GameObject fruitSwappedForHolidayFruit;
	private int fruitSwappedForHolidayFruitIndex;
	public GameObject servingBoard;
	public PackedSprite fruitDisplay;
	public Transform blenderParent;
	public Transform stocking;
	public Transform cuttingBoard;
	public GameObject balloon;
	/// <summary>
	/// Keeps StartBalloon from placing a second balloon until ResetBalloonFruit clears the flag.
	/// </summary>
	private bool isBalloonActive;
	public int balloonPops;
	public bool isMicroActive;
	public GameObject microwave;
	// Lime Squirters
	public Mode_Zen_Lime lime;
	
	// Input
	public Rect[] flickZones;
	/// <summary>
	/// Rectangle in which a flick must begin. SetInputZones builds it in pixels with the origin at
	/// the bottom left, which matches Touch.position.
	/// </summary>
	private Rect flickZone;
	/// <summary>
	/// True from a qualifying touch start until that touch ends or is cancelled, and only then is
	/// the swipe measured.
	/// </summary>
	private bool flickLocked;
	private Vector2 touchStartPosition;
	private float touchStartTime;
	public float minSwipeDist;
	public float maxSwipeDist;
	public float maxSwipeTime;
	public float swipeDist;
	public float swipeTime;
	public float swipeVelocity;
	public float touchStopXPos;
	
	public GameObject titleKitchen;
	public GameObject titleCarnage;
	public GameObject titleSplat;
	
	// Pause
	public GameObject pauseMenu;
	public bool isVOActive;
	public bool isSFXActive;
	public bool isMUSActive;
	public AudioClip swipeSound;
	public bool isSpecialActive;
	public bool isVibrationActive;
	
	// Messaging
	public GameObject messages;
	public PackedSprite messageSprite;
	
	// Results
	public GameObject results;

	// Powerups
	public int fruitActive;
	
	public GameObject pauseLoadingTxtGO;
	
	private int socialType;
	
	/// <summary>
	/// Static event raised by NukeBoard, so listeners hear every nuke without holding a reference
	/// to this manager.
	/// </summary>
	public static event NukeBoardHandler onNukeBoard;
	public delegate void NukeBoardHandler ();
	
	/// <summary>
	/// Start calls this once it has set isLiteVersion, and OnEnable calls it on later enables.
	/// OnDisable removes the same six handlers.
	/// </summary>
	private void AddLiteListeners()
	{
		MoPubAndroidManager.onAdLoadedEvent += onAdLoaded;
		MoPubAndroidManager.onAdFailedEvent += onAdFailed;
		MoPubAndroidManager.onInterstitialLoadedEvent += interstitialDidLoadAdEvent;
		MoPubAndroidManager.onInterstitialFailedEvent += interstitialDidFailToLoadAdEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}
	
	void OnEnable()
	{
		if(isLiteVersion)
		{
			AddLiteListeners();
		}
	}
	
	void OnDisable()
	{
		if(isLiteVersion)
		{
			MoPubAndroidManager.onAdLoadedEvent -= onAdLoaded;
			MoPubAndroidManager.onAdFailedEvent -= onAdFailed;
			MoPubAndroidManager.onInterstitialLoadedEvent -= interstitialDidLoadAdEvent;
			MoPubAndroidManager.onInterstitialFailedEvent -= interstitialDidFailToLoadAdEvent;
			GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		}
	}
	
	void onAdLoaded()
	{
	}
	
	
	void onAdFailed()
	{
	}
	
	/// <summary>
	/// An interstitial that has loaded is shown only on the game-over or results screens, so one
	/// that finishes loading during play stays hidden.
	/// </summary>
	void interstitialDidLoadAdEvent()
	{
		if(isLiteVersion)
		{
			if(myMode == GameMode.Results || myMode == GameMode.GameOver)
			{
				MoPubAndroid.showInterstitalAd();
			}
		}
	}
	
	/// <summary>
	/// If the interstitial fails to load while on the end screens, a top-centre banner is shown in
	/// its place.
	/// </summary>
	void interstitialDidFailToLoadAdEvent()
	{
		if(isLiteVersion)
		{
			if(myMode == GameMode.Results || myMode == GameMode.GameOver)
			{
				string adUnitId = "YOUR_MOPUB_RESULTS_AD_UNIT_ID";
				MoPubAndroid.createBanner( adUnitId, MoPubAdPlacement.TopCenter );
				MoPubAndroid.hideBanner( false );
			}
		}
	}
	
	// Awake
	//-------------------------------------------------------------------------
	public void Awake()
	{
		// Registering the singleton in Awake means other objects can use s_Instance in their own
		// Start methods. The frame rate is fixed at 30.
		Application.targetFrameRate = 30;
		s_Instance = this;
	}
	
	// Use this for initialization
	public void Start ()
	{
		// The settings and input managers are created from Resources prefabs only when no instance
		// exists yet. They are kept across scene loads, so reloading this scene reuses them
		// instead of making copies.
		if(!mgr_Settings.s_Instance)
		{
			Instantiate(Resources.Load("pf_Settings"));
			DontDestroyOnLoad(mgr_Settings.s_Instance);
		}
		
		if(runMistletoeGameSystem)
		{
			StartCoroutine(StartTimer());
		}
		
		if(!mgr_AndroidInput.s_Instance)
		{
			Instantiate( Resources.Load("pf_AndroidInput") );
			DontDestroyOnLoad(mgr_AndroidInput.s_Instance);
		}

		// These subscriptions to shared managers are removed again in OnDestroy.
		EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;

		mgr_AndroidInput.s_Instance.AddHardwareBackButtonInputDelegate(OnAndroidHardwareBackButton);
		mgr_AndroidInput.s_Instance.AddHardwareMenuButtonInputDelegate(OnAndroidHardwareMenuButton);

		// A lite build is recognised only by finding a GameObject named MoPubAndroidManager that
		// carries that component. Without it, all purchase and ad UI is switched off.
		GameObject moPubAndroidManager = GameObject.Find ("MoPubAndroidManager");
		
		if (moPubAndroidManager != null)
		{
			adManager = moPubAndroidManager.GetComponent <MoPubAndroidManager>();
		}
		
		if (adManager != null)
		{
			isLiteVersion = true;
			
			AddLiteListeners();
			
			IAP_ZeroAddsGO.SetActiveRecursively(true);
			
			// Zero-time fades make both dim overlays fully transparent, so they stay invisible
			// until a purchase popup fades one to half alpha.
			iTween.FadeTo(this.blackScreen, iTween.Hash("alpha", 0.0f, "time", 0.0f));
			iTween.FadeTo(this.blackScreenRes, iTween.Hash("alpha", 0.0f, "time", 0.0f));
			
			// The stored ad-removal flag decides the setup: a value of 1 unlocks ads, while any
			// other value or a missing key keeps ads on.
			if(EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
			{
				if(EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") == 1)
				{
					UnlockAds();
				}
				else
				{
					InitializeAdsEnabled();
				}
			}
			else
			{
				InitializeAdsEnabled();
			}
		}
		else
		{
			isLiteVersion = false;
			blackScreen.gameObject.SetActiveRecursively(false);
			blackScreenRes.gameObject.SetActiveRecursively(false);
			IAP_OrangeBtn.gameObject.SetActiveRecursively(false);
			IAP_PauseAlertPopup.gameObject.SetActiveRecursively(false);
			IAP_ResultsAlertPopup.gameObject.SetActiveRecursively(false);
			IAP_ZeroAddsGO.gameObject.SetActiveRecursively(false);
		}
		
		Init ();
	}
	
	/// <summary>
	/// Waits one frame before hooking and starting the zone timer. From then on,
	/// MistletoeSystemTimerComplete re-arms the timer each time it fires.
	/// </summary>
	IEnumerator StartTimer()
	{
		yield return null;
		mistletoeSystemTimer.UltimateTimerEventComplete += MistletoeSystemTimerComplete;
		mistletoeSystemTimer.StartTimer();
	}
	
	/// <summary>
	/// Collects the free zone indices in order from 0 to 3. For example, with only the right
	/// cabinet open it sends [0, 2, 3], and with no zone free it still sends an empty array. The
	/// timer is then re-armed for 35 seconds (35000 ms) with one repeat, so offers continue until
	/// GameOver stops the timer.
	/// </summary>
	void MistletoeSystemTimerComplete (object sender, UltimateTimerEventArgs e)
	{
		List<int> validZoneData = new List<int>();
		
		if(zone1Available)
		{
			validZoneData.Add(0);
		}
		
		if(zone2Available)
		{
			validZoneData.Add(1);
		}
		
		if(zone3AvailableMicrowave && zone3AvailableLeftCabinet)
		{
			validZoneData.Add(2);
		}
		
		if(zone4Available)
		{
			validZoneData.Add(3);
		}
		
		int[] arrayValidZoneData = validZoneData.ToArray();
		
		if (StartMistletoeGamePlay != null)
		{
        	StartMistletoeGamePlay(arrayValidZoneData);
        }
		
		mistletoeSystemTimer.seconds = 35;
		mistletoeSystemTimer.RepeatCount = 1;
		mistletoeSystemTimer.SetTimer(mistletoeSystemTimer.seconds * 1000, mistletoeSystemTimer.RepeatCount, true);
	}
	
	/// <summary>
	/// Ads-on setup: hides the three title objects and starts the video-ad timer on the next frame.
	/// </summary>
	void InitializeAdsEnabled()
	{
		FormatResultsMenuForAdsEnabled();
		StartCoroutine(StartVungleTimer());		
	}
	
	IEnumerator StartVungleTimer()
	{
		yield return null;

		// The container's seconds are copied into the timer's seconds field so that it matches the
		// interval given to SetTimer.
		UTUtility.TimeContainer time = new UTUtility.TimeContainer( 0, 2, 0, 0 );
	
		iap_VungleTimer.UltimateTimerEventComplete += IAPVungleTimerComplete;			
		iap_VungleTimer.RepeatCount = 1;
		iap_VungleTimer.seconds = time.seconds;
		iap_VungleTimer.SetTimer( time, 1, true );
		iap_VungleTimer.StartTimer();
	}
	
	/// <summary>
	/// On Google builds this plays an incentivized video only if one is available and otherwise
	/// just logs. Amazon builds only log.
	/// </summary>
	void IAPVungleTimerComplete(object obj, UltimateTimerEventArgs e)
	{
		if(mgr_Settings.s_Instance.isGoogleBuild)
		{
			if(VungleAndroid.isVideoAvailable())
			{
				VungleAndroid.displayIncentivizedAdvert(false);
			}
			else
			{
				Debug.Log("Trying to play a Vungle ad but none are available to play!");
			}
		}
		else if(mgr_Settings.s_Instance.isAmazonBuild)
		{
			Debug.Log("isAmazonBuild");
		}
	}
	
	void FormatResultsMenuForAdsEnabled()
	{
		titleKitchen.gameObject.SetActiveRecursively(false);
		titleCarnage.gameObject.SetActiveRecursively(false);
		titleSplat.gameObject.SetActiveRecursively(false);
	}


	/// <summary>
	/// Static events keep references to their handlers. Without these removals, a manager destroyed
	/// by an earlier scene load would still receive calls.
	/// </summary>
	void OnDestroy()
	{
		mistletoeSystemTimer.UltimateTimerEventComplete -= MistletoeSystemTimerComplete;//we have to manually unsubscribe
		
		if(isLiteVersion)
		{
			iap_VungleTimer.UltimateTimerEventComplete -= IAPVungleTimerComplete;			
		}
		
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
		
		mgr_AndroidInput.s_Instance.RemoveHardwareBackButtonInputDelegate( OnAndroidHardwareBackButton );
		mgr_AndroidInput.s_Instance.RemoveHardwareMenuButtonInputDelegate( OnAndroidHardwareMenuButton );
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// All gameplay input and streak checks are skipped outside PlayTime and while paused.
		if(myMode == GameMode.PlayTime && !isGamePaused)
		{
			// Check for "knock" on kitchen
            if(knockActive)
			{
				// Input.acceleration is measured in g, so a squared magnitude above 2.25 means a
				// jolt stronger than 1.5 g. A device at rest reads about 1 g and does not trigger.
				if(Input.acceleration.sqrMagnitude > 2.25f)
				{
					kitchen.SendMessage("OpenCabinetStart");
					knockActive = false;
				}
			}
			
			// If the hitstreak is high enough to nuke the board, do so
				if(hitStreak == 10)
				{
					// A streak of ten fruit hits opens the vent and resets the streak, so each
					// vent opening needs another ten hits.
					kitchen.SendMessage("OpenVentStart");
					ResetHitStreak();
				}

			foreach (Touch touchA in Input.touches)
			{	
				switch(touchA.phase)
				{
					case TouchPhase.Began:
						// A flick starts only inside flickZone and only while a fruit is on the
						// board. Touches that begin anywhere else are ignored.
						if(IsFingerInsideBounds(touchA.position, flickZone) && fruitState == 1)
						{
							touchStartPosition = touchA.position;
							touchStartTime = Time.time;
							flickLocked = true;
						}
					break;
					
					case TouchPhase.Moved:
						
					break;
					
					case TouchPhase.Stationary:
						
					break;
					
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						if(flickLocked)
						{
							// Only the vertical travel counts, divided by a factor that grows with
							// Screen.height when myPlatform is 2. For example, 240 pixels on an
							// 800-pixel-high screen gives 240 / 1.5 = 160.
							float yStart = touchStartPosition[1];
							float yEnd = touchA.position[1];
							
							if(myPlatform == 2)
							{
								if(Screen.height <= 480)
								{
									swipeDist = (yEnd - yStart) / 0.9f;
								}
								else if(Screen.height <= 640)
								{
									swipeDist = (yEnd - yStart) / 1.2f;
								}
								else if(Screen.height <= 800)
								{
									swipeDist = (yEnd - yStart) / 1.5f;
								}
								else if(Screen.height <= 854)
								{
									swipeDist = (yEnd - yStart) / 1.60125f;
								}
								else if(Screen.height <= 960)
								{
									swipeDist = (yEnd - yStart) / 1.8f;
								}
								else if(Screen.height <= 1024)
								{
									swipeDist = (yEnd - yStart) / 1.92f;
								}
								else if(Screen.height <= 1280)
								{
									swipeDist = (yEnd - yStart) / 2.4f;
								}
								else if(Screen.height <= 1536)
								{
									swipeDist = (yEnd - yStart) / 3.2f;
								}
								else if(Screen.height <= 1920)
								{
									swipeDist = (yEnd - yStart) / 3.6f;
								}
								else if(Screen.height <= 2048)
								{
									swipeDist = (yEnd - yStart) / 3.84f;
								}
								else if(Screen.height <= 2560)
								{
									swipeDist = (yEnd - yStart) / 4.8f;
								}
								else
								{
									swipeDist = (yEnd - yStart) / 4.8f;
								}
							}
							else if(myPlatform == 1)
							{
								swipeDist = (yEnd - yStart) / 1.8f;
							}
							else
							{
								swipeDist = (yEnd - yStart) / 0.9f;
							}

							// The scaled distance is snapped to fixed steps. For example, 160
							// falls in the 150 to 200 band and becomes 180, and anything above 300
							// becomes 245. Values below 25, downward swipes included, pass through
							// unchanged.
							if(swipeDist >= 25.0f && swipeDist < 100.0f)
							{
								swipeDist = 125.0f;
							}
							else if(swipeDist >= 100.0f && swipeDist < 150.0f)
							{
								swipeDist = 155.0f;
							}
							else if(swipeDist >= 150.0f && swipeDist < 200.0f)
							{
								swipeDist = 180.0f;
							}
							else if(swipeDist >= 200.0f && swipeDist < 250.0f)
							{
								swipeDist = 200.0f;
							}
							else if(swipeDist >= 250.0f && swipeDist < 300.0f)
							{
								swipeDist = 230.0f;
							}
							else if(swipeDist > 300.0f)
							{
								swipeDist = 245.0f;
							}

							// Velocity is the snapped distance divided by the hold time, so 180
							// over 0.2 s gives 900. It is kept in a public field, while the fling
							// test below checks distance and time separately.
							swipeTime = Time.time - touchStartTime;
							swipeVelocity = (swipeDist / swipeTime);
							touchStopXPos = touchA.position[0];
							
							// If we confirm the swipe meets the minimum distance passes and within the time limit..
							if(swipeDist >= minSwipeDist)
							{
								// Launch the fruit
								if(swipeTime <= maxSwipeTime)
								{
									// Set the fruitState
									fruitState = 0;
									
									gameFlings++;
									
									// Send a flick message
									activeFruit.SendMessage("Fling");
									
									// Play flick effect
									if(isSFXActive)
									{
										audio.PlayOneShot( swipeSound );
									}
									
									// Load the next fruit
									LoadFruit();
								}
							}
							
							// The lock clears whether or not the swipe qualified, so a failed
							// swipe needs a fresh touch inside the zone.
							flickLocked = false;
						}
					break;
				}
			}
		}
	}
	
	// Initializations
	//-------------------------------------------------------------------------
	public void Init ()
	{
		// Every Init starts on CONFIG_1, puts the toggle and its label back in step, and registers
		// GameConfigChange on the toggle.
		currentConfig = GameConfig.CONFIG_1;
		btnChangeGameConfig.SetToggleState((int)currentConfig);
		btnChangeConfigText.Text = "SPEED\n1";
		btnChangeGameConfig.AddValueChangedDelegate(GameConfigChange);

		// Set the game as initializing
		myMode = GameMode.Init;
		
		// Audio
		AudioListener.volume = 1.0f;
		
		isGamePaused = false;
		
		// Powerups
		fruitActive = 0;
		
		// Player states
		fruitState = 0;
		
		// Pause
		if(PlayerPrefs.GetInt("pf_sfxState") == AudioPref.ON)
		{
			// This and the four checks that follow turn an option on only when its saved value
			// equals AudioPref.ON. A missing key reads as 0 from PlayerPrefs.GetInt.
			isSFXActive = true;
		}
		else
		{
			isSFXActive = false;
		}
		
		if(PlayerPrefs.GetInt("pf_fvoiceState") == AudioPref.ON)
		{
			isVOActive = true;
		}
		else
		{
			isVOActive = false;
		}	
		
		if(PlayerPrefs.GetInt("pf_musState") == AudioPref.ON)
		{
			isMUSActive = true;
		}
		else
		{
			isMUSActive = false;
		}
		
		if(PlayerPrefs.GetInt("pf_specialState") == AudioPref.ON)
		{
			isSpecialActive = true;
		}
		else
		{
			isSpecialActive = false;
		}
		
		if(PlayerPrefs.GetInt("pf_vibrationState") == AudioPref.ON)
		{
			isVibrationActive = true;
		}
		else
		{
			isVibrationActive = false;
		}
		
		

		// Stats Reset
		gameFlings = 0;
		gameKills = 0;
		
		hitStreak						= 0;
		
		// Percent
		gamePercent = 0;
		
		// Update the HUD
		UpdateScoreHUD(false);

		// Indices 0 to 6 are reset one by one, which sets the minimum length of the array.
		killCounts[0] = 0;
		killCounts[1] = 0;
		killCounts[2] = 0;
		killCounts[3] = 0;
		killCounts[4] = 0;
		killCounts[5] = 0;
		killCounts[6] = 0;
		nukesThisGame					= 0;

		limeReleasePointBarrier			= 25000;	// Wait until player has accumulated 25000 points
		limeReleasePoints				= 0;		// Nothing accumulated yet

		cdStep 							= 0;
		// Shows countdown frame 0 before the countdown object is made visible.
		cdSprite.PlayAnim(cdStep);
		
		kitchen.SendMessage("Init");
		knockActive = false;
		
		// Re-initialize current fruit serving pos
		currFruitCount = 0;
		// Cycle counting starts at 1, so a slot whose fruitIntroVOCycleSetting is 1 plays its
		// intro voice-over on the first pass.
		currentCycleCount = 1;
		checkedOutFruits = 0;
		doesActiveFruitNeedToPlayIntroVO = false;
		
		// Update the HUD
		UpdateFruitHUD();
		
		// BroadcastMessage reaches every component on these objects and their children, so each
		// child that has an Init method resets.
		blenderParent.BroadcastMessage("Init");
		cuttingBoard.BroadcastMessage("Init");
		stocking.BroadcastMessage("Init");
		
		isBalloonActive					= false;
		
		balloon.SendMessage("Init");
		balloonPops						= 0;
		
		// For touch tap begins and movement
		SetInputZones();
		flickLocked = false;
		
		// Begin countdowm..
		StartCoroutine(StartDelay(1f * Time.timeScale));
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time, so the callers multiply the wait by Time.timeScale to
	/// keep its real length. For example, 1 × 2.0 gives 2 scaled seconds, which is about 1 real
	/// second.
	/// </summary>
	IEnumerator StartDelay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		StartCountdown();
	}
	
	// Countdown Control
	//-------------------------------------------------------------------------
	
	void StartCountdown()
	{
		// Shows the countdown graphic and runs step cdStep, which Init set to 0, before switching
		// the mode to Countdown.
		cdObj.active = true;
		CountdownStep(cdStep);
		
		myMode = GameMode.Countdown;
	}
	
	/// <summary>
	/// Passes the step to Mode_Zen_Orange.s_Instance.RSG and punches the countdown graphic. The
	/// tween's oncomplete calls CDStepComplete, which runs the next step, so the countdown is a
	/// chain of tween callbacks. If the game ended in the meantime, the chain stops here and the
	/// graphic is hidden.
	/// </summary>
	void CountdownStep(int theStep)
	{
		if(myMode != GameMode.GameOver)
		{
			Mode_Zen_Orange.s_Instance.RSG(theStep);
			iTween.PunchScale(cdObj, iTween.Hash("amount", new Vector3(2, 2, 0), "time", 1.5f * Time.timeScale, "oncomplete", "CDStepComplete", "oncompletetarget", gameObject));
		}
		else
		{
			cdObj.active = false;
		}
	}
	
	/// <summary>
	/// Steps 0, 1 and 2 are shown. The third completion, which brings cdStep to 3, hides the
	/// graphic, starts play and plays the theme for the current config.
	/// </summary>
	void CDStepComplete()
	{
		cdStep++;
		
		if(cdStep == 3)
		{
			cdObj.active = false;
			StartGame();	
			
			mgr_Audio_Zen.s_Instance.PlayTheme ((int)currentConfig);
		}
		else
		{
			cdSprite.PlayAnim(cdStep);
			CountdownStep(cdStep);
		}
	}
	
	// Start the game
	void StartGame()
	{
		// Applies the chosen config to the blenders, tells the kitchen play has started, loads the
		// first fruit and places the cutting-board items, and only then switches to PlayTime.
		blenderParent.BroadcastMessage("GameConfigChange");
		kitchen.SendMessage("GameStarted");
		LoadFruit();
		cuttingBoard.BroadcastMessage("RandomPlace");
		myMode = GameMode.PlayTime;
	}
	
	public void FruitCheckOut()
	{
		checkedOutFruits ++;
	}
	
	public void FruitCheckIn ()
	{
		checkedOutFruits --;
	}
	
	// Load a new fruit onto the serving board
	public void LoadFruit()
	{
		// Hands out the fruit in slot currFruitCount and advances the index, wrapping to 0 after
		// the last slot and counting a new cycle. For example, with 4 slots, index 3 wraps to 0
		// and currentCycleCount goes from 1 to 2. The voice-over flag is set when the slot's
		// setting is at most the current cycle number.
		activeFruit = fruitCycle [currFruitCount];
		activeFruit.active = true;
		
		doesActiveFruitNeedToPlayIntroVO = (fruitIntroVOCycleSetting[currFruitCount] <= currentCycleCount ? true : false);
		
		FruitCheckOut();
		
		if(currFruitCount == fruitCycle.Length - 1)
		{
			currFruitCount = 0;
			currentCycleCount++;
		}
		else
		{
			currFruitCount++;
		}
		
		// The serving board receives the fruit after the index has advanced, so a later
		// UpdateFruitHUD shows the fruit that comes after it.
		servingBoard.SendMessage("LoadFruit", activeFruit);
	}
	
	// Tell the fruit to move onto the serving board
	public void ServeFruit()
	{
		// Detaches the fruit from its parent, shows the upcoming fruit in the HUD and sets
		// fruitState to 1, which is what lets Update accept the next flick.
		activeFruit.transform.parent = null;
		
		// Update the HUD
		UpdateFruitHUD();
		
		fruitState = 1;
		activeFruit.SendMessage("MoveOnServingBoard");
	}

	/// <summary>
	/// Does the same score and lime bookkeeping as ScoreFruit, but counts no kill and does not
	/// extend the hit streak.
	/// </summary>
	public void ScoreBalloonHit(int calcVal)
	{
		int limeSpawns = 0;
		
		gameScore += calcVal;
		UpdateScoreHUD(false);
		
		// Check to see if we should release new lime squirters
		limeReleasePoints += calcVal;
		
		// Each full barrier of banked points queues one lime, and the rest carries over. For
		// example, 24000 banked plus 27000 gives 51000, which queues 2 limes and keeps 1000. The
		// positive-barrier check avoids dividing by zero.
		if(limeReleasePoints >= limeReleasePointBarrier)
		{
			// How many limes?
			if(limeReleasePointBarrier > 0)
			{
				limeSpawns = limeReleasePoints / limeReleasePointBarrier;
			}
			else
			{
				limeSpawns = 0;
			}
			
			limeReleasePoints -= (limeReleasePointBarrier * limeSpawns);
			lime.EnqueueLime(limeSpawns);
		}
	}
	
	// Score points and send messages back to the fruit item
	// Add to 1P's score
	public void ScoreFruit(int calcVal)
	{
		int limeSpawns = 0;
		
		// Award score..
		gameKills++;
		
		gameScore += calcVal;
		hitStreak++;
		UpdateScoreHUD(false);
		
		// Check to see if we should release new lime squirters
		limeReleasePoints += calcVal;
		
		// Uses the same barrier arithmetic as ScoreBalloonHit. Because this runs after
		// hitStreak++, Update sees the new streak on its next frame.
		if(limeReleasePoints >= limeReleasePointBarrier)
		{
			// How many limes?
			if(limeReleasePointBarrier > 0)
			{
				limeSpawns = limeReleasePoints / limeReleasePointBarrier;
			}
			else
			{
				limeSpawns = 0;
			}
			
			limeReleasePoints -= limeReleasePointBarrier * limeSpawns;
			lime.EnqueueLime(limeSpawns);
		}
	}
	
	// Public control that passed kitchen control via left cabinet "click"
	public void CabinetTapLeft()
	{
		// Tap alternative to the knock: only the cabinet the kitchen reports as currCabinet
		// responds, 0 here and 1 in CabinetTapRight.
		if(!isGamePaused && knockActive && theKitchen.currCabinet == 0)
		{
			kitchen.SendMessage("OpenCabinetStart");
			knockActive = false;
		}
	}
	
	// Public control that passed kitchen control via right cabinet "click"
	public void CabinetTapRight()
	{
		if(!isGamePaused && knockActive && theKitchen.currCabinet == 1)
		{
			kitchen.SendMessage("OpenCabinetStart");
			knockActive = false;
		}
	}
	
	public void BalloonBonus()
	{
		// Counts balloon pops for this game. Init resets the count to 0.
		balloonPops++;
	}
	
	// Start the balloon manager
	public void StartBalloon()
	{
		// A balloon is placed only when none is active, and ResetBalloonFruit clears that state
		// again.
		if(!isBalloonActive)
		{
			balloon.SendMessage("PlaceBalloon");
			isBalloonActive = true;
		}
	}
	
	public void ResetBalloonFruit()
	{
		isBalloonActive = false;
	}
	
	
	/// <summary>
	/// Repeats the end signal for a zone after a delay. The door handlers below send it once
	/// immediately and again through this coroutine 0.3 scaled seconds later.
	/// </summary>
	IEnumerator JustInCaseMistletoeSystemCheck(float delay, int zone)
	{
		yield return new WaitForSeconds(delay);
		
		if (EndMistletoeGamePlay != null)
		{
        	EndMistletoeGamePlay(zone);
        }
	}
	
	/// <summary>
	/// Opening the door marks the zone busy, so the next timer offer leaves it out. The left
	/// cabinet and the microwave both map to zone index 2, which is offered again only once both
	/// are closed.
	/// </summary>
	public void LeftCabinetOpened()
	{
		zone3AvailableLeftCabinet = false;
		
		if (EndMistletoeGamePlay != null)
		{
        	EndMistletoeGamePlay(2);
        }
		
		StartCoroutine(JustInCaseMistletoeSystemCheck(.3f * Time.timeScale, 2));
	}
	
	public void LeftCabinetClosed()
	{
		zone3AvailableLeftCabinet = true;
	}
	
	public void RightCabinetOpened()
	{
		zone2Available = false;
		
		if (EndMistletoeGamePlay != null)
		{
        	EndMistletoeGamePlay(1);
        }
		
		StartCoroutine(JustInCaseMistletoeSystemCheck(.3f * Time.timeScale, 1));
	}
	
	public void RightCabinetClosed()
	{
		zone2Available = true;
	}
	
	public void MicrowaveDoorOpened()
	{
		zone3AvailableMicrowave = false;
		
		if (EndMistletoeGamePlay != null)
		{
        	EndMistletoeGamePlay(2);
        }
		
		StartCoroutine(JustInCaseMistletoeSystemCheck(.3f * Time.timeScale, 2));
	}
	
	public void MicrowaveDoorClosed()
	{
		zone3AvailableMicrowave = true;
	}
	
	// Turn on nuke when anim starts, turn it off when anim ends
	// Listened to by Microwave
	public void MicroActive(bool isActive)
	{
		if(isActive)
		{
			isMicroActive = true;
		}
		else
		{
			isMicroActive = false;
		}
	}
	
	public void NukeBoard ()
	{
		// Shakes the camera, vibrates if vibration is enabled, and then raises onNukeBoard. The
		// event is skipped when it has no subscribers.
		myCam.SendMessage("Shake", 1);
		
		if(s_Instance.isVibrationActive)
		{
			Handheld.Vibrate ();
		}
		
		if (onNukeBoard != null) 
		{
		onNukeBoard(); 
		} 
	}
	
	public void NukeComplete()
	{
		// Scores the nuke with the current multiplier, then resets the multiplier to 1 and
		// restores audio levels.
		isMicroActive = false;
		
		microwave.SendMessage( "ScoreNuke", nukeMultiplier );
		nukeMultiplier = 1;
		
		mgr_Audio_Zen.s_Instance.RaiseAudioLevels();
	}
	
	IEnumerator NewTheme(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		mgr_Audio_Zen.s_Instance.PlayTheme((int)currentConfig);
	}
	
	public void GameConfigChange (IUIObject obj)
	{
		// Only the speed toggle is handled. For example, state 1 reads "SPEED 2" and selects
		// CONFIG_2. Running systems are updated right away only outside Countdown, GameOver,
		// Results and Init. In those modes the choice waits until StartGame and CDStepComplete
		// apply it.
		if(obj == btnChangeGameConfig)
		{
			btnChangeConfigText.Text = "SPEED\n" + (btnChangeGameConfig.StateNum + 1).ToString();
			currentConfig = (GameConfig)btnChangeGameConfig.StateNum;
			
			if(myMode != GameMode.Countdown && myMode != GameMode.GameOver && myMode != GameMode.Results && myMode != GameMode.Init)
			{
				mgr_Audio_Zen.s_Instance.PlayTheme((int)currentConfig);
				Mode_Zen_Kitchen.s_Instance.GameConfigChange();
				
				blenderParent.BroadcastMessage("GameConfigChange");
				balloon.BroadcastMessage("GameConfigChange");	
			}
		}
	}

	// Gamer Over
	public void GameOver()
	{
		// Set game mode to disable scoring
		myMode = GameMode.GameOver;
		
		// Stops the zone timer and ends all four zones, so no offer stays open after play.
		mistletoeSystemTimer.StopTimer();
		
		if (EndMistletoeGamePlay != null)
		{
        	EndMistletoeGamePlay(0);
        	EndMistletoeGamePlay(1);
        	EndMistletoeGamePlay(2);
        	EndMistletoeGamePlay(3);
        }
		
		
		// Stops the video-ad timer so that no video plays over the end screens.
		if(isLiteVersion)
		{
			if(iap_VungleTimer != null)
			{
				iap_VungleTimer.StopTimer();
			}
		}
		
		// Disable countdown
		cdObj.active = false;
		
		// Stop extra effects
		cuttingBoard.SendMessage("GameOver");
		blenderParent.BroadcastMessage("GameOver");
		kitchen.SendMessage("GameOver");
		stocking.BroadcastMessage("GameOver");
		
		FlurryAndroid.logEvent("g_Games Completed_MODE_ZEN");
		
		GameStats();
		
		// The game-over message (5) and the results delay run side by side. ResultsDelay hides the
		// message after about one real second and then opens the results.
		StartCoroutine(ShowMessage(5));

		StartCoroutine(ResultsDelay(1f * Time.timeScale));
	}
	
	void GameStats()
	{
		messages.active = false;
		
		if(gameKills > 0)
		{
			// Hit rate truncated to a whole percent. For example, 7 kills from 9 flings gives
			// 77.7, floored to 77, then / 100 * 100 keeps 77. With no kills it is 0.
			gamePercent = (Mathf.Floor(gameKills / gameFlings * 100 ) / 100) * 100;
		}
		else
		{
			gamePercent = 0;
		}
	}
	
	IEnumerator ResultsDelay(float waitTime)
	{
			yield return new WaitForSeconds(waitTime);
			
			messages.active = false;
			
			ResultsScreen();
	}
	
	void ResultsScreen()
	{
		// Lite builds show a results banner unless the ad-removal flag equals 1.
		if (isLiteVersion) 
		{
			if(EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
			{
				if(EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") != 1)
				{
					CreateResultsMenuAdBanner();
				}
			}
			else
			{
				CreateResultsMenuAdBanner();
			}
		}
		
		results.SendMessage("DisplayResults");
		gameMenu.BringIn("pnl_Results");
	}
	
	// Resets the hit streak
	public void ResetHitStreak()
	{
		hitStreak = 0;
	}
	
	// Updates the Score HUD item
	public void UpdateScoreHUD(bool punchScore)
	{
		scoreDisplay.Text = gameScore.ToString();
		
		if(punchScore)
		{
			iTween.PunchScale(scoreDisplay.gameObject, new Vector3(2, 2, 0), 1f * Time.timeScale);
		}
	}

	// Updates the fruit HUD item
	public void UpdateFruitHUD()
	{
		// Plays the animation named by the tag of the fruit at currFruitCount, which is the fruit
		// LoadFruit hands out next.
		GameObject targetFruit = fruitCycle[currFruitCount];
		
		fruitDisplay.PlayAnim(targetFruit.tag);
	}
	
	// Displays a given message in game  Usually Ultra Combo
	public IEnumerator ShowMessage(int theMessage)
	{
		// Does nothing unless special effects are on. Any running tween on the message is stopped,
		// and after a short wait the scale is reset so a half-finished tween does not leave it
		// shrunken. Game over (5) has no completion callback and stays up until ResultsDelay hides
		// it. Other messages hide themselves through MessageComplete or MessageCompleteLvlUp.
		if(isSpecialActive)
		{
			iTween.Stop(messages);
			yield return new WaitForSeconds(0.1f);
			messages.transform.localScale = new Vector3(1, 1, 1);
		
			messages.active = true;
			messageSprite.PlayAnim(theMessage);
			
			if(theMessage == 5) // Game Over
			{
				iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1.0f), "time", 3.0f * Time.timeScale));
			}
			else if(theMessage == 6) // Super Combo
			{
				messages.transform.localScale = new Vector3(1, 1, 1);
				iTween.ShakePosition(messages, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0), "time", 1.5f * Time.timeScale, "oncomplete", "MessageComplete", "oncompletetarget", gameObject));
			}
			else if(theMessage == 0)
			{
				iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1.0f), "time", 1.5f * Time.timeScale, "oncomplete", "MessageCompleteLvlUp", "oncompletetarget", gameObject));
			}
			else // Normal
			{
				iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1.0f), "time", 1.5f * Time.timeScale, "oncomplete", "MessageComplete", "oncompletetarget", gameObject));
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
	
	// Given a canvas, create touch inputs
	private void SetInputZones()
	{
		// Flick
		float analogWidth = Screen.width * 0.5f;
		// The flick zone is the middle half of the screen's width and the bottom quarter of its
		// height. For example, a 480×800 screen gives x 120, width 240 and height 200, starting at
		// y 0.
		float analogHeight = Screen.height * 0.25f;
		
		float newXPos = analogWidth - ((Screen.width / 2f) / 2f);
		
		flickZone.x = newXPos;
		flickZone.y = 0;
		flickZone.width = analogWidth;
		flickZone.height = analogHeight;
		
		// Widths up to 320 select platform 0, which uses the 0.9 divisor in Update. Wider screens
		// select 2, which uses the height table.
		if(mgr_Settings.s_Instance.screenWidth <= 320)
		{
			myPlatform = 0;
		}
		else if(mgr_Settings.s_Instance.screenWidth > 320 && mgr_Settings.s_Instance.screenWidth <= 640)
		{
			myPlatform = 2;
		}
		else
		{
			myPlatform = 2;
		}
	}
	
	// OnApplicationPause
	//-------------------------------------------------------------------------
	public void OnApplicationPause(bool theState)
	{
		// A false state means the app has come back. A game in progress is then paused, so the
		// player resumes from the pause menu. On Google builds the video-ad SDK is also told about
		// the resume or suspend.
		if(!theState)
		{
			FlurryAndroid.logEvent("g_App Resumed");
			
			if (myMode != GameMode.GameOver && myMode != GameMode.Results && myMode != GameMode.Init)
			{
				PauseGame();
			}
			
			if(mgr_Settings.s_Instance.isGoogleBuild)
			{
				VungleAndroid.onResume();
			}
			else if(mgr_Settings.s_Instance.isAmazonBuild)
			{
				
			}
			else
			{
				Debug.LogError("Could not determine Android build target.");
			}
		}
		else
		{
			FlurryAndroid.logEvent("g_App Suspended");
			
			if(mgr_Settings.s_Instance.isGoogleBuild)
			{
				VungleAndroid.onPause();
			}
			else if(mgr_Settings.s_Instance.isAmazonBuild)
			{
				
			}
			else
			{
				Debug.LogError("Could not determine Android build target.");
			}
		}
	}
	
	// Pause Delegates
	//-------------------------------------------------------------------------
	private void CreatePauseMenuAdBanner()
	{
		// Creates a top-centre banner, and hideBanner(false) makes it visible.
		// DestroyPauseMenuAdBanner only hides it again.
		string adUnitId = "YOUR_MOPUB_PAUSE_AD_UNIT_ID";
		MoPubAndroid.createBanner( adUnitId, MoPubAdPlacement.TopCenter );
		MoPubAndroid.hideBanner( false );
	}
	
	private void DestroyPauseMenuAdBanner()
	{
		MoPubAndroid.hideBanner( true );
	}
	
	private void CreateResultsMenuAdBanner()
	{
		string adUnitId = "YOUR_MOPUB_RESULTS_AD_UNIT_ID";
		MoPubAndroid.createBanner( adUnitId, MoPubAdPlacement.TopCenter );
		MoPubAndroid.hideBanner( false );
	}
	
	public void PurchasePauseAlertCancel()
	{
		PurchaseCleanup();
	}
	
	public void PurchasePauseAlertFullVersion()
	{
		FlurryAndroid.logEvent("m_Full Version Launched From Pause Menu");

		PurchaseCleanup();
		
		Application.OpenURL("http://fullversion.example/kitchen");
	}
	
	public void PurchasePauseAlertRemoveAds()
	{
		FlurryAndroid.logEvent("m_Remove Ads Launched From Pause Menu");

		// A purchase needs a network connection and billing support, and otherwise an alert
		// explains why. The progress dialog opened here is closed by PurchaseCleanup in the
		// success or failure handler.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(mgr_Settings.s_Instance.isBillingSupported)
			{
				EtceteraAndroid.showProgressDialog("Processing", "Please Wait...");       
				GoogleIAB.purchaseProduct("aokclt_iap_remads");
			}
			else
			{
				string message = "User is not allowed to authorize payment.";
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
		PurchaseCleanup();
	}
	
	public void PurchaseResultsAlertFullVersion()
	{
		FlurryAndroid.logEvent("m_Full Version Launched From Results Menu");

		PurchaseCleanup();
		
		Application.OpenURL("http://fullversion.example/kitchen");
	}
	
	public void PurchaseResultsAlertRemoveAds()
	{
		FlurryAndroid.logEvent("m_Remove Ads Launched From Results Menu");

		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(mgr_Settings.s_Instance.isBillingSupported)
			{
				EtceteraAndroid.showProgressDialog("Processing", "Please Wait...");       
				GoogleIAB.purchaseProduct("aokclt_iap_remads");
			}
			else
			{
				string message = "User is not allowed to authorize payment.";
				EtceteraAndroid.showAlert("Error", message, "OK");
			}
		}
		else
		{
			EtceteraAndroid.showAlert("No Internet Connection", "Making a purchase requires a connection to the internet.", "OK");
		}
	}
	
	private void AlertButtonClicked( string buttonName )
	{
	}
	
	private void purchaseSignatureVerifiedEvent( Hashtable table )
	{
	}
	
	/// <summary>
	/// Only the ad-removal product is handled. It logs which screen the purchase came from, stores
	/// the flag that Start, PauseGame, ResumeGame and ResultsScreen check, unlocks ads and closes
	/// the popups.
	/// </summary>
	private void purchaseSucceededEvent( GooglePurchase purchase )
	{
		if(purchase.productId == "aokclt_iap_remads")
		{
			if(lastIAPButtonPressed == "PAUSE")
			{
				FlurryAndroid.logEvent("g_Remove Ads Purchased From Pause Menu");
			}
			else if(lastIAPButtonPressed == "RESULTS")
			{
				FlurryAndroid.logEvent("g_Remove Ads Purchased From Results Menu");
			}
			
			EncryptedPlayerPrefs.SetInt("AOKCLT_IAP_REMADS Purchased", 1);
			UnlockAds();
			PurchaseCleanup();
			
			EtceteraAndroid.showAlert("Purchase Successful", "The purchase successfully completed.", "Okay");
		}
	}
	
	private void purchaseCancelledEvent( string itemId, string developerPayload )
	{
		PurchaseCleanup();
	}
	
	private void purchaseRefundedEvent( string itemId, string developerPayload )
	{
		PurchaseCleanup();
	}
	
	private void purchaseFailedEvent( string error )
	{
		PurchaseCleanup();
		EtceteraAndroid.showAlert("Purchase Failed", "The purchased failed to complete.", "Okay");
	}
	
	//Restore transactions
	private void transactionsRestoredEvent()
	{
		PurchaseCleanup();
	}

	private void transactionRestoreFailedEvent( string error )
	{
		PurchaseCleanup();
		EtceteraAndroid.showAlert("Could Not Restore Purchases", "Restoring purchases is unavailable at this time.", "Okay");
	}
	
	private void UnlockAds()
	{
		// Removes the banner, shows again the title objects that the ads-on layout hid, and
		// detaches the video-ad handler so the timer no longer plays videos even if it keeps
		// running.
		MoPubAndroid.destroyBanner();

		titleKitchen.gameObject.SetActiveRecursively(true);
		titleCarnage.gameObject.SetActiveRecursively(true);
		titleSplat.gameObject.SetActiveRecursively(true);
		
		iap_VungleTimer.UltimateTimerEventComplete -= IAPVungleTimerComplete;
	}
	
	public void PurchaseCleanup()
	{
		EtceteraAndroid.hideProgressDialog();
		IAP_PauseAlertPopup.HideAlert();
		IAP_ResultsAlertPopup.HideAlert();
		// "ignoretimescale" lets these fades run while the game is paused at timeScale 0.
		iTween.FadeTo(this.blackScreen, iTween.Hash("alpha", 0.00f, "time", 0.5f, "ignoretimescale", true));
		iTween.FadeTo(this.blackScreenRes, iTween.Hash("alpha", 0.00f, "time", 0.5f, "ignoretimescale", true));
	}

	public void PurchaseAdRemovalFromPause()
	{
		// Records where the purchase started for the analytics, then dims the screen to half alpha
		// and shows the pause popup.
		lastIAPButtonPressed = "PAUSE";
		
		FlurryAndroid.logEvent("g_Upgrade Button Launched From Pause Menu");
		
		blackScreen.active = true;
		
		float showAlertTime = .5f;
		
		iTween.FadeTo(this.blackScreen, iTween.Hash("alpha", 0.5f, "time", showAlertTime, "ignoretimescale", true));
		
		IAP_PauseAlertPopup.ShowAlert();
	}
	
	public void PurchaseAdRemovalFromResults()
	{
		lastIAPButtonPressed = "RESULTS";
		
		FlurryAndroid.logEvent("g_Upgrade Button Launched From Results Menu");
		
		blackScreenRes.active = true;
		
		float showAlertTime = .5f;
		
		iTween.FadeTo(this.blackScreenRes, iTween.Hash("alpha", 0.5f, "time", showAlertTime, "ignoretimescale", true));
		
		IAP_ResultsAlertPopup.ShowAlert();
	}
	
	private void DestroyResultsMenuAdBanner()
	{
		MoPubAndroid.hideBanner( true );
	}
	
	// Game control
	//-------------------------------------------------------------------------
	public void PauseGame()
	{
		// Stop screenshake
		myCam.SendMessage("CancelShake");
		
		// Show the pause menu
		gameMenu.BringInImmediate("pnl_Pause");
		
		isGamePaused = true;
		
		// Lite builds stop the video-ad timer and show a pause banner unless ads have been
		// removed.
		if(isLiteVersion)
		{
			iap_VungleTimer.StopTimer();

			if(EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
			{
				if(EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") != 1)
				{
					CreatePauseMenuAdBanner();
				}
			}
			else
			{
				CreatePauseMenuAdBanner();
			}
		}
		
		// Pause the game
		AudioListener.volume = 0.0f;
		// A timeScale of 0 freezes scaled coroutines, tweens and WaitForSeconds until ResumeGame
		// or one of the delay helpers sets it again.
		Time.timeScale = 0.0f;
	}
	
	public void ResumeGame()
	{
		// Show Game menu
		gameMenu.BringInImmediate("pnl_Game");
		
		// Resume the game
		Time.timeScale = 2.0f;
		// Play resumes at timeScale 2.0, not 1. The delay helpers multiply their waits by
		// timeScale, which keeps their real lengths the same.
		AudioListener.volume = 1.0f;
		
		isGamePaused = false;
		
		if(isLiteVersion)
		{
			DestroyPauseMenuAdBanner();
			
			if(EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
			{
				if(EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") != 1)
				{
					iap_VungleTimer.StartTimer();
				}
			}
			else
			{
				iap_VungleTimer.StartTimer();
			}
		}
	}
	
	public void ResumeGameFromEndGame()
	{
		// Show Game menu
		gameMenu.BringInImmediate("pnl_Game");
		
		// Resume the game
		Time.timeScale = 2.0f;
		AudioListener.volume = 1.0f;
		
		isGamePaused = false;
		
		// Same as ResumeGame, except the video-ad timer stays stopped because GameOver follows.
		if(isLiteVersion)
		{
			DestroyPauseMenuAdBanner();
		}
	}
	
	public void EndGame()
	{
		// Hides the pause button and unpauses so the delay can run, then calls GameOver after
		// about half a real second.
		pauseButton.gameObject.active = false;
		
		ResumeGameFromEndGame();
		
		StartCoroutine(GameOverDelay(0.5f * Time.timeScale));
	}
	
	IEnumerator GameOverDelay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		GameOver ();
	}
	
	public void RestartGame()
	{
		mgr_Audio_Zen.s_Instance.FadeOutTheme();
		pauseLoadingTxtGO.active = true;
		
		StartCoroutine(RestartDelay(0.5f * Time.timeScale));
	}
	
	IEnumerator RestartDelay(float waitTime)
	{
		// The time scale is restored before waiting, because a caller on the pause menu leaves it
		// at 0 and WaitForSeconds would never finish. In that case the caller's wait is 0.5 × 0 =
		// 0, so the scene reloads on the next frame.
		Time.timeScale = 2.0f;
		
		yield return new WaitForSeconds(waitTime);
		
		if(isLiteVersion)
		{
			DestroyPauseMenuAdBanner();
		}
		
		Application.LoadLevel("Mode_Zen");
	}
	
	public void MainMenu()
	{
		mgr_Audio_Zen.s_Instance.FadeOutTheme();
		pauseLoadingTxtGO.active = true;
		
		PlayerPrefs.SetInt("pf_fromGame", 1);
		
		StartCoroutine(MainMenuDelay(0.5f * Time.timeScale));
	}
	
	IEnumerator MainMenuDelay(float waitTime)
	{
		// Restores the time scale before waiting for the same reason as RestartDelay, then loads
		// the menu scene.
		Time.timeScale = 2.0f;
		
		yield return new WaitForSeconds(waitTime);
		
		if(isLiteVersion)
		{
			DestroyPauseMenuAdBanner();
		}
		
		Application.LoadLevel("Menu");
	}
	
	public bool IsFingerInsideBounds( Vector2 touchPosition, Rect analogBounds )
	{
		return analogBounds.Contains( touchPosition );
	}
	//Holiday Bonus
	public void InitializeHolidayBonus()
	{
		// Puts the holiday fruit in the slot that LoadFruit uses next and updates the HUD. Only
		// one replaced fruit is remembered, so each call needs a ResetHolidayBonus before the next
		// one.
		fruitSwappedForHolidayFruitIndex = currFruitCount;
		fruitSwappedForHolidayFruit = fruitCycle [currFruitCount];
		fruitCycle [currFruitCount] = holidayFruit;
		UpdateFruitHUD();
	}
	public void ResetHolidayBonus ()
	{
		fruitCycle [fruitSwappedForHolidayFruitIndex] = fruitSwappedForHolidayFruit;
	}

//Android

	// override the hardware back button with whatever we want
	void OnAndroidHardwareBackButton(KeyCode keyCode)
	{
		// During active play the back button pauses. Otherwise, in lite builds, it closes an open
		// pause purchase popup.
		if (!isGamePaused && myMode != GameMode.GameOver && myMode != GameMode.Results && myMode != GameMode.Init)
		{
			PauseGame();
		}
		else if (isLiteVersion && IAP_PauseAlertPopup.isShowing)
		{
			PurchaseCleanup();	
		}
	}
	
	void OnAndroidHardwareMenuButton(KeyCode keyCode)
	{
		// The menu button only pauses and, unlike the back button, never closes a purchase popup.
		if (!isGamePaused && myMode != GameMode.GameOver && myMode != GameMode.Results && myMode != GameMode.Init)
		{
			PauseGame();
		}
	}

}
