/*
 * Fills the game screen's labels with strings from SmartLocalization's LanguageManager, one key
 * per label.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class GameLoc : MonoBehaviour
{

    public Text newDotLabel;
    public Text highscoreLabel;
    public Text scoreLabel;
    public Text highscoreAnimText;
    public Text unluckyLabel;
    public Text messageLabel;
    public Text tryAgainLabel;
    public Text likeLabel;
    public Text inviteLabel;

    // Use this for initialization
    void Start()
    {
        // These reads happen in Start, after the Awake of every object the scene starts with. A
        // language set by LanguageChooser in Awake of the same scene is therefore already in
        // effect. Each label field must be assigned, or the first unassigned one throws and the
        // labels after it stay untranslated.
        newDotLabel.text = LanguageManager.Instance.GetTextValue("NewDot");
        highscoreLabel.text = LanguageManager.Instance.GetTextValue("Highscore");
        scoreLabel.text = LanguageManager.Instance.GetTextValue("YourScore");
        highscoreAnimText.text = LanguageManager.Instance.GetTextValue("HighscoreAnim");
        unluckyLabel.text = LanguageManager.Instance.GetTextValue("Unlucky");
        messageLabel.text = LanguageManager.Instance.GetTextValue("MessageText");
        tryAgainLabel.text = LanguageManager.Instance.GetTextValue("TryAgain");
        likeLabel.text = LanguageManager.Instance.GetTextValue("LikeText");
        inviteLabel.text = LanguageManager.Instance.GetTextValue("InviteText");
    }
}
