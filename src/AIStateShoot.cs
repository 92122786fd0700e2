/*
 * Runs one shot from start to finish. ActionState resets the shot flags and may start a special
 * shot (fadeaway, double clutch, hook or dunk) where ShootScope allows it; otherwise it plays the
 * plain Shoot clip, then faces the goal. Update waits for animationControl.enableShoot and then
 * calls Shoot_Relese, which frees the ball, sets its velocity through Get_BallVelocity2 and ends
 * possession. Once a shot clip finishes, the state moves to roaming. User-team accuracy comes from
 * C-button timing handled in Check_CanUserInputAction, while AI accuracy comes from a roll against
 * shootProbability.
 */
using UnityEngine;
using System.Collections;
using static StateDictionary;

public class AIStateShoot : AIState
{
    /// <summary>
    /// Cached in ActionState. Get_BallVelocity2 reads its position, so ActionState must run before
    /// any velocity is computed.
    /// </summary>
    private BasketBall ball = null;
    /// <summary>
    /// Real time when the ball left the hand; 0 until Shoot_Relese runs.
    /// </summary>
    private float baseShootTime = 0f;
    /// <summary>
    /// Real time of the first C-button release; 0 means no release is counted yet.
    /// </summary>
    private float buttonReleseTime = 0f;
    private float buttonDownTime = 0f;
    /// <summary>
    /// Set once the ball has been released, which changes how C and A input are handled.
    /// </summary>
    private bool releseShoot = false;
    private bool finishShootAnimation = false;
    private bool isFake = false;
    private bool isDunk = false;
    private bool isAttachRing = false;
    private bool isSpecail = false;

    /// <summary>
    /// The defaults here are overwritten per position in CheckCondition before they are compared.
    /// </summary>
    private float maxShootDistance = 2.2f;
    private float minOpen = -2.5f;
    /// <summary>
    /// Window after the ball leaves during which a late C release still adjusts the shot.
    /// </summary>
    private float allowAfterReleseTime = 0.15f;
    public AIStateShoot()
    {
        // empty constructor
    }

    public override void InitState()
    {
        stateEnum = StateDictionary.AIState.AISTATE_SHOOT;
    }

    public override bool Check_CanUserInputAction(UIEventEnum_Action action)
    {
        // After release, A is allowed again; before release, A and B pass only during a fake.
        if (releseShoot && action == UIEventEnum_Action.UIGameEvent_Abutton)
        {
            return true;
        }

        if (action == UIEventEnum_Action.UIGameEvent_Move && finishShootAnimation)
        {
            return true;
        }

        if (action == UIEventEnum_Action.UIGameEvent_Abutton || action == UIEventEnum_Action.UIGameEvent_Bbutton)
        {
            if (isFake)
            {
                return true;
            }
            return false;
        }

        // Press and release of C are consumed here to time the shot, and always return false.
        if (action == UIEventEnum_Action.UIGameEvent_CbuttonRelese)
        {
            // A release within 0.05 s of the press, while the Shoot clip is playing and before
            // the ball leaves the hand, turns the shot into a fake instead of timing it.
            if (!releseShoot && Time.realtimeSinceStartup - buttonDownTime <= 0.05f && player.animationControl.IsCurState(PlayerAnimationState.Shoot))
            {
                GotoShootFake();
                return false;
            }

            // Only the first release counts. A release within 0.15 s after the ball leaves
            // recomputes its velocity. A later one after release is reset to 0, so the Too Late
            // text still appears. A release before the ball leaves is kept for Shoot_Relese to
            // use.
            if (buttonReleseTime == 0)
            {
                buttonReleseTime = Time.realtimeSinceStartup;
                if (releseShoot && (buttonReleseTime - baseShootTime) < allowAfterReleseTime)
                {
                    ChangeBallVel_AfterRelese();
                }
                else if (releseShoot)
                {
                    buttonReleseTime = 0;
                }
            }
        }
        else if (action == UIEventEnum_Action.UIGameEvent_CbuttonPress)
        {
            // Pressing C during a fake resumes the real shot.
            buttonDownTime = Time.realtimeSinceStartup;
            if (isFake)
            {
                RunturnToShoot();
            }
        }
		
        return false;
    }

    /// <summary>
    /// The ball follows the animation bone during the fake so it moves with the clip.
    /// </summary>
    private void GotoShootFake()
    {
        isFake = true;
        player.animationControl.Set_BallToAnimationBone();
        player.animationControl.Play_StateName(PlayerAnimationState.Shoot_Fake, false);
    }

    private void RunturnToShoot()
    {
        isFake = false;
        player.animationControl.Play_StateName(PlayerAnimationState.Shoot, false);
        player.animationControl.Set_BallToDefaultBone();
    }

    private void ChangeBallVel_AfterRelese()
    {
        // The delay is negative because the button comes after the ball. For example, 0.1 s late
        // with shootUserProbability 2 gives -0.2, so the fragment is 0.8.
        float buttonDelay = baseShootTime - buttonReleseTime;
        buttonDelay *= player.team.enemyTeam.guard.shootUserProbability;

        // shoot plus
        float shootVelFragment = 1.0f + buttonDelay;

        player.ball.rigidbody.velocity = Get_BallVelocity2(shootVelFragment);
        // A timed release arrived, so the pending Too Late message is cancelled.
        StopCoroutine("Co_DelaydShootTiming");
    }

    void Update()
    {
        if (player.inPlay.playState != PlayState.PLAY)
        {
            return;
        }

        // The flag is cleared before Shoot_Relese, so each raise releases the ball only once.
        if (player.animationControl.enableShoot == true)
        {
            player.animationControl.enableShoot = false;
            Shoot_Relese();
        }
        else
        {
            if (finishShootAnimation)
            {
                if (!CheckChildren())
                {
                    // Leaves for roaming only after a shot clip has ended and no child state
                    // claimed the frame.
                    aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_ROAMING);
                }
            }
        }
    }

    public override void Callback_FinishAnimation(PlayerAnimationState state)
    {
        // Shoot_Fake is not listed, so finishing a fake never ends the state.
        if (state == PlayerAnimationState.Shoot ||
            state == PlayerAnimationState.Shoot_DoubleClutch ||
            state == PlayerAnimationState.Shoot_Fadeway ||
            state == PlayerAnimationState.Shoot_Hook ||
			state == PlayerAnimationState.Shoot_ForwardDunk ||
			state == PlayerAnimationState.Shoot_CenterTwoHandDunk ||
			state == PlayerAnimationState.Shoot_CenterOneHandDunk ||
			state == PlayerAnimationState.Shoot_ForwardDunkLong ||
            state == PlayerAnimationState.Shoot_CenterDunkLong)
        {
            finishShootAnimation = true;
        }
    }

    public override bool CheckCondition()
    {
        if (player.curUserInput)
        {
            return false;
        }

        // With at most one second left and either team owning the ball, the shot is taken
        // regardless of position and openness.
        if (player.inPlay.remainedGameTime <= 1)
        {
            if (player.ball.state == BallState.BELONG_TO_NORTH
                || player.ball.state == BallState.BELONG_TO_SOUTH
                )
            {
                // when game is on-the-going, user team use ai
                // 다른 팀도 일정시간내로 사용해야한다.
                return true;
            }
        }


        // determine shoot is userTeam? or Down to ai
        if (player != player.team.inBestPositionToAttack)
        {
            return false;
        }

        if (!ShootScope.Get_EnableShootPos(player.transform.position, player.team.enemyGoal.transform.position))
        {
        }


        // check conditon of own
        if (player.inPlay.zoneSystem.IsRightUnderTheGoal(player.transform.position))
        {
            return false;
        }
        if (player.playerPosition != PlayerPosition.CENTER)
        {
            if (player.distanceFromEnemyGoal < 1.5f)
            {
                return false;
            }
        }
		else
		{
			if (player.distanceFromEnemyGoal < 0.5f)
			{
				return false;
			}
		}

		// Sets per-position thresholds. For example, a guard needs locationDegree above 2.2 and
		// openDegree above 3.5.
		switch (player.playerPosition)
		{
			case PlayerPosition.CENTER:
				maxShootDistance = 7f;
				minOpen = 1.5f;
				break;
			case PlayerPosition.FORWARD:
				maxShootDistance = 4.5f;
				minOpen = 2.5f;
				break;
			case PlayerPosition.GUARD:
				maxShootDistance = 2.2f;
				minOpen = 3.5f;
				break;
			default: maxShootDistance = 3f; break;
		}
			// All three checks must pass, and the player must not be mid-jump.
			if (player.locationDegree > maxShootDistance
			&& player.openDegree > minOpen
			&& player.animationControl.isJumping == false)
			{
            return true;
        }

        return false;
    }

    public override void StopState()
    {
        // Cancels the dunk slow-motion, the goal slide and the Too Late timer so none of them acts
        // after leaving.
        StopAllCoroutines();
        player.actionState = PersonalActionState.NONE;
        // A dunk may have slowed time to 0.3, so normal speed is restored here.
        if (isDunk && (Time.timeScale < 1f))
        {
            Time.timeScale = 1f;
        }
        player.animationControl.enableShoot = false;
        baseShootTime = 0f;

        buttonReleseTime = 0f;
        buttonDownTime = 0f;
        isFake = false;
        releseShoot = false;
        finishShootAnimation = false;
        isDunk = false;
        isAttachRing = false;
        isSpecail = false;

        player.inPlay.isPlayingSpecialShootAni = false;
    }

    private void Shoot_Relese()
    {
        // Anchors the user's release timing and the 0.15 s late window.
        baseShootTime = Time.realtimeSinceStartup;

        BasketBall shootBall = player.ball;
        // free of a pick-up's hold, which would pull the ball back to the hands
        shootBall.Invoke_ClearActionPlayer();
        // The ball becomes a free physics body, detached from the hand and marked as a shot that
        // cannot be blocked.
        shootBall.rigidbody.isKinematic = false;
        shootBall.transform.parent = null;
        shootBall.state = BallState.SHOOTING_BALL;
        shootBall.enableBlockBall = false;
        player.inPlay.isPlayingSpecialShootAni = false;

        float shootVelFragment = 0;
        // For the user team, the fragment is 1 plus the scaled delay when C was released before
        // the ball left; with no release it stays 0. For the AI, a roll of 0 to 100 against
        // shootProbability gives 1 or 0; with shootProbability 70, about 70% of shots get 1.
        if (player.team.isUserTeam)
        {
            if (buttonReleseTime != 0)
            {
                float timeDelay = (baseShootTime - buttonReleseTime);
                timeDelay *= player.team.enemyTeam.guard.shootUserProbability;

                // shoot plus
                shootVelFragment = 1.0f + timeDelay;
            }
        }
        else
        {
            float roll = Random.Range(0, 100f);
            if (roll <= player.shootProbability)
            {
                shootVelFragment = 1.0f;
            }
            else
            {
                shootVelFragment = 0;
            }
        }


        // Special shots ignore timing and the roll, and also restore normal time.
        if (isSpecail)
        {
            shootVelFragment = 1.0f;
            Time.timeScale = 1.0f;
        }
        shootBall.rigidbody.velocity = Get_BallVelocity2(shootVelFragment);

        shootBall.Set_ShootPosInfo(player.transform.position, player.team.enemyGoal.position, player, string.Empty);

        if (isDunk)
        {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_DunkTwoHand);
        }
        else
        {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Shooting);
        }

        if (isAttachRing)
        {
            AttachRing();
        }

        // Possession ends here, whether or not the shot scores.
        player.havingBall = false;
        player.team.LostBall();

        if (player.team.isUserTeam)
        {
            // With no C release yet and no dunk, a user shot starts the timer that shows Too Late
            // if no release arrives within 0.25 s.
            if (buttonReleseTime == 0 && isDunk == false)
            {
                StartCoroutine("Co_DelaydShootTiming");
            }
        }
        releseShoot = true;
        player.inPlay.gameRule.GameRule_HalfCourtClear();
    }

    private void AttachRing()
    {
        GoalHoop goal = player.team.enemyGoal.GetComponent<GoalHoop>();
        goal.Play_StandAni(player);
    }

    private IEnumerator Co_DelaydShootTiming()
    {
        // Waits 0.15 + 0.1 s, scaled by Time.timeScale.
        yield return new WaitForSeconds(allowAfterReleseTime + 0.1f);
        if (buttonReleseTime == 0)
        {
            player.inPlay.root_InGameUI.PlayerText_SetShootTiming("Too Late");
        }
    }

    private Vector3 Get_BallVelocity(float releseTime)
    {
        releseTime = 1.0f;

        float flightTime = Mathf.Clamp(player.distanceFromEnemyGoal / 4, 1, 2f);

        Vector3 ballVel = ((player.team.enemyGoal.transform.position - ball.transform.position) / flightTime) - (Physics.gravity * flightTime * 0.5f);

        return ballVel;
    }

    /// <summary>
    /// Returns a velocity that lifts the ball to an apex above the rim and drops it into the goal.
    /// The parameter is the accuracy fragment and feeds only the uncertainty offset.
    /// </summary>
    private Vector3 Get_BallVelocity2(float releseTime)
    {
        // dunk have not uncertain value
        if (isDunk)
        {
            // A dunk ignores accuracy and sends the ball straight at a point 0.05 above the goal
            // at 15 units per second.
            Vector3 enemyGoalVec = player.team.enemyGoal.position;
            enemyGoalVec.y += 0.05f;
            Vector3 enemyDirection = (enemyGoalVec - ball.transform.position);
            Vector3 ballVelocity = enemyDirection.normalized * 15f;

            return ballVelocity;
        }

        // for dv , shoot uncertainty parameter
        Vector3 shootUncertainty = ShootScope.Get_ShootUncertaintyVector(releseTime, player);
        // The aim point is the goal moved by ShootScope's uncertainty for this fragment, so timing
        // and the AI roll shift where the ball lands.
        Vector3 ballVec = ball.transform.position;
        Vector3 realEnemyGoal = player.team.enemyGoal.position + shootUncertainty;
        Vector3 enemyVec = realEnemyGoal - ballVec;
        // Only the horizontal part sets direction and distance; height is handled by the arc
        // below.
        enemyVec.y = 0f;
        float goalHeight = realEnemyGoal.y;



        // LAunchHeight = 0.5m + f(distanceFromGoal)
        float wantedEnterEnemyGoalHeight = Mathf.Clamp(player.distanceFromEnemyGoal * 0.5f - 0.5f, 0.5f, 4f);
        // The apex sits above the goal by distance × 0.5 − 0.5, clamped to 0.5–4. For example, 3
        // units from the goal puts it 1.0 above.
        float launchHeight = goalHeight + wantedEnterEnemyGoalHeight;

        // B) Y = -(0.5)g(t_2)^2 + (v_0)(t_2) + (y_0) = h
        float vertical = launchHeight - goalHeight;

        // A) t_1 = -v_0 / (2g) + (-2height)^0.5 / 2g
        float g = -Physics.gravity.y;
        float ballGapHeight = launchHeight - ballVec.y;
        // Takes the launch speed needed to rise from the ball to the apex. For example, with g
        // 9.81 and a gap of 2, that is about 6.26.
        float ballEnterSpeedY = Mathf.Sqrt(2f * g * ballGapHeight);

        // Time to rise to the apex. In the example that is 0.64 s, plus a 0.45 s fall through 1
        // unit, for 1.09 s in all.
        float blockRunningTime = ballEnterSpeedY / g;
        float enterEnemyGoalTime = Mathf.Sqrt(2f * vertical / g);
        float totalRunningTime = blockRunningTime + enterEnemyGoalTime;

        // C) Horiziontal = (v_0)(t_total)
        float moveDistanceCompared = enemyVec.magnitude;
        // Horizontal speed covers the flat distance over the total flight time; 3 units over 1.09
        // s is about 2.75 per second.
        Vector3 pureHoriziontalVelocity = enemyVec.normalized * (moveDistanceCompared / totalRunningTime);

        // D) vertical speed add
        pureHoriziontalVelocity.y = ballEnterSpeedY;

        return pureHoriziontalVelocity;
    }


    public override void ActionState()
    {
        buttonReleseTime = 0;
        baseShootTime = 0;
        // Setting the press time to state entry lets a C release within 0.05 s of starting the
        // shot become a fake.
        buttonDownTime = Time.realtimeSinceStartup;
        releseShoot = false;
        finishShootAnimation = false;
        isFake = false;
        isDunk = false;
        isAttachRing = false;

        player.actionState = PersonalActionState.SHOOT;

        player.animationControl.enableShoot = false;
        ball = player.ball;

        StopAllCoroutines();

        isSpecail = false;
        // Special shots are tried only where ShootScope allows a shot, with one chooser per
        // position.
        if (ShootScope.Get_EnableShootPos(player.transform.position, player.team.enemyGoal.transform.position))
        {
            if (player.playerPosition == PlayerPosition.GUARD)
            {
                isSpecail = PlaySpecialShoot_Guard();
            }
            else if (player.playerPosition == PlayerPosition.FORWARD)
            {
                isSpecail = PlaySpecialShoot_Forward();
            }
            else if (player.playerPosition == PlayerPosition.CENTER)
            {
                isSpecail = PlaySpecialShoot_Center();
            }
        }

        player.ball.isSpecialShoot = isSpecail;
        player.inPlay.isPlayingSpecialShootAni = isSpecail;
        // Plain shots hold the ball on the default bone; special shots use the animation bone.
        if (!isSpecail)
        {
            player.animationControl.Play_StateName(PlayerAnimationState.Shoot, false);
            player.animationControl.Set_BallToDefaultBone();
        }

        if (isDunk)
        {
            StartCoroutine(Co_DelayTimeScale());
        }

        player.movingControl.LookAt(player.team.enemyGoal);
        player.movingControl.Stop();
    }

    /// <summary>
    /// After 0.2 s, starts the dunk camera move. If the camera does not move, time slows to 0.3
    /// after another 0.1 s.
    /// </summary>
    private IEnumerator Co_DelayTimeScale()
    {
        yield return new WaitForSeconds(0.2f);
        bool camMove = player.inPlay.gameViewCamera.Start_DunkMove();

        yield return new WaitForSeconds(0.1f);

        if (!camMove)
        {
            Time.timeScale = 0.3f;
        }
    }

    /// <summary>
    /// Under 1.8 units from the goal plays the fadeaway, and 1.8 to 2.8 the double clutch. Farther
    /// away returns false, so a plain shot plays.
    /// </summary>
    private bool PlaySpecialShoot_Guard()
    {
        if (player.distanceFromEnemyGoal < 1.8f)
        {
            player.animationControl.Play_StateName(PlayerAnimationState.Shoot_Fadeway, false);
            player.animationControl.Set_BallToAnimationBone();
            UI_InGame.instance.PlayerText_SetShootSpecial("Perfect Fade Away", player.headBone);

            if (player.team.isUserTeam)
            {
                AndroidManager.instnace.PerfectFadeAway_ToAndroid();
            }

            return true;
        }
        else if (player.distanceFromEnemyGoal >= 1.8f && player.distanceFromEnemyGoal <= 2.8f)
        {
            player.animationControl.Play_StateName(PlayerAnimationState.Shoot_DoubleClutch, false);
            player.animationControl.Set_BallToAnimationBone();
            UI_InGame.instance.PlayerText_SetShootSpecial("All-Star Clutch", player.headBone);

            if (player.team.isUserTeam)
            {
                AndroidManager.instnace.AllStarClutch_ToAndroid();
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Within 2 units, a roll of 0–99 picks the clip: below 33 a hook, which is not a dunk, 33–65
    /// the long dunk and 66–99 the dunk. Both dunks attach to the ring and slide the player toward
    /// the goal.
    /// </summary>
    private bool PlaySpecialShoot_Forward()
    {
        if (player.distanceFromEnemyGoal <= 2.0f)
        {
            int random = Random.Range(0, 100);
            if (random < 33f)
            {
                player.animationControl.Play_StateName(PlayerAnimationState.Shoot_Hook, false);
                UI_InGame.instance.PlayerText_SetShootSpecial("Marvelous hook", player.headBone);
                if (player.team.isUserTeam)
                {
                    AndroidManager.instnace.MarvelousHook_ToAndroid();
                }
            }
            else
            {
                if (random < 66f)
                {
                    player.animationControl.Play_StateName(PlayerAnimationState.Shoot_ForwardDunkLong, false);
                }
                else
                {
                    player.animationControl.Play_StateName(PlayerAnimationState.Shoot_ForwardDunk, false);
                }
                isDunk = true;
                isAttachRing = true;
                StartCoroutine(Co_MoveToGoal(0.6f, 0.4f));

                UI_InGame.instance.PlayerText_SetShootSpecial("UnBelievable Dunk", player.headBone);
                if (player.team.isUserTeam)
                {
                    AndroidManager.instnace.UnbelievableDunk_ToAndroid();
                }
            }

            player.animationControl.Set_BallToAnimationBone();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Within 2 units, rolls 0–32 give the two-hand dunk and 33–67 the long dunk, both attached to
    /// the ring. Rolls 68–99 give the one-hand dunk with no ring. Every outcome is a dunk that
    /// slides toward the goal.
    /// </summary>
    private bool PlaySpecialShoot_Center()
    {
        if (player.distanceFromEnemyGoal <= 2.0f)
        {
            int random = Random.Range(0, 100);
            if (random <= 67f)
            {
                if (random < 33f)
                {
                    player.animationControl.Play_StateName(PlayerAnimationState.Shoot_CenterTwoHandDunk, false);
                }
                else
                {
                    player.animationControl.Play_StateName(PlayerAnimationState.Shoot_CenterDunkLong, false);
                }
                isAttachRing = true;

                UI_InGame.instance.PlayerText_SetShootSpecial("UnBelievable Dunk", player.headBone);
                if (player.team.isUserTeam)
                {
                    AndroidManager.instnace.UnbelievableDunk_ToAndroid();
                }
            }
            else
            {
                player.animationControl.Play_StateName(PlayerAnimationState.Shoot_CenterOneHandDunk, false);
                UI_InGame.instance.PlayerText_SetShootSpecial("Monster Dunk", player.headBone);
                if (player.team.isUserTeam)
                {
                    AndroidManager.instnace.MonsterDunk_ToAndroid();
                }
            }
            isDunk = true;
            StartCoroutine(Co_MoveToGoal(0.6f, 0.4f));
            player.animationControl.Set_BallToAnimationBone();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Slides the player in a straight line from the current flat distance to wantedDis from the
    /// goal over wantedTime, holding y at 0. For example, from 2.0 with (0.6, 0.4) the rate grows
    /// 2.5 per second; at 0.2 s the player is 1.3 away, and at 0.4 s, 0.6 away.
    /// </summary>
    private IEnumerator Co_MoveToGoal(float wantedDis, float wantedTime)
    {
        Vector3 goalPos = player.team.enemyGoal.position;
        goalPos.y = 0f;
        Vector3 dir = player.transform.position - goalPos;
        dir.y = 0;
        float dis = dir.magnitude;
        dir.Normalize();

        float disDir = wantedDis - dis;
        float curDis = dis;
        float curRate = 0f;
        float speed = 1f / wantedTime;

        while (true)
        {
            curRate = Mathf.Clamp((curRate + Time.deltaTime * speed), 0f, 1f);
            curDis = dis + disDir * curRate;
            player.transform.position = goalPos + dir * curDis;

            if (curRate >= 1f)
            {
                break;
            }

            yield return null;
        }
    }
}
