using UnityEngine;
using System.Collections;

/// <summary>
/// The rules while the ball is in play: the shot clock, the half-court rule and the throw-ins that
/// hand the ball over; and the quarter break.
/// </summary>
public class GameRule : MonoBehaviour
{
	public InPlayManager inPlay;

	public const float offenseTime = 12f;
	// How far into its own half the ball owner must be for a half-court violation.
	public const float halfCourtMargin = 0.5f;
	// The throw-in ball is put this high above the floor.
	public const float throwInHeight = 0.3f;

	Team offenseTeam;		// the team the shot clock runs for
	float offenseSecond = offenseTime;
	int shownSecond = -1;

	Team possessionTeam;	// the team that had the ball last
	Team frontCourtTeam;	// that team, once it has had the ball in its front half

	bool isWaitingThrowIn;
	StateDictionary.TeamID throwInTeam;

	void Update()
	{
		if(!IsPlaying())
			return;

		if(IsThrowInBall())
		{
			Check_ThrowInEnd();
			return;
		}

		if(isWaitingThrowIn)
			return;

		PlayerInfo owner = Get_OwnerInPlay();

		if(Check_OffenseTime(owner))
			return;

		Check_HalfCourt(owner);
	}

	bool IsPlaying()
	{
		return inPlay.playState == StateDictionary.PlayState.PLAY && !IsMatchOver();
	}

	bool IsMatchOver()
	{
		// The match's end makes one team the winner (a draw goes to the user's side).
		return inPlay.north.isWin || inPlay.south.isWin;
	}

	bool IsThrowInBall()
	{
		StateDictionary.BallState state = inPlay.ball.state;

		// OUT_OF_PLAY: the taker has picked it up and is not back on the field yet.
		return state == StateDictionary.BallState.THROW_IN_NORTH
			|| state == StateDictionary.BallState.THROW_IN_SOUTH
			|| state == StateDictionary.BallState.OUT_OF_PLAY;
	}

	PlayerInfo Get_OwnerInPlay()
	{
		StateDictionary.BallState state = inPlay.ball.state;

		if(state == StateDictionary.BallState.BELONG_TO_NORTH || state == StateDictionary.BallState.BELONG_TO_SOUTH)
			return inPlay.ballOwner;

		return null;
	}

	#region OffenseTime

	/// <summary>
	/// Counts the owning team's 12 s down, shown each whole second; returns true on a violation.
	/// </summary>
	bool Check_OffenseTime(PlayerInfo owner)
	{
		if(owner != null && owner.team != offenseTeam)
		{
			offenseTeam = owner.team;
			offenseSecond = offenseTime;
			shownSecond = -1;
		}

		if(offenseTeam == null)
			return false;

		offenseSecond -= Time.deltaTime;

		int second = Mathf.Max(0, Mathf.CeilToInt(offenseSecond));
		if(second != shownSecond)
		{
			shownSecond = second;
			inPlay.root_InGameUI.GameInfo_OffenseTime(second, offenseTeam.team);
			inPlay.root_InGameUI.GameInfo_OffenseTime(-1, offenseTeam.enemyTeam.team);
		}

		// A shot already in the air, or a special shot under way, decides itself: a rim hit or a
		// basket clears the clock.
		if(offenseSecond > 0f || inPlay.ball.state == StateDictionary.BallState.SHOOTING_BALL || inPlay.isPlayingSpecialShootAni)
			return false;

		Team violator = offenseTeam;

		inPlay.root_InGameUI.Alaram_OverOffenseTime(1.5f);
		AndroidManager.instnace.TimeLimit_ToAndroid();

		ThrowIn(violator.enemyTeam.team);
		return true;
	}

	/// <summary>
	/// Starts the shot clock over and hides it until a team owns the ball (rim hit, game end).
	/// </summary>
	public void GameRule_OffenseSecondClear()
	{
		offenseTeam = null;
		offenseSecond = offenseTime;
		shownSecond = -1;

		inPlay.root_InGameUI.GameInfo_OffenseTime(-1, StateDictionary.TeamID.NORTH_TEAM);
		inPlay.root_InGameUI.GameInfo_OffenseTime(-1, StateDictionary.TeamID.SOUTH_TEAM);
	}

	#endregion

	#region HalfCourt

	/// <summary>
	/// A team that has had the ball in its front half (the enemy goal's) and brings it back into its
	/// own half commits a violation.
	/// </summary>
	void Check_HalfCourt(PlayerInfo owner)
	{
		if(owner == null)
			return;

		Team team = owner.team;

		if(team != possessionTeam)
		{
			possessionTeam = team;
			frontCourtTeam = null;
		}

		float z = owner.transform.position.z;

		if(frontCourtTeam != team)
		{
			if(z * Mathf.Sign(team.enemyGoal.position.z) > 0f)
				frontCourtTeam = team;
		}
		else if(z * Mathf.Sign(team.ourGoal.position.z) > halfCourtMargin)
		{
			inPlay.root_InGameUI.Alaram_HalfCourtViolation(1.5f);
			AndroidManager.instnace.HalfCourtViolation_ToAndroid();

			ThrowIn(team.enemyTeam.team);
		}
	}

	/// <summary>
	/// Forgets the front-half mark (a shot was released).
	/// </summary>
	public void GameRule_HalfCourtClear()
	{
		frontCourtTeam = null;
	}

	#endregion

	#region ThrowIn

	/// <summary>
	/// Gives the ball to team at its throw-in point, once InPlayManager.enableThrow allows it.
	/// </summary>
	public void ThrowIn(StateDictionary.TeamID team)
	{
		throwInTeam = team;
		isWaitingThrowIn = true;

		GameRule_OffenseSecondClear();
		GameRule_HalfCourtClear();

		StopCoroutine("Co_ThrowIn");
		StartCoroutine("Co_ThrowIn");
	}

	IEnumerator Co_ThrowIn()
	{
		// A dunk camera or a special cut-in holds the throw-in back.
		while(!inPlay.enableThrow)
			yield return null;

		isWaitingThrowIn = false;

		if(IsMatchOver())
			yield break;

		// A shot not yet released is given up with the ball, as at a quarter's end.
		for(int i = 0; i < inPlay.player.Length; i++)
		{
			if(inPlay.player[i].havingBall)
				inPlay.player[i].aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_ROAMING);
		}

		inPlay.north.LostBall();
		inPlay.south.LostBall();
		inPlay.north.passReceiver = null;
		inPlay.south.passReceiver = null;
		inPlay.UnCheck_Receiver();

		BasketBall ball = inPlay.ball;

		// Out of any hand, resting at the point.
		ball.Invoke_ClearActionPlayer();
		ball.transform.parent = null;
		ball.rigidbody.isKinematic = false;
		ball.rigidbody.useGravity = true;
		ball.rigidbody.velocity = Vector3.zero;
		ball.rigidbody.angularVelocity = Vector3.zero;

		Transform point = null;
		if(throwInTeam == StateDictionary.TeamID.NORTH_TEAM)	{ point = inPlay.northThrowIn; }
		else													{ point = inPlay.southThrowIn; }

		// The throw-in team attacks (its taker's mates roam), the other marks.
		Team taker = (throwInTeam == StateDictionary.TeamID.NORTH_TEAM) ? inPlay.north : inPlay.south;
		taker.actionState = StateDictionary.TeamActionState.OFFENSE;
		taker.enemyTeam.actionState = StateDictionary.TeamActionState.DEFENSE;

		Vector3 pos = point.position;
		pos.y = throwInHeight;
		ball.transform.position = pos;

		if(throwInTeam == StateDictionary.TeamID.NORTH_TEAM)	{ ball.state = StateDictionary.BallState.THROW_IN_NORTH; }
		else													{ ball.state = StateDictionary.BallState.THROW_IN_SOUTH; }
	}

	/// <summary>
	/// The ball is back in play once its taker holds it on the field.
	/// </summary>
	void Check_ThrowInEnd()
	{
		PlayerInfo owner = inPlay.ballOwner;

		if(owner == null || !inPlay.zoneSystem.IsOnField(owner.transform.position))
			return;

		if(owner.teamID == StateDictionary.TeamID.NORTH_TEAM)	{ inPlay.ball.state = StateDictionary.BallState.BELONG_TO_NORTH; }
		else													{ inPlay.ball.state = StateDictionary.BallState.BELONG_TO_SOUTH; }
	}

	#endregion

	#region Quater

	/// <summary>
	/// Stops play for the break: no clock, no owner, no pending throw-in, players standing.
	/// </summary>
	public void Quater_End()
	{
		StopCoroutine("Co_ThrowIn");
		isWaitingThrowIn = false;

		GameRule_OffenseSecondClear();
		GameRule_HalfCourtClear();
		possessionTeam = null;

		// The AI states and these rules wait for PLAY, which the next jump ball sets.
		inPlay.playState = StateDictionary.PlayState.READY;

		inPlay.north.LostBall();
		inPlay.south.LostBall();
		inPlay.north.passReceiver = null;
		inPlay.south.passReceiver = null;
		inPlay.UnCheck_Receiver();

		for(int i = 0; i < inPlay.player.Length; i++)
		{
			PlayerInfo player = inPlay.player[i];

			// Leaves any shot or steal half done, so it cannot go off after the break.
			player.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_ROAMING);
			player.movingControl.AllClear();
		}
	}

	/// <summary>
	/// Players back in place and the ball at centre for the jump ball, which GameLogic launches once the
	/// start text is gone; the game clock runs again.
	/// </summary>
	public void Quater_Start()
	{
		inPlay.GameStart_SetPlayerPosition();

		for(int i = 0; i < inPlay.player.Length; i++)
		{
			inPlay.player[i].movingControl.AllClear();
			inPlay.player[i].havingBall = false;
		}

		inPlay.ball.GameRestart();

		inPlay.enableGameTimer = true;
	}

	#endregion
}
