/*
 * Fills the end-of-level screens for level mode. Start replaces the inline English character and
 * "dots await" texts with localized ones, so both arrays hold 11 entries indexed by level minus
 * one. SetLevelFailedScreen labels the level and moves the progress bar using round counts read
 * from GameManager. SetLevelSuccessScreen labels the level and picks the head sprite, the
 * character message and the next-level teaser for the level just finished.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LevelScreenManager : MonoBehaviour 
{

	public Text completeText;		//return text
	public Image headImage;			//human head 	
	public Text messageText;		//quirky friend's message
	public Text awaitText;			//Awaiting user number text
	public Progress levelProgress;	//Progress bar	
	public Text incompleteText;		//Text regaring un completion of level
	public Sprite[] characters; 	//all the character sprites

	/// <summary>
	/// One message per level, with index 0 for level 1. Start overwrites every slot, so these texts
	/// appear only if a screen is filled before Start runs.
	/// </summary>
	[HideInInspector]
	public string[] levelMessages = new string[] {"Say G`day to Dirk. He likes facial hair and good vibrations.", /* Tutorial Town */
		"Say Hello to Ana! Upbeat and radiant with a golden flow. Favorite colour is yellow.", 		/* Classic City */
		"Welcome Wanda! Full of joy and sunlight. Even when it's dark as night", 		/* Reality Reef */
		"This is Tom. Tom is simple.", 		/* Retro Rocks */
		"Introducing Fancy Fiona. Ribboned and wise. Up for a good time.", 		/* Hip Hop Huts */
		"Say G'day to Precice Pablo. Lover of pipes and staring at clouds.", 		/* Pipes Plains */
		"Bonjour Claude. Owner of a pet frog and several baguette.", 		/* Frogger Fields */
		"Welcome Sweet Sora. She wears funny hats in public. Eats sushi privately.", 		/* Sushi Surf*/
		"Introducing Baron Bolt. His monocle is his world. His moustache his friend.", 		/* Mustard Mountain*/
		"This is Fleur. She likes to party, especially with triangles. They are her favorite shape", 		/* Psyche Peaks*/
		"Say Hello to Milo. He dreamed up this game. He definitley has a soul."}; 		/* Soul Soar*/



	/// <summary>
	/// Uses the same layout as levelMessages, with index 0 for level 1; the last entry belongs to
	/// level 11, which has no next level to announce.
	/// </summary>
	[HideInInspector]
	public string[] awaitsMessages = new string[] { "6 dots await you...",
		"9 dots await you...",
		"12 dots await you...",
		"15 dots await you...",
		"18 dots await you...",
		"21 dots await you...",
		"24 dots await you...",
		"27 dots await you...",
		"30 dots await you...",
		"33 dots await you...", 
		"More levels coming soon"};
	/* Localised texts end */

	private void Start() 
	{

		// Keys Await01 to Await11 fill indices 0 to 10, so adding a level means growing the array
		// and adding a key here.
		awaitsMessages[0] = LanguageManager.Instance.GetTextValue ("Await01");
		awaitsMessages[1] = LanguageManager.Instance.GetTextValue ("Await02");
		awaitsMessages[2] = LanguageManager.Instance.GetTextValue ("Await03");
		awaitsMessages[3] = LanguageManager.Instance.GetTextValue ("Await04");
		awaitsMessages[4] = LanguageManager.Instance.GetTextValue ("Await05");
		awaitsMessages[5] = LanguageManager.Instance.GetTextValue ("Await06");
		awaitsMessages[6] = LanguageManager.Instance.GetTextValue ("Await07");
		awaitsMessages[7] = LanguageManager.Instance.GetTextValue ("Await08");
		awaitsMessages[8] = LanguageManager.Instance.GetTextValue ("Await09");
		awaitsMessages[9] = LanguageManager.Instance.GetTextValue ("Await10");
		awaitsMessages[10] = LanguageManager.Instance.GetTextValue ("Await11");

		// Keys LevelChar01 to LevelChar11 fill indices 0 to 10 in the same way.
		levelMessages[0] = LanguageManager.Instance.GetTextValue ("LevelChar01");
		levelMessages[1] = LanguageManager.Instance.GetTextValue ("LevelChar02");
		levelMessages[2] = LanguageManager.Instance.GetTextValue ("LevelChar03");
		levelMessages[3] = LanguageManager.Instance.GetTextValue ("LevelChar04");
		levelMessages[4] = LanguageManager.Instance.GetTextValue ("LevelChar05");
		levelMessages[5] = LanguageManager.Instance.GetTextValue ("LevelChar06");
		levelMessages[6] = LanguageManager.Instance.GetTextValue ("LevelChar07");
		levelMessages[7] = LanguageManager.Instance.GetTextValue ("LevelChar08");
		levelMessages[8] = LanguageManager.Instance.GetTextValue ("LevelChar09");
		levelMessages[9] = LanguageManager.Instance.GetTextValue ("LevelChar10");
		levelMessages[10] = LanguageManager.Instance.GetTextValue ("LevelChar11");

	}
	//Setting the Level FAILED Screen with Level and progress
	public void SetLevelFailedScreen () 
	{
		incompleteText.text = LanguageManager.Instance.GetTextValue ("Level") + " " + GameManager.instance.currentLevel.ToString();

		// Both counts are held as float so the division below is not integer division; with ints,
		// 6 / 10 would give 0.
		float levelTotalRounds = GameManager.instance.GetLevelRoundCount (GameManager.instance.currentLevel);
		float totalRoundsInLevel = GameManager.instance.totalRoundsInLevel;
		// With 10 rounds in the level and totalRoundsInLevel at 4, (10 - 4) / 10 = 0.6 is passed
		// to the progress bar.
		var progress = (levelTotalRounds - totalRoundsInLevel) / levelTotalRounds;
		levelProgress.SetPosition (progress);
	}

	//Setting the Level COMPLETE screen with Level, awaits, and Human head
	public void SetLevelSuccessScreen () 
	{
		// Levels count from 1 and the arrays from 0, so level 3 reads index 2. currentLevel must
		// lie in 1 to 11, and characters needs a sprite at that index, or the lookups below throw.
		int current = GameManager.instance.currentLevel -1;

		completeText.text = LanguageManager.Instance.GetTextValue ("Level") + " " + GameManager.instance.currentLevel.ToString();

		headImage.sprite = characters[current];
		messageText.text = levelMessages[current];
		awaitText.text = awaitsMessages[current];


	}




}
