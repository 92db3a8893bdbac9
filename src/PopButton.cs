/*
 * Plays a named Animator state once, after waiting delay seconds from Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Animator))]
public class PopButton : MonoBehaviour
{
	public int order;
	public float delay;
	public string animationName = "Popping Animation";

	// Use this for initialization
	public void Start()
	{
		StartCoroutine(LaunchAnimation());
	}

	IEnumerator LaunchAnimation()
	{
		// WaitForSeconds counts scaled time, so a zero time scale holds the animation back.
		yield return new WaitForSeconds(delay);

		Animator animator = GetComponent<Animator>();
		animator.Play(animationName);
	}
}
