/*
 * Holds one player's AI states. Start activates the optional initialState, and
 * ChangeAIState_ToWanted switches states by enum through aistateDic, leaving the transition itself
 * to the current state's ChangeTo.
 */
using UnityEngine;
using System.Collections.Generic;

public class AISystem : MonoBehaviour {

	public PlayerInfo player;
	public AIState currentState;
	public AIState initialState;

	public StateDictionary.AIState prevStateEnum;

	public Dictionary<StateDictionary.AIState, AIState> aistateDic = new Dictionary<StateDictionary.AIState, AIState>();


	void Awake () 
	{
	}
	
	void Start () 
	{
	
		// Skipped when no initial state is assigned.
		if (initialState)
		{
			initialState.player = player;
			currentState = initialState;
			initialState.enabled = true;

			initialState.ActionState();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}


	public void ChangeTo_UserInput()
	{
		player.movingControl.Stop();
		player.movingControl.ClearLookTarget();
		player.movingControl.ClearChase();
		player.movingControl.AllClear();
	}
	public void ChangeTo_AI()
	{
	}

	public void ChangeAIState_ToWanted(StateDictionary.AIState stateEnum, bool isUserInputChange = false)
	{
		// The request is ignored if no state is active yet or the enum has no registered state.
		if (currentState == null || !aistateDic.ContainsKey(stateEnum))
			return;
		
		currentState.ChangeTo(aistateDic[stateEnum]);
			
	}
}// class AISystem
