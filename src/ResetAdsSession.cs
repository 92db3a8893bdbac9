/*
 * Sets the free ad sessions to 3, then after half a second shows one interstitial, guarded by the
 * showTapDaq flag.
 */
using UnityEngine;

public class ResetAdsSession : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		PlayerPrefs.SetInt (AdsSingleton.initialFreeSessionsKey, 3);
		Invoke ("showtapDaq", 0.5f);
	}

	void showtapDaq () 
	{
		if (PlayerPrefs.GetInt ("showTapDaq") == 0) 
		{
			Debug.Log ("showing tapdaq");
			Tapdaq.ShowInterstitial ();
			PlayerPrefs.SetInt ("showTapDaq", 1);
		}
	}
}
