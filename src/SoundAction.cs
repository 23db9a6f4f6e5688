using UnityEngine;

/// <summary>
/// Plays the game's sounds through one AudioSource. The scene sets the source and the clips, and
/// scripts reach this through instance.
/// </summary>
public class SoundAction : MonoBehaviour {

	public static SoundAction instance;

	public AudioSource audioSource;
	public AudioClip clickAudio;
	public AudioClip starAudio;
	public AudioClip errorAudio;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Returns the click clip's length in seconds, or 0 when sound is off and nothing plays.
	/// </summary>
	public float PlayClickAudio()
	{
		if (!PublicValue.soundEnable)
		{
			return 0;
		}
		audioSource.PlayOneShot(clickAudio);
		return clickAudio.length;
	}

	public void PlayStarAudio()
	{
		if (PublicValue.soundEnable)
		{
			audioSource.PlayOneShot(starAudio);
		}
	}

	public void PlayErrorAudio()
	{
		if (PublicValue.soundEnable)
		{
			audioSource.PlayOneShot(errorAudio);
		}
	}
}
