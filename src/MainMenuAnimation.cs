/*
 * Slides the object in with iTween.MoveFrom. It starts offset by a screen height or by
 * customDistance and moves back to its placed position over animationTimer seconds. It plays once
 * in Start and, when playEveryAppearance is set, again on each later enable.
 */
using UnityEngine;

public class MainMenuAnimation : MonoBehaviour {

    public enum Direction
    {
        Up = 1,
        /// <summary>
        /// Down is 0, so a newly added component defaults to sliding down.
        /// </summary>
        Down = 0,
        Left = 2,
        Right = 3
    }

    public Direction direction;
    public float animationTimer = 1.0f;
    public bool playEveryAppearance;

    private Vector3 spawnVector = Vector3.zero;
    private bool firstAppearance = true;

    [Header("Offset")]
    public bool useCameraPixelHeight = true;
    public float customDistance = 50;

    void Start()
    {
        PlayAnimation();
        firstAppearance = false;
    }

    void OnEnable()
    {
        // OnEnable runs before Start on the first enable, so firstAppearance stops the animation
        // from playing twice at that point.
        if (playEveryAppearance && !firstAppearance)
        {
            PlayAnimation();
        }
    }

    void PlayAnimation()
    {
        float distance = useCameraPixelHeight ? Camera.main.pixelHeight : customDistance;
        switch(direction)
        {
            case Direction.Down:
                // Down starts above the object and moves down. For example, with pixelHeight 1920
                // and y = 500, the start is y = 2420.
                spawnVector = transform.position + new Vector3(0, distance, 0);
                break;

            case Direction.Up:
                spawnVector = transform.position + new Vector3(0, -distance, 0);
                break;

            case Direction.Left:
                spawnVector = transform.position + new Vector3(distance, 0, 0);
                break;

            case Direction.Right:
                spawnVector = transform.position + new Vector3(-distance, 0, 0);
                break;

            default:
                spawnVector = transform.position + new Vector3(0, distance, 0);
                break;
        }
        iTween.MoveFrom(gameObject, spawnVector, animationTimer);
    }
}
