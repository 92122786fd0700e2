/*
 * Turns keyboard and first-joystick input into move and action events on UI_GameEvent.Instance,
 * but only between GameStart and GameEnd. GameStart adds the keyboard and gamepad readers to one
 * delegate that Update calls each frame. GameEnd clears the delegate and hides the virtual pad.
 * Outside the editor the virtual pad is always turned on.
 */
using UnityEngine;

public class Input_Manager : MonoBehaviour
{
	public static Input_Manager Instance;
	
	public GameObject virtualPad;
	public bool useVirtualPad;

	System.Action inputDelegate;
	
	bool prevPressed;
	
	void Awake()
	{
		Instance = this;
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// Each call appends both readers again, so calling it twice before GameEnd makes each reader
	/// run twice per frame.
	/// </summary>
	public void GameStart()
	{
		inputDelegate += Input_Keyboard;
		inputDelegate += Input_GamePad;

		if(!Application.isEditor)
		{
			useVirtualPad = true;
		}

		if(virtualPad != null)
		{
			if(useVirtualPad)	{ virtualPad.SetActive(true); }
			else				{ virtualPad.SetActive(false); }
		}
	}
	
	public void GameEnd()
	{
		inputDelegate = null;
		
		if(virtualPad != null)
		{
			virtualPad.SetActive(false);
		}
	}
	
	void Update()
	{
		if(inputDelegate != null)
		{
			inputDelegate();
		}
	}
	
	/// <summary>
	/// An empty name in the first slot counts as no joystick, as does an empty list.
	/// </summary>
	public static bool IsConnectedJoystick()
	{
		string[] sticks = Input.GetJoystickNames();
		
		if(sticks.Length > 0)
		{
			if(!string.IsNullOrEmpty(sticks[0]))	{ return true; }
			else 									{ return false; }
		}
		else
		{
			return false;
		}
	}
	
	void Input_Keyboard()
	{
		if(UI_GameEvent.Instance == null)
		{
			return ;
		}
		
		Vector3 dir = Vector3.zero;
		dir.x = Input.GetAxis("Horizontal");
		dir.y = Input.GetAxis("Vertical");
		
		// The dead zone uses the sum of absolute axis values rather than the true length: (0.2,
		// 0.2) gives 0.4, passes, and is normalized to about (0.707, 0.707). A single stop event
		// is sent on the frame input falls below the threshold.
		float tLength = Mathf.Abs(dir.x) + Mathf.Abs(dir.y);
		
		if(tLength >= 0.3f)
		{
			dir.Normalize();
			
			UI_GameEvent.Instance.DistributeDelegate_Move(dir, true);
			
			prevPressed = true;
		}
		else
		{
			if(prevPressed)
			{
				UI_GameEvent.Instance.DistributeDelegate_Move(Vector3.zero, false);
			}
			
			prevPressed = false;
		}
		
		
		// STEAL : A
        if (Input.GetKeyUp(KeyCode.A))      UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_Abutton);

		// PASS : S
        else if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyDown(KeyCode.Keypad0))      UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_Bbutton);

        // SHOOT : D
        if (Input.GetKeyDown(KeyCode.D))      UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_CbuttonPress);

        else if (Input.GetKeyUp(KeyCode.D))      UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_CbuttonRelese);
	}
	
	void Input_GamePad()
	{
		if(UI_GameEvent.Instance == null)
		{
			return ;
		}
		
		// Joystick buttons 3 and 2 mirror keys A and S, buttons 0 and 1 both act as the shoot
		// button, and button 11 asks the Android side to pause.
		if(Input.GetKeyUp(KeyCode.Joystick1Button3))	UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_Abutton);
		else if(Input.GetKeyUp(KeyCode.Joystick1Button2))	UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_Bbutton);
		
		if(Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown(KeyCode.Joystick1Button1))	UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_CbuttonPress);
		else if(Input.GetKeyUp(KeyCode.Joystick1Button0) || Input.GetKeyUp(KeyCode.Joystick1Button1))	UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_CbuttonRelese);
		
		if(Input.GetKeyDown(KeyCode.Joystick1Button11))
		{
			AndroidManager.instnace.ButtonPause_FromAndroid();
		}
	}
}
