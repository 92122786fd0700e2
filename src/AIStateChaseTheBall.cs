using UnityEngine;

/// <summary>
/// Goes for a free ball (or its team's throw-in) as the team's closest player, or for a pass to
/// this player, heading to where the ball comes down; within reach it takes the ball and dribbles.
/// </summary>
public class AIStateChaseTheBall : AIState {

	// the ball is taken only below this height
	const float takeMaxHeight = 2.0f;


	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_CHASETHEBALL;
	}

	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		return false;
	}

	public override void Callback_PlayRunAnimation ()
	{
		player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Run);
	}

	public override void Callback_PlayIdleAnimation ()
	{
		player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Idle);
	}

	public override bool CheckCondition ()
	{
		// a pass to this player is caught even under user control
		if (player.amIreceiver && player.ball.state == StateDictionary.BallState.PASS)
			return true;

		if (!IsBallForTeam())
			return false;

		// The user is not sent after the ball: he walks to it and takes it once within reach.
		if (player.curUserInput)
			return IsWithinReach();

		return player.team.closestToTheBall == player;
	}

	bool IsBallForTeam ()
	{
		StateDictionary.BallState state = player.ball.state;

		if (state == StateDictionary.BallState.FREE)
			return true;
		if (state == StateDictionary.BallState.THROW_IN_NORTH && player.teamID == StateDictionary.TeamID.NORTH_TEAM)
			return true;
		if (state == StateDictionary.BallState.THROW_IN_SOUTH && player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
			return true;

		return false;
	}

	bool IsWithinReach ()
	{
		BasketBall ball = player.ball;
		Vector3 toBall = ball.transform.position - player.transform.position;
		toBall.y = 0;

		return toBall.magnitude <= player.reach && ball.transform.position.y <= takeMaxHeight
			&& (ball.actionPlayer == null || ball.actionPlayer == player);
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

		if (!CheckCondition())
		{
			Leave_ByTeamState();
			return;
		}

		// While chasing only a jump may take over; the other children are the ways out.
		if (CheckChild(StateDictionary.AIState.AISTATE_TRYAIRGRAB))
			return;

		if (IsWithinReach())
		{
			TakeBall();
			return;
		}

		BasketBall ball = player.ball;
		Vector3 ballPos = ball.transform.position;

		// A low or slow ball is gone for where it is; a flying one for where it comes down.
		Vector3 target = ball.landingPosition;
		if (ball.rigidbody.isKinematic || ballPos.y <= 0.5f || ball.rigidbody.velocity.magnitude < 1f)
		{
			target = ballPos;
		}
		target.y = 0;

		player.movingControl.MoveTo(target);
		player.movingControl.LookAt(ball.transform);
	}

	void TakeBall ()
	{
		BasketBall ball = player.ball;

		if (player.amIreceiver && ball.state == StateDictionary.BallState.PASS)
		{
			player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Receive, false);
		}
		else
		{
			ball.Set_LiftActionPlayer(player);
			player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.LiftUpBall, false);
		}

		// A throw-in ball is OUT_OF_PLAY until its taker is back on the field.
		if (ball.state == StateDictionary.BallState.THROW_IN_NORTH || ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
		{
			ball.state = StateDictionary.BallState.OUT_OF_PLAY;
		}
		else if (player.teamID == StateDictionary.TeamID.NORTH_TEAM)
		{
			ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
		}
		else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
		{
			ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;
		}

		player.havingBallBonus = 3;
		player.amIreceiver = false;

		ball.rigidbody.isKinematic = true;
		ball.transform.parent = player.rightHand.transform;
		ball.transform.localPosition = Vector3.zero;

		player.team.HaveBall(player);

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Receive);

		aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE);
	}

	public override void StopState ()
	{
	}

	public override void ActionState ()
	{
	}
}
