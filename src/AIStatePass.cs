using UnityEngine;

/// <summary>
/// The pass: the ball leaves the hand in a lob that comes down at the receiver's chest. The
/// user's receiver is team.passReceiver (chosen with A or B); the computer passes to the team's
/// best attacker once that is a mate.
/// </summary>
public class AIStatePass : AIState {

	PlayerInfo receiver;

	// flight time of the lob: short passes fly minFlightTime, long ones up to maxFlightTime
	const float minFlightTime = 0.6f;
	const float maxFlightTime = 0.8f;
	const float receiveHeight = 1f;


	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_PASS;
	}

	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		return false;
	}

	public override bool CheckCondition ()
	{
		if (player.curUserInput)
			return false;

		if (!player.havingBall)
			return false;

		// The carrier's havingBallBonus runs down while he holds the ball, so a mate ends up
		// better placed.
		PlayerInfo mate = player.team.inBestPositionToAttack;
		if (mate != null && mate != player && mate.offensiveDegree > player.offensiveDegree)
			return true;

		return false;
	}

	public override void Callback_FinishAnimation (StateDictionary.PlayerAnimationState state)
	{
		if (state == StateDictionary.PlayerAnimationState.Pass)
		{
			Leave();
		}
	}

	void Leave ()
	{
		if (!CheckChildren())
		{
			aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_ROAMING);
		}
	}

	public override void StopState ()
	{
		receiver = null;
	}

	public override void ActionState ()
	{
		receiver = player.team.passReceiver;
		if (receiver == null)
			receiver = player.team.inBestPositionToAttack;

		// nothing to pass, or no one to pass to
		if (!player.havingBall || receiver == null || receiver == player)
		{
			Leave();
			return;
		}

		player.movingControl.AllClear();

		Vector3 toReceiver = receiver.transform.position - player.transform.position;
		toReceiver.y = 0;
		if (toReceiver != Vector3.zero)
			player.transform.forward = toReceiver;

		player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Pass, false);

		Release();
	}

	void Release ()
	{
		BasketBall ball = player.ball;
		// free of a pick-up's hold, which would pull the ball back to the hands
		ball.Invoke_ClearActionPlayer();
		ball.transform.parent = null;
		ball.rigidbody.isKinematic = false;
		ball.rigidbody.useGravity = true;
		ball.rigidbody.velocity = Get_PassVelocity(ball.transform.position);
		ball.state = StateDictionary.BallState.PASS;

		// The team keeps attacking, so this is not LostBall: only the owner is gone.
		player.havingBall = false;
		player.team.ballOwner = null;
		player.inPlay.ballOwner = null;

		receiver.amIreceiver = true;
		player.team.passReceiver = receiver;

		if (player.team.isUserTeam)
		{
			AndroidManager.instnace.OffensePass_ToAndroid(player.teamID, receiver.playerPosition);
		}
	}

	/// <summary>
	/// Ballistic lob to where the receiver will be after the flight, at chest height.
	/// </summary>
	Vector3 Get_PassVelocity (Vector3 from)
	{
		Vector3 ground = receiver.transform.position - player.transform.position;
		ground.y = 0;
		float flightTime = Mathf.Clamp(0.4f + ground.magnitude * 0.03f, minFlightTime, maxFlightTime);

		Vector3 to = receiver.transform.position + receiver.velocity * flightTime;
		to.y = receiveHeight;

		return (to - from) / flightTime - Physics.gravity * (flightTime * 0.5f);
	}
}
