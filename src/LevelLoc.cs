/*
 * Sets the level screen's header to the localized string for the Level key.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelLoc : MonoBehaviour
{
    public Text levelHeader;

    // Use this for initialization
    void Start()
    {
        levelHeader.text = LanguageManager.Instance.GetTextValue("Level");
    }
}
