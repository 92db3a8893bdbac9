/*
 * Spins the attached image endlessly about its z axis once LaunchAnimation is called.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DotsSpinningAnimation : MonoBehaviour
{

    void Awake()
    {

    }

    public void LaunchAnimation()
    {
        iTween.RotateBy(gameObject, iTween.Hash("z", 1f, "looptype", iTween.LoopType.loop));
    }
}
