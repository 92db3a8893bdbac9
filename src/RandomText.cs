/*
 * At Start, replaces each localization key in both arrays with its text from the LanguageManager.
 */
using UnityEngine;
using SmartLocalization;

public class RandomText : MonoBehaviour
{
	//localizeKeys

    public string[] randomPositive01;
	public string[] randomPositive02;

	void Start(){
		LanguageManager lm = LanguageManager.Instance;
		for(int i =0; i< randomPositive01.Length; i++)
		{
		    // Entries are overwritten in place, so the keys are gone after Start.
		    randomPositive01[i] = lm.GetTextValue(randomPositive01[i]);
		}

		for(int i =0; i< randomPositive02.Length; i++)
		{
		    randomPositive02[i] = lm.GetTextValue(randomPositive02[i]);
		}
	}
}
