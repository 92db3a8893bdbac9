/*
 * Tints the required Image with one of two inspector colors, looking the Image up again on every
 * call.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageButtonOverlay : MonoBehaviour
{
	public Color activeColor;
	public Color disabledColor;

	public void SetEnabled()
	{
		Image image = GetComponent<Image>();
		image.color = activeColor;
	}

	public void SetDisabled()
	{
		Image image = GetComponent<Image>();
		image.color = disabledColor;
	}
}
