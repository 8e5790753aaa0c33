/*
 * Scene-wide settings singleton whose Init caches screen sizes, sorts the device into an iPlatform
 * class, detects the Google or Amazon build and the lite version from named scene objects, and
 * starts the analytics and social SDKs. For Google lite builds it initializes billing, and
 * OnEnable subscribes the GoogleIAB handlers, so a billing-supported event triggers an inventory
 * query. The query result is stored, mirrored into an encrypted remove-ads flag and reported
 * through the static success or failure delegates. Pause and resume end and restart the analytics
 * session, and quit ends it and unbinds billing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mgr_Settings : MonoBehaviour 
{
	/// <summary>
	/// SKUs sent with every inventory query; queryInventorySucceededEvent checks purchases against
	/// this same id.
	/// </summary>
	private string[] googlePlayStoreSkus = new string[]
	{
		"aokclt_iap_remads"
	};
	
	#region Delegates
	/// <summary>
	/// Signature of the parameterless callbacks other code assigns to learn how an inventory query
	/// ended.
	/// </summary>
	public delegate void QueryIntentoryViaRestorePurchase();
	#endregion
	
	#region Public Variables
	/// <summary>
	/// Static, so listeners can hook in without an instance; both are null-checked before being
	/// invoked.
	/// </summary>
	public static mgr_Settings.QueryIntentoryViaRestorePurchase QueryIntentoryViaRestorePurchaseSuccess;
	public static mgr_Settings.QueryIntentoryViaRestorePurchase QueryIntentoryViaRestorePurchaseFailure;
	/// <summary>
	/// Assigned in Init, so it stays null until this component's Awake has run.
	/// </summary>
	public static mgr_Settings s_Instance;
	public int screenWidth, screenHeight;
	/// <summary>
	/// Integer division in Init truncates, so a width of 1281 gives 640.
	/// </summary>
	public int screenWidthHalf, screenHeightHalf;
	/// <summary>
	/// Init sets 0 for Android and other platforms, 1 for iPod touch, 2 for iPhone and 3 for iPad;
	/// an iOS device matching none keeps its prior value.
	/// </summary>
	public int iPlatform;
	public float sfxVol, musVol;
	[HideInInspector]
	public bool isGoogleBuild, isAmazonBuild;
	[HideInInspector]
	public bool isBillingSupported;
	/// <summary>
	/// Null until the first successful inventory query, then the list that query returned.
	/// </summary>
	public List<GooglePurchase> GoogleIABPurchases
	{
		get
		{
			return googleIABPurchases;
		}
	}
	
	public List<GoogleSkuInfo> GoogleIABSkuInfo
	{
		get
		{
			return googleIABSkuInfo;
		}
	}
	public bool orangeVO;
	/// <summary>
	/// Written by GetAOGameURL and GetAOAdURL with the downloaded text, or with a fixed fallback
	/// link on error.
	/// </summary>
	public string aoGameLink, aoAdLink;
	public bool isFromGame;
	#endregion
	
	#region Private Variables
	private List<GooglePurchase> googleIABPurchases;
	private List<GoogleSkuInfo> googleIABSkuInfo;
	/// <summary>
	/// True when an object named mgr_LiteVersion exists during Init; only lite builds initialize
	/// billing, subscribe to billing events and unbind on quit.
	/// </summary>
	private bool isLiteVersion;
	#endregion
	
	/// <summary>
	/// Unity calls Awake before OnEnable, so isLiteVersion and the build flags are already set when
	/// OnEnable decides whether to subscribe.
	/// </summary>
	public void Awake()
	{
		Init();
	}
	
	void CheckForLiteVersion()
	{
		// GameObject.Find only matches active objects, so the marker must be active when Init
		// runs.
		GameObject litePrefab = GameObject.Find("mgr_LiteVersion");
		if( litePrefab != null )
		{
			isLiteVersion = true;
		}
		else
		{
			isLiteVersion = false;
		}
	}
	
	public void Init()
	{
		s_Instance = this;
		CheckForLiteVersion();
		
		// Keeps the screen awake, allows a single touch, and stops the on-screen keyboard from
		// rotating.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Input.multiTouchEnabled = false;
		TouchScreenKeyboard.autorotateToPortrait = false;
		TouchScreenKeyboard.autorotateToPortraitUpsideDown = false;
		TouchScreenKeyboard.autorotateToLandscapeLeft = false;
		TouchScreenKeyboard.autorotateToLandscapeRight = false;
		
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		screenWidthHalf = screenWidth / 2;
		screenHeightHalf = screenHeight / 2;
		
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			// The exact model string is tested first, then the Platforms class is consulted as a
			// fallback for each device class.
			if( SystemInfo.deviceModel == "iPod touch" )
			{
				iPlatform = 1;
			}
			else if( SystemInfo.deviceModel == "iPhone" 
					|| Platforms.platform == Platform.iPhone 
					|| Platforms.platform == Platform.iPhone568h2x 
					|| Platforms.platform == Platform.iPhoneRetina )
			{
				iPlatform = 2;
			}
			else if( SystemInfo.deviceModel == "iPad"
					|| Platforms.platform == Platform.iPad
					|| Platforms.platform == Platform.iPadRetina )
			{
				iPlatform = 3;
			}
		}
		else if( Application.platform == RuntimePlatform.Android )
		{
			iPlatform = 0;
			DetermineAndroidPlatform();
		}
		else
		{
			iPlatform = 0;
			DetermineAndroidPlatform();
		}
		
#region IAP
		// These SDKs are initialized again on resume in OnApplicationPause.
		TwitterAndroid.init( "TWITTER_CONSUMER_KEY", "TWITTER_CONSUMER_SECRET" );
		FacebookAndroid.init( "FACEBOOK_APP_ID" );

		// The 60000-millisecond value is set before each session start, here and on resume.
		FlurryAndroid.setContinueSessionMillis( 60000 );
		SetupAndroidFlurrySession();
		
		// Only Google lite builds initialize billing; its events then reach the handlers
		// subscribed in OnEnable.
		if( isGoogleBuild )
		{
			if( isLiteVersion )
			{
				GoogleIAB.init( "GOOGLE_PLAY_BASE64_PUBLIC_KEY" );
			}
		}
		else if( isAmazonBuild )
		{
			if( isLiteVersion )
			{
				
			}
		}
		else
		{
			// Reached when neither store marker object was found.
			Debug.LogError( "Could not determine Android build target." );
		}
#endregion
		
		isFromGame = false;
	}
	
	/// <summary>
	/// Results arrive through queryInventorySucceededEvent or queryInventoryFailedEvent below.
	/// </summary>
	public void KickOffQueryInventoryRequest()
	{
		GoogleIAB.queryInventory( googlePlayStoreSkus );
	}
	
#region GoogleIAB Events
	/// <summary>
	/// Queries inventory as soon as billing is confirmed, so stored purchases refresh on every
	/// start.
	/// </summary>
	private void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent: billing is supported by this device" );
		isBillingSupported = true;
		GoogleIAB.queryInventory( googlePlayStoreSkus );
	}
	
	
	private void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent with error: " + error );
		isBillingSupported = false;
	}
	
	
	/// <summary>
	/// Only Purchased writes 1; Canceled or Refunded write 0, and any other state leaves the saved
	/// flag unchanged.
	/// </summary>
	private void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "queryInventorySucceededEvent" );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		
		googleIABPurchases = purchases;
		googleIABSkuInfo = skus;
		
		foreach( GooglePurchase purchase in purchases )
		{
			if( purchase.productId == "aokclt_iap_remads" )
			{
				if( purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased )
				{
					Debug.Log( "aokclt_iap_remads purchase state is purchased" );
					EncryptedPlayerPrefs.SetInt( "AOKCLT_IAP_REMADS Purchased", 1 );
				}
				else if( purchase.purchaseState == GooglePurchase.GooglePurchaseState.Canceled )
				{
					Debug.Log( "aokclt_iap_remads purchase state is canceled" );
					EncryptedPlayerPrefs.SetInt( "AOKCLT_IAP_REMADS Purchased", 0 );
				}
				else if( purchase.purchaseState == GooglePurchase.GooglePurchaseState.Refunded )
				{
					Debug.Log( "aokclt_iap_remads purchase state is refunded" );
					EncryptedPlayerPrefs.SetInt( "AOKCLT_IAP_REMADS Purchased", 0 );
				}
			}
		}
		
		// Invoked after the flag is written, so listeners read the updated value.
		if( QueryIntentoryViaRestorePurchaseSuccess != null )
		{
			QueryIntentoryViaRestorePurchaseSuccess();
		}
	}
	
	
	/// <summary>
	/// Failure leaves the stored lists and the saved flag untouched and only notifies listeners.
	/// </summary>
	private void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
		
		if( QueryIntentoryViaRestorePurchaseFailure != null )
		{
			QueryIntentoryViaRestorePurchaseFailure();
		}
	}
#endregion
	
	/// <summary>
	/// The Google marker wins if both are present; with neither, both flags stay false and later
	/// branches log an error.
	/// </summary>
	void DetermineAndroidPlatform()
	{
		if( GameObject.Find( "mgr_AndroidGoogle" ) != null )
		{
			isGoogleBuild = true;
			Debug.Log( "We're running an AndroidGoogle Build!" );
		}
		else if( GameObject.Find( "mgr_AndroidAmazon" ) != null )
		{
			isAmazonBuild = true;
			Debug.Log( "We're running an AndroidAmazon Build!" );
		}
	}

	void LoadAOGameURL()
	{
		// The download starts only when some network is reachable; otherwise aoGameLink keeps its
		// current value.
		if( Application.internetReachability != NetworkReachability.NotReachable )
		{
			StartCoroutine( GetAOGameURL("http://apps.example/carnage/GameURL.txt") );
		}
	}
	
	/// <summary>
	/// Coroutine that waits for the download; any error falls back to a fixed link.
	/// </summary>
	public IEnumerator GetAOGameURL( string URL )
	{
		WWW gameURL = new WWW( URL );
		yield return gameURL;
		
		if( gameURL.error == null )
		{
			aoGameLink = gameURL.text;
		}
		else
		{
			aoGameLink = "http://www.brand.example/";
		}
	}
	
	void LoadAOAdURL()
	{
		if( Application.internetReachability != NetworkReachability.NotReachable )
		{
			StartCoroutine( GetAOAdURL("http://apps.example/carnage/AdURL.txt") );
		}
	}
	
	/// <summary>
	/// Same pattern as GetAOGameURL, filling aoAdLink instead.
	/// </summary>
	public IEnumerator GetAOAdURL( string URL )
	{
		WWW adURL = new WWW( URL );
		yield return adURL;
		
		if( adURL.error == null )
		{
			aoAdLink = adURL.text;
		}
		else
		{
			aoAdLink = "http://www.brand.example/";
		}
	}
	
	private void OnEnable()
	{
		// Full builds return early and never subscribe; OnDisable mirrors this check, so
		// subscriptions and removals stay paired.
		if( !isLiteVersion )
		{
			return;
		}
		
#region GooglePlayGameServices & GoogleIAB Events
		if( isGoogleBuild )
		{
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		}
		else if( isAmazonBuild )
		{
		
		}
		else
		{
			Debug.LogError( "Could not determine Android build target." );
		}
#endregion
	}
	
	private void OnDisable()
	{
		// Must match the OnEnable conditions exactly, or handlers would stay attached to the
		// static events.
		if( !isLiteVersion )
		{
			return;
		}
		
#region GooglePlayGameServices & GoogleIAB Events
		if( isGoogleBuild )
		{
			GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		}
		else if( isAmazonBuild )
		{
		
		}
		else
		{
			Debug.LogError( "Could not determine Android build target." );
		}
#endregion
	}
	
	//Do Flurry Analytics block:
	public void OnApplicationPause( bool theState )
	{
		// True means the app is pausing, which ends the analytics session; false means resuming,
		// which restarts the session and reinitializes the social SDKs.
		if( theState )
		{
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.setContinueSessionMillis( 60000 );
			SetupAndroidFlurrySession();
			
			TwitterAndroid.init( "TWITTER_CONSUMER_KEY", "TWITTER_CONSUMER_SECRET" );
			FacebookAndroid.init( "FACEBOOK_APP_ID" );
			
			if( isLiteVersion )
			{
				if( Application.loadedLevelName == "Menu" )
				{
					// Resets the interstitial counter when a lite build resumes on the Menu scene.
					PlayerPrefs.SetInt( "Results_Interstitial_Manager", 0 );
				}
			}
		}
	}
	
	/// <summary>
	/// Picks one of four analytics keys by store and lite status; with no store detected, no
	/// session starts.
	/// </summary>
	void SetupAndroidFlurrySession()
	{
		if( isGoogleBuild )
		{
			if( isLiteVersion )
			{
				FlurryAndroid.onStartSession( "FLURRY_API_KEY_GOOGLE_LITE", false, false );
			}
			else
			{
				FlurryAndroid.onStartSession( "FLURRY_API_KEY_GOOGLE_FULL", false, false );
			}
		}
		else if( isAmazonBuild )
		{
			if( isLiteVersion )
			{
				FlurryAndroid.onStartSession( "FLURRY_API_KEY_AMAZON_LITE", false, false );
			}
			else
			{
				FlurryAndroid.onStartSession( "FLURRY_API_KEY_AMAZON_FULL", false, false );
			}
		}
		else
		{
			Debug.LogError( "Could not determine Android build target." );
		}
	}
	
	public void OnApplicationQuit()
	{
		// Billing was bound only for Google lite builds in Init, so only they unbind here.
		FlurryAndroid.onEndSession();
		
		if( isGoogleBuild )
		{
			if( isLiteVersion )
			{
				GoogleIAB.unbindService();
			}
		}
		else if( isAmazonBuild )
		{
			if( isLiteVersion )
			{
				
			}
		}
		else
		{
			Debug.LogError( "Could not determine Android build target." );
		}
	}
}
