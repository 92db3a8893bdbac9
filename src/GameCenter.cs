using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;

public class GameCenter : MonoBehaviour {

    // This is the ID used in iTunes Connect
    public string leaderboardID = "MemdotScoreBoard";

    // Use this for initialization
    void Start()
    {
        // Sign-in starts as soon as the scene loads; the result is only logged.
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated");
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    // Display the leaderboard
    public void ShowLeaderboard()
    {
        if (Social.localUser.authenticated)
        {
            GameCenterPlatform.ShowLeaderboardUI(leaderboardID, TimeScope.AllTime);
        }
    }

    // Post the score to the game center leaderboard
    public void UpdateLeaderboardScore(int score)
    {
        // Scores go through the GPGscript on the same GameObject, which must be present.
        gameObject.GetComponent<GPGscript>().UpdateLeaderboardScore(score);
    }
}
