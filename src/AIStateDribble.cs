using UnityEngine;

/// <summary>
/// The ball owner. The computer carries the ball toward the enemy goal through open space and
/// lets its children (Shoot, Pass) decide when it lets go; the user moves it himself.
/// </summary>
public class AIStateDribble : AIState {

	Vector3 target;
	float prevTargetTime;

	// how hard the carrier leans to the enemy goal against the open spot
	float toTheGoalFactor = 3f;


	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_DRIBBLE;
	}

	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		if (action == UIEventEnum_Action.UIGameEvent_Move
			|| action == UIEventEnum_Action.UIGameEvent_Abutton
			|| action == UIEventEnum_Action.UIGameEvent_Bbutton
			|| action == UIEventEnum_Action.UIGameEvent_CbuttonPress
			|| action == UIEventEnum_Action.UIGameEvent_CbuttonRelese)
			return true;

		return false;
	}

	public override void Callback_PlayRunAnimation ()
	{
		if (IsCatching())
			return;
		player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Dribble_Run);
	}

	public override void Callback_PlayIdleAnimation ()
	{
		if (IsCatching())
			return;
		player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Dribble_Idle);
	}

	// the catch the player came in with plays out before the dribble starts
	bool IsCatching ()
	{
		return player.animationControl.IsCurState(StateDictionary.PlayerAnimationState.Receive)
			|| player.animationControl.IsCurState(StateDictionary.PlayerAnimationState.LiftUpBall);
	}

	public override bool CheckCondition ()
	{
		return player.havingBall;
	}

	void Update ()
	{
		if (player.inPlay.playState != StateDictionary.PlayState.PLAY)
			return;

		if (!player.havingBall)
		{
			Leave_ByTeamState();
			return;
		}

		// the user dribbles, passes and shoots through the pad
		if (player.curUserInput)
			return;

		if (CheckChildren())
			return;

		// the open spot search is heavy, so it runs at the player's info rate
		if (Time.time - prevTargetTime >= PlayerInfo.loopPeriod)
		{
			prevTargetTime = Time.time;

			Vector3 toOpen = player.GetLeastWeightPosition(3f, 0.5f, 1f) - player.transform.position;
			toOpen.y = 0;
			target = player.transform.position + (toOpen + player.enemyGoalDirection * toTheGoalFactor).normalized * 3f;

			// right under the goal there is no shot, so the open spot alone is taken there
			if (player.inPlay.zoneSystem.IsRightUnderTheGoal(target))
			{
				target = player.transform.position + toOpen;
			}
		}

		player.movingControl.MoveTo(target);
		player.movingControl.LookAt(player.team.enemyGoal);
	}

	public override void StopState ()
	{
	}

	public override void ActionState ()
	{
		prevTargetTime = -PlayerInfo.loopPeriod;
		target = player.transform.position;

		// a change made without the ball leaves again on the next Update
		if (player.havingBall)
			player.animationControl.Set_BallToDefaultBone();
	}
}
