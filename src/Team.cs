using UnityEngine;

/// <summary>
/// One side of the match: its players, goals, who owns the ball and who the user controls.
/// InPlayManager.Awake links every field.
/// </summary>
public class Team : MonoBehaviour
{
	public InPlayManager inPlay;
	public StateDictionary.TeamID team;
	public Team enemyTeam;

	public PlayerInfo[] player;
	public PlayerInfo guard;
	public PlayerInfo forward;
	public PlayerInfo center;

	public Transform ourGoal;
	public Transform enemyGoal;

	public bool isUserTeam;
	public bool isWin;

	public StateDictionary.TeamActionState actionState;

	public PlayerInfo ballOwner;
	public PlayerInfo passReceiver;
	public PlayerInfo closestToTheBall;
	public PlayerInfo inBestPositionToAttack;

	void Update()
	{
		if(player == null)
			return;

		PlayerInfo closest = null;
		PlayerInfo best = null;

		for(int i = 0; i < player.Length; i++)
		{
			if(player[i] == null)
				continue;

			if(closest == null || player[i].groundDistanceFromBall < closest.groundDistanceFromBall)
				closest = player[i];

			if(best == null || player[i].offensiveDegree > best.offensiveDegree)
				best = player[i];
		}

		closestToTheBall = closest;
		inBestPositionToAttack = best;
	}

	/// <summary>
	/// p owns the ball: this team attacks, the other defends, and no pass is pending any more.
	/// </summary>
	public void HaveBall(PlayerInfo p)
	{
		if(p == null)
			return;

		// The same owner again changes nothing.
		if(ballOwner == p && inPlay.ballOwner == p)
			return;

		enemyTeam.LostBall();

		for(int i = 0; i < player.Length; i++)
		{
			if(player[i] != null)
				player[i].havingBall = (player[i] == p);
		}

		ballOwner = p;
		inPlay.ballOwner = p;

		actionState = StateDictionary.TeamActionState.OFFENSE;
		enemyTeam.actionState = StateDictionary.TeamActionState.DEFENSE;

		passReceiver = null;
		enemyTeam.passReceiver = null;
		inPlay.UnCheck_Receiver();

		if(isUserTeam)
		{
			// Control follows the ball carrier; A and B go over the two mates the pad passes to.
			if(!p.curUserInput)
				Change_UserInput(p);

			inPlay.root_InGameUI.VirtualPad_SetOffenseUI(this);

			PlayerInfo mateA = Get_MateA(p);
			PlayerInfo mateB = Get_MateB(p);
			if(mateA != null && mateB != null)
			{
				// Cleared first, because the labels only take new targets after a clear.
				inPlay.root_InGameUI.PlayerText_ClearReceiveTarget();
				inPlay.root_InGameUI.PlayerText_SetReceiveTarget(mateA.headBone, mateB.headBone, inPlay.gameViewCamera.camera);
			}

			AndroidManager.instnace.GetTheBall_ToAndroid();
		}
		else if(enemyTeam.isUserTeam)
		{
			inPlay.root_InGameUI.VirtualPad_SetDefneseUI(enemyTeam);
			inPlay.root_InGameUI.PlayerText_ClearReceiveTarget();
		}
	}

	/// <summary>
	/// No one of this team owns the ball. The team stays on offense until the other team has it.
	/// </summary>
	public void LostBall()
	{
		if(player != null)
		{
			for(int i = 0; i < player.Length; i++)
			{
				if(player[i] != null)
					player[i].havingBall = false;
			}
		}

		if(inPlay != null && inPlay.ballOwner != null && inPlay.ballOwner.team == this)
			inPlay.ballOwner = null;

		ballOwner = null;

		if(enemyTeam != null && enemyTeam.ballOwner != null)
			actionState = StateDictionary.TeamActionState.DEFENSE;
	}

	public PlayerInfo Get_UserPlayer()
	{
		if(player == null)
			return null;

		for(int i = 0; i < player.Length; i++)
		{
			if(player[i] != null && player[i].curUserInput)
				return player[i];
		}
		return null;
	}

	// Mates A and B: the other two players in player[] order.
	public PlayerInfo Get_MateA(PlayerInfo p)	{ return Get_Mate(p, 0); }
	public PlayerInfo Get_MateB(PlayerInfo p)	{ return Get_Mate(p, 1); }

	PlayerInfo Get_Mate(PlayerInfo p, int order)
	{
		int count = 0;
		for(int i = 0; i < player.Length; i++)
		{
			if(player[i] == null || player[i] == p)
				continue;

			if(count == order)
				return player[i];
			count++;
		}
		return null;
	}

	/// <summary>
	/// Moves the user's control from the current user player to p.
	/// </summary>
	public void Change_UserInput(PlayerInfo p)
	{
		if(p == null || p.curUserInput)
			return;

		for(int i = 0; i < player.Length; i++)
		{
			PlayerInfo old = player[i];
			if(old == null || old == p || !old.curUserInput)
				continue;

			old.curUserInput = false;
			old.inputController.enabled = false;
			old.inputController.DontShow_SelectedSprite();
			old.aiSystem.ChangeTo_AI();
		}

		p.curUserInput = true;
		p.inputController.enabled = true;
		p.inputController.Show_SelectedSprite();
		p.aiSystem.ChangeTo_UserInput();

		inPlay.root_InGameUI.PlayerText_SetSelectedPlayer(p);

		if(actionState == StateDictionary.TeamActionState.DEFENSE)
			AndroidManager.instnace.DefenseSwitch_ToAndroid(team, p.playerPosition);
	}

	public void GameFinish(bool win)
	{
		isWin = win;

		for(int i = 0; i < player.Length; i++)
		{
			if(player[i] != null)
				player[i].aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_RESULT);
		}
	}

	public void OffenseFromDefense_ToAndroid()
	{
		AndroidManager.instnace.OffenseFromDefense_ToAndroid(team, Get_UserPosition());
	}

	public void DefenseFromOffense_ToAndroid()
	{
		AndroidManager.instnace.DefenseFromOffense_ToAndroid(team, Get_UserPosition());
	}

	StateDictionary.PlayerPosition Get_UserPosition()
	{
		PlayerInfo user = Get_UserPlayer();

		if(user == null)
			return StateDictionary.PlayerPosition.NONE;
		return user.playerPosition;
	}
}
