/// <summary>
/// What the pad, the keys or a gamepad asked for; UI_GameEvent hands it to the user's player.
/// </summary>
public enum UIEventEnum_Action
{
	UIGameEvent_Move,
	UIGameEvent_Abutton,
	UIGameEvent_Bbutton,
	UIGameEvent_CbuttonPress,
	UIGameEvent_CbuttonRelese,
}
