using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUIManager : MonoBehaviour 
{

	public float buttonTimer = 1.0f;							//Pause time for the button clicks

	private void Start () 
	{
		SoundManager.soundInstance.ToMenu ();
	}

	public void LoadLevel (int buttonLevel) 
	{
		StartCoroutine (Level (buttonLevel));
	}

	public void ReturnHome () 
	{		
		StartCoroutine (Home ());
	}

	IEnumerator Home () //Load Main Menu
	{
		yield return new WaitForSeconds (buttonTimer);	
		Application.LoadLevel ("MainMenu");
	}

	IEnumerator Level (int buttonLevel)  //Load Level
	{
		yield return new WaitForSeconds (buttonTimer);
		// Both fields are set before LoadLevel because the Game scene reads them to choose level
		// mode and which level to build.
		GameManager.instance.isLevel = true;							//Ascifying isLevel bool in GM to load levels in Game Scene
		GameManager.instance.currentLevel = buttonLevel;				//Ascifying current level to load in Game Scene
		Application.LoadLevel ("Game");								
	}

}
