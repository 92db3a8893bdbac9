/*
 * Runs a dot-memory game loop as a scene-persistent singleton. NewGameBoard sizes the round
 * through CalculateDifficulty, may play a hand intro, scatters dots over a 5×7 grid and fades the
 * HUD back in; Memorize then waits and starts Picking, which starts the UI timer and fades the
 * dots out over the active colour. A round ends in SuccessRound, which scores it and calls
 * NextRound to build the next board, or in GameOver, reached here through the timer callback.
 * GameOver records the play in PlayerPrefs and ends on a highscore, game-over or level-failed
 * screen. The phases share currentRound, dotCount, activeCount, gridPoints, activeColor and the
 * isPicking flag.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;
using System.Linq;

public class GameManager : MonoBehaviour {

  	/// <summary>
  	/// PlayerPrefs key for the launch counter; CountLaunch adds one to it on each Start and
  	/// LaunchCount reads it.
  	/// </summary>
  	private const string LaunchCountKey = "LaunchCount"; 

	/// <summary>
	/// Set by the first Awake; any later GameManager destroys its own GameObject, so only one
	/// survives scene loads.
	/// </summary>
	public static GameManager instance = null;

	/// <summary>
	/// Dot prefabs. Each needs a SpriteRenderer whose colour identifies it, a Dot component and a
	/// child sprite at index 0. There must be at least two, or the loop that picks a prefab other
	/// than the active one never ends.
	/// </summary>
	public GameObject[] dots;
	/// <summary>
	/// Total dots for the board. CalculateDifficulty sets it and NewGameBoard counts it down to
	/// zero as dots are placed.
	/// </summary>
	public int dotCount;
	/// <summary>
	/// How many dots share the active colour; NewGameBoard also consumes this down to zero, so
	/// totalDotsInRound keeps the original value.
	/// </summary>
	public int activeCount;

	/// <summary>
	/// Colour of the prefab chosen as active this round; Picking tints the background to it and
	/// CheckDot compares against it.
	/// </summary>
	public Color activeColor;
	public Color initialScoreColor;

	/// <summary>
	/// Both timers are derived from dotCount in CalculateDifficulty before each board.
	/// </summary>
	private float memorizeTimer;
	private float pickTimer;

	/// <summary>
	/// True only during the pick phase; the timer callback triggers a game over only while it is
	/// set, and SuccessRound and GameOver clear it.
	/// </summary>
	public bool isPicking;
	/// <summary>
	/// Incremented once per SuccessRound; in endless mode GameOver compares it with the stored
	/// highscore.
	/// </summary>
	public int score;
	public int highscore;
  public int totalDotsInRound;
  /// <summary>
  /// Level mode rather than endless; it changes how NextRound continues and which screen GameOver
  /// ends on.
  /// </summary>
  public bool isLevel;
  /// <summary>
  /// Rounds left in the current level; NextRound decrements it and completes the level at zero.
  /// </summary>
  public int totalRoundsInLevel;

  RandomText feedback; 

  GameCenter gameCenter;

	public Color highscoreBackground;
	public GameObject[] highscoreCharacters;
	public GameObject[] hands;

	int totalGames;

  /// <summary>
  /// True only when TotalGames in PlayerPrefs is below 1, i.e. no finished game has been recorded
  /// yet.
  /// </summary>
  public bool isTutorial;

  public ScoreKeeper scoreKeeper;
  public string appleAppID = "YOUR_APPLE_APP_ID";
  public string shareText = "Hey! I’m playing this awesome memory game called ‘Memdot’ I thought you might like to test your memory. You should download Memdot here: ";
  public string appstoreLink = "http://google.com";

  public string eMail = "studio@studio.example";

  public string mailSubject = "Tell us what you think";
  public string mailContent = "I <b>really</b> like this game!";

  public string smsContent = "Write sms content here";

  public string reviewTitle = "Do you like this game?";
  public string reviewContent = "Please review the game if you do!";
  public int reviewPromptCount = 15;

  public string twitterMessage = "Twitter message goes here";

  public bool isChartboost = true;


	// Use this for initialization
	void Awake () {
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(instance != null)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Free cells for the board being built. Each placed dot removes its cell so no two dots share
	/// one, and the list is cleared after placement.
	/// </summary>
	public List<Vector2> gridPoints = new List<Vector2>();
	/// <summary>
	/// White with zero alpha; lerping a colour towards it fades that sprite or text out.
	/// </summary>
	Color transparentColor = new Color(1,1,1,0);

	/// <summary>
	/// Drives CalculateDifficulty, which advances it once per board. GameOver resets it to 1 and
	/// DetermineRound sets it for a level.
	/// </summary>
	public int currentRound = 1;

	public float memorizeConstant = 3;
	public float memorizeVar = 0.25f;

	public float pickConstant = 3;
	public float pickVar = 0.25f;

	public float dotAnimateTimer = 1;
	public float colorTimer = 1;
	public float highscoreTimer = 3;

	public int currentLevel = 1;
	/// <summary>
	/// Largest dot count seen so far. The hand intro plays only when dotCount exceeds it: rounds
	/// 1–3 (2 dots) skip it and round 4 (3 dots) triggers it.
	/// </summary>
	int tempDotCount = 2;
	Vector3 characterPosition = new Vector3(0, -2, 0);
	float handsTimer = 2.8f;
	float[] handRotations = new float[] { 0f, 90f, 180f, 270f };


  /// <summary>
  /// Read from PlayerPrefs with a default of 0; the setter has an empty body, so assigning it
  /// changes nothing.
  /// </summary>
  public int LaunchCount
  {
    get
    {
      return PlayerPrefs.GetInt(LaunchCountKey, 0);
    }
    private set {}
  }

	// Use this for initialization
	void Start () {

    // The scene needs a GameObject named exactly "ScoreKeeper" carrying that component.
    scoreKeeper = GameObject.Find("ScoreKeeper").GetComponent<ScoreKeeper>();

    // Ticks truncated to int give a different random sequence on each launch.
    UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;

    CountLaunch ();


		feedback = GetComponent<RandomText>();
		gameCenter = GetComponent<GameCenter>();

		totalGames = PlayerPrefs.GetInt ("TotalGames", 0);

		if (totalGames < 1) {
			isTutorial = true;
		} else {
			isTutorial = false;
		}

	  // Switches the sound manager to its in-game environment.
	  SoundManager.soundInstance.env = SoundManager.CurrentEnvironment.Game;

	}


  private void CountLaunch()
  {
    int launchCount = PlayerPrefs.GetInt(LaunchCountKey, 0);
    PlayerPrefs.SetInt(LaunchCountKey, launchCount + 1);
  }


  /// <summary>
  /// Called only through Invoke by its string name, so renaming it breaks the delayed call in
  /// NewGameBoard.
  /// </summary>
  void checkSave(){

    scoreKeeper.checkSaves();
  }

	public IEnumerator NewGameBoard(){

    // Fires half a second later while this coroutine carries on building the board.
    Invoke("checkSave", 0.5f);




		Text scoreText = GameObject.Find ("ScoreText").GetComponent<Text> ();
		Image pauseImage = GameObject.Find ("PauseButton").GetComponentInChildren<Image> ();

		// Saved so the fade-in at the end restores the HUD to its colour before it was hidden.
		Color originalScoreColor = scoreText.color;

		float t = 0;
		float timeElapsed = 0;
		scoreText.color = transparentColor;
		pauseImage.color = transparentColor;

		// Sets dotCount, activeCount and both timers and advances currentRound, so it must run
		// before any dot is created.
		CalculateDifficulty ();



		if (dotCount > tempDotCount) {
			tempDotCount = dotCount;
			int randomHand = UnityEngine.Random.Range (0, hands.Length);
			int randomRotation = UnityEngine.Random.Range (0, handRotations.Length);

			// Random hand prefab with one of four quarter-turn rotations.
			GameObject hand = Instantiate (hands [randomHand], Vector3.zero, Quaternion.Euler (0, 0, handRotations [randomRotation]));

			// With the defaults the fade starts 2.8 + 1 / 2 = 3.3 seconds after the hand appears.
			yield return new WaitForSeconds (handsTimer);
			yield return new WaitForSeconds (colorTimer / 2);

			t = 0;
			timeElapsed = 0;

			// t grows linearly to 1 over about colorTimer seconds, but each frame lerps from the
			// current colour, so the fade speeds up towards the end.
			while (t < 1) {
				timeElapsed += Time.deltaTime;
				t = timeElapsed / colorTimer;

				SpriteRenderer dotSprite = hand.transform.GetChild (0).GetComponent<SpriteRenderer> ();
				dotSprite.color = Color.Lerp (dotSprite.color, transparentColor, t);

				yield return null;
			}

			Destroy (hand);
		}

	
		// Appends 35 cells, enough for the largest board of 31 dots.
		GenerateGridPoints ();

		// One random prefab becomes the active kind; its sprite colour is what the player has to
		// remember.
		int randomDotIndex = UnityEngine.Random.Range (0, dots.Length);
		activeColor = dots [randomDotIndex].GetComponent<SpriteRenderer> ().color;


		//instantiate active the right amount of dots
		totalDotsInRound = activeCount;
		// Each active dot takes a random free cell and also reduces dotCount, so what remains
		// afterwards is the number of other dots. Example: 5 dots with 2 active leaves 3 others.
		while (activeCount > 0) {
			GameObject activeDot = Instantiate (dots [randomDotIndex], Vector3.zero, Quaternion.identity);
			int randomPosition = UnityEngine.Random.Range (0, gridPoints.Count);
			PlaceDot (activeDot, randomPosition);

			gridPoints.RemoveAt (randomPosition);

			activeCount--;
			dotCount -= 1;
		}


		//instantiate other dots
		while (dotCount > 0) {
			int randomDot = UnityEngine.Random.Range(0, dots.Length);

			while (randomDot == randomDotIndex) {
				randomDot = UnityEngine.Random.Range(0, dots.Length);
			}

			GameObject otherDot = Instantiate (dots [randomDot], Vector3.zero, Quaternion.identity);

			// While more than two other dots remain they are placed in same-prefab pairs, then one
			// at a time. Example: 4 others give a pair (4→2), then two singles (2→1→0).
			if (dotCount > 2) {
				int randomPosition = UnityEngine.Random.Range (0, gridPoints.Count);

				PlaceDot (otherDot, randomPosition);
				gridPoints.RemoveAt (randomPosition);
				dotCount -= 1;

				GameObject newOtherDot = Instantiate (dots [randomDot], Vector3.zero, Quaternion.identity);
				randomPosition = UnityEngine.Random.Range (0, gridPoints.Count);
				PlaceDot (newOtherDot, randomPosition);
				gridPoints.RemoveAt (randomPosition);
				dotCount -= 1;
			} else {
				int randomPosition = UnityEngine.Random.Range (0, gridPoints.Count);

				PlaceDot (otherDot, randomPosition);
				gridPoints.RemoveAt (randomPosition);
				dotCount -= 1;
			}
		}

		// Emptied so the next GenerateGridPoints starts from no cells instead of appending to
		// leftovers.
		gridPoints.Clear ();

		// Matches the iTween move duration in PlaceDot, so the dots have landed before the HUD
		// fades back in.
		yield return new WaitForSeconds (dotAnimateTimer);

		t = 0;
		timeElapsed = 0;

		while (t < 1) {
			timeElapsed += Time.deltaTime;
			t = timeElapsed / colorTimer;

			scoreText.color = Color.Lerp (scoreText.color, originalScoreColor, t);
			pauseImage.color = Color.Lerp (pauseImage.color, originalScoreColor, t);
			yield return null;
		}

		// Started as a new coroutine, so this one ends here.
		StartCoroutine (Memorize ());
	}


	/// <summary>
	/// Starts the dot one full screen height off its cell, in a random direction, then tweens it
	/// there. Example: orthographicSize 5 gives lineHeight 10, so cell (1, −2) from side 1 starts
	/// at (1, −12). The index must be valid in gridPoints; the caller removes that cell afterwards.
	/// </summary>
	public void PlaceDot(GameObject dot, int randomPosition){
		float lineHeight = Camera.main.orthographicSize * 2;
		Vector2 offScreenPosition = Vector2.zero;

		int side = UnityEngine.Random.Range (0, 4);

		switch (side) {
		case 0:
			offScreenPosition = gridPoints [randomPosition] + new Vector2 (0, lineHeight);
			break;
		case 1:
			offScreenPosition = gridPoints [randomPosition] + new Vector2 (0, -lineHeight);
			break;
		case 2:
			offScreenPosition = gridPoints [randomPosition] + new Vector2 (-lineHeight, 0);
			break;
		case 3:
			offScreenPosition = gridPoints [randomPosition] + new Vector2 (lineHeight, 0);
			break;
		// The int Range(0, 4) yields 0 to 3, so this case repeats case 3 and is not reached.
		default:
			offScreenPosition = gridPoints [randomPosition] + new Vector2 (lineHeight, 0);
			break;
		}

		dot.transform.position = offScreenPosition;

		// The dot remembers its target cell; GameOver uses it to place the background circle on
		// the wrong dot.
		dot.GetComponent<Dot> ().position = gridPoints [randomPosition];

		iTween.MoveTo (dot, gridPoints[randomPosition], dotAnimateTimer);
	}
		
		
	/// <summary>
	/// x runs −2..2 and y −3..3, giving 5 × 7 = 35 unit-spaced cells around the origin.
	/// </summary>
	public void GenerateGridPoints(){
		for (int x = -2; x <= 2; x++) {
			for (int y = -3; y <= 3; y++) {
				gridPoints.Add ( new Vector2 (x, y) );
			}
		}
	}


	/// <summary>
	/// The memorise phase is only this wait: memorizeTimer seconds with the dots visible, then
	/// Picking.
	/// </summary>
	IEnumerator Memorize(){
		yield return new WaitForSeconds (memorizeTimer);
		StartCoroutine (Picking ());
	}


	public IEnumerator Picking(){

		Text scoreText = GameObject.Find ("ScoreText").GetComponent<Text> ();
		Image pauseImage = GameObject.Find ("PauseButton").GetComponentInChildren<Image> ();

		isPicking = true;

		UIManager ui = GameObject.Find ("UIManager").GetComponent<UIManager>();
		// At expiry the callback checks isPicking, so a round already settled by SuccessRound or
		// GameOver doesn't also time out. "TIMES UP" is a localisation key that GameOver looks up.
		StartCoroutine (ui.StartTimer (pickTimer, () => { if (isPicking) { StartCoroutine (GameOver (0, "TIMES UP", GameOverType.TimeUp)); }}));

		// Snapshot of every object tagged "Dot"; dot prefabs must carry that tag for any phase to
		// find them.
		GameObject[] allDots = GameObject.FindGameObjectsWithTag("Dot");
    SoundManager.soundInstance.PlayBgColorOn();

		float t = 0;
		float timeElapsed = 0;

		// The dots fade to transparent while the background turns the active colour, leaving only
		// positions to remember.
		while (t < 1) {
			timeElapsed += Time.deltaTime;
			t = timeElapsed / colorTimer;
			Camera.main.backgroundColor = Color.Lerp (Camera.main.backgroundColor, activeColor, t);
			scoreText.color = Color.Lerp (scoreText.color, Color.white, t);
			pauseImage.color = Color.Lerp (pauseImage.color,  Color.white, t);

			foreach (GameObject dot in allDots) {
				dot.GetComponent<SpriteRenderer> ().color = Color.Lerp (
					dot.GetComponent<SpriteRenderer> ().color,
					transparentColor,
					t
				);
			}

			yield return null;
		}
		yield return null;
	}
		

	public enum GameOverType { TimeUp, WrongDot };

	/// <summary>
	/// Stops picking and the timer, resets the round, and fades dot edges at double speed while
	/// finding any dot showing its wrong sprite. It then shows the time-up message or a circle at
	/// the wrong dot, restores every colour, counts the play, clears the board and chooses the
	/// closing screen.
	/// </summary>
	public IEnumerator GameOver(float dotTimer, string feedback, GameOverType gameOverType){

    scoreKeeper.getFromManager();

		isPicking = false;
		UIManager ui = GameObject.Find ("UIManager").GetComponent<UIManager>();
		ui.isTimer = false;
		ui.ResetTimer ();

    // The next endless game starts again at the easiest band.
    currentRound = 1;

		Text scoreText = GameObject.Find ("ScoreText").GetComponent<Text> ();
		Image pauseImage = GameObject.Find ("PauseButton").GetComponentInChildren<Image> ();

		float t = 0;
		float timeElapsed = 0;
		Dot wrongDot = null;

		while (t < 1) {

			// Doubling deltaTime makes this fade take about half of colorTimer.
			timeElapsed += Time.deltaTime * 2;
			t = timeElapsed / colorTimer;

			GameObject[] dots = GameObject.FindGameObjectsWithTag("Dot");
			foreach (GameObject dotObject in dots) {
				SpriteRenderer edge = dotObject.transform.GetChild (0).GetComponent<SpriteRenderer> ();
				edge.color = Color.Lerp (
					edge.color,
					transparentColor,
					t);

				Dot dot = dotObject.GetComponent<Dot> ();
				// A WrongDot game over later reads wrongDot.position, so some dot must be showing
				// its wrong sprite by the end of this loop.
				if (dot.sp.sprite == dot.wrongSprite) {
					wrongDot = dot;
				}
			}

			yield return null;
		}

		Text responseText = GameObject.Find ("ResponseText").GetComponent<Text> ();
		if (gameOverType == GameOverType.TimeUp) {
			// The feedback argument is a LanguageManager key, not display text.
			responseText.text = LanguageManager.Instance.GetTextValue (feedback);
			t = 0;
			timeElapsed = 0;

			while (t < 1) {
				timeElapsed += Time.deltaTime;
				t = timeElapsed / colorTimer;
				responseText.color = Color.Lerp (responseText.color, Color.white, t);
				yield return null;
			}
			yield return new WaitForSeconds (colorTimer / 1.5f);
		}

		// The circle keeps the round's background colour at the wrong dot's cell while the camera
		// behind it turns white, and its Animator is switched on.
		if (gameOverType == GameOverType.WrongDot) {
			UICircle2 backgroundCircle = FindObjectOfType<UICircle2> ();
			backgroundCircle.color = Camera.main.backgroundColor;
			backgroundCircle.enabled = true;
			backgroundCircle.GetComponent<RectTransform> ().position = wrongDot.position;
			Camera.main.backgroundColor = Color.white;
			backgroundCircle.gameObject.GetComponent<Animator> ().enabled = true;
		}

    SoundManager.soundInstance.PlayBgColorOff();

		t = 0;
		timeElapsed = 0;
		while (t < 1) {
			timeElapsed += Time.deltaTime;
			t = timeElapsed / colorTimer;
			if (gameOverType == GameOverType.TimeUp) {
				responseText.color = Color.Lerp (
					responseText.color,
					transparentColor, t);
			}
			// Every dot lerps back to its own dotColor, revealing which dots were which.
			Camera.main.backgroundColor = Color.Lerp (Camera.main.backgroundColor, Color.white, t);
			scoreText.color = Color.Lerp (scoreText.color, initialScoreColor, t);
			pauseImage.color = Color.Lerp (pauseImage.color, initialScoreColor, t);

			GameObject[] dots = GameObject.FindGameObjectsWithTag("Dot");
			foreach (GameObject dot in dots) {
				SpriteRenderer dotSprite = dot.GetComponent<SpriteRenderer> ();
				dotSprite.color = Color.Lerp (
					dotSprite.color,
					dot.GetComponent<Dot>().dotColor,
					t);
			}

			yield return null;
		}

		yield return new WaitForSeconds (colorTimer);
		// Counted before the screens below, so the next Start already sees at least one game and
		// turns the tutorial off.
		UpdateNumberOfPlays ();
		ClearDots ();

		// Endless mode only: a score above the stored highscore is saved and flushed, sent to the
		// leaderboard, and the highscore sequence runs instead of the game-over screen.
		if (!isLevel) {
			highscore = PlayerPrefs.GetInt ("Highscore", 0);
			if (score > highscore) {
				PlayerPrefs.SetInt ("Highscore", score);
				PlayerPrefs.Save ();
				highscore = score;

				gameCenter.UpdateLeaderboardScore(score);
				pauseImage.enabled = false;
				ui.ActivateHighScore ();

        StartCoroutine (Highscore ());
			} else {
				ShowAds ();
				ui.GameOverUI ();
			}
		}

		if (isLevel) {
			ShowAds ();
			ui.LevelFailed ();
		}
	}
		

	void ShowAds(){
		
	}

	/// <summary>
	/// Read-increment-write of TotalGames, saved at once; Start reads it to decide on the tutorial.
	/// </summary>
	public void UpdateNumberOfPlays () {

		int oldTotalGames = PlayerPrefs.GetInt ("TotalGames", 0);

		int newTotalGames = oldTotalGames + 1;

		PlayerPrefs.SetInt ("TotalGames", newTotalGames);
		PlayerPrefs.Save ();
	}


	/// <summary>
	/// Mutes music and plays the highscore sound, shows the new value, pops in a random character
	/// and tints the background. After highscoreTimer it tears these down and shows the review
	/// screen, whose callback opens the game-over UI.
	/// </summary>
	IEnumerator Highscore () {
    SoundManager.soundInstance.MuteMusic();
    SoundManager.soundInstance.PlayHighscoreEffect();

		// GameObject.Find only returns active objects, so the panel has to be active when this
		// coroutine starts.
		GameObject highscorePanel = GameObject.Find ("HighscorePanel");

		Text scoreText = GameObject.Find ("ScoreText").GetComponent<Text> ();
		scoreText.color = transparentColor;

		Text highscoreAnim = GameObject.Find ("HighscoreAnim").GetComponent<Text>();
		highscoreAnim.text = highscore.ToString ();

		int randomCharacter = UnityEngine.Random.Range (0, highscoreCharacters.Length);
		GameObject character = Instantiate (
			highscoreCharacters [randomCharacter], 
			characterPosition,
			Quaternion.identity);

		iTween.ScaleFrom (character, Vector3.zero, colorTimer);

		float t = 0;
		float timeElapsed = 0;

		while (t < 1) {
			timeElapsed += Time.deltaTime ;

			t = timeElapsed / colorTimer;

			Camera.main.backgroundColor = Color.Lerp (Camera.main.backgroundColor, highscoreBackground, t);
			yield return null;
		}

		yield return new WaitForSeconds (highscoreTimer);

		highscorePanel.SetActive (false);

		Destroy (character);

		UIManager uiManager = GameObject.Find ("UIManager").GetComponent<UIManager>();

		uiManager.HideGameUI();
    uiManager.ShowReviewScreen (() => {
      uiManager.GameOverUI();
    });

		ShowAds ();
	}


	/// <summary>
	/// Stops picking and the timer, adds a point, waits dotTimer, then fades in praise while the
	/// dot edges fade out. It then fades the background to white and the HUD to initialScoreColor,
	/// and ends with NextRound.
	/// </summary>
	public IEnumerator SuccessRound(float dotTimer){

		isPicking = false;
		UIManager ui = GameObject.Find ("UIManager").GetComponent<UIManager>();
		ui.isTimer = false;
		ui.ResetTimer ();

		score++;
		Text scoreText = GameObject.Find ("ScoreText").GetComponent<Text> ();
		Image pauseImage = GameObject.Find ("PauseButton").GetComponentInChildren<Image> ();

		scoreText.text = score.ToString ();

		yield return new WaitForSeconds (dotTimer);

		Text responseText = GameObject.Find ("ResponseText").GetComponent<Text> ();
		// currentRound was already advanced by CalculateDifficulty: a board built as round 14
		// leaves it at 15 and uses the first pool, while round 15 leaves 16 and uses the second.
		if (currentRound < 16) {
			int randomTextIndex = UnityEngine.Random.Range (0, feedback.randomPositive01.Length);
			responseText.text = feedback.randomPositive01 [randomTextIndex];
		} else {
			int randomTextIndex = UnityEngine.Random.Range (0, feedback.randomPositive02.Length);
			responseText.text = feedback.randomPositive02 [randomTextIndex];
		}

		float t = 0;
		float timeElapsed = 0;

		while (t < 1) {
			timeElapsed += Time.deltaTime;
			t = timeElapsed / colorTimer;
			// This lerps from fixed endpoints, so unlike most fades here it changes linearly.
			responseText.color = Color.Lerp (transparentColor, Color.white, t);

			GameObject[] dots = GameObject.FindGameObjectsWithTag("Dot");
			foreach (GameObject dot in dots) {
				SpriteRenderer edge = dot.transform.GetChild(0).GetComponent<SpriteRenderer>();
				edge.color = Color.Lerp(
					edge.color,
					transparentColor,
					t
				);
			}

			yield return null;
		}

		yield return new WaitForSeconds (colorTimer / 2);

    SoundManager.soundInstance.PlayBgColorOff();

		t = 0;
		timeElapsed = 0;

		while (t < 1) {
			timeElapsed += Time.deltaTime;
			t = timeElapsed / colorTimer;
			responseText.color = Color.Lerp (Color.white, transparentColor, t);
			Camera.main.backgroundColor = Color.Lerp (Camera.main.backgroundColor, Color.white, t);
			scoreText.color = Color.Lerp (scoreText.color, initialScoreColor, t);
			pauseImage.color = Color.Lerp (pauseImage.color, initialScoreColor, t);

			yield return null;
		}
		yield return new WaitForSeconds (colorTimer);


		NextRound ();
	}

	/// <summary>
	/// Clears dots and the timer, then stops every coroutine on this component, including the
	/// SuccessRound that called it as its last step, before starting the next board.
	/// </summary>
	public void NextRound(){
		ClearDots ();
		UIManager ui = GameObject.Find ("UIManager").GetComponent<UIManager> ();
		ui.ResetTimer ();
		StopAllCoroutines ();

		if (isLevel) {
			// Example: level 1 sets 7 rounds, so the seventh success brings this to 0 and
			// completes the level without building another board.
			totalRoundsInLevel--;
			Debug.Log (totalRoundsInLevel);
			if (totalRoundsInLevel <= 0) {
				ui.LevelCompleted ();
			} else {
				StartCoroutine (NewGameBoard ());
			}
		} else {
			StartCoroutine (NewGameBoard ());
		}
	}


	/// <summary>
	/// Destroy is deferred to the end of the frame, so these objects still exist until then.
	/// </summary>
	void ClearDots(){
		GameObject[] dots = GameObject.FindGameObjectsWithTag("Dot");
		foreach(GameObject dot in dots){
			Destroy(dot);
		}
	}


	/// <summary>
	/// Returns false when the colour equals the round's active colour and true for any other
	/// colour.
	/// </summary>
	public bool CheckDot(Color dotColor){
		if (dotColor == activeColor)
			return false;
		else
			return true;
	}


	/// <summary>
	/// Returns an integer from start to end inclusive, by rounding a float sample up or down on a
	/// coin flip. Example: (1, 3) with a sample of 2.4 gives 3 or 2; equal bounds always return
	/// that bound.
	/// </summary>
	int BetterRandom( int start, int end ) {
		bool pickHighValue = UnityEngine.Random.value > 0.5f;
		// The ints are cast to floats so that the float Range, which includes end, is used.
		float randomValue = UnityEngine.Random.Range( (float)start, (float)end);
		return pickHighValue ? Mathf.CeilToInt( randomValue) : Mathf.FloorToInt( randomValue );
	}



	/// <summary>
	/// Maps the current round to a five-round band with a fixed dot count and an active-count
	/// range; rounds past 151 fall to the last else. Example: round 5 gives 3 dots with 1 or 2
	/// active, round 152 gives 31 dots with 20 to 30 active.
	/// </summary>
	void CalculateDifficulty(){

		if (currentRound <= 3) {
			dotCount = 2;
			activeCount = 1;
		} else if (currentRound > 3 && currentRound <= 6) //4, 5, 6
		{
			dotCount = 3;
			activeCount =  BetterRandom(1, 2);
		} else if (currentRound > 6 && currentRound <= 11) //7, 8, 9, 10, 11
		{
			dotCount = 4;
			activeCount =  BetterRandom(1, 3);
		} else if (currentRound > 11 && currentRound <= 16) //12, 13, 14, 15, 16
		{
			dotCount = 5;
			activeCount =  BetterRandom(1, 3);
		} else if (currentRound > 16 && currentRound <= 21) //17, 18, 19, 20, 21
		{
			dotCount = 6;
			activeCount =  BetterRandom(1, 3);
		} else if (currentRound > 21 && currentRound <= 26) //22, 23, 24, 25, 26
		{
			dotCount = 6;
			activeCount =  BetterRandom(1, 2);
		} else if (currentRound > 26 && currentRound <= 31) //27, 28, 29, 30, 31
		{
			dotCount = 7;
			activeCount =  BetterRandom(1, 3);
		} else if (currentRound > 31 && currentRound <= 36) //32, 33, 34, 35, 36
		{
			dotCount = 7;
			activeCount =  BetterRandom(2, 2);
		} else if (currentRound > 36 && currentRound <= 41) //37, 38, 39, 40, 41
		{
			dotCount = 8;
			activeCount =  BetterRandom(1, 3);
		} else if (currentRound > 41 && currentRound <= 46) //42, 43, 44, 45, 46
		{
			dotCount = 8;
			activeCount =  BetterRandom(1, 2);
		} else if (currentRound > 46 && currentRound <= 51) //47, 48, 49, 50, 51
		{
			dotCount = 9;
			activeCount =  BetterRandom(3, 4);
		} else if (currentRound > 46 && currentRound <= 51) //47, 48, 49, 50, 51
		{
			dotCount = 10;
			activeCount =  BetterRandom(2, 5);
		} else if (currentRound > 51 && currentRound <= 56) //52, 53, 54, 55, 56
		{
			dotCount = 10;
			activeCount =  BetterRandom(1, 1);
		} else if (currentRound > 56 && currentRound <= 61) //57, 58, 59, 60, 61
		{
			dotCount = 11;
			activeCount =  BetterRandom(2, 4);
		} else if (currentRound > 61 && currentRound <= 66) //62, 63, 64, 65, 66
		{
			dotCount = 12;
			activeCount =  BetterRandom(3, 3);
		} else if (currentRound > 66 && currentRound <= 71) //67, 68, 69, 70, 71
		{
			dotCount = 13;
			activeCount =  BetterRandom(8, 10);
		} else if (currentRound > 71 && currentRound <= 76) //72, 73, 74, 75, 76
		{
			dotCount = 14;
			activeCount =  BetterRandom(2, 4);
		} else if (currentRound > 76 && currentRound <= 81) //77, 78, 79, 80, 81
		{
			dotCount = 15;
			activeCount =  BetterRandom(2, 3);
		} else if (currentRound > 81 && currentRound <= 86) //82, 83, 84, 85, 86
		{
			dotCount = 16;
			activeCount =  BetterRandom(2, 7);
		} else if (currentRound > 86 && currentRound <= 91) //87, 88, 89, 90, 91
		{
			dotCount = 17;
			activeCount =  BetterRandom(1, 2);
		} else if (currentRound > 91 && currentRound <= 96) //92, 93, 94, 95, 96
		{
			dotCount = 18;
			activeCount =  BetterRandom(3, 6);
		} else if (currentRound > 96 && currentRound <= 101) //97, 98, 99, 100, 101
		{
			dotCount = 19;
			activeCount =  BetterRandom(4, 6);
		} else if (currentRound > 101 && currentRound <= 106) //102, 103, 104, 105, 106
		{
			dotCount = 20;
			activeCount =  BetterRandom(4, 7);
		} else if (currentRound > 106 && currentRound <= 111) //107, 108, 109, 110, 111
		{
			dotCount = 21;
			activeCount =  BetterRandom(1, 3);
		} else if (currentRound > 111 && currentRound <= 116) //112, 113, 114, 115, 116
		{
			dotCount = 22;
			activeCount =  BetterRandom(2, 4);
		} else if (currentRound > 116 && currentRound <= 121) //117, 118, 119, 120, 121
		{
			dotCount = 23;
			activeCount =  BetterRandom(10, 11);
		} else if (currentRound > 121 && currentRound <= 126) //122, 123, 124, 125, 126
		{
			dotCount = 24;
			activeCount =  BetterRandom(3, 7);
		} else if (currentRound > 126 && currentRound <= 131) //127, 128, 129, 130, 131
		{
			dotCount = 25;
			activeCount =  BetterRandom(1, 3);
		} else if (currentRound > 131 && currentRound <= 136) //132, 133, 134, 135, 136
		{
			dotCount = 26;
			activeCount =  BetterRandom(3, 6);
		} else if (currentRound > 136 && currentRound <= 141) //137, 138, 139, 140, 141
		{
			dotCount = 27;
			activeCount =  BetterRandom(1, 2);
		} else if (currentRound > 136 && currentRound <= 141) //137, 138, 139, 140, 141
		{
			dotCount = 28;
			activeCount =  BetterRandom(7, 21);
		} else if (currentRound > 141 && currentRound <= 146) //142, 143, 144, 145, 146
		{
			dotCount = 29;
			activeCount =  BetterRandom(3, 4);
		} else if (currentRound > 146 && currentRound <= 151) //147, 148, 149, 150, 151
		{
			dotCount = 30;
			activeCount =  BetterRandom(2, 6);
		} else
		{
			dotCount = 31;
			activeCount =  BetterRandom(20, 30);
		}

		// Both timers grow with the dot count. With the default constants and 4 dots, memorise is
		// 3 + 0.25 × 4 = 4 s and pick is 3 + 0.25 × 4 = 4 s.
		memorizeTimer = memorizeConstant + (memorizeVar * dotCount);
		pickTimer = pickConstant + (pickVar * dotCount);

		// Advanced here, so after the call currentRound names the next board, not the one being
		// built.
		currentRound++;
	}

	/// <summary>
	/// Levels 1 to 11 map to 7, 8, 8, 8, 8, 10, 12, 15, 15, 15 and 15 rounds; any other value also
	/// gives 15.
	/// </summary>
	public int GetLevelRoundCount(int level){
		int roundCount = 0;

		switch (level) {
		case 1:
			roundCount = 7;
			break;
		case 2:
			roundCount = 8;
			break;
		case 3:
			roundCount = 8;
			break;
		case 4:
			roundCount = 8;
			break;
		case 5:
			roundCount = 8;
			break;
		case 6:
			roundCount = 10;
			break;
		case 7:
			roundCount = 12;
			break;
		case 8:
			roundCount = 15;
			break;
        case 9:
            roundCount = 15;
            break;
        case 10:
            roundCount = 15;
            break;
        case 11:
            roundCount = 15;
            break;
        default:
			roundCount = 15;
			break;
		}

		return roundCount;
	}

	/// <summary>
	/// Sets the starting round so a level plays the difficulty bands from that round on; an unknown
	/// level starts at round 1. Example: level 3 starts at 32, where the band gives 7 dots with
	/// exactly 2 active, over 8 rounds.
	/// </summary>
	public void DetermineRound(int level){
		switch (level) {
		case 1:
			currentRound = 1;
			break;
		case 2:
			currentRound = 17;
			break;
		case 3:
			currentRound = 32;
			break;
		case 4:
			currentRound = 47;
			break;
		case 5:
			currentRound = 62;
			break;
		case 6:
			currentRound = 77;
			break;
		case 7:
			currentRound = 92;
			break;
		case 8:
			currentRound = 107;
			break;
        case 9:
            currentRound = 122;
            break;
        case 10:
            currentRound = 137;
            break;
        case 11:
            currentRound = 151;
            break;
        default:
			currentRound = 1;
			break;
		}

		totalRoundsInLevel = GetLevelRoundCount (level);

    // When a save exists, its remaining round count replaces the value from GetLevelRoundCount,
    // but the starting round set above is kept.
    if ( scoreKeeper.haveSave()) {
		  
      totalRoundsInLevel = scoreKeeper.totalRoundsInLevel;

      print("have save");
      print("score kepper " + scoreKeeper.totalRoundsInLevel);
      print("current " + totalRoundsInLevel);

	  }
    


	}

}
