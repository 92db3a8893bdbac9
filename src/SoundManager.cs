using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour 
{
	public enum CurrentEnvironment { Menu, Game }; 	//Setting environment value, to be used by UI Manager accordingly

	//SFX Sound Manager
	public static SoundManager soundInstance = null;
	[HideInInspector]
	public CurrentEnvironment env;

	//SFX Fade TimeR
	public float mTransition = 0.1f;

	//Audio Mixers
	public AudioMixer audioMixer;
	public AudioMixerSnapshot menuSnapshot;
	public AudioMixerSnapshot inGameSnapshot;
	public AudioMixerSnapshot inGameFinalSnapshot;
	public AudioMixerSnapshot musicMute;

	//Audio Clips
	public AudioClip bgColorOff;
	public AudioClip bgColorOn;
	public AudioClip dotCorrect;
	public AudioClip dotWrong;
	public AudioClip highscoreEffect;
	public AudioSource sfxSource;
	//iOS Music
	private Coroutine transitionCoroutine;
	private AudioMixerSnapshot endSnapshot;
	//iOS Music
	[HideInInspector]
	public bool IsMusicMute {
		get {
			// 1 means muted. 0, also the default when the key is unset, means music plays.
			return (PlayerPrefs.GetInt ("Music", 0) == 1);
		}
		set{ 
			PlayerPrefs.SetInt ("Music", value ? 1 : 0);
			PlayerPrefs.Save ();
		}		
	}
	//iOS SFX
	[HideInInspector]
	public bool IsSFXMute {
		get {
			return (PlayerPrefs.GetInt ("SFX", 0) == 1);
		}
		set{ 
			PlayerPrefs.SetInt ("SFX", value ? 1 : 0);
			PlayerPrefs.Save ();
		}
	}
	#region On Awake

	void Awake () 
	{
	
		// Each new SoundManager replaces soundInstance on Awake.
		soundInstance = this;
	}


	#endregion
	#region On Start
	//For initial sound
	void Start () 
	{		
		if (IsMusicMute)
		{
			MuteMusic ();
		}		
	}
	#endregion
	#region Sounds for all audio environments
	//iOS, combination of fade in and fade out
	public void MuteMusic () {
		// Fades from the current environment's snapshot to musicMute over mTransition, which
		// defaults to 0.1 s.
		TransitionSnapshots ((env == CurrentEnvironment.Game) ? inGameFinalSnapshot : menuSnapshot, musicMute, mTransition);
	}
	//Fade in for menu environment
	public void ToMenu() 
	{
		if (IsMusicMute)
			return;
		menuSnapshot.TransitionTo(mTransition);		
	}
	//Sound for first in game
	public void ToInGame()
	{
		if (IsMusicMute) 
			return;

		inGameSnapshot.TransitionTo(mTransition);
	}
	//Sound for last level in game
	//iOS, without touch, Fading in for ingame
	public void ToInGameFinal() 
	{
		if (IsMusicMute)
			return;
			
		// Fades up from musicMute, which is the path used when music is turned back on in game.
		TransitionSnapshots (musicMute, inGameFinalSnapshot, mTransition);		
	}
	//iOS sound when background colour revelas
	public void PlayBgColorOff()
	{
		if (IsSFXMute) return;
		sfxSource.clip = bgColorOff;
		sfxSource.Play ();
	}
	//iOS sound when background colour Hides
	public void PlayBgColorOn()
	{
		if (IsSFXMute) return;
		sfxSource.clip = bgColorOn;
		sfxSource.Play ();
	}
	//iOS sound when correct dot is pressed
	public void PlayDotCorrect () 
	{
		if (IsSFXMute) return;
		sfxSource.clip = dotCorrect;
		sfxSource.Play ();
	}
	//iOS sound audio when incorrect dot is pressed
	public void PlayDotWrong () 
	{
		if (IsSFXMute) return;
		sfxSource.clip = dotWrong;
		sfxSource.Play ();
	}
	//iOS sound audio when highscore is displayed
	public void PlayHighscoreEffect ()  
	{
		if (IsSFXMute) return;
		sfxSource.clip = highscoreEffect;
		sfxSource.Play ();
	}
	#endregion
	#region Audio Player prefs

	//sets the isMute value to the player prefs.
	public void SetMusic (Slider slider) 
	{
		// The slider is 0 or 1, and 1 means off. Rounding guards against a value like 0.999.
		int sliderValue = Mathf.RoundToInt (slider.value);
		if (sliderValue == 1) 
		{
			IsMusicMute = true;
			MuteMusic ();		//Booyah
		}
		else {
			IsMusicMute = false;		//False
			if(env == CurrentEnvironment.Menu) 			//Setting env logic load
			{
				ToMenu ();
			}
			else if (env == CurrentEnvironment.Game) 
			{
				ToInGameFinal ();
			}
		}
		// The slider handle needs an ImageButtonOverlay component.
		var handleOverlay = slider.handleRect.GetComponent<ImageButtonOverlay>();

		if(IsMusicMute)
			handleOverlay.SetDisabled();
		else
			handleOverlay.SetEnabled();

	}
	//sets the isMute value to the player prefs	
	public void SetSFX (Slider slider) 
	{
		int sliderValue = Mathf.RoundToInt (slider.value);
		IsSFXMute = sliderValue == 1;

		var handleOverlay = slider.handleRect.GetComponent<ImageButtonOverlay>();

		if(IsSFXMute)
			handleOverlay.SetDisabled();
		else
			handleOverlay.SetEnabled();
	}
	#endregion
	#region iOS sound transition, music now
	//-------------------------------Transition------------------------------------------+
	public void TransitionSnapshots(AudioMixerSnapshot fromSnapshot, AudioMixerSnapshot toSnapshot, float transitionTime)
	{
		// Stops any running fade and snaps to that fade's target first, so two fades never drive
		// the mixer at the same time.
		EndTransition();

		transitionCoroutine = StartCoroutine(TransitionSnapshotsCoroutine(fromSnapshot, toSnapshot, transitionTime));
	}

	private IEnumerator TransitionSnapshotsCoroutine(AudioMixerSnapshot fromSnapshot, AudioMixerSnapshot toSnapshot, float transitionTime)
	{
		// Example: 0.1 s over 20 steps is 0.005 s per step, so most steps last a single frame. The
		// weights run 1/0, 0.95/0.05 ... 0.05/0.95.
		int steps = 20;
		float timeStep = transitionTime / steps;
		float transitionPercentage = 0f;
		float startTime = 0f;

		endSnapshot = toSnapshot;

		var snapshots = new[] { fromSnapshot, toSnapshot };
		var weights = new float[2];
		for(int i = 0; i < steps; ++i)
		{
			transitionPercentage = (float) i / steps;

			weights[0] = 1 - transitionPercentage;
			weights[1] = transitionPercentage;

			audioMixer.TransitionToSnapshots(snapshots, weights, 0f);

			startTime = Time.realtimeSinceStartup;
			// Uses real time, so the fade still runs while Time.timeScale is 0.
			while(Time.realtimeSinceStartup < startTime + timeStep)
				yield return null;
		}

		// The loop never reaches a weight of 1, so this snaps fully to toSnapshot.
		EndTransition();
	}

	private void EndTransition()
	{
		// Before the first fade there is nothing to stop.
		if(transitionCoroutine == null || endSnapshot == null)
			return;
		
		StopCoroutine(transitionCoroutine);

		endSnapshot.TransitionTo(0f);
	}
	#endregion
}
