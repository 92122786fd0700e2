/*
 * Decides when an AI defender tries a steal and carries out the attempt. CheckCondition runs a
 * two-step check through a swappable delegate. First the defender must be man-marking within
 * enableStealDis of the enemy ball owner. Then it must stay there for the player's
 * stealTryIntervalTime. ActionState pins the player, plays the steal animation and starts
 * Co_Update, which waits for the animation control's enableSteal flag and then rolls once for
 * success; Callback_FinishAnimation then sends the player to dribbling or back to man-marking.
 */
using UnityEngine;
using System.Collections;

public class AIStateSteal : AIState {


	public bool[] checkConditionElements;

	float checkStartTime;
	float enableStealDis = 1.5f;
	float prevCheckTime;


	// intial pos for action animation (because the animation have move..)
	Vector3 stateStartPos = Vector3.zero;
	float limitViewAngle_Idle;

	/// <summary>
	/// Points at either CheckCondition_WaitDistance or CheckCondition_WaitTime; Clear always puts
	/// it back to the distance step.
	/// </summary>
	System.Func<bool> checkConditionDelegate;


	PlayerInfo targetPlayer;

	public const float userStealCoolTime = 1f;

	// when this player's last steal ended; the user's next one waits PlayerInfo.stealUserCoolTime
	public float stopTime;


	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_STEAL;
		
		checkConditionDelegate = CheckCondition_WaitDistance;
		// cos 150° ≈ -0.866, so a non-user defender passes the angle test anywhere except the 30°
		// cone directly behind the target.
		limitViewAngle_Idle = Mathf.Cos( 150*Mathf.Deg2Rad );
	}

	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		if (action == UIEventEnum_Action.UIGameEvent_Abutton)
			return true;
		
		return false;
	}
	
	public override bool CheckCondition ()
	{
		if (checkConditionDelegate == null)
			return false;
		
		// Calls more than 2 s apart mean the check was not polled in between, so any half-finished
		// wait is dropped and the sequence restarts at the distance step.
		if (Time.realtimeSinceStartup - prevCheckTime >= 2f)
		{
			Clear();
		}
		prevCheckTime = Time.realtimeSinceStartup;

		return checkConditionDelegate();
	}
	
	bool CheckCondition_WaitDistance()
	{
		if (aiSystem.currentState.stateEnum == StateDictionary.AIState.AISTATE_MANMARKING)
		{
			targetPlayer = player.team.enemyTeam.ballOwner;
			if (targetPlayer != null && targetPlayer.havingBall)
			{
				float dis = (player.transform.position - targetPlayer.transform.position).magnitude;
				
				if (dis <= enableStealDis)
				{
					checkStartTime = Time.realtimeSinceStartup;
					// Switching phase returns false; the steal can only fire on a later call, once
					// the wait is satisfied.
					checkConditionDelegate = CheckCondition_WaitTime;
					return false;
				}// dis

			}// havingball
		}// aistate marking

		Clear();
		return false;
	}// check distance
	
	bool CheckCondition_WaitTime()
	{
		if (aiSystem.currentState.stateEnum == StateDictionary.AIState.AISTATE_MANMARKING)
		{
			targetPlayer = player.team.enemyTeam.ballOwner;
			if (targetPlayer != null && targetPlayer.havingBall)
			{
				float dis = (player.transform.position - targetPlayer.transform.position).magnitude;
				
				if (dis > enableStealDis)
				{
					Clear();
					return false;
				}// dis
				
				// Example: with stealTryIntervalTime 0.5, a defender who stays within 1.5 units of
				// the dribbler for 0.5 s gets true, and Clear makes the next attempt start from
				// the distance check again.
				if (Time.realtimeSinceStartup - checkStartTime >= player.stealTryIntervalTime)
				{
					Clear();
					return true;
				}// time
				
			}
			else
			{
				Clear();
				return false;
			}// havingball
		}// aistate marking
		else
		{
			Clear();
			return false;
		}// aistate marking
		
		// Reached while in range but before the interval has elapsed; checkStartTime is kept, so
		// the timer keeps running.
		return false;
	}// check distance


	IEnumerator Co_Update()
	{
		while (true)
		{
			// Polled every frame until the animation control raises enableSteal; then exactly one
			// attempt is made and break ends the coroutine.
			if (player.animationControl.enableSteal)
			{
				if (targetPlayer != null)
				{
					// dot angle
					Vector3 targetToMe = player.transform.position - targetPlayer.transform.position;
					targetToMe.y = 0;
					// 1 when the defender stands straight in front of the target, -1 straight
					// behind; only the horizontal offset counts here, while dis below includes
					// height.
					float angle = Vector3.Dot(targetToMe.normalized, targetPlayer.transform.forward);

					// statical setting
					float randValue = Random.Range(0f,100f);
					float dis = (player.transform.position - targetPlayer.transform.position).magnitude;
					float successProbability = 0;
					float limitAngle = limitViewAngle_Idle;
					// User-team defenders use the target's stealUserSuccessProbability and
					// stealUserSuccessAngle; AI defenders use their own probability and the fixed
					// 150° limit.
					if (player.team.isUserTeam)
					{
						successProbability = targetPlayer.stealUserSuccessProbability;
						limitAngle = Mathf.Cos( targetPlayer.stealUserSuccessAngle*Mathf.Deg2Rad );
					}
					else
					{
						successProbability = player.stealSuccessProbability;
					}

					// All three must hold, e.g. dis 1.2, roll 37.5 against probability 40, dot 0.2
					// against -0.866; then the target must still hold the ball and be dribbling.
					if (dis <= enableStealDis && randValue <= successProbability && angle >= limitAngle) 
					{ // if success
						if (targetPlayer.havingBall) 
						{// if target having ball
							if (targetPlayer.aiSystem.currentState.stateEnum == StateDictionary.AIState.AISTATE_DRIBBLE)
							{
								StealSuccess();
							}// if target state is dribble
						}// if target havingball
					}// random check

					player.animationControl.enableSteal = false;
					targetPlayer = null;
				}// if target player exist

				break;
			}// if animation event

			yield return null;
		}// infinity
	}

	public override void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
	{
		if (state == StateDictionary.PlayerAnimationState.Steal)
		{
			// havingBall follows whether the team now lists this player as ballOwner, so a
			// successful steal leads to dribbling and a failed one back to man-marking.
			if (player.team.ballOwner == player)
			{
				player.havingBall = true;
			}
			// if player is user
			if (player.havingBall && player.team.isUserTeam)
			{
				player.team.Change_UserInput(player);
			}
			if (player.havingBall)
			{
				aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE, false);
			}
			else
			{
				aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_MANMARKING, false);	
			}
		}
	}

	void StealSuccess()
	{
		if (targetPlayer != null) 
		{
			// The target is stripped of the ball and put into the damaged-dribble state before
			// this player takes it.
			targetPlayer.havingBall = false;
			
			targetPlayer.team.LostBall();
			
			targetPlayer.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLEDAMAGED, false);
		}		
		// user check
		if (player.team.isUserTeam)
		{
			AndroidManager.instnace.Steal_ToAndroid();
		}		
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer3);
		HaveBall();
	}

	void HaveBall()
	{
		BasketBall ball = player.ball;
		// A throw-in state takes precedence: the ball becomes OUT_OF_PLAY instead of belonging to
		// the stealer's team.
		if (ball.state == StateDictionary.BallState.THROW_IN_NORTH || ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
		{
			ball.state = StateDictionary.BallState.OUT_OF_PLAY;
		}// if ball throw in, over ride the other ball state. because it will making bug
		else if (player.teamID == StateDictionary.TeamID.NORTH_TEAM)
		{				
			ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
		}// if north team
		else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
		{
			ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;
		}// if south team
		
		player.havingBallBonus = 3;
		
		// Made kinematic and parented to the right hand at zero offset, the ball follows the hand
		// rather than physics.
		ball.rigidbody.isKinematic = true;
		ball.transform.parent = player.rightHand.transform;
		ball.transform.localPosition = Vector3.zero;
		
		player.team.HaveBall(player);


	}// have ball

	public override void StopState ()
	{
		stopTime = Time.realtimeSinceStartup;
		// Stopping the coroutine keeps a pending attempt from resolving after the state has been
		// left.
		StopAllCoroutines();
		Clear();
		targetPlayer = null;
	}

	void LateUpdate()
	{
		// Runs after animation every frame and overwrites the position with stateStartPos; because
		// Clear zeroes that field, the pin only means something after ActionState has recorded it.
		player.transform.position = stateStartPos;
	}

	public override void ActionState ()
	{
		// Clear must come first because it zeroes stateStartPos, which the next line captures.
		Clear();

		stateStartPos = player.transform.position;
		// Keeps a target found during CheckCondition; otherwise it takes the current enemy ball
		// owner, and if that is null Co_Update makes no attempt.
		if (targetPlayer == null)
		{
			targetPlayer = player.team.enemyTeam.ballOwner;
		}

		player.movingControl.AllClear();
		StartCoroutine( Co_Update() );
		player.animationControl.PlaySteal();
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Steal);
	}

	/// <summary>
	/// Returns to the distance phase and drops enableSteal and the pinned position; it runs on
	/// stale checks, on every phase exit, and at start and stop.
	/// </summary>
	void Clear()
	{
		checkStartTime = 0;
		checkConditionDelegate = CheckCondition_WaitDistance;
		player.animationControl.enableSteal = false;

		stateStartPos = Vector3.zero;
	}

}
