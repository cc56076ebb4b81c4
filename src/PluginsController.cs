/*
 * Keeps one persistent object that sets up the ad, Android utility and Google Play billing
 * plugins. It also offers static helpers for ads, alerts, web pages, spinners and local
 * notifications. Awake keeps only the first instance across scene loads. OnEnable on that instance
 * registers plugin event handlers and starts ads and billing, and OnDisable unregisters them.
 * Loading the Feeding or Career scene shows an interstitial. Alert clicks reach the static
 * alertCallback, and billingEnabled turns false once billing reports it is unsupported.
 */
using UnityEngine;

public class PluginsController : MonoBehaviour {
	/// <summary>
	/// The surviving instance, set by the first Awake and never cleared in this class.
	/// </summary>
	public static PluginsController instance;
	
	//chartboost
	public string chartBoostAppID;
	public string chartBoostAppSignature;
	public string chartBoostiPadAppID;
	public string chartBoostiPadAppSignature;
	public string chartBoostAppID_android;
	public string chartBoostAppSignature_android;
	
	/// <summary>
	/// Placement names passed to ShowAds.
	/// </summary>
	public static string ON_REBOOT = "obsator.onboot";
	public static string ON_RESUME = "obsator.onresume";
	public static string ON_RACE_END = "obsator.onraceend";
	
	public static string ONLOAD_FEEDING = "obsator.onloadfeeding";
	public static string ONLOAD_CAREER_SCREEN = "obsator.onloadcareerscreen";
	
	public static string AFTER_TRAINING = "obsator.aftertraining";
	public static string AFTER_BREEDING = "obsator.afterbreeding";
	/// <summary>
	/// Starts true and goes false only when billingNotSupportedEvent fires.
	/// </summary>
	public static bool billingEnabled = true;

	private void Awake()
	{
		// Any later copy destroys itself, so only one instance persists across scenes.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		instance = this;
	}	
	
	private void OnEnable()
	{
		// A copy that Awake is destroying starts nothing.
		if (instance != this) return;
		RegisterCallbackAds();
		RegisterCallbackEtc();	
		RegisterCallbackInApp();
		
		InitEtc();
		InitAds();
		InitBilling();
	}
	
	private void OnDisable()
	{
		// Also runs on a destroyed duplicate. Removing handlers it never added does nothing, and
		// the survivor's handlers stay because they belong to a different instance.
		RemoveCallbackAds();
		RemoveCallbackEtc();
		RemoveCallbackInApp();
	}

	void OnLevelWasLoaded()
	{
		// Only these two scenes show an ad on load.
		switch(Application.loadedLevelName)
		{
			case "Feeding":
				ShowAds(PluginsController.ONLOAD_FEEDING);
				break;
			case "Career":
				ShowAds(PluginsController.ONLOAD_CAREER_SCREEN);
				break;
		}
	}
	
	private void CheckForFeedback()
	{
		// Counts calls starting at 1 and prompts on every third call (3, 6, 9 and so on) until the
		// app is rated. Example: the first call reads 1, shows nothing and stores 2.
		int launch_num = PlayerPrefs.GetInt("launch_num", 1);
		
		if( launch_num % 3 == 0 && PlayerPrefs.GetInt("appRated", 0) == 0)
		{
			ShowAlert("FEEDBACK", 
				"We Need Your Help! Please take a moment to rate this app.  It will help us continue to make great games for you. If you love this game please let us know! :)",
				"Rate This App", "Remind Me Later", FeedbackCallback);
		}
		
		PlayerPrefs.SetInt("launch_num", launch_num + 1);
	}
	
	private void FeedbackCallback(string label)
	{
		// The label is the text of the clicked alert button, so it must match the positive button
		// text passed to ShowAlert.
		if (label == "Rate This App")
		{
			PlayerPrefs.SetInt("appRated", 1);
			Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_STORE_ID");
			
		}
	}
	
	//=================================================================================
	//  AdMediator 
	//=================================================================================
	public static void InitAds()
	{
		// Starts the ad network and immediately shows the boot interstitial.
		AdMediator.initAdNetworksWithKey(AdMediator.NetworkKeys.CHARTBOOST, true);
		PluginsController.ShowAds(ON_REBOOT);
	}
	
	private void RegisterCallbackAds()
	{
		//registered by AdMediator
	}
	
	private void RemoveCallbackAds()
	{
		//registered by AdMediator
	}
	
	public static void ShowMoreGames()
	{
		AdMediator.showVideo();
	}

	/// <summary>
	/// location is not passed on; every call shows an interstitial.
	/// </summary>
	public static void ShowAds(string location = "")
	{
		AdMediator.showInterstitial();
	}
	
	//=================================================================================
	//  ***** Etceteras 
	//=================================================================================
	
	private void InitEtc()
	{	
	}
	
	private void RegisterCallbackEtc()
	{
		//android
		EtceteraAndroidManager.alertButtonClickedEvent += AlertClicked;
	}
	
	private void RemoveCallbackEtc()
	{	
		//android
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertClicked;
	}	
	
	//Webpage
	static public void ShowWebPage(string url)
	{
		EtceteraAndroid.showWebView(url);
		
	}
	
	//Alert
	public static void ShowAlert(string title, string message, string positiveButton, string negativeButton, System.Action<string> alertButtonClickedEvent)
	{
		// Only one callback is held, so a later alert replaces the earlier alert's callback.
		alertCallback = alertButtonClickedEvent;
		EtceteraAndroid.showAlert(title, message, positiveButton, negativeButton);
	}
	
	public static void ShowAlert(string title, string message, string button, System.Action<string> alertButtonClickedEvent)
	{
		alertCallback = alertButtonClickedEvent;
		EtceteraAndroid.showAlert(title, message, button);
	}
	
	/// <summary>
	/// Stays set after a click, so a later click without a new ShowAlert reaches the same callback.
	/// </summary>
	public static System.Action<string> alertCallback;
	
	//Progres Spinner
	static public void ShowSpinner(string label)
	{
		// The progress dialog gets an empty title and shows only the label.
		EtceteraAndroid.showProgressDialog(System.String.Empty, label);
	}
	
	static public void HideSpinner()
	{
		EtceteraAndroid.hideProgressDialog();
	}
	//----------------------------------------
	//Alert callbacks
	public void AlertClicked(string label)
	{
		// Forwards the Android alert click to whichever callback the last ShowAlert stored.
		if(alertCallback != null) alertCallback( label);
	}
	
	//local notification
	public static void ScheduleLocalNotification(int delay, string message)
	{
		//args are time to deliver, message, button text, action, tickertText
		EtceteraAndroid.scheduleNotification(delay, message, System.String.Empty, System.String.Empty, System.String.Empty);
	}
	
	public static void CancelAllLocalNotifications()
	{
		EtceteraAndroid.cancelAllNotifications();
	}
	
	public static void SetBadgeCount(int badgeCount)
	{
	}
	
	//===================================================================================
	//  **** Google Play billing *****
	//===================================================================================
	public static void InitBilling()
	{
		// Whether billing works is reported later through billingNotSupportedEvent, which
		// BillingNotSupportedCallback handles.
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
	}
	
	private void RegisterCallbackInApp()
	{
		GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedCallback;
	}
	
	private void RemoveCallbackInApp()
	{
		GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedCallback;
	}
	
	private void BillingNotSupportedCallback(string e)
	{
		billingEnabled = false;
	}
}
