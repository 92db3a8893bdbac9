/*
 * Offers a rewarded video to continue a game. Start initializes ads, checkAdAvailability turns on
 * the two continue buttons once an ad is ready, and showReward plays the ad. The result callback
 * then either sets the doReward flag and restarts through UIManager, or hides both buttons.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class RewardAds : MonoBehaviour 
{ 
	public GameObject rewardAdsButtonArcade;
	public GameObject rewardAdsButtonLevel;
	public GameManager manager;
	public UIManager uiManager;
	public string Android_adsID = "YOUR_ANDROID_GAME_ID";
	public string iOS_adsID = "YOUR_IOS_GAME_ID"; 
	public string rewardAdID = "rewardedVideo";

	void Start() 
	{ 
		manager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		uiManager = GameObject.Find ("UIManager").GetComponent<UIManager> ();
		initializeUnityAds (Android_adsID);
		if (Application.isEditor) {
			initializeUnityAds (Android_adsID);
		}
	}



	void Update () {
		// Pressing S runs the availability check by hand.
		if (Input.GetKeyDown (KeyCode.S)) 
		{
			checkAdAvailability ();
		}
	}


	void initializeUnityAds (string id) {
		Debug.Log ("Unity Initilizer called");
		Advertisement.Initialize (id, false);
	}

	public void showReward () 
	{
		ShowAd (rewardAdID);
	}

	public void checkAdAvailability() {
		Debug.Log ("checking Ads availability");
		// Only switches the buttons on; when no ad is ready, they keep whatever state they had.
		if (Advertisement.IsReady (rewardAdID)) {
			rewardAdsButtonArcade.SetActive (true);
			rewardAdsButtonLevel.SetActive (true);
		} else {
			Debug.Log ("No Ad Available");
		}
	}


	public void ShowAd(string zone = "")	{
		// An empty zone is passed on as null, so no placement name is given.
		if(string.Equals(zone, string.Empty))
			zone = null;

		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackhandler;

		// If no ad is ready, nothing is shown and the callback never fires.
		if(Advertisement.IsReady(zone))
			Advertisement.Show(zone, options);
	}

	void AdCallbackhandler(ShowResult result)	{
		switch(result)	{
		case ShowResult.Finished:
			Debug.Log("Ad Finished. Rewarding player...");
			ContinueSuccess ();
			break;
		// Skipped and Failed are handled alike: there is no reward, and both continue buttons are
		// hidden.
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			ContinueSkipped ();
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			ContinueSkipped ();
			break;
		}
	}

	IEnumerator WaitForAd()	{
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;

		yield return null;

		while(Advertisement.isShowing)
			yield return null;

		Time.timeScale = currentTimeScale;
	}

	public void ContinueSuccess ()
	{
		rewardAdsButtonArcade.SetActive (true);
		rewardAdsButtonLevel.SetActive (true);
		// After the restart, ScoreKeeper.checkSaves reads this 1, writes the saved score, round
		// and level back into GameManager, and resets the flag to 0.
		PlayerPrefs.SetInt ("doReward", 1); 
		uiManager.RestartGame ();
	}
	public void ContinueSkipped ()
	{
		rewardAdsButtonArcade.SetActive (false);
		rewardAdsButtonLevel.SetActive (false);
	}

}
