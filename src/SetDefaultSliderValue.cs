using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Slider))]
public class SetDefaultSliderValue : MonoBehaviour
{

	// Public variables
	public string playerPrefsKey;

	/// <summary>
	/// This function is called when the object becomes enabled and active.
	/// </summary>
	void OnEnable()
	{
		// A missing key reads as 0. This reruns every time the object is enabled.
		int savedSliderValue = PlayerPrefs.GetInt(playerPrefsKey, 0);
		Slider sliderComponent = GetComponent<Slider>();
		sliderComponent.value = savedSliderValue;

		ImageButtonOverlay imageButtonOverlay = sliderComponent.handleRect.GetComponent<ImageButtonOverlay>();

		// A value above 0 shows the handle in disabledColor. The handle needs an
		// ImageButtonOverlay.
		if(sliderComponent.value > 0f )
		{
			imageButtonOverlay.SetDisabled();
		}
		else
		{
			imageButtonOverlay.SetEnabled();
		}
	}
}
