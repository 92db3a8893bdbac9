using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using SmartLocalization;
using Prime31;

public class UIManager : MonoBehaviour {
    public ReviewManager reviewScreenManager;
    public GameObject pauseScreen;          // Pause screen

    public GameOverWindow gameOverScreen;   // Game over screen

	public GameObject inGame;               // In-game stuff for customizing what is seen when paused or showing hints
	
	public GameObject timer;                // Timer bar
	private int timerObjectsCount;          // Timer count (count of dots with dot spheres actually)

	[HideInInspector]
	public bool isTimer;
	
	public Sprite whiteTimer;               // Timer's active sprite
	public Sprite grayTimer;                // Timer's inactive sprite
		
	#region Level related
	
	public GameObject highscorePanel;       // Level is highscore

	public GameObject levelCompletePanel;   // Active when level is completed
	public GameObject levelFailedPanel;     // Active when level is failed

	public GameObject shareScreen;          // Active when sharing is on
	
	private LevelScreenManager lsm;         // Levelscreenmanager
	
	public RewardAds rewardAds;             // Adsmanager

	#endregion
	public float buttonTimer = 0.2f;        // Timer for the by ui buttons (used in arcade & levels)
	
	// Use this for initialization
	void Start () {
		
		lsm = GetComponent<LevelScreenManager> ();          // Get levelscreemanager component

		timerObjectsCount = timer.transform.childCount;     // Timer's item count
		
		GameManager.instance.initialScoreColor = GameObject.Find ("ScoreText").GetComponent<Text> ().color;
		
		if(GameManager.instance.isLevel)                    // If needed, run the level stuff
		{
			GameManager.instance.DetermineRound(GameManager.instance.currentLevel);
		}
		
		SoundManager.soundInstance.ToInGameFinal();
		StartCoroutine (GameManager.instance.NewGameBoard ());
	}
	
	public void HideGameUI()                    // Hide the actually playable game UI when game is over
	{
		inGame.SetActive(false);
	}
	
	public void GameOverUI()                    // Show the game over screen
	{
		HideGameUI();
		
		gameOverScreen.Show ();

        gameOverScreen.highscoreText.text = GameManager.instance.highscore.ToString();
        gameOverScreen.finalscoreText.text = GameManager.instance.score.ToString();

        rewardAds.checkAdAvailability();

        // Store a screenshot of the game before pausing and present it in the game over screen
        StoreScreenshot();
	}
	
	public void RestartGame()                   // Restart the game
	{
        // Starting this as a coroutine lets the capture finish before Restart reloads the scene
        // after buttonTimer.
        StartCoroutine(ScreenshotHandler.Save("Screenshot.png", "MyScreenshots"));      // Store the future background screensho before restarting
		StartCoroutine (Restart ());
	}
	private IEnumerator Restart()
	{
		// The short delay lets the button feedback play before the scene reloads.
		yield return new WaitForSeconds(buttonTimer);
		GameManager.instance.score = 0;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public IEnumerator StartTimer(float pickTimer, Action timerFinishAction)        // The timer counting system on screen 
	{
		timer.SetActive (true);
		
		// Each timer segment covers an equal share, e.g. a 6 s pick with 12 segments grays one
		// every 0.5 s. Zero segments give a division by zero.
		float interval = pickTimer / timerObjectsCount;
		
		isTimer = true;
		int count = 0;
		
		// Setting isTimer to false stops the countdown early, but timerFinishAction still runs.
		while(count < timerObjectsCount && isTimer)
		{
			timer.transform.GetChild(count).GetComponent<Image>().sprite = grayTimer;
			
			count++;
			// WaitForSeconds uses scaled time, so the countdown freezes while timeScale is 0
			// during pause.
			yield return new WaitForSeconds(interval);
		}

		timerFinishAction ();
	}
	
	public void ResetTimer()                                                        // Hide timer
	{
		for(int a = 0; a < timer.transform.childCount; a++)
		{
			timer.transform.GetChild(a).GetComponent<Image>().sprite = whiteTimer;
		}
		timer.SetActive(false);
	}

	#region Level related
	public void ActivateHighScore()                                                 // Level completed & highscore value updated 
	{
		highscorePanel.SetActive (true);
	}	
	public void LevelCompleted()                                                    // Show level completed-screen
	{	
		SoundManager.soundInstance.ToInGame ();
		
		// A missing key defaults to level 1.
		int currentLevel = PlayerPrefs.GetInt ("Level", 1);
		
		// Progress advances only when the player beats their furthest unlocked level; replaying an
		// earlier level leaves it unchanged.
		if (GameManager.instance.currentLevel == currentLevel) 
		{
			int level = GameManager.instance.currentLevel + 1;
			PlayerPrefs.SetInt ("Level", level);

			PlayerPrefs.Save();
		}
		
		levelCompletePanel.SetActive (true);
		lsm.SetLevelSuccessScreen ();

        // Store a screenshot of the game before pausing and present it in the game over screen
        StoreScreenshot();
        AdsSingleton.Show();
	}
	public void LevelFailed()                                                       // Show level failed-screen
	{
		
		rewardAds.checkAdAvailability ();
		SoundManager.soundInstance.ToInGame ();
		levelFailedPanel.SetActive (true);
		lsm.SetLevelFailedScreen ();

        AdsSingleton.Show();
	}
	#endregion
	#region Screenshot
	private void StoreScreenshot()
	{
		StartCoroutine (ScreenshotHandler.Save ("Screenshot.png", "MyScreenshots"));
	}
	#endregion

	public void PauseGame()                                                         // Pause the game
	{
        // Dots are disabled as well as hidden, so they cannot be tapped or seen behind the pause
        // screen.
        Dot[] dots = FindObjectsOfType<Dot>();
        foreach (Dot dot in dots)
        {
            dot.IsInteractable = false;
            dot.sp.enabled = false;
        }

        pauseScreen.SetActive(true);
		// Set last; WaitForSeconds-based coroutines stall until UnpauseGame sets it back to 1.
		Time.timeScale = 0;
	}
	
	public void UnpauseGame()                                                       // Unpause the game
	{
        Dot[] dots = FindObjectsOfType<Dot>();
        foreach (Dot dot in dots)
        {
            dot.IsInteractable = true;
            dot.sp.enabled = true;
        }

        pauseScreen.SetActive(false);
		Time.timeScale = 1;
	}

    public void ShowReviewScreen(Action postponeAction)
    {
        reviewScreenManager.ShowReviewScreen(postponeAction);
    }
	#region Share functions -> Email, SMS, Facebook & Twitter 
	public void StartMail()                                                         // Email-sharing
	{
		StartCoroutine(MailScreen());
	}
	
	private IEnumerator MailScreen()
	{
		yield return new WaitForSeconds(buttonTimer);
		EtceteraAndroid.showEmailComposer(GameManager.instance.eMail, GameManager.instance.mailSubject, GameManager.instance.mailContent, true);
	}
	
	public void StartSMS()                                                          // SMS-sharing
	{
		StartCoroutine(SMSScreen());
	}
	
	private IEnumerator SMSScreen()
	{
		yield return new WaitForSeconds(buttonTimer);
		EtceteraAndroid.showSMSComposer(GameManager.instance.smsContent);
	}
	
	public void StartFacebook()                                                     // Facebook-sharing
	{
	}
	
	public void StartTwitter()                                                      // Twitter-sharing
	{
		StartCoroutine(TwitterScreen());
	}
	
	private IEnumerator TwitterScreen()
	{
		yield return new WaitForSeconds(buttonTimer);
		string twitterURL = "https://twitter.com/intent/tweet?text=" + GameManager.instance.twitterMessage;
		EtceteraAndroid.showWebView(twitterURL);
	}
	#endregion

	public void ReturnHome()                                                        // Return to main menu -> store a screenshot for future use 
	{
		StartCoroutine (ScreenshotHandler.Save ("Screenshot.png", "MyScreenshots"));
		StartCoroutine(Home());
	}

	private IEnumerator Home()
	{
		// Score is cleared before the delay, so it is already zero while the screenshot coroutine
		// runs.
		GameManager.instance.score = 0;
		
		yield return new WaitForSeconds(buttonTimer);
		Application.LoadLevel("MainMenu");
		
	}

	public void StartShareScreen()                                                  // When share-button is pressed -> proceed 
	{
		StartCoroutine(ShareScreen());
	}

	private IEnumerator ShareScreen()
	{
		// Waits for the screenshot to finish so savedImagePath is set before it is read.
		yield return StartCoroutine (ScreenshotHandler.Save ("Screenshot.png", "MyScreenshots"));
		
		string sharingText = LanguageManager.Instance.GetTextValue("SharingText");

        Debug.Log("ScreenshotHandler.savedImagePath = " + ScreenshotHandler.savedImagePath);
		EtceteraAndroid.shareImageWithNativeShareIntent(ScreenshotHandler.savedImagePath, sharingText);
	}
	#region Level Related
	public void StartNextLevel()                                                    // Next level button pressed
	{
		StartCoroutine(NextLevel());
	}
	
	private IEnumerator NextLevel()
	{
		yield return new WaitForSeconds(buttonTimer);
		
		// Reloads the same scene; Start then calls DetermineRound with the incremented level.
		GameManager.instance.currentLevel++;
		GameManager.instance.isLevel = true;
		
		Application.LoadLevel(Application.loadedLevel);
	}
	#endregion
}
