/*
 * Shows and hides a purchase panel and a purchase-failure panel. showFail closes the first panel
 * before opening the second and records an "IAP Failed" design event in GameAnalytics.
 */
using UnityEngine;

public class FakeIAPHolder : MonoBehaviour {

	public GameObject fakeIAPUI;
	public GameObject fakePurchaseFail;

	public void showFakeIAP() {
		Debug.Log ("show fake");
		fakeIAPUI.SetActive (true);
	}

	public void hideFakeIAP() {
		Debug.Log ("hide fake");
		fakeIAPUI.SetActive (false);
	}
	
	public void showFail() {
		Debug.Log("show fail");
		hideFakeIAP ();
		fakePurchaseFail.SetActive (true);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("IAP Failed");
	}
	
	public void hideFail() {
		Debug.Log ("hide fail");
		fakePurchaseFail.SetActive (false);
	}
}
