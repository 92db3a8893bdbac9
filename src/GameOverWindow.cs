/*
 * Shows or hides its own game object; showing also calls AdsSingleton.Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverWindow : MonoBehaviour
{

	public Text highscoreText;
	public Text finalscoreText;

	public void Show()
	{
		this.gameObject.SetActive(true);
		AdsSingleton.Show();
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
