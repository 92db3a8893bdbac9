using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using Prime31;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Runs the main menu panels and sharing, and is also the Unity IAP store listener for the remove
/// ads product.
/// </summary>
public class MainMenuManager : MonoBehaviour, IStoreListener 
{	
	#region On Start Constants
	/// <summary>
	/// These are static, so they outlive this component when the menu scene reloads. Both must be
	/// set before a buy or a restore.
	/// </summary>
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	#endregion

	public Text highscoreText;			//Highscore
	public Text levelText;				//Level
	public GameObject mainMenu;			//Main menu panel
	public GameObject settingsScreen;	//Settings panel
	public GameObject shareScreen;		//Shere panel
	public GameObject creditScreen;		//Credit panel					
	public Slider musicSlider;			//Music slider Off/On
	public Slider sfxSlider;			//SFX slider Off/On
	public FakeIAPHolder fakeIAP;		//Fake IAP external file that has transition for Fake IAP

	public float buttonTimer = 0.7f;	// Pause time for the button clicks

	private static System.Action<bool> restoreAction;	//Lambda action to be attached to restoring purchase

	private string removeAdsProductIdIos = "com.alvaro.memdot.noads";					//iOS remove Ad PID
	private string removeAdsProductIdAndroid = "com.calmero.memdot.noads";					//Android remove ad PID
	private string removeAdsProductId = "com.alvaro.memdot.noads";						//remliy Remove Ad PID

	#region On Start Methods
	//Initial, onstart method
	private void Start () 
	{
		// The stored value is 1 for muted and 0 for playing (see SoundManager.IsMusicMute), and
		// the slider shows that flag directly.
		musicSlider.value = PlayerPrefs.GetInt ("Music", 0);													//Setting music slider value
		sfxSlider.value = PlayerPrefs.GetInt ("SFX", 0);														//Setting SFX slider value

		// Set env before ToMenu or any later MuteMusic call, which picks the snapshot to fade from
		// by env.
		SoundManager.soundInstance.env = SoundManager.CurrentEnvironment.Menu;								//Enviroment to Menu

		highscoreText.text = LanguageManager.Instance.GetTextValue ("Highscore") + ": " + PlayerPrefs.GetInt ("Highscore", 0); //Setting the highscore Text
		levelText.text = LanguageManager.Instance.GetTextValue ("Level") + ": " + PlayerPrefs.GetInt ("Level", 1);			  //Setting the level Text

		SoundManager.soundInstance.ToMenu ();																//Sound environment to Menu

		InitializePurchasing ();																			//initialize REMOVE ADS
	}
	#endregion
	#region Scene-to-Scene Button Methods	
	//Main menu to game, controls Arcade by initilaizing arcade mode and launching Coroutine for pausing time
	public void StartArcadeMode () 
	{		
		TutorialManager.launchMode = TutorialManager.LaunchMode.Arcade;	//launch mode to Arcade (Classic for the user)
		StartCoroutine (Arcade ());
	}
	//IENumerator to pause before loading game scene with the arcade values
	IEnumerator Arcade () 
	{
		yield return new WaitForSeconds (buttonTimer);	//Seting pause time for scene and aesthetic reasons

		// isTutorial true sends both modes to the Tutorial scene first. launchMode was already set
		// by the caller, so it records which mode was asked for.
		if (!GameManager.instance.isTutorial)			//Checking is tutorial is complete
		{
			GameManager.instance.isLevel = false;		//if yes (classical), then isLevel is false.
			Application.LoadLevel ("Game");				//Loading game scene
		}
		else											//If no (tutorial)
		{
			Application.LoadLevel ("Tutorial");			//Load tutorial
		}		
	}
	//Main menu to level, controls Level Mode by initilaizing level mode and launching Coroutine for pausing time
	public void StartLevels () 
	{
		TutorialManager.launchMode = TutorialManager.LaunchMode.Levels;		//launch mode to Levels	
		StartCoroutine (Levels ());
	}
	//IENumerator to pause before loading level select scene
	IEnumerator Levels () 
	{
		yield return new WaitForSeconds (buttonTimer);	//Seting pause time for scene and aesthetic reasons

		if (!GameManager.instance.isTutorial)			//Checking is tutorial is complete
		{
			GameManager.instance.isLevel = true;		//if yes, then isLevel is true (user enters level mode)
			Application.LoadLevel ("Levels");			//Loading level select scene
		}
		else											//If no (tutorial)
		{
			Application.LoadLevel ("Tutorial");			//Load tutorial 
		}		

	}
	#endregion
	#region Sub menu call coroutine
	//IENumerator for scrn to Scrn, i.e, Settings, Rate as a probe function and launch coroutines
	public void StartSettings () 
	{		
		StartCoroutine (Settings ());
	}

	public void StartCredits () 
	{		
		StartCoroutine (Credits ());
	}

	IEnumerator Settings () //Main Menu to Settings
	{
		yield return new WaitForSeconds (buttonTimer);	//Seting pause time for scene and aesthetic reasons
		mainMenu.SetActive (false);						//Notifying Settings script in BUTTONS of the prev scene, Main menu			
		// The credits panel is hidden as well, so only the settings panel is left showing.
		creditScreen.SetActive (false);					//Preventing two scenes activating together
		settingsScreen.SetActive (true);				//Activate settings screen
	}

	IEnumerator Credits () //Settings To Credits
	{
		yield return new WaitForSeconds (buttonTimer);	//Seting pause time for scene and aesthetic reasons
		settingsScreen.SetActive (false);				//Notifying Settings script in BUTTONS of the prev scene, settings
		creditScreen.SetActive (true);					//Activate Credits
	}
	#endregion
	#region Back To Main Menu
	//Back to main menu from any screen
	public void ReturnHome (GameObject currentPanel ) 
	{		
		StartCoroutine (Home (currentPanel));
	}

	IEnumerator Home (GameObject currentPanel) //Back to Main menu
	{
		yield return new WaitForSeconds (buttonTimer);	//Seting pause time for scene and aesthetic reasons
		// Only the panel the button passes in is hidden. Any other open panel stays as it is.
		currentPanel.SetActive (false);					//Deactivating all other screens that are yet to be turned off 
		mainMenu.SetActive (true);						//Activating Main Menu
	}
	#endregion
	#region Share screen METHODS
	//Method to Start Sharing from Main menu
	public void StartShareScreen () 
	{
		var shareText = LanguageManager.Instance.GetTextValue ("SharingText"); 
		Debug.Log (shareText);

		shareAndroid(shareText);
	}

	private void shareAndroid (string shareTxt) 
	{		
		// Attaches the saved screenshot when its file still exists. Otherwise only the text is
		// shared.
		if (ScreenshotHandler.savedImagePath != null && System.IO.File.Exists (ScreenshotHandler.savedImagePath))
		{			
			EtceteraAndroid.shareImageWithNativeShareIntent (ScreenshotHandler.savedImagePath, shareTxt);
		}
		else
		{
			EtceteraAndroid.shareWithNativeShareIntent (shareTxt, "Share!", string.Empty, null);
		}

	}	

	private void shareIOS (string shareTxt) {
	}

	//Share Coroutine
	IEnumerator ShareScreen () 
	{

		yield return new WaitForSeconds (buttonTimer);	//Seting pause time for scene and aesthetic reasons

		mainMenu.SetActive (false);						//Deactivating main menu to activate share screen	
		shareScreen.SetActive (true);					//Activating share screen
	}
	#endregion
	#region Rate Screen METHODS
	//Method to start Rate screen and launch coroutine
	public void StartRate () 
	{		
		StartCoroutine (RateScreen());	
	}

	//Rate screen IENumeraotr
	IEnumerator RateScreen () 
	{
		EtceteraAndroid.resetAskForReview ();
		yield return new WaitForSeconds (buttonTimer);		//Seting pause time for scene and aesthetic reasons

		rateAndroid ();
	}

	private void rateAndroid () 
	{
		Debug.Log ("rate");
		EtceteraAndroid.askForReviewNow ("Rate Us", "Would you like to rate the game?", false);
	}	
	private void rateIOS () {
	}	
	#endregion
	#region Game Center METHODS
	//Method to go to Leaderboards/ Game center (currently android only)
	public void StartGameCenter () 
	{		
		StartCoroutine (GameCenterScreen());
	}
	#endregion
	#region Remove Ads IAP METHODS
	//Initliaze purchasing
	private void InitializePurchasing() {
		
		// ProcessPurchase and RemoveAds compare against this field, so it must hold the same ID
		// that is added to the builder below.
		removeAdsProductId = removeAdsProductIdAndroid;		
		print ("Remove Ads ID : " + removeAdsProductId);

		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());		//Adding IAP module
		// NonConsumable means the store keeps ownership, which is what lets a restore return it.
		builder.AddProduct (removeAdsProductId, ProductType.NonConsumable);						//Becuase the Remove Ad in NOT a consumable

		UnityPurchasing.Initialize (this, builder);												//Initializing IAP
	}


	private bool IsPurchaseInitialized () {
		return m_StoreController != null && m_StoreExtensionProvider != null;					
	}
	//Restroring IAP with Action<bool> lambda, Note for Apple only
	public void RestoreRemoveAds () {

		// A restore before the store is ready only starts initialization, so the player has to
		// press restore again.
		if (!IsPurchaseInitialized ()) {
			InitializePurchasing ();
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Only iOS and macOS run a restore. Restored purchases arrive through ProcessPurchase; the
		// callback only reports whether the request went through.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log ("RestorePurchases started ...");		

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();			
			apple.RestoreTransactions((bool result) => {			
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else {
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
	//IAP buy remove add method
	public void RemoveAds () 
	{
		// The panel is shown before the store check, so every branch below that does not buy must
		// call showFail.
		fakeIAP.showFakeIAP ();																	//Show fake IAP menu
		if (IsPurchaseInitialized ()) 
		{			
			var product = m_StoreController.products.WithID (removeAdsProductId);				//Checking PID and assigning product
			if (product != null && product.availableToPurchase) 
			{				
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase (product);									//If product is a go, initte purchase
			} 
			else 
			{
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				fakeIAP.showFail ();															//Fake IAP fail
			}
		} else 
		{
			Debug.Log ("BuyProductID FAIL. Not initialized.");
			// This press cannot buy anything. Initialization restarts so that a later press can.
			InitializePurchasing ();															//Re-Initialize if failed
			fakeIAP.showFail ();
		}
		//Analytics for every IAP
		GameAnalytics.NewDesignEvent("IAP Button Pressed");
	}
	#endregion
	#region Co-routines overall
	//Coroutine to load leaderboard from social library in GameManager
	IEnumerator GameCenterScreen () 
	{
		yield return new WaitForSeconds (buttonTimer);		//Seting pause time for scene and aesthetic reasons
		// Found by name at press time, so the scene needs an object called GameManager with a
		// GameCenter component.
		GameObject.Find ("GameManager").GetComponent<GameCenter> ().ShowLeaderboard ();
	}
	//Coroutine for tutorial
	public void StartTutorial () 
	{
		TutorialManager.launchMode = TutorialManager.LaunchMode.Settings;
		StartCoroutine (Tutorial());
	}
	
	IEnumerator Tutorial () 
	{
		yield return new WaitForSeconds (buttonTimer);	//Seting pause time for scene and aesthetic reasons
		Application.LoadLevel ("Tutorial");				//Loading tutorial
	}
	
	public void StartMail () 
	{
		StartCoroutine (MailScreen());					 
	}
	//Coroutine to load mail screen
	IEnumerator MailScreen () 
	{
		yield return new WaitForSeconds (buttonTimer);	 //Seting pause time for scene and aesthetic reasons
		EtceteraAndroid.showEmailComposer (GameManager.instance.eMail, GameManager.instance.mailSubject, GameManager.instance.mailContent, true);	//Mail Composer push
	}	

	//Coroutine to start SMS
	public void StartSMS () 
	{
		StartCoroutine (SMSScreen());					 
	}

	IEnumerator SMSScreen () 
	{
		yield return new WaitForSeconds (buttonTimer);	//Seting pause time for scene and aesthetic reasons
		EtceteraAndroid.showSMSComposer (GameManager.instance.smsContent);	//Android push to SMS composer
	}

	public void StartFacebook () 
	{
	}	

	public void StartTwitter () 
	{
		StartCoroutine (TwitterScreen());					 
	}

	IEnumerator TwitterScreen () 
	{
		yield return new WaitForSeconds (buttonTimer);		//Seting pause time for scene and aesthetic reasons
		// twitterMessage is appended as it is, so it must already be URL encoded.
		var twitterURL = "https://twitter.com/intent/tweet?text=" + GameManager.instance.twitterMessage;
		EtceteraAndroid.showWebView (twitterURL);					//Shared on Twitter as WebView, android only though
	}
	#endregion
	#region STORE LISTENER METHODS
	/// <summary>
	/// Called by Unity IAP once the store is ready. It fills the statics that IsPurchaseInitialized
	/// checks.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		Debug.Log ("OnInitialized: PASS");

		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}


	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	//when the purchase goes, method to process. and set ads and analytics accordingly.
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// Exact, case sensitive match against the registered ID. Any other product shows the
		// failure panel but is still marked complete.
		if (string.Equals (args.purchasedProduct.definition.id, removeAdsProductId, StringComparison.Ordinal)) {
			
			fakeIAP.hideFakeIAP ();
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			//Disable ADS
			AdsSingleton.ShouldShowAds (false);
			GameAnalytics.NewDesignEvent("IAP Success!");
		}
		else {
			fakeIAP.hideFakeIAP ();
			fakeIAP.showFail ();
			Debug.Log(string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", 
				args.purchasedProduct.definition.id));
		}
		// Complete tells Unity IAP the purchase is finished, so the ad switch-off above must
		// happen within this call.
		return PurchaseProcessingResult.Complete;

	}

	//When there is no purchase
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		fakeIAP.showFail ();
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", 
			product.definition.storeSpecificId, failureReason));
	}
	#endregion
}
