using UnityEngine;

/// <summary>
/// Base of the AI states. Every state sits on the AISystem's object, registers itself under
/// stateEnum and stays disabled until it becomes the current state.
/// </summary>
public abstract class AIState : MonoBehaviour {

	public PlayerInfo player;
	public AISystem aiSystem;
	public StateDictionary.AIState stateEnum;

	// asked in order by CheckChildren; the first whose condition holds is changed to
	public AIState[] children;


	void Awake ()
	{
		aiSystem = GetComponent<AISystem>();
		InitState();
		aiSystem.aistateDic[stateEnum] = this;
		enabled = false;
	}

	public virtual void InitState ()
	{
	}

	public virtual bool CheckCondition ()
	{
		return false;
	}

	public virtual void ActionState ()
	{
	}

	public virtual void StopState ()
	{
	}

	public virtual bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		return false;
	}

	public virtual void Callback_FinishAnimation (StateDictionary.PlayerAnimationState state)
	{
	}

	public virtual void Callback_PlayRunAnimation ()
	{
	}

	public virtual void Callback_PlayIdleAnimation ()
	{
	}

	public void ChangeTo (AIState next)
	{
		StopState();
		enabled = false;

		next.player = player;
		aiSystem.prevStateEnum = stateEnum;
		aiSystem.currentState = next;
		next.enabled = true;
		next.ActionState();
	}

	public bool CheckChildren ()
	{
		return CheckChild(StateDictionary.AIState.AISTATE_NONE);
	}

	/// <summary>
	/// Asks only the child of that state (AISTATE_NONE: every child), for the states that may not
	/// leave through all of them.
	/// </summary>
	protected bool CheckChild (StateDictionary.AIState childState)
	{
		if (children == null)
			return false;

		for (int i = 0; i < children.Length; i++)
		{
			AIState child = children[i];
			if (child == null || (childState != StateDictionary.AIState.AISTATE_NONE && child.stateEnum != childState))
				continue;

			child.player = player;
			if (child.CheckCondition())
			{
				ChangeTo(child);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The way out of a state with nothing left to do: its children first, else defence or offence
	/// by the team's state.
	/// </summary>
	protected void Leave_ByTeamState ()
	{
		if (CheckChildren())
			return;

		if (player.team.actionState == StateDictionary.TeamActionState.DEFENSE)
			aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_MANMARKING);
		else
			aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_ROAMING);
	}
}
