/*
 * Sets the tutorial's instruction and ready labels in Start from the LanguageManager strings for
 * Instruction01 and TutorialFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class TutorialLoc : MonoBehaviour
{

    public Text instructionLabel;
    public Text readyLabel;

    // Use this for initialization
    void Start()
    {
        instructionLabel.text = LanguageManager.Instance.GetTextValue("Instruction01");
        readyLabel.text = LanguageManager.Instance.GetTextValue("TutorialFinished");
    }
}
