/*
 * Drives a row of child images like a progress bar, giving the active sprite to the leading share
 * of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Progress : MonoBehaviour
{

	// Public variables
	public Sprite activeImage;
	public Sprite disabledImage;

	// Private variables
	private Image[] images;

	void Awake()
	{
		images = gameObject.GetComponentsInChildren<Image>();
	}

	public void SetPosition(float value)
	{
		// value is a fraction: with 5 images, 0.5 gives floor(2.5) = 2 active; values of 1 or more
		// activate all.
		int imagesToRender = Mathf.FloorToInt(value * images.Length);

		for(int i = 0; i < images.Length; i++)
		{
			Image image = images[i];
			image.sprite = i < imagesToRender ? activeImage : disabledImage;
		}
	}
}
