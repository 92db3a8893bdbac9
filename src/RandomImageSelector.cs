using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class RandomImageSelector : MonoBehaviour
{

	// Public variables
 	public Sprite[] sprites;


 	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		Image image = GetComponent<Image>();

		// The int Range excludes its max, so every sprite is equally likely. At least one
		// sprite is needed.
		int index = Random.Range(0, sprites.Length);
		Sprite sprite = sprites[index];

		image.overrideSprite= sprite;

	}
}
