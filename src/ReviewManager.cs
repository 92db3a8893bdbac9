/*
 * Gates a review prompt: ShowReviewScreen either runs the caller's action at once or shows the
 * panel and holds the action until HideReviewScreen runs it. The panel opens on review01 and
 * branches to review02 or review03.
 */
using UnityEngine;
using Prime31;

public class ReviewManager : MonoBehaviour 
{
	public GameObject parentObject;
	public GameObject review01;
	public GameObject review02;
	public GameObject review03;

	private static string REVIEW_SCREEN_COUNTER = "reviewScreenCounter";

	private System.Action postponeAction;

	public int maxShowCounter = 3;
	public int minGameStarts = 5;

	public void ShowReviewScreen(System.Action action)
	{
		var launchCount = GameManager.instance.LaunchCount;
		var saveCounter = PlayerPrefs.GetInt (REVIEW_SCREEN_COUNTER, 0);
		// The show count persists in PlayerPrefs, so with the defaults of 3 and 5 the prompt
		// appears at most three times in total, and only from the fifth launch on.
		if (saveCounter >= maxShowCounter || launchCount < minGameStarts)
		{
			action ();
		}
		else
		{
			PlayerPrefs.SetInt (REVIEW_SCREEN_COUNTER, saveCounter + 1);
			Camera.main.backgroundColor = Color.white;

			parentObject.SetActive(true);
			SetDefaultSegueState();

			postponeAction = action;
		}
	}

	public void ShowAppStoreReviewProposal()
	{
		review01.SetActive(false);
		review02.SetActive(true);
		review02.GetComponent<RectTransform> ().SetAsLastSibling ();
	}

	public void ShowEmailUsProposal()
	{
		review01.SetActive(false);
		review03.SetActive(true);
		review03.GetComponent<RectTransform> ().SetAsLastSibling ();
	}

	public void HideReviewScreen()
	{
		parentObject.SetActive(false);
		SetDefaultSegueState();
		// Runs the action stored by ShowReviewScreen, so this must follow a call that took its
		// else branch.
		postponeAction ();
	}

	public void OnClickEmailUs()
	{
		EtceteraAndroid.showEmailComposer(GameManager.instance.eMail, GameManager.instance.mailSubject, GameManager.instance.mailContent, true);
	}

	public void OnClickRateAppStore()
	{
		Application.OpenURL (GameManager.instance.appstoreLink);
	}

	private void SetDefaultSegueState()
	{
		review01.SetActive(true);
		review02.SetActive(false);
		review03.SetActive(false);
	}
}
