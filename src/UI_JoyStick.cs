/*
 * On-screen stick and buttons that forward input to UI_GameEvent. Update polls for a physical
 * joystick every frame: when one is present the panel fades out and the dice root appears after
 * the fade, and when none is present the panel fades back in. A press starts Co_CheckMove, which
 * reads the tracked touch each frame and moves the handle within radius while sending the
 * normalized direction. A release sends a zero move and springs the handle back to center.
 */
using UnityEngine;
using System.Collections;

public class UI_JoyStick : MonoBehaviour {

	public UIPanel rootPanel;

	public Transform centerPos;
	public Transform handle;

	public float radius = 10.0f;
	public float returnSpeed = 10.0f;

	public Camera uiCam;

	public GameObject root_Dice;

	private UICamera.MouseOrTouch pressedTouch;

	void Start()
	{
		if(Input_Manager.IsConnectedJoystick())
		{
			rootPanel.alpha = 0.0f;
			root_Dice.SetActive(true);
		}
		else
		{
			root_Dice.SetActive(false);
		}
	}
	
	void Update()
	{
		// Alpha is compared to exactly 1 or 0. While a fade is in progress neither branch runs, so
		// the tween is not restarted every frame.
		if (rootPanel.alpha == 1.0f && Input_Manager.IsConnectedJoystick ())
		{
			TweenAlpha.Begin(rootPanel.gameObject, 1.0f, 0.0f);
			// Shows the dice after 1 s, matching the fade length.
			StartCoroutine(Co_DiceActie(1.0f, true));
		}
		else if(rootPanel.alpha == 0.0f && ! Input_Manager.IsConnectedJoystick ())
		{
			TweenAlpha.Begin(rootPanel.gameObject, 1.0f, 1.0f);
			root_Dice.SetActive(false);
		}
	}

	IEnumerator Co_DiceActie(float activeTime, bool sig)
	{
		float time = 0.0f;
		while(true)
		{
			yield return null;
			// RealTime.deltaTime keeps counting while Time.timeScale is 0.
			time += RealTime.deltaTime;
			if(time >= activeTime)
				break;
		}

		root_Dice.SetActive(sig);
	}

	#region PAD

	public void Pad_OnPress()
	{
		// Stops the return-to-center coroutine so it cannot fight the drag; the dice fade-in runs on.
		StopCoroutine("Co_ReturnCenter");
		StopCoroutine("Co_CheckMove");

		StartCoroutine("Co_CheckMove");

		pressedTouch = UICamera.currentTouch;
	}

	public void Pad_OnRelese()
	{
		// Sends a zero direction with the flag false to end movement.
		if(UI_GameEvent.Instance != null)
			UI_GameEvent.Instance.DistributeDelegate_Move(Vector3.zero, false);

		StopCoroutine("Co_CheckMove");
		StopCoroutine("Co_ReturnCenter");

		StartCoroutine("Co_ReturnCenter");

		pressedTouch = null;
	}

	public void Pad_OnDrag()
	{
		// Keeps the touch reference that Co_CheckMove reads.
		pressedTouch = UICamera.currentTouch;
	}

	IEnumerator Co_CheckMove()
	{
		while(true)
		{
			if(pressedTouch != null)
			{
				Vector3 touchPos = new Vector3(pressedTouch.pos.x, pressedTouch.pos.y, 0.0f);

				// The center is converted from UI-camera viewport coordinates to pixels, because
				// the touch position is given in pixels.
				Vector3 center = uiCam.WorldToViewportPoint(centerPos.position);
				center.x *= Screen.width;
				center.y *= Screen.height;
				center.z = 0.0f;

				Vector3 dir = touchPos - center;

				// The distance is clamped to radius. For example, with radius 10 a touch 25 px
				// away puts the handle 10 units out in that direction. A distance of 1 or less
				// sends nothing and leaves the handle where it is.
				float dis = Mathf.Clamp(dir.magnitude, 0.0f, radius);

				if(dis > 1.0f)
				{
					dir.Normalize();

					handle.localPosition = dir * dis;

					if(UI_GameEvent.Instance != null)
						UI_GameEvent.Instance.DistributeDelegate_Move(dir, true);
				}
			}

			yield return null;
		}
	}

	IEnumerator Co_ReturnCenter()
	{
		while(true)
		{
			// Springs the handle toward zero at twice the frame delta. The loop stops once the
			// handle is within 0.01 of center. It uses scaled time, so the handle freezes while
			// paused.
			handle.localPosition = NGUIMath.SpringLerp(handle.localPosition, Vector3.zero, returnSpeed, Time.deltaTime * 2.0f);
			yield return null;
			
			if(handle.localPosition.magnitude < 0.01f)
				break;
		}
	}

	#endregion

	#region BUTTON

	/// <summary>
	/// Each button forwards its action only when a UI_GameEvent instance exists.
	/// </summary>
	public void ButtonDelegate_Abutton()
	{
		if(UI_GameEvent.Instance != null)
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_Abutton);
	}

	public void ButtonDelegate_Bbutton()
	{
		if(UI_GameEvent.Instance != null)
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_Bbutton);
	}

	public void ButtonDelegate_CbuttonPress()
	{
		if(UI_GameEvent.Instance != null)
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_CbuttonPress);
	}

	public void ButtonDelegate_CbuttonRelese()
	{
		if(UI_GameEvent.Instance != null)
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_CbuttonRelese);
	}

	#endregion
}
