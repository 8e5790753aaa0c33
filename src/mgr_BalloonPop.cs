/*
 * Runs one balloon-pop game scene. It waits for the mode's config singleton to signal completion,
 * then builds a pooled balloon-icon HUD and a fruit pool, plays a two-step countdown for each
 * wave, and turns upward swipes inside a bottom-centre zone into fruit flings. Balloons report
 * back through KillBalloon and ScoreBalloon. When every balloon in a wave is counted, the wave
 * ends and the next countdown starts; after the last wave, the game-over message and the results
 * panel follow. myMode gates input, fruit loading and pause handling. When a MoPubAndroidManager
 * object is in the scene, ad banners, interstitials, video ads and a remove-ads purchase flow are
 * layered on top.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake publishes the instance through s_Instance, so balloons, fruit, menus and popups can call
/// back into it. Public fields appear in the Unity inspector unless they are marked
/// HideInInspector.
/// </summary>
public class mgr_BalloonPop : MonoBehaviour
{
    /// <summary>
    /// Init lasts until the first countdown. Countdown covers the wave-number and GO sprites.
    /// PlayTime is the only mode in which Update reads flicks. WaveExpired spans the time between a
    /// wave's end and the next countdown, and LoadFruit does nothing in it. GameOver follows the
    /// last wave.
    /// </summary>
    public enum GameMode { Init, Countdown, PlayTime, WaveExpired, GameOver, Results, Restart }
    
    public GameObject IAP_ZeroAddsGO;
    public GameObject IAP_OrangeBtn;
    public GameObject blackScreen;
    public GameObject blackScreenRes;
    
    public GameMode myMode = mgr_BalloonPop.GameMode.Init;
    
    public int fruitState = 0; // 0 = not ready, 1 = ready
    /// <summary>
    /// PauseGame sets this and ResumeGame clears it. While it is true, Update skips the HUD timer
    /// and touch handling, and the Android back and menu keys no longer call PauseGame.
    /// </summary>
    public bool isGamePaused = false;
    
    public UIPanelManager gameMenu;
    public UIButton pauseButton;
    public Camera myCam;
    
    /// <summary>
    /// When true, Update writes nextActiveBalloon's remaining time into timeDisplay every frame;
    /// when false it writes 0.0. Init clears it and StartCountdown sets it.
    /// </summary>
    public bool updateNextBalloonTimerHUD;
    
    private int CountDownStep = 0;
    
    /// <summary>
    /// Assigned in Awake, before any Start runs, so other scripts can use it from their own Start
    /// methods.
    /// </summary>
    public static mgr_BalloonPop s_Instance;
    
    public float gameSpeed;

    public int myPlatform = 0; // 0 = iPhone, 1 = iPad, 2 = Android
    
    public int totWaves = 0;
    /// <summary>
    /// currWave is 1-based, so every per-wave array and the config's waves array are indexed with
    /// currWave - 1.
    /// </summary>
    public int currWave = 0;
    
    /// <summary>
    /// These totals span all waves. A balloon counts as popped whether it was scored or missed, and
    /// the game ends once totBalloonsPopped reaches totPoppableBalloons.
    /// </summary>
    public int totPoppableBalloons = 0;
    public int totBalloonsPopped = 0;
    /// <summary>
    /// StartGame resets these per-wave counts. CheckForWaveCompletion ends the wave when popped
    /// reaches poppable.
    /// </summary>
    public int totPoppableBalloonsInCurrentWave;
    public int totBalloonsPoppedInCurrentWave;
    
    [HideInInspector]
    public Mode_BalloonPop_Balloon nextActiveBalloon;
    
    /// <summary>
    /// Its balloonTimer feeds the HUD timer text. Init and StartGame point it at the first balloon
    /// of the current wave.
    /// </summary>
    public GameObject progBar;
    public float lvlProg = 0;
    public UIProgressBar lvlProgressDisplay;
    /// <summary>
    /// Init reads the entry at currWave (1 at that time) to place knockScore.
    /// </summary>
    public float[] lvlPointGates;
    
    private bool progRefill;
    
    public float[] levelBonusTime;
    public float[] buddyBonusTime;
    
    public GameObject ballooonIconHUD;
    public GameObject balloonIconPrefab;
    /// <summary>
    /// A pool with one icon per balloon of the largest wave, reused by every wave.
    /// balloonIconHUDPositions holds each icon's home local position, so BalloonIconOutroFinish can
    /// put the icon back after a wave.
    /// </summary>
    public GameObject[] balloonIcons;
    public Vector3[] balloonIconHUDPositions;
    
    /// <summary>
    /// Number of icons per HUD row; Init sets it to 10.
    /// </summary>
    private int maxBalloonsInIconRow;
    private Vector3 balloonIconHUDStartPos;

    /// <summary>
    /// CreateBalloonIconHUD adds MAX / balloon count per icon, so this ends each wave's intro equal
    /// to MAX. CountdownStep then waits at least MIN before the GO step.
    /// </summary>
    private float wavePunchScaleLength;
    private float wavePunchScaleLengthMIN;
    private float wavePunchScaleLengthMAX;

    /// <summary>
    /// ClearBalloonIconHUD builds this up the same way, to progBarValueToLengthMAX. EndCurrentWave
    /// uses it, floored at MIN, for the bar drain and for the wait before the next wave.
    /// </summary>
    private float progBarValueToLength;
    private float progBarValueToLengthMIN;
    private float progBarValueToLengthMAX;

    public SpriteText timeDisplay;
    /// <summary>
    /// The timer component on the last balloon of the current wave. Its TotalTimeToRun sets how
    /// long StartGame fills the progress bar.
    /// </summary>
    private UltimateTimer currentWaveTimer;

    public int totBalloonMisses = 0;
    public int totBalloonHits = 0;

    /// <summary>
    /// Per-wave hit and miss counts, indexed by currWave - 1. EndCurrentWave reads missCounts to
    /// log the wave's miss rate.
    /// </summary>
    public int[] hitCounts;
    public int[] missCounts;

    public float gameFlings = 0f;

    public GameObject cdObj;
    public PackedSprite cdSprite;
    /// <summary>
    /// The countdown sprite frame: 3 for the first step and 2 for GO. CountdownStep and
    /// CDStepComplete branch on whether it is 2.
    /// </summary>
    private int cdStep = 0;

    public GameObject cdWaveNumObj;
    public PackedSprite cdWaveNumSprite;
    /// <summary>
    /// Frame of the wave-number sprite, set to currWave - 1.
    /// </summary>
    private int cdWaveNumStep;
    /// <summary>
    /// The delay EndCurrentWave waits before running; Init sets it to zero.
    /// </summary>
    public float timeBetweenWaves = 0;
    
    public GameObject kitchen;
    public float knockScore;
    public bool knockActive;
   
    public Transform fruitParent;
    public Transform[] lvlParents;

    /// <summary>
    /// FruitCheckOut raises this on each LoadFruit, and the public FruitCheckIn lowers it.
    /// </summary>
    public int checkedOutFruits = 0;

    /// <summary>
    /// The pool LoadFruit cycles through; Init points it at lvl1Fruits.
    /// </summary>
    public GameObject[] currLvlFruits;
    public GameObject[] lvl1Fruits;
    public GameObject[] lvl2Fruits;
    public GameObject[] lvl3Fruits;
    public GameObject[] lvl4Fruits;
    public GameObject[] lvl5Fruits;
    /// <summary>
    /// Index of the next fruit LoadFruit takes. It wraps to 0 after the last fruit and is reset to
    /// 0 by NextLevel.
    /// </summary>
    private int currFruitCount;
    /// <summary>
    /// The fruit currently on the serving board. Update sends it Fling and WaveExpired sends it
    /// ResetFruit, so LoadFruit must have run before either one.
    /// </summary>
    private GameObject activeFruit;

    public GameObject holidayFruit;
    public GameObject servingBoard;

    public Rect[] flickZones;
    /// <summary>
    /// A screen-space rect built by SetInputZones. A touch must begin inside it while fruitState is
    /// 1 to set flickLocked, which makes that touch's end a candidate flick.
    /// </summary>
    private Rect flickZone;
    private bool flickLocked;
    private Vector2 touchStartPosition;
    private float touchStartTime;
    /// <summary>
    /// Update compares these limits with the bucketed swipeDist and the elapsed seconds; shorter or
    /// slower swipes are ignored.
    /// </summary>
    public float minSwipeDist;
    public float maxSwipeDist;
    public float maxSwipeTime;
    public float swipeDist = 0f;
    public float swipeTime = 0f;
    public float swipeVelocity = 0f;
    public float touchStopXPos = 0f;
    
    public GameObject titleKitchen;
    public GameObject titleCarnage;
    public GameObject titleSplat;
    
    public GameObject pauseMenu;
    
    public bool isVOActive;
    public bool isSFXActive;
    public bool isMUSActive;
    
    public AudioClip swipeSound;
    public AudioClip balloonIconAdded;
    public AudioClip balloonIconRemoved;
    
    public bool isSpecialActive;
    public bool isVibrationActive;
    public GameObject messages;
    public PackedSprite messageSprite;
    public GameObject results;
    
    public int fruitActive;
    
    public GameObject pauseLoadingTxtGO;

    private int iconPoolMAX;
    
    private int socialType = 0; //0 = preview, 1 = twitter...
        
    /// <summary>
    /// Start sets this from whether an object named MoPubAndroidManager exists. It gates every ad
    /// and purchase path in this class.
    /// </summary>
    [HideInInspector] public bool isLiteVersion;
    [HideInInspector] public string lastIAPButtonPressed = string.Empty;
    /// <summary>
    /// Set when the results screen launches a video ad, and cleared by the video end callbacks.
    /// While it is true, OnApplicationPause leaves the results ad counter alone.
    /// </summary>
    private bool vungleAdPlaying = false;
    
    /// <summary>
    /// When false, CreateResultsMenuAdBanner overrides its counter and tries a video on every
    /// results screen.
    /// </summary>
    [HideInInspector] public bool useVungleInterstialManager;
    
    [HideInInspector] public MoPubAndroidManager adManager;
    
    public AlertPopup IAP_PauseAlertPopup;
    public AlertPopup IAP_ResultsAlertPopup;
    
    #region LIFECYCLES
 
    /// <summary>
    /// Subscribes the ad and purchase callbacks. OnDisable removes the same set, so the two lists
    /// must stay matched.
    /// </summary>
    private void AddLiteListeners()
    {
        MoPubAndroidManager.onAdLoadedEvent += onAdLoaded;
        MoPubAndroidManager.onAdFailedEvent += onAdFailed;
        MoPubAndroidManager.onInterstitialLoadedEvent += interstitialDidLoadAdEvent;
        MoPubAndroidManager.onInterstitialFailedEvent += interstitialDidFailToLoadAdEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        
        // Video ad callbacks are subscribed only on the Google build; the Amazon branch adds none.
        if(mgr_Settings.s_Instance.isGoogleBuild)
        {
            VungleAndroidManager.onVungleAdStartEvent += onVungleAdStartEvent;
            VungleAndroidManager.onVungleAdEndEvent += onVungleAdEndEvent;
            VungleAndroidManager.onVungleViewEvent += onVungleViewEvent;
        }
        else if(mgr_Settings.s_Instance.isAmazonBuild)
        {
            // Nothing for now...
        }
        else
        {
            Debug.LogError("Could not determine Android build target.");
        }
    }
    
    /// <summary>
    /// Unity calls OnEnable before Start, when isLiteVersion is still false on first load. For that
    /// reason Start subscribes the lite listeners itself, and this path only covers later
    /// re-enables.
    /// </summary>
    private void OnEnable()
    {
        if(isLiteVersion)
            AddLiteListeners();
    }

    /// <summary>
    /// Removes exactly the subscriptions that AddLiteListeners makes, using the same build checks.
    /// </summary>
    private void OnDisable()
    {
        if(isLiteVersion)
        {
            MoPubAndroidManager.onAdLoadedEvent -= onAdLoaded;
            MoPubAndroidManager.onAdFailedEvent -= onAdFailed;
            MoPubAndroidManager.onInterstitialLoadedEvent -= interstitialDidLoadAdEvent;
            MoPubAndroidManager.onInterstitialFailedEvent -= interstitialDidFailToLoadAdEvent;
            GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
            
            if(mgr_Settings.s_Instance.isGoogleBuild)
            {
                VungleAndroidManager.onVungleAdStartEvent -= onVungleAdStartEvent;
                VungleAndroidManager.onVungleAdEndEvent -= onVungleAdEndEvent;
                VungleAndroidManager.onVungleViewEvent -= onVungleViewEvent;
            }
            else if(mgr_Settings.s_Instance.isAmazonBuild)
            {
                // Nothing for now...
            }
            else
            {
                Debug.LogError("Could not determine Android build target.");
            }
        }
    }
    
    // Vungle events
    private void onVungleAdStartEvent()
    {
    }
    
    /// <summary>
    /// Each end-of-video callback clears vungleAdPlaying, so the next app resume can reset the
    /// results ad counter.
    /// </summary>
    private void onVungleAdEndEvent()
    {
        vungleAdPlaying = false;
    }
    
    private void onVungleViewEvent(double watched, double length)
    {
        vungleAdPlaying = false;
    }

    private void vungleViewDidDisappearEvent()
    {
        vungleAdPlaying = false;
    }

    // MoPub events
    private void onAdLoaded()
    {
    }
    private void onAdFailed()
    {
    }
    /// <summary>
    /// Shows a loaded interstitial only once play has reached game over or results.
    /// </summary>
    private void interstitialDidLoadAdEvent()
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
    /// If the interstitial fails to load on the end screens, a top banner is created and shown
    /// instead.
    /// </summary>
    private void interstitialDidFailToLoadAdEvent()
    {
        if(isLiteVersion)
        {
            if(myMode == GameMode.Results || myMode == GameMode.GameOver)
            {
                MoPubAndroid.createBanner("YOUR_MOPUB_RESULTS_AD_UNIT_ID", MoPubAdPlacement.TopCenter);
                MoPubAndroid.hideBanner(false);
            }
        }
    }
        
    /// <summary>
    /// Caps rendering at 30 frames per second.
    /// </summary>
    public void Awake()
    {    
        Application.targetFrameRate = 30;
        s_Instance = this;
    }

   
    public void Start()
    {
        // Init runs from this event, so no wave state exists until the config reports completion.
        mgr_Config_BalloonPop.s_Instance.MODE_CONFIGURATION_COMPLETE += ModeConfigurationCompleted;
        
        // Creates the settings and Android input singletons from Resources when the scene was
        // loaded without them, and keeps them across scene loads. Both are used just below and
        // again in OnDestroy.
        if(!mgr_Settings.s_Instance)
        {
            Instantiate(Resources.Load("pf_Settings"));
            DontDestroyOnLoad(mgr_Settings.s_Instance);
        }
        
        // Add Android hardware input manager
        if(!mgr_AndroidInput.s_Instance)
        {
            Instantiate(Resources.Load("pf_AndroidInput"));
            DontDestroyOnLoad(mgr_AndroidInput.s_Instance);
        }
        
        EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;
        mgr_AndroidInput.s_Instance.AddHardwareBackButtonInputDelegate(OnAndroidHardwareBackButton);
        mgr_AndroidInput.s_Instance.AddHardwareMenuButtonInputDelegate(OnAndroidHardwareMenuButton);
        
        // Check for the presence of the lite version...
        GameObject adManagerObj = GameObject.Find("MoPubAndroidManager");

        // The lite build is recognised only by a GameObject with this exact name that holds a
        // MoPubAndroidManager.
        if(adManagerObj != null)
        {
            adManager = adManagerObj.GetComponent<MoPubAndroidManager>();
        }
        
        // Do stuff based on version...
        if(adManager != null)
        {
            isLiteVersion = true;
            AddLiteListeners();
            
            IAP_ZeroAddsGO.SetActiveRecursively(true);
            
            // Force the black screens to be fully transparent
            iTween.FadeTo(blackScreen, iTween.Hash("alpha", 0.0f, "time", 0.0f));
            iTween.FadeTo(blackScreenRes, iTween.Hash("alpha", 0.0f, "time", 0.0f));
            
            // Check if the user has unlocked the ad removal iap...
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
            // The full version hides the overlays, the purchase button and both purchase popups
            // for good.
            isLiteVersion = false;
            
            blackScreen.gameObject.SetActiveRecursively(false);
            blackScreenRes.gameObject.SetActiveRecursively(false);
            IAP_OrangeBtn.gameObject.SetActiveRecursively(false);
            IAP_PauseAlertPopup.gameObject.SetActiveRecursively(false);
            IAP_ResultsAlertPopup.gameObject.SetActiveRecursively(false);
            
            IAP_ZeroAddsGO.gameObject.SetActiveRecursively(false);
        }
    }
    
    #region Ad Removal
    /// <summary>
    /// With ads on, the three title objects stay hidden until UnlockAds shows them again after a
    /// purchase.
    /// </summary>
    private void InitializeAdsEnabled()
    {
        FormatResultsMenuForAdsEnabled();
    }
    
    private void FormatResultsMenuForAdsEnabled()
    {
        titleKitchen.gameObject.SetActiveRecursively(false);
        titleCarnage.gameObject.SetActiveRecursively(false);
        titleSplat.gameObject.SetActiveRecursively(false);
    }
    #endregion
    /// <summary>
    /// Undoes the subscriptions made in Start. It calls the config and input singletons directly,
    /// so they must still exist when this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        mgr_Config_BalloonPop.s_Instance.MODE_CONFIGURATION_COMPLETE -= ModeConfigurationCompleted;
        
        EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
        mgr_AndroidInput.s_Instance.RemoveHardwareBackButtonInputDelegate(OnAndroidHardwareBackButton);
        mgr_AndroidInput.s_Instance.RemoveHardwareMenuButtonInputDelegate(OnAndroidHardwareMenuButton);
    }
	
    /// <summary>
    /// Only acts during PlayTime when the game is not paused. It refreshes the HUD timer, then
    /// watches touches for an upward flick that starts in the zone and ends within the distance and
    /// time limits.
    /// </summary>
    public void Update()
    {
        if(myMode == GameMode.PlayTime && !isGamePaused)
        {
            // Update next bubble's timer in the HUD
            if(updateNextBalloonTimerHUD)
            {
                // Re-rendered every frame from the timer's TimeLeft, so nextActiveBalloon must be
                // set whenever the flag is on.
                timeDisplay.Text = nextActiveBalloon.balloonTimer.DisplayTimer(nextActiveBalloon.balloonTimer.TimeLeft);
            }
            else
            {
                timeDisplay.Text = "0.0";
            }
            
            // Every touch is checked. Because flickLocked is a single flag, any touch that ends
            // after a locked start is measured against the stored start position.
            foreach(Touch theTouch in Input.touches)
            {
                if(theTouch.phase == TouchPhase.Began)
                {
	                // A flick can only start inside the zone while a fruit is served, which is
	                // when ServeFruit has set fruitState to 1.
	                if(IsFingerInsideBounds(theTouch.position, this.flickZone) && fruitState == 1)
                    {
	                    touchStartPosition = theTouch.position;
	                    touchStartTime = Time.time;
	                    flickLocked = true;
	                }
                }
                else if(theTouch.phase == TouchPhase.Ended || theTouch.phase == TouchPhase.Canceled)
                {
   	                if(flickLocked)
                    {
	                    // Only vertical travel counts. Touch y grows upward, so a positive
	                    // difference means the finger moved up.
	                    float touchStartYPos = touchStartPosition[1];
	                    float touchStopYPos = theTouch.position[1];
                        
	                    // Raw pixel travel is divided by a factor chosen from the screen height.
	                    // For example, on an Android screen 800 high, 300 px of travel becomes 300
	                    // / 1.5 = 200.
	                    if(myPlatform == 2) // Android
	                    {
	                        if(Screen.height <= 480)
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 0.9f;
	                        }
	                        else if(Screen.height <= 640)
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 1.2f;
	                        }
	                        else if(Screen.height <= 800)
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 1.5f;
	                        }
	                        else if(Screen.height <= 854)
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 1.60125f;
	                        }
                            else if(Screen.height <= 960)
                            {
                                swipeDist = (touchStopYPos - touchStartYPos) / 1.8f;
                            }
	                        else if(Screen.height <= 1024)
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 1.92f;
	                        }
	                        else if(Screen.height <= 1280)
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 2.4f;
	                        }
	                        else if(Screen.height <= 1536)
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 3.2f;
	                        }
	                        else if(Screen.height <= 1920)
	                        {
                                swipeDist = (touchStopYPos - touchStartYPos) / 3.6f;
	                        }
	                        else if(Screen.height <= 2048)
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 3.84f;
	                        }
	                        else if(Screen.height <= 2560)
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 4.8f;
	                        }
	                        else
	                        {
	                            swipeDist = (touchStopYPos - touchStartYPos) / 4.8f;
	                        }
	                    }
	                    else if(myPlatform == 1)
	                    {
	                        swipeDist = (touchStopYPos - touchStartYPos) / 1.8f;
	                    }
	                    else
	                    {
	                        swipeDist = (touchStopYPos - touchStartYPos) / 0.9f;
	                    }

						// Snaps the scaled distance into a few fixed strengths. Continuing the
						// example, 200 falls in 200–250 and stays 200, while 120 would become 155.
						// Values below 25 keep their scaled value.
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

						// Elapsed seconds since the touch began. swipeVelocity and touchStopXPos
						// are stored in public fields; this method itself only tests swipeDist and
						// swipeTime.
						swipeTime = Time.time - touchStartTime;
                        swipeVelocity = swipeDist / swipeTime;
                        touchStopXPos = theTouch.position[0];

                        // Both limits must pass. A rejected swipe leaves the fruit served, so the
                        // player can swipe again.
                        if(swipeDist < this.minSwipeDist)
                        {
                            // Swipe too short, ignore...
                        }
                        else if(swipeTime > maxSwipeTime)
                        {
                            // Swipe too slow, ignore...
                        }
                        else
                        {
	                        // Clearing fruitState blocks further flicks until ServeFruit sets it
	                        // again. LoadFruit below fetches the next fruit at once.
	                        fruitState = 0;
                            gameFlings++;
							
	                        activeFruit.SendMessage("Fling");
                            
                            if(isSFXActive)
                                audio.PlayOneShot(swipeSound);
                            
	                        LoadFruit();
                        }
	                    
	                    // Cleared at the end of every locked touch, whether or not the swipe was
	                    // accepted.
	                    flickLocked = false;
	                }
                }
            }
        }
    }
    
    /// <summary>
    /// Builds a multi-line text summary of the state and score counters plus per-wave hits and
    /// misses. It indexes with currWave - 1, so it is valid only after Init has set currWave to at
    /// least 1.
    /// </summary>
    private string PrintDebugScoring()
    {
        string totWaveScores = string.Empty;
        
        for(int i = 0; i < hitCounts.Length; i++)
        {
            totWaveScores += "\nwave " + (i + 1) + " hits: " + hitCounts[i] + " | misses: " + missCounts[i];
        }
        
        return("(state)total waves: " + totWaves + "\n" +
              "(state)total poppable balloons: " + totPoppableBalloons + "\n" + 
              "(state)total poppable balloons in current wave: " + totPoppableBalloonsInCurrentWave + "\n" +
              "(state)total balloons popped: " + totBalloonsPopped + "\n" +
              "(state)total balloons popped in current wave: " + totBalloonsPoppedInCurrentWave + "\n" +
              "(score)total balloon hits: " + totBalloonHits + "\n" +
              "(score)total balloon hits in current wave: " + hitCounts[currWave - 1] + "\n" +
              "(score)total balloon misses: " + totBalloonMisses + "\n" +
              "(score)total balloon misses in current wave: " + missCounts[currWave - 1] + "\n" +
              "(score)total flings: " + gameFlings + "\n" +
              totWaveScores);
    }
 
    /// <summary>
    /// Each config completion restarts the mode through Init.
    /// </summary>
    private void ModeConfigurationCompleted(object obj, BalloonPopConfigEventArgs e)
    {
        Init();
    }
    
    #endregion
	
	
    #region INIT
    /// <summary>
    /// Resets the mode, reads player settings, and sizes the icon pool and fruit pool from the wave
    /// config. After a one-second wait it starts the first countdown. The config needs at least one
    /// wave, and its first wave at least one balloon.
    /// </summary>
    public void Init()
    {
        myMode = GameMode.Init;
        AudioListener.volume = 1.0f;
        isGamePaused = false;
        fruitActive = 0;
        
        fruitState = 0;
        
        updateNextBalloonTimerHUD = false;
        
        // Each option is on only when its stored int equals AudioPref.ON. A missing key reads as
        // the default 0.
        if(PlayerPrefs.GetInt("pf_sfxState") == AudioPref.ON)
        {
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
        
        totWaves = mgr_Config_BalloonPop.s_Instance.waves.Length;
        currWave = 1;
        lvlProgressDisplay.Text = "WAVE 1 OF " + mgr_Config_BalloonPop.s_Instance.waves.Length;
        
        // Durations are multiplied by the current Time.timeScale because WaitForSeconds and
        // iTween's default timing run on scaled time. At a scale of 2, 1.5 × 2 = 3 scaled seconds
        // still lasts 1.5 real seconds.
        wavePunchScaleLengthMIN = 1.5f * Time.timeScale;
        wavePunchScaleLengthMAX = 1.5f * Time.timeScale;
        
        progBarValueToLengthMIN = 0.4f * Time.timeScale;
        progBarValueToLengthMAX = 1.125f * Time.timeScale;
        
        timeBetweenWaves = 0.0f * Time.timeScale;
        
        gameFlings = 0.0f;
        
        
        // Hit/Miss array sizes are only used for debugging at the moment...
        hitCounts = new int[mgr_Config_BalloonPop.s_Instance.waves.Length];
        missCounts = new int[mgr_Config_BalloonPop.s_Instance.waves.Length];
        
        int tempPoppableBalloonCount = 0;
        int tempHighestBalloonCountAmongWaves = 0;
        
        iconPoolMAX = 0;
        
        // Sums balloons across all waves and finds the largest wave, which sets the icon pool
        // size. For waves of 6, 14 and 9 balloons, the pool holds 14 icons and 29 balloons are
        // added to the poppable total.
        for(int i = 0; i < mgr_Config_BalloonPop.s_Instance.waves.Length; i++)
        {
            tempPoppableBalloonCount = mgr_Config_BalloonPop.s_Instance.waves[i].balloons.Length;
            totPoppableBalloons += tempPoppableBalloonCount;

            if(tempPoppableBalloonCount > tempHighestBalloonCountAmongWaves)
                tempHighestBalloonCountAmongWaves = tempPoppableBalloonCount;
        }
 
        iconPoolMAX = tempHighestBalloonCountAmongWaves;
        
        totBalloonsPopped = 0;
        
        totPoppableBalloonsInCurrentWave = mgr_Config_BalloonPop.s_Instance.waves[0].balloons.Length;
        totBalloonsPoppedInCurrentWave = 0;
        
        // The first balloon of wave one is the HUD timer source until StartGame resets it for each
        // wave.
        nextActiveBalloon = mgr_Config_BalloonPop.s_Instance.waves[0].balloons[0].GetComponent<Mode_BalloonPop_Balloon>();
        
        // Set Balloon Icons HUD, hidden for now..
        balloonIcons = new GameObject[iconPoolMAX];
        balloonIconHUDPositions = new Vector3[iconPoolMAX];

        maxBalloonsInIconRow = 10;
        
        // Icons run ten per row, x stepping by 1 from -5 and rows dropping by 1.8. newPos.x++ uses
        // the value before incrementing, so icons 0–9 sit at x -5 to 4 with y 0, and icon 10
        // starts a second row at x -5, y -1.8.
        Vector3 newPos = new Vector3(-5.0f, 0.0f, 0.0f);
        float iconOffset = 1.8f;
        
        int numOfIconRows = 1;
        for(int i = 0; i < balloonIcons.Length; i++)
        {
            balloonIcons[i] = Instantiate(balloonIconPrefab) as GameObject;
            GameObject balloonIcon = balloonIcons[i];
            balloonIcon.name = "balloonIcon" + (i + 1);
            // Icons start hidden under the HUD object; BalloonIconIntro activates them for each
            // wave.
            balloonIcon.active = false;
            balloonIcon.transform.parent = ballooonIconHUD.transform;
            
            if(i >= maxBalloonsInIconRow && i % maxBalloonsInIconRow == 0)
            {
                newPos.x = -5.0f;
                numOfIconRows++;
            }
            
            balloonIconHUDPositions[i] = new Vector3(newPos.x++, -(numOfIconRows - 1) * iconOffset, 0);
            
            balloonIcon.transform.localPosition = balloonIconHUDPositions[i];
        }
        
        // Save the original position of the icons
        balloonIconHUDStartPos = ballooonIconHUD.transform.position;
        
        // Set up CD Objects
        cdStep = 3;
        // Primes both countdown sprites at their first frames, so they already show the right
        // image when StartCountdown activates them.
        cdSprite.PlayAnim(cdStep);
        
        cdWaveNumStep = 0;
        cdWaveNumSprite.PlayAnim(cdWaveNumStep);
        
        // Initialize kitchen...
        kitchen.SendMessage("Init");
        
        // I'm going to assume the knock score should be half way into the next gate...
        knockScore = lvlPointGates[currWave] / 2.0f;
        knockActive = false;
        
        // Get Fruit Pools...
        currFruitCount = 0;
        checkedOutFruits = 0;
        
        // Level 1 fruit pool...
        lvl1Fruits = new GameObject[lvlParents[currWave].GetChildCount()];
        
        for(int i = 0 ; i < lvl1Fruits.Length ; i ++)
        {
            lvl1Fruits[i] = lvlParents[currWave].GetChild(i).gameObject;
            lvl1Fruits[i].name += (i + 1);
        }
        
        currLvlFruits = lvl1Fruits;
        // End Level 1 Fruits
        
        // Get All Balloons
        InitializeBalloons();
           
        // Setup Input Zones
        SetInputZones();
        flickLocked = false;
            
        // The wait is scaled like the other durations, so StartCountdown comes about one real
        // second later.
        StartCoroutine(StartDelay(1.0f * Time.timeScale));
    }

    /// <summary>
    /// Sends Init with the 0-based wave index to every balloon in every wave, so each balloon knows
    /// its wave before any timer starts.
    /// </summary>
    private void InitializeBalloons()
    {
        Mode_BalloonPop_Balloon balloon;

        for(int i = 0; i < mgr_Config_BalloonPop.s_Instance.waves.Length; i++)
        {
            foreach(GameObject b in mgr_Config_BalloonPop.s_Instance.waves[i].balloons)
            {
                balloon = b.GetComponent<Mode_BalloonPop_Balloon>();
                balloon.SendMessage("Init", i);
            }
        }        
    }

    private IEnumerator StartDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        StartCountdown();
    }
    #endregion

    #region Wave Countdown
    /// <summary>
    /// Called for each wave, from the delayed start after Init and from StartNewWave. It shows the
    /// countdown and wave-number sprites, points the HUD timer at the current balloon, animates the
    /// icons in, and enters Countdown mode.
    /// </summary>
    public void StartCountdown()
    {
        cdStep = 3;
        cdObj.active = true;
        cdSprite.PlayAnim(cdStep);

        cdWaveNumStep = (currWave - 1);
        cdWaveNumObj.active = true;
        cdWaveNumSprite.PlayAnim(cdWaveNumStep);

        // Used to display timer on HUD...
        currentWaveTimer = mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons[mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length - 1].GetComponent<UltimateTimer>();
     
        updateNextBalloonTimerHUD = true;
        timeDisplay.Text = nextActiveBalloon.balloonTimer.DisplayTimer(nextActiveBalloon.balloonTimer.TimeLeft);
        
        CreateBalloonIconHUD();
        CountdownStep(cdStep);
        myMode = GameMode.Countdown;
    }
    
    /// <summary>
    /// The first step animates the sprites and uses a tween as a timer; the GO step, value 2, hands
    /// back to CDStepComplete when its punch ends.
    /// </summary>
    private void CountdownStep(int theStep)
    {
        if(theStep != 2)
        {
            // Start the common dialog call... Refrain from calling it when the CD dialog is changed to GO 
            Mode_BalloonPop_Orange.s_Instance.WaveCount(currWave - 1);
            
            // A move to the HUD's own position changes nothing on screen and acts as a timer. Its
            // length is wavePunchScaleLength, but at least MIN, so CDStepComplete fires once the
            // icons have popped in.
            iTween.MoveTo(ballooonIconHUD, iTween.Hash(
                "position", ballooonIconHUD.transform.position,
                "time", wavePunchScaleLength < wavePunchScaleLengthMIN ? wavePunchScaleLengthMIN : wavePunchScaleLength, "oncomplete", "CDStepComplete", "oncompletetarget", gameObject));
            
            iTween.PunchScale(cdWaveNumObj, iTween.Hash("amount", new Vector3(2.0f, 2.0f, 0.0f), "time", 1.5f * Time.timeScale));
            iTween.PunchScale(cdObj, iTween.Hash("amount", new Vector3(2.0f, 2.0f, 0.0f), "time", 1.5f * Time.timeScale));
        }
        else
        {
            // Start the GO system call...
            Mode_BalloonPop_Orange.s_Instance.RSG(theStep);
            
            // Only this punch carries a completion callback, so the GO step is what ends the
            // countdown.
            iTween.PunchScale(cdObj, iTween.Hash("amount", new Vector3(2.0f, 2.0f, 0.0f), "time", 1.5f * Time.timeScale, "oncomplete", "CDStepComplete", "oncompletetarget", gameObject));
        }
    }
    
    /// <summary>
    /// Runs twice per wave. With cdStep 3 it hides the wave number, switches to the GO frame,
    /// replays the step and loads the first fruit. With cdStep 2 it hides the sprite and starts
    /// play. The wave-number tween is stopped and its scale reset because PunchScale may still be
    /// running.
    /// </summary>
    private void CDStepComplete()
    {
        if(cdStep != 2)
        {
            iTween.Stop(cdWaveNumObj);
            cdWaveNumObj.transform.localScale = Vector3.one;
            
            cdWaveNumObj.active = false;
            cdStep = 2;
            cdSprite.PlayAnim(cdStep);
            CountdownStep(cdStep);
            LoadFruit();
        }
        else
        {
            cdObj.active = false;
            StartGame();
        }
    }
    #endregion

    #region Balloon ICONS Countdown
    
    /// <summary>
    /// Centres the icons for the current wave, then schedules each icon's intro with a staggered
    /// delay.
    /// </summary>
    private void CreateBalloonIconHUD()
    {
        ballooonIconHUD.transform.position = balloonIconHUDStartPos;
        
        // Calculate the offset of the entire icon hud...
        float iconHudOffset = 0.0f;
        float iconHudYOffsetAmount = 0.0f;
        
        // Short waves are centred by shifting the whole HUD. For example, 6 balloons give (10 - 6
        // + 1) × 0.5 = 2.5 to the right, and the single row is lowered by 0.9.
        if(mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length <= maxBalloonsInIconRow)
        {
            iconHudOffset = (maxBalloonsInIconRow - mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length + 1) * 0.5f;
            iconHudYOffsetAmount = -0.9f;
        }
        else
        {
            // Longer waves keep their full rows and centre only the partial last row. With 14
            // balloons, 14 - 10 × (14 / 10) = 4 are left over, and icons 10–13 shift right by (10
            // - 4) × 0.5 = 3. BalloonIconOutroFinish later returns each icon to its stored home
            // position.
            iconHudOffset = 0.5f;
            int leftOverBalloons = mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length - (maxBalloonsInIconRow * (mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length / maxBalloonsInIconRow));
            
            if(leftOverBalloons > 0)
            {
                int start = mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length - leftOverBalloons;
                for(int i = start; i < mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length; i++)
                {
                    balloonIcons[i].transform.localPosition += new Vector3((maxBalloonsInIconRow - leftOverBalloons) * 0.5f, 0.0f, 0.0f);
                }
            }
        }
        
        ballooonIconHUD.transform.position += new Vector3(iconHudOffset, iconHudYOffsetAmount, 0.0f);
        
        // Scale and Prepare Balloon Icons...
        wavePunchScaleLength = 0.0f;
        int numOfBalloonsInWave = mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length;
        float delayScale = 0.0f;
        for(int i = 0; i < numOfBalloonsInWave; i++)
        {
            // Each icon's delay is the running total, so icon i appears after (i + 1) × MAX / n.
            // With 6 balloons and MAX 1.5, that gives 0.25, 0.5 and so on up to 1.5, and the total
            // ends at MAX.
            delayScale = wavePunchScaleLength += wavePunchScaleLengthMAX / numOfBalloonsInWave;
            
            balloonIcons[i].transform.localScale = new Vector3(1f, 1f, 1f);
            StartCoroutine(BalloonIconIntro(balloonIcons[i], delayScale));
        }
    }

    /// <summary>
    /// Shows the icon after its delay, resets its sprite to frame 0 and punches it. The added sound
    /// plays when the tween starts.
    /// </summary>
    private IEnumerator BalloonIconIntro(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);

        go.active = true;
        BalloonIcon icon = go.GetComponent<BalloonIcon>();
        icon.gameObject.GetComponent<PackedSprite>().PlayAnim(0);
        iTween.PunchScale(go, iTween.Hash("amount", new Vector3(2.0f, 2.0f, 0.0f), "time", 0.5f * Time.timeScale, "onstart", "PlayBalloonIconAddedSE", "onstarttarget", gameObject));
    }
    
    private void PlayBalloonIconAddedSE()
    {
        if(isSFXActive)
            audio.PlayOneShot(balloonIconAdded);
    }
    
    /// <summary>
    /// Staggers the shrink of the current wave's icons in the same way, so progBarValueToLength
    /// ends at progBarValueToLengthMAX for EndCurrentWave.
    /// </summary>
    private void ClearBalloonIconHUD()
    {
        progBarValueToLength = 0.0f;
        
        int numOfBalloonsInWave = mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length;
        float delayScale = 0.0f;
        for(int i = 0; i < numOfBalloonsInWave; i++)
        {
            delayScale = progBarValueToLength += progBarValueToLengthMAX / numOfBalloonsInWave;
            
            StartCoroutine(BalloonIconOutro(balloonIcons[i], delayScale));
        }
    }

    /// <summary>
    /// Shrinks the icon to near zero, then passes it to BalloonIconOutroFinish inside a hashtable,
    /// because iTween completion callbacks take a single parameter.
    /// </summary>
    private IEnumerator BalloonIconOutro(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        iTween.ScaleTo(go, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.4f * Time.timeScale, "onstart", "PlayBalloonIconRemovedSE", "onstarttarget", gameObject, "oncomplete", "BalloonIconOutroFinish", "oncompleteparams", iTween.Hash("gameObject", go), "oncompletetarget", gameObject));
    }
    
    /// <summary>
    /// Resets the sprite, hides the icon and returns it to its home position, found by its index in
    /// the pool, ready for reuse in a later wave.
    /// </summary>
    private void BalloonIconOutroFinish(object completionObj)
    {
        Hashtable hash = completionObj as Hashtable;
        GameObject go = hash["gameObject"] as GameObject;
        
        go.transform.localPosition = new Vector3(0.0f, 25.0f, 0.0f);
        
        BalloonIcon icon = go.GetComponent<BalloonIcon>();
        icon.gameObject.GetComponent<PackedSprite>().PlayAnim(0);
        
        go.active = false;
        go.transform.localPosition = balloonIconHUDPositions[System.Array.IndexOf(balloonIcons, go)];
    }
    
    private void PlayBalloonIconRemovedSE()
    {
        if(isSFXActive)
            audio.PlayOneShot(balloonIconRemoved);
        
    }
    #endregion

    #region Start, Balloon Counter, and Wave Complete
    // A new round / level is starting...
    private void StartGame()
    {
        // Starts the theme for this wave, resets the per-wave counts and starts every balloon's
        // timer. It then fills the progress bar from 0 to 0.9 over the last balloon's
        // TotalTimeToRun divided by 1000 and scaled by timeScale. Flicks are read only after
        // myMode becomes PlayTime at the end.
        mgr_Audio_BalloonPop.s_Instance.PlayTheme(currWave - 1);
        
        totPoppableBalloonsInCurrentWave = mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons.Length;
        totBalloonsPoppedInCurrentWave = 0;
        
        nextActiveBalloon = mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons[0].GetComponent<Mode_BalloonPop_Balloon>();
 
        foreach(GameObject balloon in mgr_Config_BalloonPop.s_Instance.waves[currWave - 1].balloons)
        {
            Mode_BalloonPop_Balloon tempBal = balloon.GetComponent<Mode_BalloonPop_Balloon>();
            tempBal.StartBalloonTimer();
        }
        
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 0.90f, "time", (currentWaveTimer.TotalTimeToRun / 1000f) * Time.timeScale, "onupdate", "FillProgressHUD", "onupdatetarget", this.gameObject));
        myMode = GameMode.PlayTime;
    }

    // Called From the Balloon Class
    public void KillBalloon(int balloonIndex)
    {
        // balloonIndex picks the matching pool icon, so it must be the balloon's position within
        // its wave. The icon's tweens are stopped and its alpha and scale reset before the miss
        // animation, so an icon caught mid-intro still displays correctly. A miss counts as
        // popped, so misses alone can end a wave.
        GameObject go = balloonIcons[balloonIndex];
        iTween.Stop(go);

        go.renderer.material.color = new Color(go.renderer.material.color.r, go.renderer.material.color.g, go.renderer.material.color.b, 1.0f);
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.GetComponent<PackedSprite>().PlayAnim("ani_Miss");
        
        totBalloonMisses++;
        missCounts[currWave - 1]++;

        totBalloonsPopped++;
        totBalloonsPoppedInCurrentWave++;
        
        CheckForWaveCompletion();
    }
    
    public void ScoreBalloon(int balloonIndex)
    {
        // Mirrors KillBalloon, but records a hit and plays the score animation.
        GameObject go = balloonIcons[balloonIndex];
        iTween.Stop(go);
        
        go.renderer.material.color = new Color(go.renderer.material.color.r, go.renderer.material.color.g, go.renderer.material.color.b, 1.0f);
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.GetComponent<PackedSprite>().PlayAnim("ani_Score");
        
        totBalloonHits++;
        hitCounts[currWave - 1]++;

        totBalloonsPopped++;
        totBalloonsPoppedInCurrentWave++;
        
        CheckForWaveCompletion();
    }
    
    // Divert to Wave Completion or Game Over...
    private void CheckForWaveCompletion()
    {
        // Once every balloon of the wave is counted, the wave ends after timeBetweenWaves.
        if(totBalloonsPoppedInCurrentWave >= totPoppableBalloonsInCurrentWave)
        {
            StartCoroutine(EndCurrentWave(timeBetweenWaves));
        }
    }
    
    //End the level...
    private IEnumerator EndCurrentWave(float delay)
    {
        // Logs the wave's miss rate. Then it either ends the game, if every balloon in every wave
        // is counted, or runs the between-wave sequence.
        yield return new WaitForSeconds(delay);
        
        // GET MISS DATA FOR THIS ROUND
        Dictionary<string, string> flurryMissDict = new Dictionary<string, string>();

        float missPercentage = 0.0f;

        if(totPoppableBalloonsInCurrentWave > 0)
        {
            // For example, 2 misses out of 8 balloons gives 25, sent as the text 25.0.
            missPercentage = (((float)missCounts[currWave - 1] / (float)totPoppableBalloonsInCurrentWave) * 100f);
            string percentAsString = missPercentage.ToString("F1");
            
            flurryMissDict.Add("Miss Percentage", percentAsString);
            
            string flurryDataTitle = "g_Balloon_Wave_" + currWave.ToString() + "_Miss_Percentage";
            
            FlurryAndroid.logEvent(flurryDataTitle, flurryMissDict);
        }
        
        if(totBalloonsPopped >= totPoppableBalloons)
        {
            EndGame();
        }
        else
        {
            // The bar is set full, the wave is expired so LoadFruit stops, the icons leave, and
            // the bar drains from 1 to 0. The next wave starts 1.5 scaled seconds after the drain;
            // with timeScale 1, the drain takes 1.125 s and the next countdown begins after 2.625
            // s.
            lvlProgressDisplay.Value = 1.0f;
            WaveExpired();
            ClearBalloonIconHUD();
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", (progBarValueToLength < progBarValueToLengthMIN ? progBarValueToLengthMIN : progBarValueToLength), "onupdate", "FillProgressHUD", "onupdatetarget", this.gameObject));
            StartCoroutine(StartNewWave((progBarValueToLength < progBarValueToLengthMIN ? progBarValueToLengthMIN : progBarValueToLength) + 1.5f * Time.timeScale));
        }
    }
    #endregion

    /// <summary>
    /// Called by iTween each frame with the tweened value.
    /// </summary>
    private void FillProgressHUD(float percent)
    {
        lvlProgressDisplay.Value = percent;
    }
    
    /// <summary>
    /// currWave is advanced before StartCountdown, because StartCountdown reads the new wave's
    /// balloons.
    /// </summary>
    private IEnumerator StartNewWave(float delay)
    {
        yield return new WaitForSeconds(delay);

        NextLevel();
        StartCountdown();
    }
   
    private void EndGame()
    {
        GameOver();
    }
    
    #region Fruit Management
    public void FruitCheckOut()
    {
        checkedOutFruits++;
    }

    public void FruitCheckIn()
    {
        checkedOutFruits--;
    }
    

    /// <summary>
    /// The mode must leave WaveExpired before LoadFruit, or LoadFruit does nothing.
    /// </summary>
    public void ExtendedPlay()
    {
        myMode = GameMode.PlayTime;
        
        LoadFruit();
    }
    #endregion
    
    #region Balloon Management and Bonuses
    /// <summary>
    /// Takes fruits round-robin from currLvlFruits; with 5 fruits the indexes run 0, 1, 2, 3, 4, 0
    /// and so on. The chosen fruit becomes activeFruit and is handed to the serving board.
    /// </summary>
    public void LoadFruit()
    {
        if(myMode != GameMode.WaveExpired)
        {
            activeFruit = currLvlFruits[currFruitCount];
            activeFruit.active = true;
            
            FruitCheckOut();
            
            if(currFruitCount == currLvlFruits.Length - 1)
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
    /// Detaches the fruit from its parent and allows flicks by setting fruitState to 1.
    /// </summary>
    public void ServeFruit()
    {
        activeFruit.transform.parent = null;
        
        fruitState = 1;
        activeFruit.SendMessage("MoveOnServingBoard");
    }
    
    /// <summary>
    /// Also updates the WAVE n OF m label and restarts the fruit index at 0.
    /// </summary>
    public void NextLevel()
    {
        // Used for external bonus management...
        currWave++;
        lvlProgressDisplay.Text = "WAVE " + currWave + " OF " + mgr_Config_BalloonPop.s_Instance.waves.Length;
        
        currFruitCount = 0;
    }

    /// <summary>
    /// Waits, then plays the theme at index currWave.
    /// </summary>
    private IEnumerator NewTheme(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        mgr_Audio_BalloonPop.s_Instance.PlayTheme(currWave);

    }
    
    /// <summary>
    /// Entering WaveExpired makes LoadFruit a no-op. The active fruit and the serving board are
    /// reset, and the device vibrates if that option is on.
    /// </summary>
    public void WaveExpired()
    {
        myMode = GameMode.WaveExpired;
        
        activeFruit.SendMessage("ResetFruit");
        servingBoard.SendMessage("WaveExpired");
        
        if(s_Instance.isVibrationActive)
            Handheld.Vibrate();
    }
    #endregion

    #region Game Over Stuff...
    /// <summary>
    /// Hides the pause button, logs completion, shows message 0, and opens the results after about
    /// 3.5 real seconds through ResultsDelay.
    /// </summary>
    public void GameOver()
    {
        myMode = GameMode.GameOver;
        pauseButton.gameObject.active = false;
        FlurryAndroid.logEvent("g_Games Completed_MODE_BALLOON_POP");
        
        GameStats();
        StartCoroutine(ShowMessage(0));
        StartCoroutine(ResultsDelay(3.5f * Time.timeScale));
    }

    /// <summary>
    /// Hides the message object before ShowMessage turns it back on.
    /// </summary>
    private void GameStats()
    {
        messages.active = false;
    }
    
    /// <summary>
    /// Hides the message before the results, since message 0 has no completion callback of its own.
    /// </summary>
    private IEnumerator ResultsDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        messages.active = false;
        ResultsScreen();
    }

    /// <summary>
    /// For the lite version without the purchase flag set to 1, an ad is requested before the
    /// results panel comes in.
    /// </summary>
    private void ResultsScreen()
    {
        if(isLiteVersion)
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
    #endregion

    #region Key Messages...
    /// <summary>
    /// Does nothing unless isSpecialActive is on. It stops any running message tween, waits 0.1 s,
    /// resets the scale and shows frame theMessage. Message 0 scales in over 3 s and stays visible;
    /// any other message scales in over 1.5 s and MessageComplete then hides it.
    /// </summary>
    public IEnumerator ShowMessage(int theMessage)
    {
        if(isSpecialActive)
        {
            iTween.Stop(messages);
            yield return new WaitForSeconds(0.1f);
            messages.transform.localScale = new Vector3(1f, 1f, 1f);
            messages.active = true;
            messageSprite.PlayAnim(theMessage);
            
            if(theMessage == 0)
            {
                // Game Over...
                iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1.0f), "time", 3.0f * Time.timeScale));
            }
            else
            {
                // Everything else...
                iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1.0f), "time", 1.5f * Time.timeScale, "oncomplete", "MessageComplete", "oncompletetarget", gameObject));
            }
        }
    }
    
    public void MessageComplete()
    {
        messages.active = false;
    }
    
    /// <summary>
    /// Same effect as MessageComplete.
    /// </summary>
    public void MessageCompleteLvlUp()
    {
        messages.active = false;
    }
    #endregion
    
    #region Flick Zone Controls
	/// <summary>
	/// The zone is half the screen wide, centred, and the bottom quarter tall. On a 480 × 800
	/// screen it spans x 120–360 and y 0–200, with y measured from the bottom.
	/// </summary>
	private void SetInputZones()
	{
	    float flickWidth = Screen.width * 0.5f; 
	    float flickDist = Screen.height * 0.25f;
	    
	    float flickLeftX = flickWidth - (Screen.width * 0.5f) / 2;
	    
	    flickZone.x = flickLeftX;
	    flickZone.y = 0.0f;
	    flickZone.width = flickWidth;
	    flickZone.height = flickDist;

		// A width of 320 or less gives myPlatform 0, and anything wider gives 2, which selects the
		// height-based divisors in Update.
		if(mgr_Settings.s_Instance.screenWidth <= 320)// old iphone (320 x 480)
	    {
	        myPlatform = 0;
	    }
	    else if(mgr_Settings.s_Instance.screenWidth > 320 && mgr_Settings.s_Instance.screenWidth <= 640)
	    {
	        myPlatform = 2;
	    }
	    else // android
	    {
	        myPlatform = 2;
	    }
	}
    #endregion
	
    #region PAUSE
   
    /// <summary>
    /// Unity passes true when the app is suspended and false when it returns.
    /// </summary>
    public void OnApplicationPause(bool theState)
    {
        if(theState == false)
        {
            // Resume Game...
            FlurryAndroid.logEvent("g_App Resumed");
            
            // Returning mid-game opens the pause menu, which also freezes time.
            if(myMode != GameMode.GameOver && myMode != GameMode.Results && myMode != GameMode.Init)
            {
                PauseGame();
            }
			
            if(mgr_Settings.s_Instance.isGoogleBuild)
            {
                // Unless a results video caused the suspension, the counter is reset to 0, so the
                // next results screen raises it to 1 and tries a video.
                if(isLiteVersion && !vungleAdPlaying)
                {
                    PlayerPrefs.SetInt("Results_Interstitial_Manager", 0);
                }
                
                VungleAndroid.onResume();
            }
            else if(mgr_Settings.s_Instance.isAmazonBuild)
            {
                // Nothing for now...
            }
            else
            {
                Debug.LogError("Could not determine Android build target!");
            }
        }
        else
        {
            // Pause Game...
            FlurryAndroid.logEvent("g_App Suspended");
         
            if(mgr_Settings.s_Instance.isGoogleBuild)
            {
                VungleAndroid.onPause();
            }
            else if(mgr_Settings.s_Instance.isAmazonBuild)
            {
                // Nothing for now...
            }
            else
            {
                Debug.LogError("Could not determine Android build target!");
            }
        }
    }
   
    /// <summary>
    /// Shown only on the Google build; PauseGame calls it for lite players without the purchase.
    /// </summary>
    private void CreatePauseMenuAdBanner()
    {
        if(mgr_Settings.s_Instance.isGoogleBuild)
        {
            MoPubAndroid.createBanner("YOUR_MOPUB_PAUSE_AD_UNIT_ID", MoPubAdPlacement.TopCenter);
            MoPubAndroid.hideBanner(false);
        }
        else if(mgr_Settings.s_Instance.isAmazonBuild)
        {
            // Nothing for now...
        }
        else
        {
            Debug.LogError("Could not determine Android build target!");
        }
    }
    
    private void DestroyPauseMenuAdBanner()
    {
        if(mgr_Settings.s_Instance.isGoogleBuild)
        {
            MoPubAndroid.hideBanner(true);
        }
        else if(mgr_Settings.s_Instance.isAmazonBuild)
        {
            // Nothing for now...
        }
        else
        {
            Debug.LogError("Could not determine Android build target!");
        }
    }
    
    /// <summary>
    /// Alternates between a video ad and a banner, using a counter saved in PlayerPrefs. With no
    /// key it stores 1 and picks video; at 1 it rises to 2, resets to 0 and picks the banner; at 0
    /// it rises to 1 and picks video again.
    /// </summary>
    private void CreateResultsMenuAdBanner()
    {
        bool useManager = false;
        
        if(PlayerPrefs.HasKey("Results_Interstitial_Manager"))
        {
            // Increment by one...
            PlayerPrefs.SetInt("Results_Interstitial_Manager", PlayerPrefs.GetInt("Results_Interstitial_Manager") + 1);
            
            // Check value...
            if(PlayerPrefs.GetInt("Results_Interstitial_Manager") < 2)
            {
                useManager = true;
            }
            else
            {
                // Reset back to 0 and always show ad...
                PlayerPrefs.SetInt("Results_Interstitial_Manager", 0);
            }
        }
        else
        {
            PlayerPrefs.SetInt("Results_Interstitial_Manager", 1);
            useManager = true;
        }
        
        // When the counter option is off, every results screen tries a video.
        if(!useVungleInterstialManager)
            useManager = true;


        if(mgr_Settings.s_Instance.isGoogleBuild)
        {
            // The banner is the fallback when it is the banner's turn or no video is available.
            if(useManager && VungleAndroid.isVideoAvailable())
            {
                vungleAdPlaying = true;
                VungleAndroid.displayIncentivizedAdvert(false);
            }
            else
            {
                MoPubAndroid.createBanner("YOUR_MOPUB_RESULTS_AD_UNIT_ID", MoPubAdPlacement.TopCenter); // mopub zone
                MoPubAndroid.hideBanner(false);
            }
        }
        else if(mgr_Settings.s_Instance.isAmazonBuild)
        {
            // Nothing for now...
        }
        else
        {
            Debug.LogError("Could not determine Android build target!");
        }
    }
    #endregion
	
    #region IAP--------
    public void PurchasePauseAlertCancel()
    {
        PurchaseCleanup();
    }
    
    /// <summary>
    /// Logs the choice, closes the purchase popups, then opens the full-version product page.
    /// </summary>
    public void PurchasePauseAlertFullVersion()
    {
        FlurryAndroid.logEvent("m_Full Version Launched From Pause Menu");
        PurchaseCleanup();
		      
	    Application.OpenURL("http://fullversion.example/android");     // Official Android Product Page
    }
    
    /// <summary>
    /// Checks connectivity, then billing support from settings, before starting the purchase. The
    /// result arrives through purchaseSucceededEvent or purchaseFailedEvent, and both close the
    /// progress dialog.
    /// </summary>
    public void PurchasePauseAlertRemoveAds()
    {
        FlurryAndroid.logEvent("m_Remove Ads Launched From Pause Menu");
        
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            if(mgr_Settings.s_Instance.isBillingSupported)
            {
                EtceteraAndroid.showProgressDialog("Processing", "Please Wait...");
                GoogleIAB.purchaseProduct(mgr_AndroidInput.IAP_REMOVE_ADS);
            }
            else
            {
                string message ="User is not allowed to authorize payment.";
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
		      
	    Application.OpenURL("http://fullversion.example/android");     // Official Android Product Page
        
    }
    
    /// <summary>
    /// Same flow as the pause-menu version, logged under the results menu.
    /// </summary>
    public void PurchaseResultsAlertRemoveAds()
    {
        FlurryAndroid.logEvent("m_Remove Ads Launched From Results Menu");
        
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            if(mgr_Settings.s_Instance.isBillingSupported)
            {
                EtceteraAndroid.showProgressDialog("Processing", "Please Wait...");
                GoogleIAB.purchaseProduct(mgr_AndroidInput.IAP_REMOVE_ADS);
            }
            else
            {
                string message ="User is not allowed to authorize payment.";
                EtceteraAndroid.showAlert("Error", message, "OK");
            }
        }
        else
        {
            EtceteraAndroid.showAlert("No Internet Connection", "Making a purchase requires a connection to the internet.", "OK");
        }
    }

    /// <summary>
    /// Other product ids are ignored. The flag saved here is what Start, PauseGame and
    /// ResultsScreen read to skip ads.
    /// </summary>
    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        if(purchase.productId == mgr_AndroidInput.IAP_REMOVE_ADS)
        {
            EncryptedPlayerPrefs.SetInt("AOKCLT_IAP_REMADS Purchased", 1);
            UnlockAds();
            PurchaseCleanup();
        }
    }

    /// <summary>
    /// Closes the popups and dialog before showing the failure alert.
    /// </summary>
    private void purchaseFailedEvent(string error)
    {
        PurchaseCleanup();
        EtceteraAndroid.showAlert("Purchase Failed", "The purchased failed to complete.", "Okay");
    }

    private void AlertButtonClicked(string buttonName)
    {
    }

    /// <summary>
    /// Removes the banner and shows the title objects that FormatResultsMenuForAdsEnabled hid.
    /// </summary>
    private void UnlockAds()
    {
        MoPubAndroid.destroyBanner();

        titleKitchen.gameObject.SetActiveRecursively(true);
        titleCarnage.gameObject.SetActiveRecursively(true);
        titleSplat.gameObject.SetActiveRecursively(true);        
    }
    
    /// <summary>
    /// Closes the progress dialog and both popups, and fades both overlays out. ignoretimescale
    /// lets the fade run while the game is paused at timeScale 0.
    /// </summary>
    public void PurchaseCleanup()
    {
        EtceteraAndroid.hideProgressDialog();
        IAP_PauseAlertPopup.HideAlert();
        IAP_ResultsAlertPopup.HideAlert();

        iTween.FadeTo(blackScreen, iTween.Hash("alpha", 0.0f, "time", 0.5f, "ignoretimescale", true));
        iTween.FadeTo(blackScreenRes, iTween.Hash("alpha", 0.0f, "time", 0.5f, "ignoretimescale", true));
    }
    #endregion

    
    #region IAP Alerts
    
    #region PAUSE
    
    /// <summary>
    /// Dims the pause screen to half alpha over 0.5 real seconds and shows the remove-ads popup.
    /// lastIAPButtonPressed records which menu opened it.
    /// </summary>
    public void PurchaseAdRemovalFromPause()
    {
        lastIAPButtonPressed = "PAUSE";
        
        FlurryAndroid.logEvent("g_Upgrade Button Launched From Pause Menu");
        
        blackScreen.active = true;
        
        float fadeTime = 0.5f;
        iTween.FadeTo(blackScreen, iTween.Hash("alpha", 0.5f, "time", fadeTime, "ignoretimescale", true));
        IAP_PauseAlertPopup.ShowAlert();
    }
    #endregion

    #region RESULTS
    
    /// <summary>
    /// Results-screen counterpart of PurchaseAdRemovalFromPause, using its own overlay and popup.
    /// </summary>
    public void PurchaseAdRemovalFromResults()
    {
        lastIAPButtonPressed = "RESULTS";
        
        FlurryAndroid.logEvent("g_Upgrade Button Launched From Results Menu");
        
        blackScreenRes.active = true;
        
        float fadeTime = 0.5f;
        iTween.FadeTo(blackScreenRes, iTween.Hash("alpha", 0.5f, "time", fadeTime, "ignoretimescale", true));
        IAP_ResultsAlertPopup.ShowAlert();
    }
    #endregion

    #endregion
    
    #region Remove ResultsMenu Ad

    /// <summary>
    /// Hides the banner with hideBanner(true), as DestroyPauseMenuAdBanner does on the Google
    /// build.
    /// </summary>
    private void DestroyResultsMenuAdBanner()
    {
        MoPubAndroid.hideBanner(true);
    }
    #endregion
    
    /// <summary>
    /// Cancels any camera shake, shows the pause panel at once, and adds an ad banner for lite
    /// players without the purchase. It then mutes audio and sets timeScale to 0, which halts
    /// WaitForSeconds coroutines and scaled tweens until ResumeGame.
    /// </summary>
    public void PauseGame()
    {
        myCam.SendMessage("CancelShake");
        gameMenu.BringInImmediate("pnl_Pause");
        
        isGamePaused = true;
        
        if(isLiteVersion)
        {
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
        
        AudioListener.volume = 0.0f;
        Time.timeScale = 0.0f;
    }
    
    /// <summary>
    /// Time resumes at a scale of 2, the same value RestartDelay and MainMenuDelay set before
    /// leaving the scene.
    /// </summary>
    public void ResumeGame()
    {
        gameMenu.BringInImmediate("pnl_Game");

        Time.timeScale = 2.0f;
        AudioListener.volume = 1.0f;        
        
        isGamePaused = false;
        
        if(isLiteVersion)
        {
            DestroyPauseMenuAdBanner();
        }
    }

    /// <summary>
    /// Fades the theme and shows the loading text before reloading this scene.
    /// </summary>
    public void RestartGame()
    {
        mgr_Audio_BalloonPop.s_Instance.FadeOutTheme();

        pauseLoadingTxtGO.active = true;
        
        StartCoroutine(RestartDelay(0.5f * Time.timeScale));
    }
    
    private IEnumerator RestartDelay(float waitTime)
    {
        // Setting timeScale to 2 first matters when called from pause, because WaitForSeconds
        // never finishes at scale 0.
        Time.timeScale = 2.0f;
        
        yield return new WaitForSeconds(waitTime);
        
        if(isLiteVersion)
        {
            DestroyPauseMenuAdBanner();
        }
        
        Application.LoadLevel("Mode_BalloonPop");
    }

    /// <summary>
    /// Fades the theme, shows the loading text and sets pf_fromGame to 1, then loads the Menu scene
    /// after a short wait.
    /// </summary>
    public void MainMenu()
    {
        mgr_Audio_BalloonPop.s_Instance.FadeOutTheme();

        pauseLoadingTxtGO.active = true;
        
        // This reset the lvl state for the menu...
        PlayerPrefs.SetInt("pf_fromGame", 1);
        
        StartCoroutine(MainMenuDelay(0.5f * Time.timeScale));
    }
    
    /// <summary>
    /// Same timeScale handling as RestartDelay, then removes the pause banner for lite players and
    /// loads the Menu scene.
    /// </summary>
    private IEnumerator MainMenuDelay(float waitTime)
    {
        Time.timeScale = 2.0f;
        
        yield return new WaitForSeconds(waitTime);
        
        if(isLiteVersion)
        {
            DestroyPauseMenuAdBanner();
        }
        
        Application.LoadLevel("Menu");
    }

    /// <summary>
    /// Rect.Contains includes the minimum edges and excludes the maximum ones.
    /// </summary>
    public bool IsFingerInsideBounds(Vector2 touchPosition, Rect analogBounds)
    {
        return analogBounds.Contains(touchPosition);
    }

    #region Android Hardware Handlers

    /// <summary>
    /// During active play, the back key pauses. Otherwise, in the lite version, it closes the pause
    /// purchase popup if that popup is showing.
    /// </summary>
    private void OnAndroidHardwareBackButton(KeyCode keyCode)
    {
        if(!isGamePaused && myMode != GameMode.GameOver && myMode != GameMode.Results && myMode != GameMode.Init)
        {
            PauseGame();
        }
        else if(isLiteVersion && IAP_PauseAlertPopup.isShowing)
        {
            // Pressing back a second time will cancel the Pause Alert Popup...
            PurchaseCleanup();
        }
    }

    /// <summary>
    /// Pauses during active play only; otherwise the menu key does nothing.
    /// </summary>
    private void OnAndroidHardwareMenuButton(KeyCode keyCode)
    {
        if(!isGamePaused && myMode != GameMode.GameOver && myMode != GameMode.Results && myMode != GameMode.Init)
        {
            PauseGame();
        }
    }
    #endregion
}
