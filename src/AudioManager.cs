using UnityEngine;

/// <summary>
/// Plays the game's sounds while Sound is on and the background music while Music is on. IsSound and
/// IsMusic are 1 for on and 0 for off; EventManager fills them from PlayerPrefs.
/// </summary>
public class AudioManager : MonoBehaviour
{
	[HideInInspector]
	public int IsSound, IsMusic;

	public AudioSource ButtonSound, WaterSplashSound, ObjectiveCompletionSound, ObjectiveFailureSound, StarSound, BackgroundMusic;

	private static AudioManager instance;

	public static AudioManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void PlayButton()
	{
		PlaySound(ButtonSound);
	}

	public void PlayWaterSplash()
	{
		PlaySound(WaterSplashSound);
	}

	public void PlayObjectiveCompletion()
	{
		PlaySound(ObjectiveCompletionSound);
	}

	public void PlayObjectiveFailure()
	{
		PlaySound(ObjectiveFailureSound);
	}

	public void PlayStar()
	{
		PlaySound(StarSound);
	}

	void PlaySound(AudioSource sound)
	{
		if (IsSound == 1)
		{
			sound.Play();
		}
	}

	/// <summary>
	/// Starts the music when Music is on and stops it when off.
	/// </summary>
	public void PlayBackgroundMusic()
	{
		if (IsMusic == 1)
		{
			BackgroundMusic.Play();
		}
		else
		{
			BackgroundMusic.Stop();
		}
	}
}
