/*
 * Decides when to show a Unity Ads video, using PlayerPrefs values that are kept across launches:
 * a flag that turns ads off, a count of free calls and the time of the last ad. Show spends the
 * free calls first. After that it shows an ad and then limits later ads to one per adsEdge
 * seconds.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class AdsSingleton : MonoBehaviour {

    private static int initialFreeSessions;
    private static string timeSinceStartAds = "timeSinceStartAds";
	private static string adsSetting = "adsSetting";
    public static string initialFreeSessionsKey = "initialFreeSessionsKey";

	/// <summary>
	/// Minimum gap in seconds between ads once the free calls are spent.
	/// </summary>
	private static float adsEdge = 120;
	void Awake () {
        initialFreeSessions = PlayerPrefs.GetInt(initialFreeSessionsKey);
	}
	
	void Start () {
	}

    public static void Show()
    {
        // A missing key counts as 1, so ads stay on until ShouldShowAds(false) stores 0.
        bool shouldShow = PlayerPrefs.GetInt(adsSetting, 1) > 0;
		Debug.Log("Show being called");
		if (!shouldShow)
		{
			Debug.Log("Bought No Ads");
			return;
		}
		
		float timeSinceLastAds = PlayerPrefs.GetFloat(timeSinceStartAds,0);

		float now = Time.realtimeSinceStartup;
		int initFreeSessions = PlayerPrefs.GetInt(initialFreeSessionsKey, initialFreeSessions);
		
		Debug.Log("Actual Free Session Value = " + initFreeSessions);
		// Example: a stored 2 counts down 2, 1, 0 with no ad. The next call shows an ad and stores
		// -1, and after that only the timer applies.
		if (initFreeSessions > 0)
		{
			PlayerPrefs.SetInt(initialFreeSessionsKey, initFreeSessions - 1);
			Debug.Log("You still have " + initFreeSessions + " free sessions");
			return;
		} else if(initFreeSessions == 0)
		{
			PlayerPrefs.SetInt(initialFreeSessionsKey, initFreeSessions - 1);
			showVideoAds ();
			PlayerPrefs.SetFloat(timeSinceStartAds, now);
			return;
		}

		Debug.Log("Show val" + shouldShow);
		Debug.Log("Time  " + Mathf.CeilToInt(Mathf.Abs(now - timeSinceLastAds)));
		// Example: stored 30 and now 151.2 give CeilToInt(121.2) = 122, which is at least 120, so
		// an ad shows and now is stored.
		if (Mathf.CeilToInt(Mathf.Abs(now - timeSinceLastAds)) >= adsEdge)
		{
			showVideoAds();
			PlayerPrefs.SetFloat(timeSinceStartAds, now);
            Debug.Log("!!!!!SHOWED ADS!!!!!!");
		}
	}

    public static void ShouldShowAds(bool flag)
    {
        PlayerPrefs.SetInt(adsSetting, flag ? 1 : 0);
    }

	void OnApplicationQuit() {
		PlayerPrefs.SetFloat (timeSinceStartAds, Time.realtimeSinceStartup);
        // On quit, this writes back the saved count, or the count read in Awake when none is saved.
        PlayerPrefs.SetInt(initialFreeSessionsKey, PlayerPrefs.GetInt(initialFreeSessionsKey, initialFreeSessions));
	}
	void OnApplicationPause(bool focus) {
		// Unity passes true when the app goes to the background, so the time is stored on pausing
		// and not on resuming.
		if( !focus) return;
		PlayerPrefs.SetFloat (timeSinceStartAds, Time.realtimeSinceStartup);
	}

	public static void showVideoAds() {
		showAdsWhenReady ();
	}

    void initializeUnityAds(string id)
    {
        Advertisement.Initialize(id, false);
    }

    public static void showAdsWhenReady()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            Debug.Log("No Ads Available");
        }
    }
}
