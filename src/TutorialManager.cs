/*
 * Runs the tutorial round. Start picks the ending buttons from the static launchMode and starts a
 * coroutine that fades the instruction text in and out between localized strings. That coroutine
 * has GameManager generate grid points and places two dots of one randomly chosen prefab and two
 * of other prefabs. It then tints the background with the target colour, fades every Dot-tagged
 * object out and pulses the targets. TutorialSuccess, a public coroutine not started in this
 * class, fades back to white and shows PlayScreen; each button handler waits buttonTimer seconds,
 * sets GameManager flags and loads a scene.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {
	
    public enum LaunchMode
    {
        Settings,
        Levels,
        Arcade,
    };
    /// <summary>
    /// Static, so it can be set before this scene loads and keeps its value across scene changes;
    /// Start and StartGame both read it.
    /// </summary>
    public static LaunchMode launchMode;

	public Text instructionText;
	public Text skipTutorialText;
	
	Color instructionColor;
	Color transparentColor;
	
	public GameObject PlayScreen;
	
	[Header("Possible tutorial ending buttons")]
	public GameObject arcadeButton;
	public GameObject levelsButton;
	
	public GameObject playButton;
	
	public float instructionTimer = 4f;
	public float pulseTimer = 2.5f;
	public float buttonTimer = 1f;
	
	// Use this for initialization
	void Start () {

        // From Settings the player ends with a choice of Arcade or Levels; any other launch shows
        // only the play button.
        if (launchMode == LaunchMode.Settings)
        {
            arcadeButton.SetActive(true);
            levelsButton.SetActive(true);
            playButton.SetActive(false);
        }
        else
        {
            arcadeButton.SetActive(false);
            levelsButton.SetActive(false);
            playButton.SetActive(true);
        }
		StartCoroutine(StartTutorial());
		
		// transparentColor keeps the text's starting colour, which the fade-outs return to;
		// instructionColor is that same colour at full alpha.
		instructionColor = new Color (instructionText.color.r, instructionText.color.g, instructionText.color.b, 1f);
		transparentColor = instructionText.color;
		
		GameManager.instance.isTutorial = true;
		
		SoundManager.soundInstance.ToInGameFinal();
	}
	
	private IEnumerator StartTutorial()
	{
		float t = 0;
		float timeElapsed = 0;
		// t is elapsed time over colorTimer, and each frame lerps from the current colour rather
		// than the start, so the fade eases out and lands on the target once t reaches 1; with
		// colorTimer 2 at about 60 fps that takes roughly 120 frames.
		while(t < 1)
		{
			timeElapsed += Time.deltaTime;
			t = timeElapsed/GameManager.instance.colorTimer;
			
			instructionText.color = Color.Lerp(instructionText.color, instructionColor, t);
			yield return null;
		}
		
		yield return new WaitForSeconds(instructionTimer);

		GameManager.instance.GenerateGridPoints();
		// Four dots in all, two of them in the target colour; the two loops below count both
		// values down to zero.
		GameManager.instance.dotCount = 4;
		GameManager.instance.activeCount = 2;

		int randomDotIndex = Random.Range(0, GameManager.instance.dots.Length);

		GameManager.instance.activeColor = GameManager.instance.dots[randomDotIndex].GetComponent<SpriteRenderer> ().color;
		// Set before the loop decrements activeCount, so it keeps the value 2.
		GameManager.instance.totalDotsInRound = GameManager.instance.activeCount;

		while(GameManager.instance.activeCount > 0)
		{
			GameObject activeDot = Instantiate(GameManager.instance.dots[randomDotIndex], Vector3.zero, Quaternion.identity);
			int randomPosition = Random.Range(0,GameManager.instance.gridPoints.Count);
			GameManager.instance.PlaceDot(activeDot, randomPosition);
			// Removing each used point keeps two dots from sharing a position. Because an empty
			// list would fail here, the grid needs at least four points.
			GameManager.instance.gridPoints.RemoveAt(randomPosition);
			GameManager.instance.activeCount--;
			GameManager.instance.dotCount--;
		}
		
		while(GameManager.instance.dotCount > 0)
		{
			int randomDot = Random.Range(0, GameManager.instance.dots.Length);
			// Redraws until the index differs from the target prefab; this only finishes if dots
			// holds at least two prefabs.
			while(randomDot == randomDotIndex)
			{
				randomDot = Random.Range(0, GameManager.instance.dots.Length);
			}
			GameObject otherDot = Instantiate(GameManager.instance.dots[randomDot], Vector3.zero, Quaternion.identity);
			int randomPosition = Random.Range(0,GameManager.instance.gridPoints.Count);
			GameManager.instance.PlaceDot(otherDot, randomPosition);
			GameManager.instance.gridPoints.RemoveAt(randomPosition);
			GameManager.instance.dotCount--;
		}
		// Discards the unused points so none carry over from this round.
		GameManager.instance.gridPoints.Clear();
		
		t = 0;
		timeElapsed = 0;
		while(t < 1)
		{
			timeElapsed += Time.deltaTime;
			t = timeElapsed/GameManager.instance.colorTimer;
			
			instructionText.color = Color.Lerp(instructionText.color, transparentColor, t);
			yield return null;
		}
		
		instructionText.text = LanguageManager.Instance.GetTextValue("Instruction02");
		
		t = 0;
		timeElapsed = 0;
		while(t < 1)
		{
			timeElapsed += Time.deltaTime;
			t = timeElapsed/GameManager.instance.colorTimer;
			
			instructionText.color = Color.Lerp(instructionText.color, instructionColor, t);
			yield return null;
		}
		
		yield return new WaitForSeconds(instructionTimer);
		
		t = 0;
		timeElapsed = 0;
		while(t < 1)
		{
			timeElapsed += Time.deltaTime;
			t = timeElapsed/GameManager.instance.colorTimer;
			
			instructionText.color = Color.Lerp(instructionText.color, transparentColor, t);
			yield return null;
		}
		
		instructionText.text = LanguageManager.Instance.GetTextValue("Instruction03");
		
		GameManager.instance.isPicking = true;
		
		GameObject[] allDots;
		
		allDots = GameObject.FindGameObjectsWithTag("Dot");
		
		SoundManager.soundInstance.PlayBgColorOn ();
		
		t = 0;
		timeElapsed = 0;
		while(t < 1)
		{
			timeElapsed += Time.deltaTime;
			t = timeElapsed/GameManager.instance.colorTimer;
			
			instructionText.color = Color.Lerp(instructionText.color, Color.white, t);
			skipTutorialText.color = Color.Lerp(skipTutorialText.color, Color.white, t);
			// Every dot fades to transparentColor while the background takes the target colour.
			Camera.main.backgroundColor = Color.Lerp (Camera.main.backgroundColor, GameManager.instance.activeColor, t);

			foreach(GameObject dot in allDots)
			{
				dot.GetComponent<SpriteRenderer>().color = Color.Lerp(dot.GetComponent<SpriteRenderer>().color, transparentColor, t);
			}
			
			yield return null;
		}
		
		yield return new WaitForSeconds(pulseTimer);
		foreach(GameObject dot in allDots)
		{
			Color oldColor = dot.GetComponent<Dot>().dotColor;
			
			// Only dots whose Dot.dotColor equals the target colour get their first child scaled
			// to 1.15 in an endless linear ping-pong.
			if(oldColor == GameManager.instance.activeColor)
			{
				iTween.ScaleTo(dot.transform.GetChild(0).gameObject, iTween.Hash("x", 1.15f, "y", 1.15f, "easeType", "linear", "loopType", "pingPong"));
			}
		}

	}
	
	public IEnumerator TutorialSuccess()
	{
		GameManager.instance.isPicking = false;
		
		GameObject[] allDots;
		
		allDots = GameObject.FindGameObjectsWithTag("Dot");
		
		SoundManager.soundInstance.PlayBgColorOff ();
		
		float t = 0;
		float timeElapsed = 0;
		while(t < 1)
		{
			timeElapsed += Time.deltaTime;
			t = timeElapsed/GameManager.instance.colorTimer;
			
			instructionText.color = Color.Lerp(instructionText.color, transparentColor, t);
			skipTutorialText.color = Color.Lerp(skipTutorialText.color, transparentColor, t);
			Camera.main.backgroundColor = Color.Lerp (Camera.main.backgroundColor, Color.white, t);

			foreach(GameObject dot in allDots)
			{
				dot.GetComponent<SpriteRenderer>().color = Color.Lerp(dot.GetComponent<SpriteRenderer>().color, transparentColor, t);
			}
			
			yield return null;
		}
		
		// Both this and Skip call UpdateNumberOfPlays, so finishing or skipping the tutorial
		// counts as a play.
		GameManager.instance.isTutorial = false;
		GameManager.instance.UpdateNumberOfPlays();
		PlayScreen.SetActive(true);
		
		SoundManager.soundInstance.ToInGame ();
	}
	
	public void StartArcadeMode()
	{
		StartCoroutine(Arcade());
	}
	private IEnumerator Arcade()
	{
		yield return new WaitForSeconds(buttonTimer);
		GameManager.instance.isLevel = false;
		Application.LoadLevel("Game");
	}
	
	public void StartLevels()
	{
		StartCoroutine(Levels());
	}
	
	public void StartGame()
	{
		// A Settings launch takes the arcade path too; a Levels launch loads the level select
		// scene instead.
		if (launchMode == LaunchMode.Arcade || launchMode == LaunchMode.Settings) 
		{
			StartArcadeMode ();
		} 
		else if (launchMode == LaunchMode.Levels) 
		{
			StartLevels ();
		}
	}
	
	private IEnumerator Levels()
	{
		yield return new WaitForSeconds(buttonTimer);
		
		GameManager.instance.isLevel = true;
		Application.LoadLevel("Levels");
	}
	
	public void StartSkip()
	{
		StartCoroutine(Skip());
	}
	
	private IEnumerator Skip()
	{
		yield return new WaitForSeconds(buttonTimer);
		GameManager.instance.UpdateNumberOfPlays();
		GameManager.instance.isPicking = true;
		GameManager.instance.isTutorial = false;
		Application.LoadLevel("Game");
	}
}
