/*
 * Sets the main menu's slogan, settings, like and invite labels in Start from LanguageManager
 * strings, so the language must already be chosen in an Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MainMenuLoc : MonoBehaviour {
    
    public Text slogan;
    public Text settings;
    public Text likeLabel;
    public Text inviteLabel;

    // Use this for initialization
    void Start()
    {
        slogan.text = LanguageManager.Instance.GetTextValue("Slogan");
        settings.text = LanguageManager.Instance.GetTextValue("Settings");
        likeLabel.text = LanguageManager.Instance.GetTextValue("LikeText");
        inviteLabel.text = LanguageManager.Instance.GetTextValue("InviteText");
    }
}
