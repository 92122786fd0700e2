using UnityEngine;

/// <summary>
/// Defence: marks the enemy of the same position, standing between him and our goal and facing
/// the ball. The user on defence is in this state too and moves himself.
/// </summary>
public class AIStateManMarking : AIState {

	// how far in front of the marked player, toward our goal, the marker stands
	float markDistance = 1.2f;


	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_MANMARKING;
	}

	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		if (action == UIEventEnum_Action.UIGameEvent_Move
			|| action == UIEventEnum_Action.UIGameEvent_Abutton
			|| action == UIEventEnum_Action.UIGameEvent_Bbutton
			|| action == UIEventEnum_Action.UIGameEvent_CbuttonPress)
			return true;

		return false;
	}

	public override void Callback_PlayRunAnimation ()
	{
		// a long way to the spot is run, the last steps are the sway
		if (player.movingControl.distanceFromDestination > 1f)
			player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Run);
		else
			player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Marking_Sway);
	}

	public override void Callback_PlayIdleAnimation ()
	{
		player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Marking);
	}

	public override bool CheckCondition ()
	{
		return player.team.actionState == StateDictionary.TeamActionState.DEFENSE;
	}

	void Update ()
	{
		if (player.inPlay.playState != StateDictionary.PlayState.PLAY)
			return;

		if (player.havingBall)
		{
			aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE);
			return;
		}

		// The user steals and jumps with the pad: of the children he is only given the ball he
		// walks up to.
		if (player.curUserInput)
		{
			if (CheckChild(StateDictionary.AIState.AISTATE_CHASETHEBALL))
				return;
		}
		else if (CheckChildren())
		{
			return;
		}

		if (player.team.actionState == StateDictionary.TeamActionState.OFFENSE)
		{
			aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_ROAMING);
			return;
		}

		if (player.curUserInput)
			return;

		PlayerInfo mark = Get_MarkTarget();
		if (mark == null)
			return;

		Vector3 markPos = mark.transform.position;
		markPos.y = 0;
		Vector3 toOurGoal = player.team.ourGoal.position - markPos;
		toOurGoal.y = 0;

		player.movingControl.MoveTo(markPos + toOurGoal.normalized * markDistance);
		player.movingControl.LookAt(player.ball.transform);
	}

	PlayerInfo Get_MarkTarget ()
	{
		Team enemy = player.team.enemyTeam;
		switch (player.playerPosition)
		{
		case StateDictionary.PlayerPosition.GUARD: return enemy.guard;
		case StateDictionary.PlayerPosition.FORWARD: return enemy.forward;
		case StateDictionary.PlayerPosition.CENTER: return enemy.center;
		}
		return enemy.ballOwner;
	}

	public override void StopState ()
	{
	}

	public override void ActionState ()
	{
	}
}
