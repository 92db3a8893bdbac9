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

		// Rounding up a float in 0 to Length-1 keeps the index inside the array. At least one
		// sprite is needed.
		int index = Mathf.CeilToInt(Random.Range(0f, sprites.Length - 1f));
		Sprite sprite = sprites[index];

		image.overrideSprite= sprite;

	}
}
