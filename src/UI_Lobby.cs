/*
 * Lobby menu. Start applies the saved language and sound icon, then either jumps straight to team
 * select after a restart or starts the lobby music. Play and Tutorial ignore presses within 0.5 s
 * of Start.
 */
using UnityEngine;

public class UI_Lobby : MonoBehaviour
{
	public GameObject root_TeamSelect;

	public GameObject root_Tutorial;

	public UIButton button_Sound;
	public UIButton button_Language;

	void Awake()
	{
	}

	/// <summary>
	/// Realtime stamp taken at the end of Start; it is the base for the 0.5 s press guard.
	/// </summary>
	private float enableButtonFromSplash;

	void Start ()
	{
		string lang = "English";

		if(Application.systemLanguage == SystemLanguage.Chinese)
			lang = "English";

		// A stored "language" preference overrides the default.
		Localization.language = PlayerPrefs.GetString("language", lang);

		float vol = PlayerPrefs.GetFloat("Sound", 1.0f);
		SetVolume(vol);

		if(InPlayManager.isReStart)
		{
			// This runs before enableButtonFromSplash is stamped, so the guard measures from 0 and
			// passes once the app has run more than 0.5 s.
			ButtonDelegate_Play();
		}
		else
		{
			Sound_Manager.PlaySound_LobbyBGM();
		}

		enableButtonFromSplash = Time.realtimeSinceStartup;
	}
	
	#region ButtonDelegate

	public void ButtonDelegate_Play()
	{
		if(Time.realtimeSinceStartup - enableButtonFromSplash <= 0.5f)
			return;

		this.gameObject.SetActive(false);
		root_TeamSelect.SetActive(true);
	}	

	public void ButtonDelegate_quit()
	{
		Application.Quit();
		Debug.Log("quti");
	}

	public void ButtonDelegate_Sound()
	{
		// Picks the icon opposite the stored "Sound" value. The value itself is not written here;
		// Sound_Manager.SwitchVolume_All handles that part.
		float vol = PlayerPrefs.GetFloat("Sound", 1.0f);

		if(vol > 0.0f)
		{
			SetVolume(0.0f);
		}
		else 
		{
			SetVolume(1.0f);
		}

		Sound_Manager.SwitchVolume_All();
	}

	/// <summary>
	/// Only changes the button's icon.
	/// </summary>
	private void SetVolume(float vol)
	{
		if(vol > 0.0f)
		{
			button_Sound.normalSprite = "btn_sound_on";
		}
		else 
		{
			button_Sound.normalSprite = "btn_sound_off";
		}
	}


	public void ButtonDelegate_Tutorial()
	{
		if(Time.realtimeSinceStartup - enableButtonFromSplash <= 0.5f)
			return;

		InPlayManager.Instnace.Tutorial_SetPlayerPosition();
		InPlayManager.Instnace.gameViewCamera.Set_TutorialCam();
		this.gameObject.SetActive(false);
		root_Tutorial.SetActive(true);
	}

	#endregion

}
