/*
 * Picks the user's team, the quarter count and the difficulty, storing them on InPlayManager.
 * Enabling after a restart reuses the previous team and starts immediately. Otherwise the screen
 * resets to no team, Easy and one quarter. Play refuses to start until a team is chosen.
 */
using UnityEngine;

public class UI_TeamSelect : MonoBehaviour
{
	public GameObject root_Lobby;

	private void OnEnable()
	{
		if(InPlayManager.isReStart)
		{
			InPlayManager.Instnace.userTeamID = InPlayManager.reStartTeamID;
			// This deactivates the object from inside its own OnEnable and starts the game.
			ButtonDelegate_Play();
		}
		else
		{
			InPlayManager.Instnace.userTeamID = StateDictionary.TeamID.NONE;
			
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Easy;
			InPlayManager.quaterCount = 1;
			label_Difficulty.text = Localization.Get(InPlayManager.difficultMode.ToString());
			label_Quater.text = InPlayManager.quaterCount.ToString();
			
			sprite_SelectedA.SetActive(false);
			sprite_SelectedB.SetActive(false);
		}
	}
	
	public GameObject sprite_SelectedA;
	public GameObject sprite_SelectedB;

	#region Button Delegate

	/// <summary>
	/// Toggles SOUTH_TEAM: a second press clears the choice. Picking it while NORTH_TEAM is chosen
	/// replaces that choice.
	/// </summary>
	public void ButtonDelegate_SelectA()
	{
		if(InPlayManager.Instnace.userTeamID == StateDictionary.TeamID.SOUTH_TEAM)
		{
			InPlayManager.Instnace.userTeamID = StateDictionary.TeamID.NONE;
			sprite_SelectedA.SetActive(false);
			sprite_SelectedB.SetActive(false);
		}
		else
		{
			InPlayManager.Instnace.userTeamID = StateDictionary.TeamID.SOUTH_TEAM;
			sprite_SelectedA.SetActive(true);
			sprite_SelectedB.SetActive(false);
		}
	}

	public void ButtonDelegate_SelectB()
	{
		if(InPlayManager.Instnace.userTeamID == StateDictionary.TeamID.NORTH_TEAM)
		{
			InPlayManager.Instnace.userTeamID = StateDictionary.TeamID.NONE;
			sprite_SelectedA.SetActive(false);
			sprite_SelectedB.SetActive(false);
		}
		else
		{
			InPlayManager.Instnace.userTeamID = StateDictionary.TeamID.NORTH_TEAM;
			sprite_SelectedA.SetActive(false);
			sprite_SelectedB.SetActive(true);
		}
	}

	public void ButtonDelegate_Play()
	{
		// Nothing happens until a team is selected.
		if(InPlayManager.Instnace.userTeamID == StateDictionary.TeamID.NONE)
			return;

		this.gameObject.SetActive(false);
		Sound_Manager.Stop_BGM();
		InPlayManager.Instnace.GameStart();
	}

	public void ButtonDelegate_Back()
	{
		this.gameObject.SetActive(false);
		root_Lobby.SetActive(true);
	}
	#endregion

	public UILabel label_Quater;
	public UILabel label_Difficulty;

	public void ButtonDelegate_Quater()
	{
		// Cycles 1, 2, 3, 4 and back to 1.
		if(InPlayManager.quaterCount == 4)
			InPlayManager.quaterCount = 1;
		else
			InPlayManager.quaterCount ++;

		label_Quater.text = InPlayManager.quaterCount.ToString();
	}

	public void ButtonDelegate_Difficulty()
	{
		// Cycles Easy, Normal, Hard, Easy. The enum name doubles as the localization key for the
		// label.
		if(InPlayManager.difficultMode == StateDictionary.DifficultMode.Easy)
		{
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Normal;
		}
		else if(InPlayManager.difficultMode == StateDictionary.DifficultMode.Normal)
		{
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Hard;
		}
		else if(InPlayManager.difficultMode == StateDictionary.DifficultMode.Hard)
		{
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Easy;
		}

		label_Difficulty.text = Localization.Get(InPlayManager.difficultMode.ToString());
	}
}
