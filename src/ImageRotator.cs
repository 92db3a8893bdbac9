/*
 * Turns the object about its z axis every frame at rotationSpeed degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageRotator : MonoBehaviour {

    private Image cachedImage;
    private Transform cachedTransform;
    public float rotationSpeed = 10;
    
    void Awake()
    {
        cachedImage = GetComponent<Image>();
        cachedTransform = GetComponent<Transform>();
    }

	void Update () 
    {
        // Example: at 10 and about 60 frames per second, each frame adds roughly 0.17 degrees.
        cachedTransform.Rotate(Vector3.forward * rotationSpeed * Time.smoothDeltaTime);
	}
}
