/*
 * Carries a run's score, round, level and round count across a scene reload so a rewarded continue
 * can resume it. getFromManager snapshots these from GameManager, and checkSaves writes them back
 * only when the doReward flag is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreKeeper : MonoBehaviour 
{
	//instance
	public static ScoreKeeper instance = null;

	//Game Manager
	public GameManager manager;	
	public int score;
	public int currentRound;
	public int currentLevel;
	public int totalRoundsInLevel; 
	void Awake () 
	{
		// The first instance survives scene loads and any later copy destroys itself, so the
		// snapshot lives in one object.
		if (instance == null) 
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else if (instance != null) 
		{
			Destroy (gameObject);
		}
	}
	// Use this for initialization
	public void Start () 
	{
		manager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	//FOR INTERMEDIARY
	public void checkSaves ()
	{
		if (PlayerPrefs.GetInt ("doReward") == 1) 
		{		
			setToManager ();
		}
		else 
		{
			Debug.Log ("nothing to set");
		}
	}

	public bool haveSave() {
		return PlayerPrefs.GetInt ("doReward") == 1;
	}

	//Getting values from Game Manager
	public void getFromManager () 
	{
		score = manager.score;
		currentRound = manager.currentRound;
		currentLevel = manager.currentLevel;
		totalRoundsInLevel = manager.totalRoundsInLevel;

	}

	//setting the values here upon before the incoming scene sets other values
	public void setToManager () 
	{
		Debug.Log ("setting old value to manager");
		manager.score = this.score;
		manager.currentRound = this.currentRound;
		manager.currentLevel = this.currentLevel;
		manager.totalRoundsInLevel = this.totalRoundsInLevel;
		Text scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
		scoreText.text = score +string.Empty;
		// Clearing the flag limits the restore to once per reward; PlayerPrefs.GetInt returns 0
		// for a missing key, so an absent flag also means no restore.
		PlayerPrefs.SetInt ("doReward", 0);
	}	
}
