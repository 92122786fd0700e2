/*
 * Drives the in-game HUD and is reached through the static instance set in Awake. The virtual pad
 * switches between offense and defense button art. The pause popup freezes Time.timeScale and
 * later restores it. Floating labels track players and goals through UI_Follow3D. Short texts,
 * alarms and the special illustration appear and then hide through coroutines. Other parts show
 * the clock, scores, shot clock, quarter banners, the result screen and an arrow toward an
 * off-screen player. InPlayManager.Instnace holds the flags shared with gameplay:
 * isShowingPausePopUp, and enableThrow, which is cleared while the special illustration plays.
 */
using UnityEngine;
using System.Collections;

public class UI_InGame : MonoBehaviour {

	/// <summary>
	/// Set by Awake with no check, so when more than one UI_InGame wakes, the last one to do so is
	/// the one reached.
	/// </summary>
	public static UI_InGame instance;
	private void Awake()
	{
		instance = this;
	}

	//VirtualPad
	public UIButton sprite_A;
	public UIButton sprite_B;
	public UIButton sprite_C;
	public GameObject dice_Defense;
	public GameObject dice_Offense;

	//Root_Pause
	public GameObject root_Pause;
	/// <summary>
	/// The time scale that was in effect before the pause began; ButtonDelegate_PauseResume reads
	/// it.
	/// </summary>
	private float prevTimeScale;

	//PlayerText
	public UI_Follow3D uf_Guard;
	public UI_Follow3D uf_Center;
	public UI_Follow3D uf_Foward;
	public UI_Follow3D uf_A;
	public UI_Follow3D uf_B;
	public UI_Follow3D uf_SpecialShoot;
	public UI_Follow3D uf_RedShootSuccess;
	public UI_Follow3D uf_BlueShootSuccess;
	public UILabel label_ShootTiming;

	//Result
	public GameObject root_Result;
	public GameObject root_Joystick;
	public GameObject root_PlayerText;
	public UISprite sprite_Win;
	public UISprite sprite_Lose;
	public UISprite sprite_Draw;

	//GameInfo
	public UILabel label_TimeLeft;
	public UILabel label_TimeRight;
	public UILabel label_RedScore;
	public UILabel label_BlueScore;
	public UILabel label_RedOffenseTime;
	public UILabel label_BlueOffenseTime;
	public UILabel label_Quater;
	public UISprite sprite_RedOffenseTime;
	public UISprite sprite_BlueOffenseTime;

	//QuaterText
	public UISprite[] startArray;
	public UISprite[] endArray;

	//Alarm
	public GameObject alaram_OverOffenseTime;
	public GameObject alaram_HalfCourtViolation;

	//ArrowToPlayer
	public GameObject arrowToPlayer;
	public Camera uiCam;

	//Special
	public GameObject root_Special;
	public TweenPosition sprite_Fantastic;
	public TweenPosition sprite_Awesome;
	public UISprite[] illustArray;

	void Start()
	{

		// Sets the defense layout at start. The null team skips the team notification. The call
		// only takes effect if dice_Defense starts inactive.
		VirtualPad_SetDefneseUI(null);
	}

	#region VirtualPad

	/// <summary>
	/// The active state of dice_Offense serves as the mode flag. Repeated calls while already on
	/// offense change nothing and do not notify the team again. Button sprite names come from
	/// Localization.Get, so the artwork can differ by language.
	/// </summary>
	public void VirtualPad_SetOffenseUI(Team team)
	{
		if( !dice_Offense.activeSelf )
		{
			sprite_A.normalSprite = Localization.Get("btn_pass_a");
			sprite_B.normalSprite = Localization.Get("btn_pass_b");
			sprite_C.normalSprite = Localization.Get("btn_shoot");

			dice_Defense.SetActive( false );
			dice_Offense.SetActive( true );

			if( team != null )
				team.OffenseFromDefense_ToAndroid();
		}
	}

	/// <summary>
	/// Mirror of VirtualPad_SetOffenseUI, keyed on dice_Defense. The team is only notified when the
	/// mode actually switches.
	/// </summary>
	public void VirtualPad_SetDefneseUI(Team team)
	{
		if( !dice_Defense.activeSelf )
		{
			sprite_A.normalSprite = Localization.Get("btn_switch");
			sprite_B.normalSprite = Localization.Get("btn_steal");
			sprite_C.normalSprite = Localization.Get("btn_jump");
			
			dice_Defense.SetActive( true );
			dice_Offense.SetActive( false );

			if( team != null )
				team.DefenseFromOffense_ToAndroid();
		}
	}

	#endregion

	#region Root_Pause

	public void ButtonDelegate_Pause()
	{
		// While the HUD object is inactive, a pause request is only logged and the time scale is
		// left alone.
		if(!this.transform.gameObject.activeSelf)
		{
			Debug.Log("Ingame False");
			return;
		}

		// The scale in effect before pausing is kept so resume can restore it rather than assume
		// 1; a pause while paused keeps the first one's.
		if(!root_Pause.activeSelf)
			prevTimeScale = Time.timeScale;
		Time.timeScale = 0;
		root_Pause.SetActive(true);
		InPlayManager.Instnace.isShowingPausePopUp = true;
	}

	public void ButtonDelegate_PauseResume()
	{
		// Restores the speed kept when the pause began.
		Time.timeScale = prevTimeScale;
		// Clears the kept scale once it has been restored.
		prevTimeScale = 0;
		root_Pause.SetActive(false);
		InPlayManager.Instnace.isShowingPausePopUp = false;
	}

	public void ButtonDelegate_PauseRestart()
	{
		// Restart and lobby set the scale to 1 rather than using prevTimeScale.
		Time.timeScale = 1;
		root_Pause.SetActive(false);
		InPlayManager.Instnace.isShowingPausePopUp = false;
		InPlayManager.Instnace.GameReStart();
	}

	public void ButtonDelegate_PauseLobby()
	{
		Time.timeScale = 1;
		InPlayManager.Instnace.isShowingPausePopUp = false;
		// Reloads the game scene by name. UI_Logo loads the same scene.
		Application.LoadLevel("2. Game");
	}

	public void ButtonDelegate_Exit()
	{
		InPlayManager.Instnace.Show_ExitPopUp();
	}
	#endregion

	#region Playertext

	/// <summary>
	/// Shows all three position labels and anchors each one to its player's head bone as seen by
	/// gameCam.
	/// </summary>
	public void PlayerText_SetUserTeamPosition(Team userTeam, Camera gameCam)
	{
		uf_Guard.gameObject.SetActive(true);
		uf_Center.gameObject.SetActive(true);
		uf_Foward.gameObject.SetActive(true);

		uf_Guard.Set_Info(userTeam.guard.headBone, gameCam);
		uf_Center.Set_Info(userTeam.center.headBone, gameCam);
		uf_Foward.Set_Info(userTeam.forward.headBone, gameCam);
	}

	/// <summary>
	/// Hides the label over the selected player and shows the other two. A position outside these
	/// three leaves the labels as they are.
	/// </summary>
	public void PlayerText_SetSelectedPlayer(PlayerInfo player)
	{
		if(player.playerPosition == StateDictionary.PlayerPosition.CENTER)
		{
			uf_Guard.gameObject.SetActive(true);
			uf_Center.gameObject.SetActive(false);
			uf_Foward.gameObject.SetActive(true);
		}
		else if(player.playerPosition == StateDictionary.PlayerPosition.FORWARD)
		{
			uf_Guard.gameObject.SetActive(true);
			uf_Center.gameObject.SetActive(true);
			uf_Foward.gameObject.SetActive(false);
		}
		else if(player.playerPosition == StateDictionary.PlayerPosition.GUARD)
		{
			uf_Guard.gameObject.SetActive(false);
			uf_Center.gameObject.SetActive(true);
			uf_Foward.gameObject.SetActive(true);
		}
	}

	public void PlayerText_SetReceiveTarget(Transform headBone_A, Transform headBone_B, Camera gameCam)
	{
		// Targets are set only when uf_A is hidden. Later calls are ignored until
		// PlayerText_ClearReceiveTarget hides the labels again.
		if(!uf_A.gameObject.activeSelf)
		{
			uf_A.gameObject.SetActive(true);
			uf_B.gameObject.SetActive(true);

			uf_A.Set_Info(headBone_A, gameCam);
			uf_B.Set_Info(headBone_B, gameCam);
		}
	}

	public void PlayerText_ClearReceiveTarget()
	{
		uf_A.gameObject.SetActive(false);
		uf_B.gameObject.SetActive(false);
	}

	public void PlayerText_SetShootSuccess(Team team, string text)
	{
		text = Localization.Get(text);

		// SOUTH_TEAM uses the red label and any other team uses the blue one. Either label is
		// anchored to team.enemyGoal, the goal that team scores on.
		if(team.team == StateDictionary.TeamID.SOUTH_TEAM)
		{
			uf_RedShootSuccess.Set_Info(team.enemyGoal, InPlayManager.Instnace.gameViewCamera.camera);
			StartCoroutine(Co_SetShootText(uf_RedShootSuccess.label, text, 2.0f));	
		}
		else
		{
			uf_BlueShootSuccess.Set_Info(team.enemyGoal, InPlayManager.Instnace.gameViewCamera.camera);
			StartCoroutine(Co_SetShootText(uf_BlueShootSuccess.label, text, 2.0f));	
		}
	}

	public void PlayerText_SetShootTiming(string text)
	{
		text = Localization.Get(text);

		StartCoroutine(Co_SetShootText(label_ShootTiming, text, 2.0f));
	}

	public void PlayerText_SetShootSpecial(string text, Transform headBone)
	{
		text = Localization.Get(text);

		uf_SpecialShoot.Set_Info(headBone, InPlayManager.Instnace.gameViewCamera.camera);
		StartCoroutine(Co_SetShootText(uf_SpecialShoot.label, text, 2.0f));	
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so a pause delays the hide. A second call on the same
	/// label within the wait does not extend it: the first coroutine still hides the label when its
	/// own wait ends.
	/// </summary>
	IEnumerator Co_SetShootText(UILabel label, string text, float disableTime)
	{
		label.gameObject.SetActive(true);
		label.text = text;
		yield return new WaitForSeconds(disableTime);
		label.gameObject.SetActive(false);
	}
	#endregion

	#region Result

	public void HideUI_WhenResult()
	{
		root_Joystick.SetActive(false);
		root_PlayerText.SetActive(false);
		// Only the sprite component is disabled. Later SetActive calls in ArrowToPlayer_SetPlayer
		// change the object but the arrow stays invisible.
		arrowToPlayer.GetComponent<UISprite>().enabled = false;
	}

	public void Show_Result(bool win, bool draw)
	{
		StartCoroutine(Co_DelayShow_Reult(win, draw));
	}

	IEnumerator Co_DelayShow_Reult(bool win, bool draw)
	{
		// The result appears 1 s of game time after Show_Result is called.
		yield return new WaitForSeconds(1.0f);

		root_Result.SetActive(true);

		if(win)
		{
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_EndWin);
			sprite_Win.enabled = true;
			sprite_Lose.enabled = false;
			sprite_Draw.enabled = false;
		}
		else
		{
			// A draw also plays the losing sound; only the sprite differs.
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_EndLost);
			sprite_Win.enabled = false;

			if(draw)
			{
				sprite_Lose.enabled = false;
				sprite_Draw.enabled = true;
			}
			else
			{
				sprite_Lose.enabled = true;
				sprite_Draw.enabled = false;
			}
		}
	}

	public void ButtonDelegate_ResultRestart()
	{
		root_Result.SetActive(false);
		InPlayManager.Instnace.GameReStart();
	}

	public void ButtonDelegate_ResultLobby()
	{
		root_Result.SetActive(false);
		Application.LoadLevel("2. Game");
	}	

	#endregion

	#region GameInfo


	public void GameInfo_Init(int initTime)
	{
		GameInfo_Time(initTime);

		GameInfo_RedScore(0);
		GameInfo_BlueScore(0);
	}

	/// <summary>
	/// Splits seconds into minutes and seconds. For example, 125 gives min 2 and sec 5, shown as
	/// "2" and "05". D1 still widens for two-digit minutes, so 600 shows "10".
	/// </summary>
	public void GameInfo_Time(int second)
	{
		int min = second / 60;
		int sec = second % 60;

		label_TimeLeft.text = string.Format("{0:D1}", min);
		label_TimeRight.text = string.Format("{0:D2}", sec);
	}

	public void GameInfo_Quater(int curQuater)
	{
		// curQuater is zero-based: 0 is shown as "1".
		label_Quater.text = (curQuater + 1).ToString();
	}

	public void GameInfo_RedScore(int score)
	{
		label_RedScore.text = score.ToString();

		// Only a positive score pulses, so the reset to 0 in GameInfo_Init does not animate.
		if(score > 0)
			StartCoroutine(Co_ScoreScale(label_RedScore));
	}

	/// <summary>
	/// Scales the label up to 1.3 over 0.1 s, then back to 1 over 0.1 s. Both tweens follow game
	/// time. The TweenScale component is destroyed after the second tween's duration.
	/// </summary>
	IEnumerator Co_ScoreScale(UILabel label)
	{
		float time = 0.1f;

		TweenScale ts = TweenScale.Begin(label.gameObject, time, new Vector3(1.3f, 1.3f, 1.0f));
		ts.ignoreTimeScale = false;

		yield return new WaitForSeconds(time);

		ts = TweenScale.Begin(label.gameObject, time, Vector3.one);
		ts.ignoreTimeScale = false;

		yield return new WaitForSeconds(time);

		Destroy(ts);
	}

	public void GameInfo_BlueScore(int score)
	{
		label_BlueScore.text = score.ToString();

		if(score > 0)
			StartCoroutine(Co_ScoreScale(label_BlueScore));
	}

	public void GameInfo_OffenseTime(int time, StateDictionary.TeamID team)
	{
		UISprite sprite_OffenseTime = null;
		UILabel label_OffenseTime = null;

		// NORTH_TEAM maps to the blue widgets and any other team to the red ones.
		if(team == StateDictionary.TeamID.NORTH_TEAM)
		{
			sprite_OffenseTime = sprite_BlueOffenseTime;
			label_OffenseTime = label_BlueOffenseTime;
		}
		else
		{
			sprite_OffenseTime = sprite_RedOffenseTime;
			label_OffenseTime = label_RedOffenseTime;
		}

		// A negative time such as -1 hides that team's shot clock. Any value from 0 up shows it
		// and writes the number.
		if(time < 0)
		{
			label_OffenseTime.enabled = false;
			sprite_OffenseTime.enabled = false;
			return;
		}

		if(!label_OffenseTime.enabled)
		{
			label_OffenseTime.enabled = true;
			sprite_OffenseTime.enabled = true;
		}

		label_OffenseTime.text = time.ToString();
	}

	#endregion

	#region QuaterTime

	public void Show_QuaterText(bool isStart, int quater)
	{
		UISprite[] quaterArray = null;
		if(isStart)
			quaterArray = startArray;
		else
			quaterArray = endArray;

		// quater indexes the chosen array directly. An out-of-range value is logged and nothing is
		// shown. Banners stay visible until DontShow_QuaterText hides the whole array.
		if(quater < 0 || quater >= quaterArray.Length)
		{
			Debug.Log("Index Error!!!");	
			return;
		}

		quaterArray[quater].gameObject.SetActive(true);
	}

	public void DontShow_QuaterText(bool isStart)
	{
		UISprite[] quaterArray = null;
		if(isStart)
			quaterArray = startArray;
		else
			quaterArray = endArray;

		for(int i = 0; i < quaterArray.Length; i++)
		{
			quaterArray[i].gameObject.SetActive(false);
		}
	}

	#endregion

	#region Alarm

	public void Alaram_OverOffenseTime(float time)
	{
		StartCoroutine(Co_Alaram(alaram_OverOffenseTime, time));
	}

	public void Alaram_HalfCourtViolation(float time)
	{
		StartCoroutine(Co_Alaram(alaram_HalfCourtViolation, time));
	}

	/// <summary>
	/// Shared by both alarms. It shows the object for time seconds of game time and then hides it.
	/// </summary>
	IEnumerator Co_Alaram(GameObject text, float time)
	{
		text.SetActive(true);
		yield return new WaitForSeconds(time);
		text.SetActive(false);
	}

	#endregion

	#region ArrowToPlayer
	
	public void ArrowToPlayer_SetPlayer(PlayerInfo player, Camera gameCam)
	{
		Vector3 headBonePos = player.headBone.position;
		Vector3 viewPortPoint = gameCam.WorldToViewportPoint(headBonePos);

		// Counts the head as visible out to 10% beyond each screen edge. For example, x = 1.05
		// hides the arrow and x = 1.2 shows it.
		if(viewPortPoint.x >= -0.1f && viewPortPoint.x <= 1.1f
		   && viewPortPoint.y >= -0.1f && viewPortPoint.y <= 1.1f)
		{
			if(arrowToPlayer.activeSelf)
				arrowToPlayer.SetActive(false);
			return;
		}

		if(!arrowToPlayer.activeSelf)
		{
			arrowToPlayer.SetActive(true);
		}

		Vector3 direction = headBonePos - gameCam.transform.position; 
		
		// The horizontal offset is flipped when the camera's right vector points toward world -x.
		if(gameCam.transform.right.x < 0.0f)
			direction.x = direction.x * -1;

		// The vertical part is fixed at -5 and depth is dropped before negating. For example, an
		// offset x of 10 becomes (10, -5, 0), then (-10, 5, 0), which is assigned as the arrow's
		// up direction.
		direction.y = -5.0f;
		direction.z = 0.0f;

		direction = direction * -1;
		arrowToPlayer.transform.up = direction;

	}

	public void ArrowToPlayer_Disalble()
	{
		if(arrowToPlayer.activeSelf)
		{
			arrowToPlayer.SetActive(false);
		}
	}

	#endregion

	#region Special

	public void Show_SpecialIllust(PlayerInfo player)
	{
		// Skipped unless the game camera is in follow mode.
		if(!InPlayManager.Instnace.gameViewCamera.isFollow)
			return;

		StartCoroutine(Co_SpecialIllust(player));
	}

	IEnumerator Co_SpecialIllust(PlayerInfo player)
	{
		root_Special.SetActive(true);
		InPlayManager.Instnace.enableThrow = false;

		// The NORTH_TEAM offset of 3 plus the position's enum value means illustArray is read as
		// the south team's entries followed by the north team's.
		int index = 0;
		if(player.teamID == StateDictionary.TeamID.NORTH_TEAM)
			index = 3;
		index += (int)player.playerPosition;

		TweenPosition tweenText = null;
		// Random.Range over ints returns 0 to 99, so 51 of the 100 values pick sprite_Fantastic.
		if(Random.Range(0, 100) <= 50)
			tweenText = sprite_Fantastic;
		else
			tweenText = sprite_Awesome;

		illustArray[index].gameObject.SetActive(true);
		tweenText.enabled = true;
		tweenText.PlayForward();
		
		// Throwing stays disabled for the whole 2.3 s of game time, until the illustration is
		// hidden.
		yield return new WaitForSeconds(2.3f);

		tweenText.enabled = false;
		tweenText.ResetToBeginning();
		illustArray[index].gameObject.SetActive(false);
		root_Special.SetActive(false);	
		InPlayManager.Instnace.enableThrow = true;
	}
	#endregion
}
