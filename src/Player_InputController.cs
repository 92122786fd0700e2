using UnityEngine;

/// <summary>
/// The user's commands for one player. Enabled only on the user-controlled player (Team.Change_UserInput);
/// every action is first offered to the current AI state, which may refuse it or use it itself.
/// </summary>
public class Player_InputController : MonoBehaviour
{
	public PlayerInfo player;
	public AISystem aiSystem;
	public GameObject selectedSprite;

	// How far ahead the pad's direction puts the destination.
	public float moveStep = 1.5f;

	void Awake()
	{
		enabled = false;
		DontShow_SelectedSprite();
	}

	bool Check_CanAction(UIEventEnum_Action action)
	{
		if(aiSystem == null || aiSystem.currentState == null)
			return false;

		return aiSystem.currentState.Check_CanUserInputAction(action);
	}

	/// <summary>
	/// dir is the pad's direction on screen (x right, y up); it walks the player that way as the game
	/// camera sees the court. A zero move stops him.
	/// </summary>
	public void OnMove(Vector3 dir, bool isMove)
	{
		if(!Check_CanAction(UIEventEnum_Action.UIGameEvent_Move))
			return;

		Transform cam = player.inPlay.gameViewCamera.transform;

		Vector3 right = cam.right;
		right.y = 0f;
		Vector3 forward = cam.forward;
		forward.y = 0f;

		Vector3 groundDir = right.normalized * dir.x + forward.normalized * dir.y;
		groundDir.y = 0f;

		if(!isMove || groundDir.sqrMagnitude < 0.0001f)
		{
			player.movingControl.Stop();
			return;
		}

		groundDir.Normalize();

		player.movingControl.MoveTo(player.transform.position + groundDir * moveStep);
		player.transform.forward = groundDir;
	}

	public void OnAction(UIEventEnum_Action action)
	{
		if(!Check_CanAction(action))
			return;

		switch(action)
		{
		case UIEventEnum_Action.UIGameEvent_Abutton:
			// offense : pass to A, defense : switch to the mate nearest the ball
			if(player.havingBall)	{ Pass_To(player.team.Get_MateA(player)); }
			else					{ Switch_ToNearestMate(); }
			break;

		case UIEventEnum_Action.UIGameEvent_Bbutton:
			// offense : pass to B, defense : steal, once the cool time since the last one is over
			if(player.havingBall)	{ Pass_To(player.team.Get_MateB(player)); }
			else if(Time.realtimeSinceStartup - aiSystem.GetComponent<AIStateSteal>().stopTime >= player.stealUserCoolTime)
			{
				aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_STEAL, true);
			}
			break;

		case UIEventEnum_Action.UIGameEvent_CbuttonPress:
			// offense : shoot, defense : jump
			if(player.havingBall)	{ aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_SHOOT, true); }
			else					{ aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_TRYAIRGRAB, true); }
			break;

		// The C release only matters to the state (AIStateShoot times it in Check_CanUserInputAction).
		}
	}

	void Pass_To(PlayerInfo receiver)
	{
		if(receiver == null)
			return;

		player.team.passReceiver = receiver;
		aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_PASS, true);
	}

	void Switch_ToNearestMate()
	{
		PlayerInfo[] mates = player.team.player;
		PlayerInfo nearest = null;

		for(int i = 0; i < mates.Length; i++)
		{
			if(mates[i] == null || mates[i] == player)
				continue;

			if(nearest == null || mates[i].groundDistanceFromBall < nearest.groundDistanceFromBall)
				nearest = mates[i];
		}

		if(nearest != null)
			player.team.Change_UserInput(nearest);
	}

	public void Show_SelectedSprite()
	{
		if(selectedSprite != null)
			selectedSprite.SetActive(true);
	}

	public void DontShow_SelectedSprite()
	{
		if(selectedSprite != null)
			selectedSprite.SetActive(false);
	}
}
