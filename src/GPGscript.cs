/*
 * Signs the player in to Google Play Games and reports scores to a leaderboard through Unity's
 * Social API. Start runs initGP only while the gpsVal preference is below 1 and then stores 1, so
 * the platform is activated and sign-in is attempted on the first launch only.
 * UpdateLeaderboardScore reports the score directly when the player is signed in. Otherwise it
 * signs in and reports only while gpsVal is still below 1.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames.BasicApi;
using System;

public class GPGscript : MonoBehaviour {
	private const float FontSizeMult = 5e-2f;
	private bool mWaitingForAuth = false;
	private String mStatusText = "Ready.";
	
	public String leaderboardID = "YOUR_LEADERBOARD_ID";
	void Start() 
	{
		if(PlayerPrefs.GetInt("gpsVal")<1) {
			initGP ();
			PlayerPrefs.SetInt("gpsVal",1);
		}
		else {
			Debug.Log("GPS stopped bitching");
		}
	}
	
	public void initGP() { 
		Debug.Log("GPS called");
		PlayGamesPlatform.Activate ();
		PlayGamesPlatform.DebugLogEnabled = true;
		((PlayGamesPlatform) Social.Active).SetDefaultLeaderboardForUI(leaderboardID);
		if(!Social.localUser.authenticated) {
			this.login ();
		}
	}
	
	public void login() {
		if(!Social.localUser.authenticated) {
			// Stays true from the Authenticate call until its callback runs, whether or not
			// sign-in succeeds.
			mWaitingForAuth=true;
			mStatusText = "Authenticating...";
			Social.localUser.Authenticate((bool success)=> {
				mWaitingForAuth = false;
				if (success) {
					mStatusText = "Welcome " + Social.localUser.userName;
					GooglePlayGames.PlayGamesPlatform.Instance.GetToken();
				}
				else {
					mStatusText="Authentication failed.";
				}
			});
		}
	}
	
	public void loginToScore(int score) {
		if(!Social.localUser.authenticated) {
			mWaitingForAuth=true;
			mStatusText = "Authenticating...";
			Social.localUser.Authenticate((bool success)=> {
				mWaitingForAuth = false;
				if (success) {
					mStatusText = "Welcome " + Social.localUser.userName;
					GooglePlayGames.PlayGamesPlatform.Instance.GetToken();
					Debug.Log("GOOGLE : SUCCESS");
					UpdateLeaderboardScore(score);
				}
				else {
					mStatusText="Authentication failed.";
					Debug.Log("GOOGLE : FAILED");}
			});
		}
	}

	public void showLeaderBoard() { 
		if(!Social.localUser.authenticated) {
			this.login();
		} else {
			Social.ShowLeaderboardUI();
		}
	}
	public void UpdateLeaderboardScore(int score) {
		if (Social.localUser.authenticated) {
		Social.ReportScore(score, leaderboardID, (bool success) =>  {
			Debug.Log(success ? "Reported score successfully" : "Failed to report score");
		});
		}
		else {
			// Once Start has stored 1, a call made while signed out only logs, and the score is
			// not reported.
			if(PlayerPrefs.GetInt("gpsVal")<1) {
				loginToScore(score);
			}
			else {
				Debug.Log("GPS stopped bitching");
			}
		}
	}
}
