/*
 * Jump state for catching the ball in the air at a jump ball or as a rebound. CheckCondition
 * admits AI-controlled players only when the ball is inside a height window and falling.
 * ActionState repeats a looser test for user-controlled players and picks the rebound or the plain
 * jump animation. While airborne, FixedUpdate waits for the animation control's enableRebound flag
 * and then hands over the ball, and Callback_FinishAnimation moves a finished rebound into
 * dribbling.
 */
using UnityEngine;

public class AIStateTryAirGrab : AIState {

	bool isRebound;
	public const float jumpMaxDistanceFromBall = 0.9f;
	public const float jumpMinHeight = 2.5f;
	public const float jumpMaxHeight = 2.85f;
	
	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_TRYAIRGRAB;
	}
	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		if (action == UIEventEnum_Action.UIGameEvent_Abutton)
			return true;
		
		return false;
	}


	public override void Callback_FinishAnimation (StateDictionary.PlayerAnimationState state)
	{
		if (state == StateDictionary.PlayerAnimationState.Jump_Rebound)
		{
			player.animationControl.isJumping = false;
			isRebound = false;
			if (player.team.isUserTeam)
			{
				player.team.Change_UserInput(player);
			}
			aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE, false);
		}
	}


	void HaveBall()
	{
		BasketBall ball = player.ball;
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
		
		// Asks the ball to drop the action-player claim made in ActionState and restores gravity
		// before the ball is attached to the animation bone.
		ball.Invoke_ClearActionPlayer();
		ball.rigidbody.useGravity = true;
		
		player.animationControl.Set_BallToAnimationBone();
		
		player.team.HaveBall(player);

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Receive);
	}// have ball
	
	
	void FixedUpdate () 
	{
		// The flag is cleared before HaveBall so the grab happens only once.
		if (player.animationControl.enableRebound == true)
		{
			player.animationControl.enableRebound = false;
			
			HaveBall();
			return;
		}
		
		// Nothing else is evaluated while the jump or rebound is in progress.
		if (player.animationControl.isJumping || isRebound)
			return;
		

		if ( CheckChildren () )
			return;
		
		
		// Once the player has landed and no child state has taken over, the player goes back to
		// chasing the ball.
		aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_CHASETHEBALL, false);
	}
	
	public override bool CheckCondition ()
	{

		// User-controlled players are rejected here; ActionState applies its own test for them.
		if (player.curUserInput == true)
			return false;

		switch (player.ball.state)
		{
		case StateDictionary.BallState.JUMP_BALL:

			if (player.playerPosition == StateDictionary.PlayerPosition.CENTER)
			{
				if (player.ball.transform.position.y > 2.2f)
				{
					if (player.ball.transform.position.y < 5.5f)
					{
						
						// The jump-ball case returns true without setting isRebound, so
						// ActionState plays a plain Jump unless its user test sets the flag.
						if (player.ball.rigidbody.velocity.y <= 0)
						{
							return true;
						}// b velocity
					}// broad
				}// broad			

			}// center player
			break;
		case StateDictionary.BallState.SHOOTING_BALL:
		case StateDictionary.BallState.FREE:
			if (player.groundDistanceFromBall < jumpMaxDistanceFromBall)
			{
				if (player.ball.transform.position.y >= jumpMinHeight) // minimum jump ball height
				{
					if (player.ball.transform.position.y <= jumpMaxHeight) // maximum jump ball height
					{
						// Example: a falling ball 2.6 high and 0.5 from the player, with no action
						// player, passes; at 2.9 high it fails both this AI window and the 2 to
						// 2.8 user window.
						if (player.ball.rigidbody.velocity.y < 0)
						{
							if (player.ball.actionPlayer == null)
							{
								isRebound = true;
								return true;
							}
						}// b velocity
					}// broad
				}// broad			


			}		

			break;
		}// ball state

		return false;
	}
	

	public override void StopState ()
	{
		// Ends a jump that was cut short so isJumping is not left set.
		if (player.animationControl.isJumping)
		{
			player.animationControl.AnimationEvent_JumpEnd();
		}
		player.animationControl.leftHandWeight = 0;
		player.animationControl.rightHandWeight = 0;
		isRebound = false;
		player.animationControl.enableRebound = false;
	}//Stopstate

	public override void ActionState ()
	{
		player.movingControl.AllClear();

		player.animationControl.leftHandWeight = 0;
		player.animationControl.rightHandWeight = 0;
		player.animationControl.isJumping = true;
		player.animationControl.enableRebound = false;


		// try rebound
		if (player.curUserInput)
		{
			if (player.ball.state == StateDictionary.BallState.SHOOTING_BALL || player.ball.state == StateDictionary.BallState.FREE)
			{
				if (player.groundDistanceFromBall <= 1f)
				{
					if (player.ball.transform.position.y >= 2f)
					{
						if (player.ball.transform.position.y <= 2.8f)
						{
							if (player.ball.rigidbody.velocity.y < 0)
							{
								if (player.ball.actionPlayer == null)
								{
									isRebound = true;
								}
							}// b velocity
						}// broad
					}// broad			
				}
			}
		}



		if(isRebound)
		{
			// Claiming the ball makes every player's actionPlayer == null check fail, so no one
			// else starts a rebound; the ball's velocity is halved.
			player.ball.Set_ActionPlayer(player);
			player.ball.rigidbody.velocity *= 0.5f;

			// Faces the ball horizontally so the rebound animation reaches toward it.
			Vector3 prePlayerBallVec = (player.ball.transform.position - player.transform.position);
			prePlayerBallVec.y = 0;
			player.transform.forward = prePlayerBallVec;
			player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Jump_Rebound, 0.1f, false);
		}else
		{
			player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Jump, 0.1f, false);
		}
	}

}
