/*
 * Handles a player after the game result. ActionState clears movement and walks the player to a
 * fixed spot chosen by position: the user team lines up on x = 0, and the other team stands five
 * units to one side of it. Every input is refused, and CheckCondition never picks this state, so
 * the state is entered some other way. Each idle callback checks the distance first. Once the
 * player is within one unit of the spot, it turns the player along the x axis, plays a win or loss
 * clip chosen from position and team, and calls AllOff.
 */
using UnityEngine;
using static StateDictionary;

public class AIStateReult : AIState
{
    public AIStateReult()
    {
        // empty constructor
    }

    /// <summary>
    /// Returning false for every action locks the user out for as long as this state runs.
    /// </summary>
    public override bool Check_CanUserInputAction(UIEventEnum_Action action)
    {
        // user can't control
        return false;
    }

    public override void Callback_PlayRunAnimation()
    {
        player.animationControl.CrossFade_StateName(PlayerAnimationState.Run);
    }

    public override void Callback_PlayIdleAnimation()
    {
        // The idle callback can fire before the player arrives. The 1.0 distance gate keeps the
        // result pose from playing until the player stands within one unit of the MoveTo target
        // set in ActionState.
        if (player.movingControl.distanceFromDestination <= 1.0f)
        {
            // Movement is cleared before the facing is forced, so the player stays on the spot in
            // the pose.
            player.movingControl.AllClear();

            // Both teams face the same way along x, chosen by the user team's goal. For example, a
            // SOUTH goal gives forward (1, 0, 0) and a NORTH goal gives (-1, 0, 0).
            if (player.inPlay.curUserTeamGoal == TeamID.SOUTH_TEAM)
            {
                player.transform.forward = new Vector3(1.0f, 0, 0);
            }
            else
            {
                player.transform.forward = new Vector3(-1.0f, 0, 0);
            }

            if (player.team.isWin)
            {
                PlayAnimation_Win();
            }
            else
            {
                PlayAnimation_Lose();
            }

            player.AllOff();
        }
    }

    public override void InitState()
    {
        stateEnum = StateDictionary.AIState.AISTATE_RESULT;
    }

    /// <summary>
    /// Always false, so condition checks never select the result state.
    /// </summary>
    public override bool CheckCondition()
    {
        return false;
    }

    public override void StopState()
    {
        // empty
    }

    public override void ActionState()
    {
        // The ring is detached and old movement cleared before the new MoveTo, so no earlier
        // destination carries over into the walk.
        player.animationControl.Detach_Ring();

        player.movingControl.AllClear();
        if (player.team.isUserTeam)
        {
            MoveCenterCircle_User();
        }
        else
        {
            MoveCenterCircle_AI();
        }
    }

    /// <summary>
    /// CENTER goes to z = 2, FORWARD to z = -2 and GUARD to the origin, all at x = 0. Any other
    /// position keeps Vector3.zero.
    /// </summary>
    private void MoveCenterCircle_User()
    {
        Vector3 target = Vector3.zero;

        PlayerPosition pos = player.playerPosition;
        switch (pos)
        {
            case PlayerPosition.CENTER:
                {
                    target = new Vector3(0, 0, 2.0f);
                    break;
                }
            case PlayerPosition.FORWARD:
                {
                    target = new Vector3(0, 0, -2.0f);
                    break;
                }
            case PlayerPosition.GUARD:
                {
                    target = new Vector3(0, 0, 0);
                    break;
                }
        }

        player.movingControl.MoveTo(target);
    }

    /// <summary>
    /// Uses the same z offsets as the user layout but at x = -5. When the user team's goal is
    /// NORTH, x flips to +5, so the teams always stand on opposite sides of x = 0.
    /// </summary>
    private void MoveCenterCircle_AI()
    {
        Vector3 target = Vector3.zero;

        PlayerPosition pos = player.playerPosition;
        switch (pos)
        {
            case PlayerPosition.CENTER:
                {
                    target = new Vector3(-5.0f, 0, 2.0f);
                    break;
                }
            case PlayerPosition.FORWARD:
                {
                    target = new Vector3(-5.0f, 0, -2.0f);
                    break;
                }
            case PlayerPosition.GUARD:
                {
                    target = new Vector3(-5.0f, 0, 0);
                    break;
                }
        }
        if (player.inPlay.curUserTeamGoal == TeamID.NORTH_TEAM)
        {
            target.x *= -1.0f;
        }
        player.movingControl.MoveTo(target);
    }

    /// <summary>
    /// CENTER always gets the centre win clip. For the other two positions the NORTH team swaps the
    /// Forward and Guard clips, so a NORTH forward plays ReultWin_Guard. Any unmatched position or
    /// team plays nothing.
    /// </summary>
    private void PlayAnimation_Win()
    {
        if (player.playerPosition == PlayerPosition.CENTER)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultWin_Center);
        }
        else if (player.playerPosition == PlayerPosition.FORWARD && player.teamID == TeamID.SOUTH_TEAM)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultWin_Forward);
        }
        else if (player.playerPosition == PlayerPosition.FORWARD && player.teamID == TeamID.NORTH_TEAM)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultWin_Guard);
        }
        else if (player.playerPosition == PlayerPosition.GUARD && player.teamID == TeamID.SOUTH_TEAM)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultWin_Guard);
        }
        else if (player.playerPosition == PlayerPosition.GUARD && player.teamID == TeamID.NORTH_TEAM)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultWin_Forward);
        }
    }

    /// <summary>
    /// Uses the same position and team mapping as PlayAnimation_Win, with the ReultLost clips.
    /// </summary>
    private void PlayAnimation_Lose()
    {
        if (player.playerPosition == PlayerPosition.CENTER)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultLost_Center);
        }
        else if (player.playerPosition == PlayerPosition.FORWARD && player.teamID == TeamID.SOUTH_TEAM)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultLost_Forward);
        }
        else if (player.playerPosition == PlayerPosition.FORWARD && player.teamID == TeamID.NORTH_TEAM)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultLost_Guard);
        }
        else if (player.playerPosition == PlayerPosition.GUARD && player.teamID == TeamID.SOUTH_TEAM)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultLost_Guard);
        }
        else if (player.playerPosition == PlayerPosition.GUARD && player.teamID == TeamID.NORTH_TEAM)
        {
            player.animationControl.CrossFade_StateName(PlayerAnimationState.ReultLost_Forward);
        }
    }
}
