// Comment the next line to release this script
#define DEBUG

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class mgr_Menu : MonoBehaviour
{
	#region Class Members
	public static mgr_Menu s_Instance;
	
	public GameObject liteModeSelectSplat;
	public GameObject liteModeSelectDrip;
	public float menuDelay;
	public UIPanelManager mainMenu;
	public GameObject blackScreen;
	private Material matBlackScreen;
	private bool isParadeRunning;
	public GameObject fruitParent;
	public GameObject[] fruitParade;
	public Vector3 paradeStartPos;
	private int nextFruit;
	public GameObject adBanner;
	
	[HideInInspector]
	public bool isLiteVersion;
	
	public GameObject aoPaidDescription; // Jira 4624
	public GameObject aoLiteDescription; // Jira 4624
	public AlertPopup IAP_MenuAlertPopup;
	
	public GameObject aboutPnl; // Jira 1079: About Panel
	public GameObject aboutOrange;
	public GameObject aboutTitle;
	
	public UltimateTimer iap_Orange_Timer; // Jira-1146: ad banner addition 
	
	public Vector3 youtubeBtnAdDisabledPos;
	public Vector3 whatsNewAdDisabledPos;
	
	public Vector3 aboutAdEnabledPos;
	public Vector3 aboutOrangeAdEnabledPos;
	public Vector3 aboutTitleAsEnabledPos;
	
	public Vector3 aboutAdDisabledPos;
	public Vector3 aboutOrangeAdDisabledPos;
	public Vector3 aboutTitleAdDisabledPos;
	
	[HideInInspector]
	public MoPubAndroidManager adManager;
	public GUITexture newsImage;
	
	public GameObject adLaunchButton;
	public GameObject adDismissButton;
	
	public UIButton appleButton;
	public UIButton bananaButton;
	public UIButton tomatoButton;
	public UIButton cantaloupeButton;
	public UIButton pineappleButton;
	public UIButton strawberryButton;
	public UIButton figglecornButton;
	
	public UIButton whatsNewToMainMenuButton;
	
	public SpriteText[] resetConfirmTxts;
	public SpriteText[] resetConfirmTxtsLite;
	
	public GameObject YouTubeGO;
	public GameObject YouTubeGOLite;
	
	public UIStateToggleBtn specFXBtn;
	public UIStateToggleBtn specFXBtnLite;
	
	public GameObject gameCenterGO;
	
	public GameObject whatsNewGO;
	public GameObject whatsNewGOLite;
	
	public GameObject IAP_ZeroAdsGO; //jira-1096 IAP formatting added
	public GameObject IAP_OrangeBtn;
	
	public GameObject RestorePurchasesButton;
	
	public GameObject menuOrange;
	public GameObject loadingOrange;
	public Vector3 orangeRestPos;
	
	public GameObject titlePresents;
	public GameObject titleKitchen;
	public GameObject titleCarnage;
	public GameObject titleSplat;
	
	public Transform[] presentsPos;
	public Transform[] titleKitchenPos;
	public Transform[] titleCarnagePos;
	public Transform[] titleSplatPos;
	
	public AudioClip sfx_Swish;
	public AudioClip sfx_Knife;
	
	private float startTime;
	private float elapsedTime;
	
	public float spawnInterval;
	
	public UIStateToggleBtn sfxButton;
	public UIStateToggleBtn musButton;
	public UIStateToggleBtn fvoiceButton;
	private UIStateToggleBtn specialButton;
	private UIStateToggleBtn vibrationButton;
	
	public UIStateToggleBtn vibBtn;
	public UIStateToggleBtn vibBtnLite;
	
	public GameObject menuTutBtnGO;
	public GameObject menuScoreSplats;
	public SpriteText menuScoreTxt;
	public SpriteText menuLvlTxt;
	
	public GameObject pnlSplash;
	public GameObject pnlMenu;
	
	public SpriteText resetConfirmTxt;
	
	public UIButton[] changePanelButtons;
	
	public string rootPanel; // name of the root panel for default operation
	public string[] panelsWithBackCapability; // panels that have back button capability
	public string[] panelsTransitionedFromBackInput; // corresponding back destination panel for a back capable panel on same index
	private bool introFinished = false;
	#endregion
	
	// 1.5 Addition
	#region Lite Version Methods
	void AddLiteListeners()
	{
		MoPubAndroidManager.onAdLoadedEvent += onAdLoaded;
		MoPubAndroidManager.onAdFailedEvent += onAdFailed;

		if( mgr_Settings.s_Instance.isGoogleBuild )
		{
			Debug.Log("adding lite listeners");
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		}
		else if( mgr_Settings.s_Instance.isAmazonBuild )
		{
		}
		else
		{
			Debug.LogError("Could not determine Android build target.");
		}
	}
	
	void OnEnable()
	{
		// listen for alert clicks specific to exiting game
		EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;
		
		if( isLiteVersion )
		{
			AddLiteListeners();
		}
	}

	void OnDisable()
	{
		// make sure to deregister any events when changing levels!
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
		
		if( isLiteVersion )
		{
			MoPubAndroidManager.onAdLoadedEvent -= onAdLoaded;
			MoPubAndroidManager.onAdFailedEvent -= onAdFailed;
			
			if( mgr_Settings.s_Instance.isGoogleBuild )
			{
				GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
				GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
			}
			else if( mgr_Settings.s_Instance.isAmazonBuild )
			{
			}
		}
	}
	
	void onAdLoaded()
	{
	}
	
	void onAdFailed()
	{
	}
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
		if( purchase.productId == mgr_AndroidInput.IAP_REMOVE_ADS )
		{
			EncryptedPlayerPrefs.SetInt( "AOKCLT_IAP_REMADS Purchased", 1 );
			UnlockAds();
			PurchaseCleanup();
			EtceteraAndroid.showAlert( "Purchase Successful", "The purchase successfully completed.", "Okay" );
			return;
		}
	}
	
	void purchaseFailedEvent( string error )
	{
		Debug.Log("purchaseFailedEvent: " + error);
		PurchaseCleanup();
		EtceteraAndroid.showAlert( "Purchase Failed", "The purchased failed to complete. Make sure you are connected to the Internet and try again.", "Okay" );
	}
	
	void UnlockAds()
	{
		MoPubAndroid.destroyBanner();
		
		// reset title positions to removeAds state
		titleKitchen.transform.position = titleKitchenPos[3].position;
		titleKitchen.transform.eulerAngles = titleKitchenPos[3].eulerAngles;
		titleKitchen.transform.localScale = titleKitchenPos[3].localScale;
		
		titleCarnage.transform.position = titleCarnagePos[3].position;
		titleCarnage.transform.eulerAngles = titleCarnagePos[3].eulerAngles;
		titleCarnage.transform.localScale = titleCarnagePos[3].localScale;
		
		titleSplat.transform.position = titleSplatPos[3].position;
		titleSplat.transform.eulerAngles = titleSplatPos[3].eulerAngles;
		titleSplat.transform.localScale = titleSplatPos[3].localScale;
		
		titleKitchen.SetActiveRecursively( true );
		titleCarnage.SetActiveRecursively( true );
		titleSplat.SetActiveRecursively( true );
		
		iTween.MoveTo (titleKitchen, iTween.Hash( "position", titleKitchenPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleCarnage, iTween.Hash( "position", titleCarnagePos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleSplat, iTween.Hash( "position", titleSplatPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		
		// Format About Menu for Ads Disabled
		FormatAboutMenuForAdsDisabled();
	}
	
	void InitializeAdsDisabled()
	{
		MoPubAndroid.destroyBanner();
		
		// Format About Menu for Ads Disabled
		FormatAboutMenuForAdsDisabled();
	}
	
	void PurchaseCleanup()
	{
		EtceteraAndroid.hideProgressDialog();
		
		IAP_MenuAlertPopup.HideAlert();
		
		iTween.FadeTo( blackScreen, 0.0f, 0.5f);
		
		if( iap_Orange_Timer != null )
			iap_Orange_Timer.StartTimer();
	}
	#endregion
	
	//  Android Check: Yes
	#region Unity Methods
	public void Awake()
	{
		Application.targetFrameRate = 30;
		
		Init();
	}
	
	public void Start()
	{
		if( !mgr_Settings.s_Instance )
		{
			Instantiate( Resources.Load( "pf_Settings" ) );
			DontDestroyOnLoad( mgr_Settings.s_Instance );
		}
		
		// Initializes the What's New menu button behavior
		whatsNewToMainMenuButton.AddInputDelegate( OnWhatsNewButtonInput );
		
		// Lite Version Check
		GameObject isLiteFound = GameObject.Find("mgr_LiteVersion");
		
		if( isLiteFound != null )
		{
			isLiteVersion = true;
			
			// Android MoPub Manager Instantiate
			if( mgr_Settings.s_Instance.isGoogleBuild )
			{
				GameObject gmoPubManager = Instantiate( Resources.Load( "MoPubAndroidManager" ) ) as GameObject;
				adManager = gmoPubManager.GetComponent<MoPubAndroidManager>();
				
				Instantiate( Resources.Load( "VungleAndroidManager" ) );
				VungleAndroid.init( "YOUR_VUNGLE_APP_ID" );
			}
			else if( mgr_Settings.s_Instance.isAmazonBuild )
			{
			}
			else
			{
				Debug.LogError("Could not determine Android build target.");
			}
							
			AddLiteListeners();
			
			// None of these WINS options are available on lite version
			whatsNewGO.SetActiveRecursively( false );
			YouTubeGO.SetActiveRecursively( false );
			specFXBtn.gameObject.SetActiveRecursively( false );
			vibBtn.gameObject.SetActiveRecursively( false );
			
			// jira-1128
			GameObject restoreButtonIOS = GameObject.Find( "txt_Confirm3_iOS" );
			GameObject restoreButtonAndroid = GameObject.Find( "txt_Confirm3_Android" );
			
			if( restoreButtonIOS != null )
			{
				resetConfirmTxts[2] = restoreButtonIOS.GetComponent<SpriteText>();
			}
			else if( restoreButtonAndroid != null )
			{
				resetConfirmTxts[2] = restoreButtonAndroid.GetComponent<SpriteText>();
			}
			
			foreach( SpriteText resetText in resetConfirmTxts )
			{
				resetText.gameObject.SetActiveRecursively( false );
			}
			//jira-1128
			
			RestorePurchasesButton.SetActiveRecursively( true );
			
			// Jira 1096 IAP formatting added
			IAP_ZeroAdsGO.SetActiveRecursively( true );
			
			// Jira 1096 IAP formatting added
			StartCoroutine( StartTimer() );
			
			// jira-1124 placing removeAds check code in Start, since settings file loading is too late in Awake.
			if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
			{
				if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) == 1 )
				{
					InitializeAdsDisabled();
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
			
			YouTubeGOLite.SetActiveRecursively( false );
			whatsNewGOLite.SetActiveRecursively( false );
			specFXBtnLite.gameObject.SetActiveRecursively( false );
			vibBtnLite.gameObject.SetActiveRecursively( false );
			
			foreach( SpriteText resetText in resetConfirmTxtsLite )
			{
				resetText.gameObject.SetActiveRecursively( false );
			}
		}
		
		// jira-1079 dependent on lite version determination
		InitOptionsWithLiteVersionDependencies();
		
		AskForReview();
	}
	
	void AskForReview()
	{
		if( mgr_Settings.s_Instance.isGoogleBuild )
		{
			if (isLiteVersion)
			{
				EtceteraAndroid.askForReview( 2, 1, 1, "Rate Kitchen Carnage Lite!", "Hey Fruitslinger, please leave us a review! Good ratings help support game improvements, new characters, and free upgrades. Knife!", false );
			}
			else
			{
				EtceteraAndroid.askForReview( 2, 1, 1, "Rate Kitchen Carnage!", "Hey Fruitslinger, please leave us a review! Good ratings help support game improvements, new characters, and free upgrades. Knife!", false );
			}
		}
		else if( mgr_Settings.s_Instance.isAmazonBuild )
		{
			if( !isLiteVersion )
			{
				EtceteraAndroid.askForReview( 2, 1, 1, "Rate Kitchen Carnage!", "Hey Fruitslinger, please leave us a review! Good ratings help support game improvements, new characters, and free upgrades. Knife!", true );
			}
		}
	}
	
	IEnumerator StartTimer()
	{
		yield return null;
		iap_Orange_Timer.UltimateTimerEventComplete += IAPOrangeTimerComplete;
		iap_Orange_Timer.SetTimer( 15 * 1000, 1, true );
		iap_Orange_Timer.StartTimer();
	}
	
	// jira-1079:
	// -init options correct for KCL and about menu setup correct for KCL
	void InitOptionsWithLiteVersionDependencies()
	{
		if( !PlayerPrefs.HasKey( "pf_musState" ))
		{
			musButton.SetToggleState( 1 );
			PlayerPrefs.SetInt ( "pf_musState", 1 );
			mgr_Music.s_Instance.PlayMusic();
		}
		else
		{
			int musState = PlayerPrefs.GetInt( "pf_musState" );
			musButton.SetToggleState( musState );
			if( musButton.StateNum == 1 )
			{
				mgr_Music.s_Instance.PlayMusic();
			}
		}
		
		specialButton = isLiteVersion ? specFXBtnLite : specFXBtn;
		
		if( !PlayerPrefs.HasKey( "pf_specialState" ))
		{
			specialButton.SetToggleState( 1 );
			PlayerPrefs.SetInt ( "pf_specialState", 1 );
		}
		else
		{
			int specialState = PlayerPrefs.GetInt( "pf_specialState" );
			specialButton.SetToggleState( specialState );
		}
		
		vibrationButton = isLiteVersion ? vibBtnLite : vibBtn;
		
		if( mgr_Settings.s_Instance.iPlatform == 2 ) // KCL
		{
			if( !PlayerPrefs.HasKey( "pf_vibrationState" ))
			{
				vibrationButton.SetToggleState( 0 );
				PlayerPrefs.SetInt ( "pf_vibrationState", 0 );
			}
			else
			{
				int vibrationState = PlayerPrefs.GetInt( "pf_vibrationState" );
				vibrationButton.SetToggleState( vibrationState );
			}
		}
		else
		{
			vibrationButton.gameObject.SetActiveRecursively( false );
		}
	}
	
	void InitializeAdsEnabled()
	{
		// Format About Menu for Ads Enabled
		FormatAboutMenuForAdsEnabled();
	}
	
	void FormatAboutMenuForAdsEnabled()
	{
		aoLiteDescription.SetActiveRecursively( true );
		aoPaidDescription.SetActiveRecursively( false );
		
		aboutPnl.gameObject.transform.localPosition = aboutAdEnabledPos;
		aboutOrange.gameObject.transform.localPosition = aboutOrangeAdEnabledPos;
		aboutTitle.gameObject.transform.localPosition = aboutTitleAsEnabledPos;
	}
	
	void FormatAboutMenuForAdsDisabled()
	{
		aoLiteDescription.SetActiveRecursively( false );
		aoPaidDescription.SetActiveRecursively( true );
		
		aboutPnl.gameObject.transform.localPosition = aboutAdDisabledPos;
		aboutOrange.gameObject.transform.localPosition = aboutOrangeAdDisabledPos;
		aboutTitle.gameObject.transform.localPosition = aboutTitleAdDisabledPos;
	}
	
	void CreateFirstAdBanner()
	{
		// hide titles so they are not above the banner ad
		// jira-1333 hide titles and show in conflicts with transitions that also hide/show titles
		titleKitchen.gameObject.SetActiveRecursively( false );
		titleCarnage.gameObject.SetActiveRecursively( false );
		titleSplat.gameObject.SetActiveRecursively( false );
		
		MoPubAndroid.createBanner( "YOUR_MOPUB_AD_UNIT_ID", MoPubAdPlacement.TopCenter );
		
		// jira-1333 removed MopubBanner.unity scene and added banner code directly on Main Menu
		MoPubAndroid.hideBanner(false);
	}
	
	//  Android Check: ???
	void OnDestroy()
	{
		// jira-1146 adding iap timer code ...
		if( isLiteVersion )
		{
			iap_Orange_Timer.UltimateTimerEventComplete -= IAPOrangeTimerComplete;
		}
		
		// jira-1175
		mgr_AndroidInput.s_Instance.RemoveHardwareBackButtonInputDelegate( OnAndroidHardwareBackButton );
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
	}
	
	#endregion
	
	//  Android Check: Yes
	#region IAP and Ad Capabilities
	public void RestorePurchases()
	{
		Debug.Log("restore purchases");
		
		#if DEBUG
			FlurryAndroid.logEvent( "m_Restore Purchases Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Restore Purchases Launched" );
		#endif
		
		if( Application.internetReachability != NetworkReachability.NotReachable )
		{
			if( mgr_Settings.s_Instance.isBillingSupported )
			{
				EtceteraAndroid.showProgressDialog( "Processing", "Please Wait..." );
				blackScreen.active = true;
				float fadeTime = 0.5f;
				iTween.FadeTo( blackScreen, 0.50f, fadeTime );
				StartCoroutine( RestorePurchasesDelay( fadeTime ) );
			}
			// jira-1016 show user error when billing is not supported
			else
			{
				EtceteraAndroid.showAlert("Billing Not Supported", "Billing is not supported on this device.", "OK" );
			}
		}
		else
		{
			//  No Internet Connection
			EtceteraAndroid.showAlert( "No Internet Connection", "Restoring purchases requires a connection to the internet.", "OK" );
		}
	}
	
	IEnumerator RestorePurchasesDelay( float theDelay )
	{
		yield return new WaitForSeconds( theDelay );
		
		// jira-1176 purchase history available without querying inventory
		if( mgr_Settings.s_Instance.GoogleIABPurchases != null )
		{
			ExecuteRestorationProcess();
		}
		else
		{
			AddQueryInventoryViaRestorePurchaseListeners();
			
			// kicks off the query inventory request for purchases
			mgr_Settings.s_Instance.KickOffQueryInventoryRequest();
		}
	}
	
	void ExecuteRestorationProcess()
	{
		// jira-1176
		bool restoredPurchase = false;
		
		if( mgr_Settings.s_Instance.GoogleIABPurchases != null )
		{
			foreach( GooglePurchase googlePurchase in mgr_Settings.s_Instance.GoogleIABPurchases )
			{
				if( googlePurchase.productId == mgr_AndroidInput.IAP_REMOVE_ADS && googlePurchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased )
				{
					restoredPurchase = true; 
					EncryptedPlayerPrefs.SetInt( "AOKCLT_IAP_REMADS Purchased", 1 );
					
					UnlockAds();
					PurchaseCleanup();
					
					EtceteraAndroid.showAlert( "Purchase Restored", "The restoration of 'Removing Ads' has successfully completed.", "Okay" );
				}
			}
			
			// jira-1176
			// No purchases found for restoration, close popup
			if( !restoredPurchase )
			{
				PurchaseCleanup();
				
				EtceteraAndroid.showAlert( "No Purchases Found For Restoration", "There were not any purchases found for restoration.", "Okay" );
			}
		}
		else
		{
			Debug.Log("mgr_Settings.s_Instance.GoogleIABPurchases is NULL!");
		}
	}
	
	void QueryInventoryViaRestorePurchaseSuccess()
	{
		ExecuteRestorationProcess();
		
		RemoveQueryInventoryViaRestorePurchaseListeners();
	}
	
	void QueryInventoryViaRestorePurchaseFailure()
	{
		RemoveQueryInventoryViaRestorePurchaseListeners();
		
		PurchaseCleanup();
		
		EtceteraAndroid.showAlert( "Cannot Restore Purchases", "Could not restore purchases at this time. Please try again later.", "Okay" );
	}
	
	void AddQueryInventoryViaRestorePurchaseListeners()
	{
		mgr_Settings.QueryIntentoryViaRestorePurchaseSuccess += QueryInventoryViaRestorePurchaseSuccess;
		mgr_Settings.QueryIntentoryViaRestorePurchaseFailure += QueryInventoryViaRestorePurchaseFailure;
	}
	
	void RemoveQueryInventoryViaRestorePurchaseListeners()
	{
		mgr_Settings.QueryIntentoryViaRestorePurchaseSuccess -= QueryInventoryViaRestorePurchaseSuccess;
		mgr_Settings.QueryIntentoryViaRestorePurchaseFailure -= QueryInventoryViaRestorePurchaseFailure;
	}
	
	public void PurchaseAdRemoval()
	{
		// Jira-1146: ad banner addition, stop orange timer
		iap_Orange_Timer.StopTimer();
		
		#if DEBUG
			FlurryAndroid.logEvent( "m_Upgrade Button Launched From Main Menu" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Upgrade Button Launched From Main Menu" );
		#endif
		
		blackScreen.active = true;
		float fadeTime = 0.5f;
		iTween.FadeTo( blackScreen, 0.50f, fadeTime );
		
		IAP_MenuAlertPopup.ShowAlert();
	}
	#endregion
	
	#region Update & Behavior Methods
	void Update()
	{
		if( isParadeRunning)
		{
			elapsedTime = ( Time.time - startTime ) / 2;
			if( elapsedTime >= spawnInterval )
			{
				isParadeRunning = false;
				if( nextFruit == fruitParade.Length )
				{
					nextFruit = 0;
				}
				fruitParade[nextFruit].SendMessage( "StartMovement", paradeStartPos );
				nextFruit++;
				StartParade( 2.5f * Time.timeScale );
			}
		}
	}
	
	//  Android Check: Yes
	public void OnApplicationPause( bool theState )
	{
		if( !theState )
		{
			#if DEBUG
				FlurryAndroid.logEvent( "m_App Resumed" );
			#elif ADHOC
				FlurryAndroid.logEvent( "m_App Resumed" );
			#endif
			
			if( isLiteVersion && introFinished )
			{
				if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
				{
					if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) != 1 )
					{
						CreateFirstAdBanner();
					}
				}
				else
				{
					CreateFirstAdBanner();
				}
			}
		}
		else
		{
			#if DEBUG
				FlurryAndroid.logEvent( "m_App Suspended" );
			#elif ADHOC
				FlurryAndroid.logEvent( "m_App Suspended" );
			#endif
		}
	}
	
	//  Android Check:  Yes
	public void Init()
	{	
		s_Instance = this;
		
		AudioListener.volume = 1f;
		
		// AES Salt/Perms
		EncryptedPlayerPrefs.keys = new string[] 
		{
			"YOUR_KEY_1", 
			"YOUR_KEY_2",
			"YOUR_KEY_3",
			"YOUR_KEY_4",
			"YOUR_KEY_5"
		};
		
		// Android Back Button Input
		if( !mgr_AndroidInput.s_Instance )
		{
			Instantiate( Resources.Load( "pf_AndroidInput" ) );
			DontDestroyOnLoad( mgr_AndroidInput.s_Instance );
		}
		
		mgr_AndroidInput.s_Instance.AddHardwareBackButtonInputDelegate( OnAndroidHardwareBackButton );
		
		InitOptions();
		
		// Title Positions
		titlePresents.transform.position = presentsPos[0].position;
		titlePresents.transform.eulerAngles = presentsPos[0].eulerAngles;
		titlePresents.transform.localScale = presentsPos[0].localScale;
		
		titleKitchen.transform.position = titleKitchenPos[0].position;
		titleKitchen.transform.eulerAngles = titleKitchenPos[0].eulerAngles;
		titleKitchen.transform.localScale = titleKitchenPos[0].localScale;
		
		titleCarnage.transform.position = titleCarnagePos[0].position;
		titleCarnage.transform.eulerAngles = titleCarnagePos[0].eulerAngles;
		titleCarnage.transform.localScale = titleCarnagePos[0].localScale;
		
		titleSplat.transform.position = titleSplatPos[0].position;
		titleSplat.transform.eulerAngles = titleSplatPos[0].eulerAngles;
		titleSplat.transform.localScale = titleSplatPos[0].localScale;
		
		
		isParadeRunning = false;
		nextFruit = 0;
		if( PlayerPrefs.GetInt ( "pf_fromGame" ) == 1 )
		{
			pnlSplash.transform.position = new Vector3 (-1.4f,0.0f,0.0f);
			
			iTween.FadeTo( blackScreen, iTween.Hash( "alpha", 0.0f, "time", 0.1f, "oncomplete", "FadeOutComplete", "oncompletetarget", gameObject, "ignoretimescale", true ) );
		}
		else
		{
			StartCoroutine( RemoveBlack( 2f * Time.timeScale ) );
			
			iTween.FadeTo( blackScreen, iTween.Hash( "alpha", 0.0f, "time", 1.5f * Time.timeScale ) );
		}
	}
	
    void FadeOutComplete()
    {
		blackScreen.active = false;
		
		ImmediateMenu();
		
		PlayerPrefs.SetInt( "pf_fromGame", 0 );
	}
		
	void IAPOrangeTimerComplete( object sender, UltimateTimerEventArgs e )
	{
		if( fvoiceButton.StateNum == 1 && UIPanelManager.instance.CurrentPanel == pnlMenu.GetComponent<UIPanelBase>() )
		{
			IAP_OrangeBtn.SendMessage( "PlayVoice" );
		}
	}
	
	public IEnumerator RemoveBlack( float theDelay )
	{
		yield return new WaitForSeconds( theDelay );
		LoadMenu();
	}
	
	//  Android Check:  ???
	void LoadMenu()
	{
		blackScreen.active = false;
		
		StartCoroutine( LoadMenuStart( 0.25f * Time.timeScale ) );
	}
	
	public IEnumerator LoadMenuStart( float theDelay )
	{
		yield return new WaitForSeconds( theDelay );
		
		if( fvoiceButton.StateNum == 1 )
		{
			menuOrange.SendMessage( "PlayVoice" );
		}
		else
		{
			PresentsSplash();
		}
	}
	
	void ImmediateMenu()
	{
		//jira-675 placing titles immediately ...
		titleKitchen.transform.position = titleKitchenPos[2].position;
		titleKitchen.transform.eulerAngles = titleKitchenPos[2].eulerAngles;
		titleKitchen.transform.localScale = titleKitchenPos[2].localScale;
		
		titleCarnage.transform.position = titleCarnagePos[2].position;
		titleCarnage.transform.eulerAngles = titleCarnagePos[2].eulerAngles;
		titleCarnage.transform.localScale = titleCarnagePos[2].localScale;
		
		titleSplat.transform.position = titleSplatPos[2].position;
		titleSplat.transform.eulerAngles = titleSplatPos[2].eulerAngles;
		titleSplat.transform.localScale = titleSplatPos[2].localScale;
		
		StartCoroutine( ImmediateMenuGo( 0.05f * Time.timeScale ) );
	}
	
	public IEnumerator ImmediateMenuGo( float theDelay )
	{
		yield return new WaitForSeconds( theDelay );
		
		// jira-1069
		if( isLiteVersion )
		{
			if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
			{
				if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) != 1 )
				{
					CreateFirstAdBanner();
				}
			}
			else
			{
				CreateFirstAdBanner();
			}
		}
		
		// jira-1069 switches the panel after the banner is created
		StartCoroutine( FinishImmediateMenuGo( 0.1f ) );
	}
	
	// jira-1069
	public IEnumerator FinishImmediateMenuGo( float theDelay )
	{
		yield return new WaitForSeconds( theDelay );
		mainMenu.BringInImmediate( "pnl_MainMenu" );
		
		StartParade( 0.5f );
	}
	
	public void PresentsSplash()
	{
		iTween.MoveTo (titlePresents, iTween.Hash("position", presentsPos[1], "time", 0.5f * Time.timeScale, "easetype", "bounce", "oncompletetarget", gameObject, "oncomplete", "TitleSplash"));
	}
	
	public void TitleSplash()
	{
		audio.PlayOneShot( sfx_Swish);
		
		iTween.MoveTo (titleKitchen, iTween.Hash("position", titleKitchenPos[1], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleCarnage, iTween.Hash("position", titleCarnagePos[1], "time", 0.5f * Time.timeScale, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "SplashComplete" ));
		
		iTween.RotateTo (titleKitchen, iTween.Hash("rotation", titleKitchenPos[1], "time", 0.5f * Time.timeScale));
		iTween.RotateTo (titleCarnage, iTween.Hash("rotation", titleCarnagePos[1], "time", 0.5f * Time.timeScale));
		
		iTween.ScaleTo (titleKitchen, iTween.Hash("scale", titleKitchenPos[1], "time", 0.5f * Time.timeScale));
		iTween.ScaleTo (titleCarnage, iTween.Hash("scale", titleCarnagePos[1], "time", 0.5f * Time.timeScale));
	}
	
	void SplashComplete()
	{
		audio.PlayOneShot( sfx_Knife);
		titleSplat.transform.position = titleSplatPos[1].position;
		iTween.ScaleTo (titleSplat, iTween.Hash("punchscale", 1.25f, "time", 0.5f * Time.timeScale));
		
		StartCoroutine( HoldOnSplash( 3f * Time.timeScale ) );
	}
	
	public IEnumerator HoldOnSplash( float theDelay )
  	{
		yield return new WaitForSeconds( theDelay );
		titlePresents.transform.position = presentsPos[0].position;
		menuOrange.SendMessage( "Roll" );
	
		introFinished = true;
		
		// jira-675 updating titles transition to main/whatsnew
		// jira-1002-1
		// Checking for WhatsNew 1.5.1 message
		if( PlayerPrefs.HasKey( "pf_WhatsNew_1_5_1" ) )
		{
			switch( PlayerPrefs.GetInt( "pf_WhatsNew_1_5_1" ) )
			{
				case 0:
					// Start brining in WhatsNew panel + placing titles immediately ...
					titleSplat.transform.position = titleSplatPos[3].position;
					titleSplat.transform.eulerAngles = titleSplatPos[3].eulerAngles;
					titleSplat.transform.localScale = titleSplatPos[3].localScale;
					
					titleKitchen.transform.position = titleKitchenPos[3].position;
					titleKitchen.transform.eulerAngles = titleKitchenPos[3].eulerAngles;
					titleKitchen.transform.localScale = titleKitchenPos[3].localScale;
					
					titleCarnage.transform.position = titleCarnagePos[3].position;
					titleCarnage.transform.eulerAngles = titleCarnagePos[3].eulerAngles;
					titleCarnage.transform.localScale = titleCarnagePos[3].localScale;
					
					mainMenu.BringIn( "pnl_WhatsNew" );
					break;
				default:
					// Start brining in MainMenu panel + placing titles immediately ...
					titleSplat.transform.position = titleSplatPos[2].position;
					titleSplat.transform.eulerAngles = titleSplatPos[2].eulerAngles;
					titleSplat.transform.localScale = titleSplatPos[2].localScale;
					
					titleKitchen.transform.position = titleKitchenPos[2].position;
					titleKitchen.transform.eulerAngles = titleKitchenPos[2].eulerAngles;
					titleKitchen.transform.localScale = titleKitchenPos[2].localScale;
					
					titleCarnage.transform.position = titleCarnagePos[2].position;
					titleCarnage.transform.eulerAngles = titleCarnagePos[2].eulerAngles;
					titleCarnage.transform.localScale = titleCarnagePos[2].localScale;
					
					mainMenu.BringIn( "pnl_MainMenu" );
					StartParade( 0.5f );
					
					// jira-1069 logic to create banner on main menu
					if( isLiteVersion )
					{
						if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
						{
							if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) != 1 )
							{
								CreateFirstAdBanner();
							}
						}
						else
						{
							CreateFirstAdBanner();
						}
					}
					// jira-1069
					break;
			}
		}
		else
		{
			PlayerPrefs.SetInt( "pf_WhatsNew_1_5_1", 1 );
			
			// Start brining in WhatsNew panel + placing titles immediately ...
			titleSplat.transform.position = titleSplatPos[3].position;
			titleSplat.transform.eulerAngles = titleSplatPos[3].eulerAngles;
			titleSplat.transform.localScale = titleSplatPos[3].localScale;
			
			titleKitchen.transform.position = titleKitchenPos[3].position;
			titleKitchen.transform.eulerAngles = titleKitchenPos[3].eulerAngles;
			titleKitchen.transform.localScale = titleKitchenPos[3].localScale;
			
			titleCarnage.transform.position = titleCarnagePos[3].position;
			titleCarnage.transform.eulerAngles = titleCarnagePos[3].eulerAngles;
			titleCarnage.transform.localScale = titleCarnagePos[3].localScale;
			
			mainMenu.BringIn( "pnl_WhatsNew" );
		}
	}
	
	public void MainMenuFromNew()
	{
		titleSplat.transform.position = titleSplatPos[2].position;
		titleSplat.transform.eulerAngles = titleSplatPos[2].eulerAngles;
		titleSplat.transform.localScale = titleSplatPos[2].localScale;
		
		titleKitchen.transform.position = titleKitchenPos[2].position;
		titleKitchen.transform.eulerAngles = titleKitchenPos[2].eulerAngles;
		titleKitchen.transform.localScale = titleKitchenPos[2].localScale;
		
		titleCarnage.transform.position = titleCarnagePos[2].position;
		titleCarnage.transform.eulerAngles = titleCarnagePos[2].eulerAngles;
		titleCarnage.transform.localScale = titleCarnagePos[2].localScale;
		
		StartParade( 0.5f );
		
		if( isLiteVersion )
		{
			if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
			{
				if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) != 1 )
				{
					CreateFirstAdBanner();
				}
			}
			else
			{
				CreateFirstAdBanner();
			}
		}
	}
	
	//jira-675 changes to Menu navigation for pnl_Opt_Lite & Opt
	public void BackFromOptions()
	{
		titleSplat.transform.position = titleSplatPos[2].position;
		titleSplat.transform.eulerAngles = titleSplatPos[2].eulerAngles;
		titleSplat.transform.localScale = titleSplatPos[2].localScale;
		
		titleKitchen.transform.position = titleKitchenPos[2].position;
		titleKitchen.transform.eulerAngles = titleKitchenPos[2].eulerAngles;
		titleKitchen.transform.localScale = titleKitchenPos[2].localScale;
		
		titleCarnage.transform.position = titleCarnagePos[2].position;
		titleCarnage.transform.eulerAngles = titleCarnagePos[2].eulerAngles;
		titleCarnage.transform.localScale = titleCarnagePos[2].localScale;
		
		StartParade( 0.5f );
		
		if( isLiteVersion )
		{
			if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
			{
				if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) != 1 )
				{
					// jira-1333 hide titles and show in conflicts with transitions that also hide/show titles
					titleKitchen.gameObject.SetActiveRecursively( false );
					titleCarnage.gameObject.SetActiveRecursively( false );
					titleSplat.gameObject.SetActiveRecursively( false );
					MoPubAndroid.setBannerKeywords( string.Empty );
				}
			}
			else
			{
				titleKitchen.gameObject.SetActiveRecursively( false );
				titleCarnage.gameObject.SetActiveRecursively( false );
				titleSplat.gameObject.SetActiveRecursively( false );
				MoPubAndroid.setBannerKeywords( string.Empty );
			}
		}
	}
	
	public void LoadMainMenu()
	{
		StartParade( 0.5f );
	}
	
	//  Android Check: ???
	public void LoadTutorialMenuMainMenu()
	{
		// set selectedTutorialMenu to Main Menu
		UIBtnChangePanel tempBtn = changePanelButtons[0] as UIBtnChangePanel; // jira-675 laziness-logic 1of2
		tempBtn.panel = "pnl_MainMenu";
		
		StopParade();
		iTween.MoveTo (titleKitchen, iTween.Hash("position", titleKitchenPos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleCarnage, iTween.Hash("position", titleCarnagePos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleSplat, iTween.Hash("position", titleSplatPos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		
		if( isLiteVersion )
		{
			MoPubAndroid.hideBanner( true );
		}
		
		// Tutorial Launched Event
		#if DEBUG
			FlurryAndroid.logEvent( "m_Tutorial Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Tutorial Launched" );
		#endif
	}
	
	//  Android Check:  ???
	public void LoadTutorialMenuOptions()
	{
		// jira-675 updates to this button's destinations
		UIBtnChangePanel tempBtn = changePanelButtons[0] as UIBtnChangePanel; // jira-675 laziness-logic 2of2
		tempBtn.panel = "pnl_Options";
		
		StopParade();
		iTween.MoveTo (titleKitchen, iTween.Hash("position", titleKitchenPos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleCarnage, iTween.Hash("position", titleCarnagePos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleSplat, iTween.Hash("position", titleSplatPos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		
		if( isLiteVersion )
		{
			MoPubAndroid.hideBanner( true );
		}
		
		// Tutorial Launched Event
		#if DEBUG
			FlurryAndroid.logEvent( "m_Tutorial Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Tutorial Launched" );
		#endif
	}
	
	public void LoadOptionsMenu()
	{
		StopParade();
		
		// Options Launched Event
		#if DEBUG
			FlurryAndroid.logEvent( "m_Options Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Options Launched" );
		#endif
	}
	
	public void LoadAboutMenu()
	{
		StopParade();
		iTween.MoveTo (titleKitchen, iTween.Hash("position", titleKitchenPos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleCarnage, iTween.Hash("position", titleCarnagePos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleSplat, iTween.Hash("position", titleSplatPos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		
		// About Launched Event
		#if DEBUG
			FlurryAndroid.logEvent( "m_About Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_About Launched" );
		#endif
	}
	
	public void LoadModeSelectMenu()
	{
		StopParade();
		iTween.MoveTo (titleKitchen, iTween.Hash("position", titleKitchenPos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleCarnage, iTween.Hash("position", titleCarnagePos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo (titleSplat, iTween.Hash("position", titleSplatPos[3], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
	}
	
	public void LoadResetMenu()
	{
		resetConfirmTxt.Text = string.Empty;
	}
	
	// 1.1. Back from About ...
	public void BackFromAbout()
	{
		// hide banner while menu is not displayed
		if( isLiteVersion )
		{
			if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
			{
				if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) != 1 )
				{
					// jira-1333 hide titles and show in conflicts with transitions that also hide/show titles
					titleKitchen.gameObject.SetActiveRecursively( false );
					titleCarnage.gameObject.SetActiveRecursively( false );
					titleSplat.gameObject.SetActiveRecursively( false );
					MoPubAndroid.setBannerKeywords( string.Empty );
				}
			}
			else
			{
				titleKitchen.gameObject.SetActiveRecursively( false );
				titleCarnage.gameObject.SetActiveRecursively( false );
				titleSplat.gameObject.SetActiveRecursively( false );
				MoPubAndroid.setBannerKeywords( string.Empty );
			}
		}
		
		iTween.MoveTo( titleKitchen, iTween.Hash( "position", titleKitchenPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ) );
		iTween.MoveTo( titleCarnage, iTween.Hash( "position", titleCarnagePos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ) );
		iTween.MoveTo( titleSplat, iTween.Hash( "position", titleSplatPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ) );
		
		StartParade( 0.5f );
	}
	
	// 1.2. Back from How To Play ...
	public void BackFromHowToPlay()
	{
		// hide banner while menu is not displayed
		if( isLiteVersion )
		{
			if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
			{
				if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) != 1 )
				{
					// jira-1333 hide titles and show in conflicts with transitions that also hide/show titles
					titleKitchen.gameObject.SetActiveRecursively( false );
					titleCarnage.gameObject.SetActiveRecursively( false );
					titleSplat.gameObject.SetActiveRecursively( false );
				}
			}
			else
			{
				titleKitchen.gameObject.SetActiveRecursively( false );
				titleCarnage.gameObject.SetActiveRecursively( false );
				titleSplat.gameObject.SetActiveRecursively( false );
			}
		}
		
		iTween.MoveTo( titleKitchen, iTween.Hash( "position", titleKitchenPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ) );
		iTween.MoveTo( titleCarnage, iTween.Hash( "position", titleCarnagePos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ) );
		iTween.MoveTo( titleSplat, iTween.Hash( "position", titleSplatPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ) );
		
		// jira-1002 only restart the parade when returning to the main menu
		UIBtnChangePanel tempBtn = changePanelButtons[0] as UIBtnChangePanel;
		if( tempBtn.panel == "pnl_MainMenu" )
		{
			StartParade( 0.5f );
		}
	}
	
	// 1.3. Back from How To Play ...
	public void BackFromTutorial2()
	{
		// hide banner while menu is not displayed
		if( isLiteVersion )
		{
			if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
			{
				if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) != 1 )
				{
					// jira-1333 hide titles and show in conflicts with transitions that also hide/show titles
					titleKitchen.gameObject.SetActiveRecursively( false );
					titleCarnage.gameObject.SetActiveRecursively( false );
					titleSplat.gameObject.SetActiveRecursively( false );
				}
			}
			else
			{
				titleKitchen.gameObject.SetActiveRecursively( false );
				titleCarnage.gameObject.SetActiveRecursively( false );
				titleSplat.gameObject.SetActiveRecursively( false );
			}
		}
		
		iTween.MoveTo( titleKitchen, iTween.Hash( "position", titleKitchenPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ) );
		iTween.MoveTo( titleCarnage, iTween.Hash( "position", titleCarnagePos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ) );
		iTween.MoveTo( titleSplat, iTween.Hash( "position", titleSplatPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ) );
		
		StartParade( 0.5f );
	}
	
	public void BackFromModeSelect()
	{
		if( isLiteVersion )
		{
			if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) )
			{
				if( EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) != 1 )
				{
					// jira-1333 - recreate the banner
					MoPubAndroid.createBanner( "YOUR_MOPUB_AD_UNIT_ID", MoPubAdPlacement.TopCenter );
				}
			}
			else
			{
				// jira-1333 - recreate the banner
				MoPubAndroid.createBanner( "YOUR_MOPUB_AD_UNIT_ID", MoPubAdPlacement.TopCenter );
			}
		}
		
		iTween.MoveTo( titleKitchen, iTween.Hash( "position", titleKitchenPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo( titleCarnage, iTween.Hash( "position", titleCarnagePos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		iTween.MoveTo( titleSplat, iTween.Hash( "position", titleSplatPos[2], "time", 0.5f * Time.timeScale, "easetype", "linear" ));
		
		StartParade( 0.5f );
	}
	
	void StartParade( float theInterval )
	{
		spawnInterval = theInterval;
		startTime = Time.time;
		isParadeRunning = true;
	}
	
	void StopParade()
	{
		isParadeRunning = false;
		nextFruit = 0;
		fruitParent.BroadcastMessage( "StopMovement" );
	}
	
	// Jira 1002: WhatsNew 1.5.1 Button Navigation ... does some flurry logging for now ...
	public void NewOptionVoteOne()
	{
		Dictionary<string,string> flurryParams = new Dictionary<string,string>();
		flurryParams.Add( "Vote", "Microwave" );
		
		#if DEBUG
			FlurryAndroid.logEvent( "m_New Option Vote", flurryParams );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_New Option Vote", flurryParams );
		#endif
		
		this.dismissWhatsNew();
	}
	
	public void NewOptionVoteTwo()
	{
		Dictionary<string,string> flurryParams = new Dictionary<string,string>();
		flurryParams.Add( "Vote", "Burner" );
		
		#if DEBUG
			FlurryAndroid.logEvent( "m_New Option Vote", flurryParams );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_New Option Vote", flurryParams );
		#endif
		
		this.dismissWhatsNew();
	}
	
	public void NewOptionVoteThree()
	{
		Dictionary<string,string> flurryParams = new Dictionary<string,string>();
		flurryParams.Add( "Vote", "Toaster" );
		
		#if DEBUG
			FlurryAndroid.logEvent( "m_New Option Vote", flurryParams );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_New Option Vote", flurryParams );
		#endif
		
		this.dismissWhatsNew();
	}
	
	private void dismissWhatsNew()
	{
		PlayerPrefs.SetInt( "pf_WhatsNew_1_5_1", 1 );
	}
	
	private void OnWhatsNewButtonInput( ref POINTER_INFO ptr )
  	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			PlayerPrefs.SetInt( "pf_WhatsNew_1_5_1", 1 );
		}
  	}
	
	// Voices/Achievements
	public void PlayAppleVO()
	{
		if( fvoiceButton.StateNum == 1 )
		{
			appleButton.SendMessage( "PlayVoice" );
			
			if( !PlayerPrefs.HasKey( "pf_ach_menu_appleTap" ) )
			{
				PlayerPrefs.SetInt( "pf_ach_menu_appleTap", 1 );
				achIncrementFruitTap();
			}
		}
	}
	
	public void PlayBananaVO()
	{
		if( fvoiceButton.StateNum == 1 )
		{
			bananaButton.SendMessage( "PlayVoice" );
			
			if( !PlayerPrefs.HasKey( "pf_ach_menu_bananaTap" ) )
			{
				PlayerPrefs.SetInt( "pf_ach_menu_bananaTap", 1 );
				achIncrementFruitTap();
			}
		}
	}
	
	public void PlayTomatoVO()
	{
		if( fvoiceButton.StateNum == 1 )
		{
			tomatoButton.SendMessage( "PlayVoice" );
			
			if( !PlayerPrefs.HasKey( "pf_ach_menu_tomatoTap" ) )
			{
				PlayerPrefs.SetInt( "pf_ach_menu_tomatoTap", 1 );
				achIncrementFruitTap();
			}
		}
	}
	
	public void PlayCantaloupeVO()
	{
		if( fvoiceButton.StateNum == 1 )
		{
			cantaloupeButton.SendMessage( "PlayVoice" );
			
			if( !PlayerPrefs.HasKey( "pf_ach_menu_cantaloupeTap" ) )
			{
				PlayerPrefs.SetInt( "pf_ach_menu_cantaloupeTap", 1 );
				achIncrementFruitTap();
			}
		}
	}
	
	public void PlayPineappleVO()
	{
		if( fvoiceButton.StateNum == 1 )
		{
			pineappleButton.SendMessage( "PlayVoice" );
			
			if( !PlayerPrefs.HasKey( "pf_ach_menu_pineappleTap" ) )
			{
				PlayerPrefs.SetInt( "pf_ach_menu_pineappleTap", 1 );
				achIncrementFruitTap();
			}
		}
	}
	
	public void PlayStrawberryVO()
	{
		if( fvoiceButton.StateNum == 1 )
		{
			strawberryButton.SendMessage( "PlayVoice" );
			
			if( !PlayerPrefs.HasKey( "pf_ach_menu_strawberryTap" ) )
			{
				PlayerPrefs.SetInt( "pf_ach_menu_strawberryTap", 1 );
				achIncrementFruitTap();
			}
		}
	}
	
	public void PlayFigglecornVO()
	{
		if( fvoiceButton.StateNum == 1 )
		{
			figglecornButton.SendMessage( "PlayVoice" );
			
			if( !PlayerPrefs.HasKey( "pf_ach_menu_figglecornTap" ) )
			{
				PlayerPrefs.SetInt( "pf_ach_menu_figglecornTap", 1 );
				achIncrementFruitTap();
			}
		}
	}
	
	void achIncrementFruitTap()
	{
		float fruitTapTaken = PlayerPrefs.GetFloat( "pf_ach_menu_fruitTaps" );
		fruitTapTaken += 15.0f;
		
		PlayerPrefs.SetFloat( "pf_ach_menu_fruitTaps", fruitTapTaken );
	}
	
	// jira-1175
	void OnAndroidHardwareBackButton( KeyCode keyCode )
	{
		if( keyCode == KeyCode.Escape )
		{
			if( mainMenu.CurrentPanel.name == rootPanel )
			{
				if( isLiteVersion )
				{
					if( IAP_MenuAlertPopup.isShowing )
					{
						PurchaseCleanup();
					}
					else
					{
						EtceteraAndroid.showAlert( "Exit Game", "Are you sure you want to exit the game?", "Exit", "Cancel" );
					}
				}
				else
				{
					EtceteraAndroid.showAlert( "Exit Game", "Are you sure you want to exit the game?", "Exit", "Cancel" );
				}
			}
			else if( panelsWithBackCapability.Contains( mainMenu.CurrentPanel.name ) )
			{
				int index = Array.IndexOf( panelsWithBackCapability, mainMenu.CurrentPanel.name );
				
				// Special case to return to the Options panel when the tutorial was opened from there ...
				if( mainMenu.CurrentPanel.name == "pnl_Tutorial1" )
				{
					UIBtnChangePanel tempBtn = changePanelButtons[0] as UIBtnChangePanel;
					if( tempBtn.panel == "pnl_Options" )
					{
						mainMenu.BringIn( "pnl_Options", UIPanelManager.MENU_DIRECTION.Backwards );
					}
					else
					{
						mainMenu.BringIn( panelsTransitionedFromBackInput[index], UIPanelManager.MENU_DIRECTION.Backwards );
					}
				}
				else // Standard Navigation ...
				{
					mainMenu.BringIn( panelsTransitionedFromBackInput[index], UIPanelManager.MENU_DIRECTION.Backwards );
				}
				
				UIButton button = changePanelButtons[index];
				if( button != null )
				{
					button.scriptWithMethodToInvoke.Invoke( button.methodToInvoke, button.delay );
				}
			}
		}
	}
	#endregion
	
	#region Button Actions
	public void JumpToAppStore()
	{
		if( isLiteVersion )
		{
			if( mgr_Settings.s_Instance.isGoogleBuild )
			{
				Application.OpenURL("http://store.example/full-version");
			}
			else if( mgr_Settings.s_Instance.isAmazonBuild )
			{
			}
			else
			{
				Debug.LogError("Could not determine Android build target.");
			}
			
			#if DEBUG
				FlurryAndroid.logEvent( "m_Mode Select Upgrade Button Launched" );
			#elif ADHOC
				FlurryAndroid.logEvent( "m_Mode Select Upgrade Button Launched" );
			#endif
		}
	}
	
	public void PurchaseAlertCancel()
	{
		PurchaseCleanup();
	}
	
	// jira-1129 Added clicking the My Orange, Removed Ads option
	public void PurchaseAlertRemoveAds()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Remove Ads Launched From Main Menu" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Remove Ads Launched From Main Menu" );
		#endif
	
		if( Application.internetReachability != NetworkReachability.NotReachable )
		{
			if( mgr_Settings.s_Instance.isBillingSupported )
			{
				EtceteraAndroid.showProgressDialog( "Processing", "Please Wait..." );
				GoogleIAB.purchaseProduct( mgr_AndroidInput.IAP_REMOVE_ADS );
			}
			// jira-1042 show user alert when billing not supported
			else
			{
				string err = "User is not allowed to authorize payment.";
				EtceteraAndroid.showAlert( "Error", err, "OK" );
			}
		}
		else
		{
			//  No Internet Connection
			EtceteraAndroid.showAlert( "No Internet Connection", "Making a purchase requires a connection to the internet.", "OK" );
		}
	}
	
	public void PurchaseAlertFullVersion()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Full Version Launched From Main Menu" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Full Version Launched From Main Menu" );
		#endif
		
		PurchaseCleanup();
		
		Application.OpenURL("http://store.example/full-version");
	}
	
	// handles all alert closings
	void AlertButtonClicked( string buttonName )
	{
		if( buttonName == "Exit" )
		{
			Application.Quit();
		}
		else if( buttonName == "Cancel" ){}
		else if( buttonName == "OK" )
		{
			PurchaseCleanup();
		}
	}
	
	public void LaunchYouTube()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Brand YouTube Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Brand YouTube Launched" );
		#endif
		
		Application.OpenURL("http://brand.example/youtube");
	}
	
	//  Android Check: Yes
	public void PlayClassic()
	{
		if( isLiteVersion )
		{
			MoPubAndroid.hideBanner( true );
		}
		
		loadingOrange.SendMessage( "Roll" );
		mgr_Music.s_Instance.StopMusic();
		StopParade();
		StartCoroutine( LoadClassic() );
	}
	
	//  Android Check: Yes
	public void PlayBalloonPop()
	{
		if( isLiteVersion )
		{
			MoPubAndroid.hideBanner( true );
		}
		
		loadingOrange.SendMessage( "Roll" );
		mgr_Music.s_Instance.StopMusic();
		StopParade();
		StartCoroutine( LoadBalloonPop() );
	}
	
	//  Android Check: Yes
	public void PlayZen()
	{
		if( isLiteVersion )
		{
			MoPubAndroid.hideBanner( true );
		}
		
		loadingOrange.SendMessage( "Roll" );
		mgr_Music.s_Instance.StopMusic();
		StopParade();
		StartCoroutine( LoadZen() );
	}
	
	//  Android Check: Yes
	public IEnumerator LoadClassic()
	{	
		#if DEBUG
			FlurryAndroid.logEvent( "m_Classic Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Classic Launched" );
		#endif
		
		yield return new WaitForSeconds( 3f );
		
		Application.LoadLevel( "Mode_Classic" ); // Jira 1134
	}
	
	//  Android Check: Yes
	public IEnumerator LoadBalloonPop()
	{	
		#if DEBUG
			FlurryAndroid.logEvent( "m_BalloonPop Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_BalloonPop Launched" );
		#endif
		
		yield return new WaitForSeconds( 3f );
		
		Application.LoadLevel( "Mode_BalloonPop" ); // Jira 1134
	}
	
	//  Android Check: Yes
	public IEnumerator LoadZen()
	{	
		#if DEBUG
			FlurryAndroid.logEvent( "m_Zen Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Zen Launched" );
		#endif
		
		yield return new WaitForSeconds( 3f );
		
		Application.LoadLevel( "Mode_Zen" ); // Jira 1134
	}
	
	//  Android Check: Yes
	public void AboutAOFacebook()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Brand Facebook Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Brand Facebook Launched" );
		#endif
		
		Application.OpenURL("http://brand.example/facebook");
	}
	
	//  Android Check: Yes
	public void AboutAOTwitter()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Brand Twitter Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Brand Twitter Launched" );
		#endif
		
		Application.OpenURL("http://brand.example/twitter");
	}
	
	//  Android Check: Yes
	public void AboutAOWeb()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Brand Web Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Brand Web Launched" );
		#endif
		
		Application.OpenURL("http://brand.example/");
	}
	
	//  Android Check: ???
	public void AboutAOYouTube()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Brand YouTube Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Brand YouTube Launched" );
		#endif
		
		Application.OpenURL("http://brand.example/youtube");
	}
	
	public void AboutThrusterFacebook()
	{	
		#if DEBUG
			FlurryAndroid.logEvent( "m_Studio Facebook Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Studio Facebook Launched" );
		#endif
		
		Application.OpenURL("http://studio.example/facebook");
	}
	
	//  Android Check: ???
	public void AboutThrusterTwitter()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Studio Twitter Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Studio Twitter Launched" );
		#endif
		
		Application.OpenURL("http://studio.example/twitter");
	}
	
	//  Android Check: ???
	public void AboutThrusterWeb()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Studio Web Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Studio Web Launched" );
		#endif
		
		Application.OpenURL("http://studio.example/");
	}
	
	//  Android Check: ???
	public void AboutThrusterYouTube()
	{
		#if DEBUG
			FlurryAndroid.logEvent( "m_Studio YouTube Launched" );
		#elif ADHOC
			FlurryAndroid.logEvent( "m_Studio YouTube Launched" );
		#endif
		
		Application.OpenURL("http://studio.example/youtube");
	}
	#endregion
	
	#region Toggle Methods
	private void InitOptions()
	{
		//initialize best score and level
		if( PlayerPrefs.HasKey( "pf_highScore" ) )
		{
			menuTutBtnGO.SetActiveRecursively( false );
			
			menuScoreSplats.SetActiveRecursively( true );
			menuScoreTxt.Text = PlayerPrefs.GetInt( "pf_highScore" ).ToString();
			menuLvlTxt.Text = PlayerPrefs.GetInt( "pf_highLevel" ).ToString();
		}
		else
		{
			menuScoreSplats.SetActiveRecursively( false );
			menuTutBtnGO.SetActiveRecursively( true );
		}
		
		if( !PlayerPrefs.HasKey( "pf_sfxState" ))
		{
			sfxButton.SetToggleState( 1 );
			PlayerPrefs.SetInt ( "pf_sfxState", 1 );
			audio.volume = 1f;
		}
		else
		{
			int sfxState = PlayerPrefs.GetInt( "pf_sfxState" );
			sfxButton.SetToggleState( sfxState );
			if( sfxButton.StateNum == 0 )
			{
				audio.volume = 0f;
			}
			else if ( sfxButton.StateNum == 1)
			{
				audio.volume = 1f;
			}
		}
		
		if( !PlayerPrefs.HasKey( "pf_fvoiceState" ))
		{
			fvoiceButton.SetToggleState( 1 );
			PlayerPrefs.SetInt ( "pf_fvoiceState", 1 );
		}
		else
		{
			int fvoiceState = PlayerPrefs.GetInt( "pf_fvoiceState" );
			fvoiceButton.SetToggleState( fvoiceState );
		}
		
		// jira-1079: music, special and vibration states are initialized in InitOptionsWithLiteVersionDependencies()
	}
	
	//  Android Check: Yes
	public void ToggleSFX()
	{
		if( sfxButton.StateNum == 0 )
		{
			PlayerPrefs.SetInt ( "pf_sfxState", 0 );
		}
		else if ( sfxButton.StateNum == 1 )
		{
			PlayerPrefs.SetInt ( "pf_sfxState", 1 );
		}
	}
	
	//  Android Check: Yes, below are no longer optional.
	public void ToggleMUS()
	{
		if( musButton.StateNum == 0 )
		{
			mgr_Music.s_Instance.StopMusic();
			PlayerPrefs.SetInt ( "pf_musState", 0 );
		}
		else if ( musButton.StateNum == 1 )
		{
			mgr_Music.s_Instance.PlayMusic();
			PlayerPrefs.SetInt ( "pf_musState", 1 );
		}
	}
	
	//  Android Check: Yes
	public void ToggleFV()
	{
		if( fvoiceButton.StateNum == 0 )
		{
			PlayerPrefs.SetInt ( "pf_fvoiceState", 0 );
		}
		else if ( fvoiceButton.StateNum == 1 )
		{
			PlayerPrefs.SetInt ( "pf_fvoiceState", 1 );
		}
	}
	
	//  Android Check: Yes, below are no longer optional.
	public void ToggleSpecial()
	{
		if( specialButton.StateNum == 0 )
		{
			PlayerPrefs.SetInt ( "pf_specialState", 0 );
		}
		else if ( specialButton.StateNum == 1 )
		{
			PlayerPrefs.SetInt ( "pf_specialState", 1 );
		}
	}
	
	//  Android Check: Yes, below are no longer optional.
	public void ToggleVibration()
	{
		if( vibrationButton.StateNum == 0 )
		{
			PlayerPrefs.SetInt ( "pf_vibrationState", 0 );
		}
		else if ( vibrationButton.StateNum == 1 )
		{
			PlayerPrefs.SetInt ( "pf_vibrationState", 1 );
		}
	}
	
	//  Android Check: ???
	//jira - 1079
	//- All are hidden except ads to style based on lite version-ness
	//- The winsButton, gameCenter, youTubeBtn, whatsNewBtn and specialFX, vibrationFX are not available.
	public void ClearPrefs()
	{	
		resetConfirmTxt.Text = "RESET COMPLETE";
		
		if( !isLiteVersion )
		{
			PlayerPrefs.DeleteAll();
		}
		else
		{
			// jira-1043 wipe other prefs ...
			bool hasPurchased = false;
			if( EncryptedPlayerPrefs.HasKey( "AOKCLT_IAP_REMADS Purchased" ) && EncryptedPlayerPrefs.GetInt( "AOKCLT_IAP_REMADS Purchased" ) == 1 )
			{
				hasPurchased = true;
			}
			
			PlayerPrefs.DeleteAll();
			
			// after delete all resets the purchased flag ...
			if( hasPurchased )
			{
				EncryptedPlayerPrefs.SetInt( "AOKCLT_IAP_REMADS Purchased", 1 );
			}
		}
		
		ResetOptions();
	}
	
	// jira-1079 added else condition for vibrationFX only platform
	private void ResetOptions()
	{
		sfxButton.SetToggleState( 1 );
		PlayerPrefs.SetInt ( "pf_sfxState", 1 );
		audio.volume = 1f;
			
		musButton.SetToggleState( 1 );
		PlayerPrefs.SetInt ( "pf_musState", 1 );
		mgr_Music.s_Instance.PlayMusic();
		
		fvoiceButton.SetToggleState( 1 );
		PlayerPrefs.SetInt ( "pf_fvoiceState", 1 );

		specialButton.SetToggleState( 1 );
		PlayerPrefs.SetInt ( "pf_specialState", 1 );
		
		if( mgr_Settings.s_Instance.iPlatform == 2 ) // KCL
		{
			vibrationButton.SetToggleState( 0 );
			PlayerPrefs.SetInt ( "pf_vibrationState", 0 );
		}
		else
		{
			vibrationButton.gameObject.SetActiveRecursively( false );
		}
		
		menuScoreTxt.Text = "0";
		menuLvlTxt.Text = "0";
	}
	
	void ClearOpenFeintAchievements()
	{
	}
#endregion
}
