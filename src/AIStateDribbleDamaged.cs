/*
 * Halts the player for one Dribble_Damaged one-shot, then hands him to the first child whose
 * condition holds, else to man marking.
 */
using UnityEngine;

/// <summary>
/// The player the ball was stolen from: he stops and plays Dribble_Damaged, then defends.
/// </summary>
public class AIStateDribbleDamaged : AIState {

	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_DRIBBLEDAMAGED;
	}

	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		return false;
	}

	public override bool CheckCondition ()
	{
		// Always false, so a parent's CheckChildren never changes to this state.
		return false;
	}

	public override void Callback_FinishAnimation (StateDictionary.PlayerAnimationState state)
	{
		// Finish reports every one-shot to the current state; only this one ends it.
		if (state == StateDictionary.PlayerAnimationState.Dribble_Damaged)
		{
			if (!CheckChildren())
			{
				aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_MANMARKING);
			}
		}
	}

	public override void StopState ()
	{
	}

	public override void ActionState ()
	{
		player.movingControl.AllClear();
		player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Dribble_Damaged, false);
	}
}
