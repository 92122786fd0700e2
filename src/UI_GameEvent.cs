using UnityEngine;

/// <summary>
/// Hands the pad's and the keys' events to the user-controlled player's Player_InputController,
/// only while enableEvent is on (GameLogic and InPlayManager turn it off for breaks and the end).
/// </summary>
public class UI_GameEvent : MonoBehaviour
{
	public static UI_GameEvent Instance;

	public bool enableEvent = true;

	void Awake()
	{
		Instance = this;
	}

	public void DistributeDelegate_Action(UIEventEnum_Action action)
	{
		Player_InputController input = Get_UserInputController();

		if(input != null)
			input.OnAction(action);
	}

	public void DistributeDelegate_Move(Vector3 dir, bool isMove)
	{
		Player_InputController input = Get_UserInputController();

		if(input != null)
			input.OnMove(dir, isMove);
	}

	Player_InputController Get_UserInputController()
	{
		if(!enableEvent)
			return null;

		InPlayManager inPlay = InPlayManager.Instnace;
		if(inPlay == null)
			return null;

		// The user's team is set when the match starts, before anyone gets the user's control.
		if(inPlay.userTeam == null)
			return null;

		PlayerInfo player = inPlay.userTeam.Get_UserPlayer();

		if(player == null || player.inputController == null || !player.inputController.enabled)
			return null;

		return player.inputController;
	}
}
