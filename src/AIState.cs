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
		if (children == null)
			return false;

		for (int i = 0; i < children.Length; i++)
		{
			AIState child = children[i];
			if (child == null)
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
	/// Asks only the child of that state, for the states that may not leave through all of them.
	/// </summary>
	protected bool CheckChild (StateDictionary.AIState childState)
	{
		if (children == null)
			return false;

		for (int i = 0; i < children.Length; i++)
		{
			AIState child = children[i];
			if (child == null || child.stateEnum != childState)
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
}
