/*
 * Moves a teammate without the ball while the team attacks. CheckCondition selects the state when
 * the team is on offence and the player lacks the ball, or during the team's own throw-in for
 * anyone not closest to the ball. Each frame during play, Update first hands over to dribbling if
 * the player has the ball. Otherwise it picks a target from ball distance, locationDegree and the
 * position, copies the target to destinationBall when there is one, and moves there while watching
 * the ball. Frames with user input skip the target choice.
 */
using UnityEngine;
using static StateDictionary;

public class AIStateRoaming : AIState
{
    /// <summary>
    /// Records which branch last chose the target. It is written only on frames that reach target
    /// selection.
    /// </summary>
    public MovingState movintState;

    /// <summary>
    /// Rebuilt from scratch on every frame that picks a target; no earlier value is reused.
    /// </summary>
    private Vector3 target;

	// top is attack direction
	//		target = (turnOpenUserBall + toEnemyGoalDir * factor) * 3
	// 		using for break the defense of enemy pressure
	private float toTheGoalFactor = 3.0f;

	// half top is Offence possible location
	//		target = openSpace * 3
	private float offenseDegree = 3.8f;

    public AIStateRoaming()
    {
        // empty constructor
    }

    public override void InitState()
    {
        stateEnum = StateDictionary.AIState.AISTATE_ROAMING;
    }

    /// <summary>
    /// Move, C press and A button are accepted; every other action is refused.
    /// </summary>
    public override bool Check_CanUserInputAction(UIEventEnum_Action action)
    {
        if (action == UIEventEnum_Action.UIGameEvent_Move || action == UIEventEnum_Action.UIGameEvent_CbuttonPress)
        {
            return true;
        }
        else if (action == UIEventEnum_Action.UIGameEvent_Abutton)
        {
            return true;
        }
        return false;
    }

    public override void Callback_PlayRunAnimation()
    {
        player.animationControl.CrossFade_StateName(PlayerAnimationState.Run);
    }

    public override void Callback_PlayIdleAnimation()
    {
        player.animationControl.CrossFade_StateName(PlayerAnimationState.Idle);
    }

    void Update()
    {
        if (player.inPlay.playState != PlayState.PLAY)
        {
            // not playing
            return;
        }

        // When CheckChildren returns true, the frame ends before any possession or movement logic.
        if (CheckChildren())
        {
            return;
        }

		// The player counts as holding the ball if havingBall is set or the ball is already
		// parented to the right hand. In that case the team is told of possession and the state
		// switches to dribble at once.
		if (player.havingBall || player.ball.transform.parent == player.rightHand.transform)
        {
            player.team.HaveBall(player);
            aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE);
            return;
        }

        // A user-controlled player still gets the possession handover above, but no automatic
        // movement.
        if (player.curUserInput)
        {
            return;
        }

        // If the player is more than 8 units from the ball and is not the team's best attacker, it
        // steps 3 units along the normalised sum of the ball and open directions.
        if (player.groundDistanceFromBall > 8.0f && player != player.team.inBestPositionToAttack)
        {
            movintState = MovingState.TO_RECEIVING_BALL;
            target = (player.ballDirection + player.openDirection).normalized * 3.0f + player.transform.position;
		}
		else if (player.locationDegree > offenseDegree || player.inPlay.zoneSystem.IsRightUnderTheGoal(player.transform.position))
		{
			// Past offenseDegree, or right under the goal, the player moves only toward open
			// space, 3 units along openDirection.
			target = player.openDirection * 3.0f + player.transform.position;
			movintState = MovingState.TO_OPEN_SPACE;
        }
		else if (player.locationDegree >= 1f )
        {
			// Weights the goal direction against openDirection. With toTheGoalFactor = 3, CENTER
			// uses 10.5, FORWARD 3 and GUARD 1.5, so a centre heads almost straight for the goal
			// while a guard leans toward space. The sum is normalised to a 3-unit step.
			float tfactor = toTheGoalFactor;
			switch (player.playerPosition)
			{
				case PlayerPosition.CENTER: tfactor = toTheGoalFactor * 3.5f; break;
				case PlayerPosition.GUARD: tfactor = toTheGoalFactor * 0.5f; break;
				case PlayerPosition.FORWARD: tfactor = toTheGoalFactor * 1.0f; break;
			}
			target = player.transform.position + (player.openDirection + player.enemyGoalDirection * tfactor).normalized * 3.0f;
            movintState = MovingState.TO_ENEMY_GOAL;
        }
		else
        {
			// Starts from the enemy goal plus open space, but only y and z survive; x is
			// overwritten by the lane choice below.
			target = player.team.enemyGoal.transform.position + player.openDirection * 3f;

			// Counts teammates' destinations with x above 1.5 as filling the left lane and below
			// -1.5 as filling the right. The band between fills neither lane.
			int len = player.team.player.Length;
			bool isLeftEmpty = true;
			bool isRightEmpty = true;
			for (int i = 0; i < len; i++)
			{
				if (player.team.player[i] != player)
				{
					if (player.team.player[i].movingControl.groundDestination.x > 1.5f)
					{
						isLeftEmpty = false;
					}
					else if (player.team.player[i].movingControl.groundDestination.x < -1.5f)
					{
						isRightEmpty = false;
					}
				}
			}

			// x becomes 5 if the left lane is free, else -5 if the right lane is free, else 0.
			target.x = 0;
			if (isLeftEmpty)
			{
				target.x = 5;
			}
			else if (isRightEmpty)
			{
				target.x = -5;
			}
            movintState = MovingState.TO_ENEMY_GOAL;
        }
        if (player.destinationBall)
        {
            // target.y is replaced by the open-zone weight before both the marker update and the
            // MoveTo call.
            target.y = player.zoneSystem.GetOpenZoneWeight(target, player);
            player.destinationBall.position = target;
        }

        player.movingControl.MoveTo(target);
        player.movingControl.LookAt(player.ball.transform);
    }

    public override bool CheckCondition()
    {
        // Throw-in and offence triggers apply only to players without user input.
        if (player.curUserInput)
        {
            // no change , if the player is controlled by user input
            return false;
		}

        // if the ball fly to half line
        if (player.teamID == TeamID.NORTH_TEAM)
        {
            // During the team's own throw-in, every teammate except the one closest to the ball
            // roams.
            if (player.ball.state == BallState.THROW_IN_NORTH && player.team.closestToTheBall != player)
            {
                return true;
            }
        }
        else if (player.teamID == TeamID.SOUTH_TEAM)
        {
            // Same throw-in rule for the SOUTH team.
            if (player.ball.state == BallState.THROW_IN_SOUTH && player.team.closestToTheBall != player)
            {
                return true;
            }
        }

		// most important thing is team is offence, and me have no ball
		if (player.team.actionState == TeamActionState.OFFENSE && !player.havingBall)
		{
			return true;
		}
		
        return false;
    }

    public override void StopState()
	{
        // Empty
    }

    public override void ActionState()
    {
        // Empty
    }
}
