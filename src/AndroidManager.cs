/*
 * Singleton with two incoming button handlers and a set of outgoing _ToAndroid event hooks that
 * game code calls at match events, for example Steal_ToAndroid after a user-team steal. Awake
 * stores the instance in the static instnace field, so the component that woke most recently wins.
 * The sound handler toggles all volumes, and the pause handler forwards to the in-game UI.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour {

	public static AndroidManager instnace  = null;

	void Awake()
	{
		instnace = this;
	}

	public void ButtonSound_FromAndroid()
	{
		Sound_Manager.SwitchVolume_All();
	}

	public void ButtonPause_FromAndroid()
	{
		// Pause is ignored when no UI_InGame instance is set.
		if (UI_InGame.instance != null)
			UI_InGame.instance.ButtonDelegate_Pause();
	}
	public void OffenseFromDefense_ToAndroid(StateDictionary.TeamID team, StateDictionary.PlayerPosition position)
	{

	}	
	public void OffensePass_ToAndroid(StateDictionary.TeamID team, StateDictionary.PlayerPosition position)
	{

	}	
	public void DefenseFromOffense_ToAndroid(StateDictionary.TeamID team, StateDictionary.PlayerPosition position)
	{		

	}	
	public void DefenseSwitch_ToAndroid(StateDictionary.TeamID team, StateDictionary.PlayerPosition position)
	{


	}
	public void StartText_ToAndroid()
	{
	}
	public void QuaterStartText_ToAndroid()
	{
	}
	public void QuaterEndText_ToAndroid()
	{
	}	
	public void GetTheBall_ToAndroid()
	{
	}	
	public void Block_ToAndroid()
	{
	}
	public void Shoot3Point_ToAndroid()
	{
	}
	public void Shoot2Point_ToAndroid()
	{
	}	
	public void Steal_ToAndroid()
	{
	}
	public void MonsterDunk_ToAndroid()
	{
	}
	public void UnbelievableDunk_ToAndroid()
	{

	}
	public void MarvelousHook_ToAndroid()
	{

	}
	public void AllStarClutch_ToAndroid()
	{

	}
	public void PerfectFadeAway_ToAndroid()
	{

	}
	public void TimeLimit_ToAndroid()
	{

	}
	public void HalfCourtViolation_ToAndroid()
	{

	}
}// class
