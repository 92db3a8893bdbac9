/*
 * Plays the startup splash, then switches to the MainMenu scene, which starts loading at once with
 * activation held back. The coroutine fades the logo in and out, then fades in the circles image,
 * starts its spinning animation and fades it out four seconds later. Last, it unloads Splash and
 * lets MainMenu activate. Awake caps the frame rate at 60 and zeroes gpsVal, and Start zeroes
 * showTapDaq.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreenManager : MonoBehaviour {

	public Image tallatecLogoImage;
	public GameObject memdotCircleGameObject;
	public Image memdotCirclesImage;
	public DotsSpinningAnimation animation;
	public string publisherId = "YOUR_PUBLISHER_ID";

	void Awake () {
		
		Application.targetFrameRate = 60;
		PlayerPrefs.SetInt ("gpsVal", 0);
		Debug.Log("reset GPS");
	}

	void Start () {
		
		StartCoroutine (StartSplashAnimations ());
		PlayerPrefs.SetInt ("showTapDaq", 0);
	}

	private IEnumerator StartSplashAnimations(){

		AsyncOperation mainMenuLoaderOperation = SceneManager.LoadSceneAsync ("MainMenu", LoadSceneMode.Single);
		// Held false so the menu loads during the animations but cannot replace the splash until
		// the sequence ends.
		mainMenuLoaderOperation.allowSceneActivation = false;

		float tallatecLogoDuration = 4.5f;

		//START tallatec logo animation ---------------------------------------

		tallatecLogoImage.canvasRenderer.SetAlpha (0f);
		tallatecLogoImage.CrossFadeAlpha (1f, tallatecLogoDuration/2f, false);

		// With a 4.5 s duration this waits 2.25 s of fade-in plus 2 s with the logo fully shown,
		// 4.25 s in all.
		yield return new WaitForSeconds(tallatecLogoDuration/2f + 2f);

		tallatecLogoImage.CrossFadeAlpha (0f, tallatecLogoDuration/2f, true);

		yield return new WaitForSeconds(tallatecLogoDuration/2f);

		//END tallatec logo animation ---------------------------------------

		//START memdot circles animation ---------------------------------------

		memdotCircleGameObject.SetActive (true);

		memdotCirclesImage.canvasRenderer.SetAlpha (0f);
		memdotCirclesImage.CrossFadeAlpha (1f, tallatecLogoDuration/2f, false);

		yield return new WaitForSeconds(tallatecLogoDuration/2f);

		animation.LaunchAnimation ();

		//Launch memdotCircleAnimation

		yield return new WaitForSeconds(4);

		memdotCirclesImage.CrossFadeAlpha (0f, tallatecLogoDuration/2f, true);
		yield return new WaitForSeconds(tallatecLogoDuration/2f);

		//END memdot circles animation ---------------------------------------

		SceneManager.UnloadScene ("Splash");
		mainMenuLoaderOperation.allowSceneActivation = true;

		yield return null;
	}
}
