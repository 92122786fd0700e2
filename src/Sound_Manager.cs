using UnityEngine;

/// <summary>
/// The scene's sound player. The static calls act on the instance that woke last and do nothing
/// without one. The volume is the saved "Sound" setting, 1 or 0.
/// </summary>
public class Sound_Manager : MonoBehaviour
{
	public static Sound_Manager instance;

	public AudioClip lobbyBGM;
	public AudioClip inGameBGM;
	public AudioClip[] effectClips;

	AudioSource bgmSource;
	AudioSource effectSource;

	void Awake()
	{
		instance = this;

		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		effectSource = gameObject.AddComponent<AudioSource>();

		Apply_Volume();
	}

	void Apply_Volume()
	{
		float vol = PlayerPrefs.GetFloat("Sound", 1.0f);

		bgmSource.volume = vol;
		effectSource.volume = vol;
	}

	void Play_BGM(AudioClip clip)
	{
		bgmSource.Stop();
		bgmSource.clip = clip;

		if(clip != null)
			bgmSource.Play();
	}

	public static void PlaySound_Effect(SoundClipType type)
	{
		if(instance == null)
			return;

		int index = (int)type;
		AudioClip[] clips = instance.effectClips;

		// A missing clip is skipped rather than played as silence.
		if(clips == null || index < 0 || index >= clips.Length || clips[index] == null)
			return;

		instance.effectSource.PlayOneShot(clips[index]);
	}

	public static void PlaySound_LobbyBGM()
	{
		if(instance != null)
			instance.Play_BGM(instance.lobbyBGM);
	}

	public static void PlaySound_InGameBGM()
	{
		if(instance != null)
			instance.Play_BGM(instance.inGameBGM);
	}

	public static void Stop_BGM()
	{
		if(instance != null)
			instance.bgmSource.Stop();
	}

	/// <summary>
	/// Flips the saved setting between on (1) and off (0), saves it and applies it to both sources.
	/// </summary>
	public static void SwitchVolume_All()
	{
		if(instance == null)
			return;

		float vol = PlayerPrefs.GetFloat("Sound", 1.0f);

		if(vol > 0.0f)	{ vol = 0.0f; }
		else			{ vol = 1.0f; }

		PlayerPrefs.SetFloat("Sound", vol);
		PlayerPrefs.Save();

		instance.Apply_Volume();
	}
}
