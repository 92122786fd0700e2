using UnityEngine;

/// <summary>
/// Keeps the player's current animation state. The clips are missing art, so each state is a
/// placeholder: loop states just stay on, a one-shot lasts oneShotLength seconds of game time,
/// raises its event half way and reports its end to the current AIState.
/// </summary>
public class PlayerAnimationControl : MonoBehaviour {

	public PlayerInfo player;
	public Transform ballAnimationBone;
	public Behaviour bipedIK;

	// raised by the animation events, cleared by the states that read them
	public bool enableShoot;
	public bool enableSteal;
	public bool enableRebound;
	public bool isJumping;

	// hand IK settings
	public float leftHandWeight;
	public float rightHandWeight;

	public const float oneShotLength = 1f;
	public const float eventTime = 0.5f;

	// the dunk lifts the ball this far over the ring before it slams it down
	const float dunkHeightOverRing = 0.5f;

	public StateDictionary.PlayerAnimationState curState { get; private set; }

	float stateTime;
	bool isPlayingOneShot;
	bool eventDone;

	bool isBoneLifted;
	Vector3 boneLocalPos;


	void Awake ()
	{
		if (player == null)
			player = GetComponent<PlayerInfo>();
	}

	void Update ()
	{
		if (!isPlayingOneShot)
			return;

		stateTime += Time.deltaTime;

		if (isBoneLifted)
		{
			// The bone goes back once the ball has left it at the release.
			if (eventDone && player.ball.transform.parent != ballAnimationBone)
				PutBack_BallBone();
			else
				Lift_BallBone();
		}

		if (!eventDone && stateTime >= eventTime)
		{
			eventDone = true;
			AnimationEvent(curState);
		}

		if (stateTime >= oneShotLength)
		{
			Finish();
		}
	}

	public void CrossFade_StateName (StateDictionary.PlayerAnimationState state)
	{
		CrossFade_StateName(state, 0.2f, false);
	}

	/// <summary>
	/// Placeholder clips do not blend, so the fade length is not used.
	/// </summary>
	public void CrossFade_StateName (StateDictionary.PlayerAnimationState state, float fadeLength, bool isRestart)
	{
		Play_StateName(state, isRestart);
	}

	/// <summary>
	/// A loop state that is already on keeps playing unless isRestart; a one-shot always starts
	/// over, which drops the pending events of the state it replaces.
	/// </summary>
	public void Play_StateName (StateDictionary.PlayerAnimationState state, bool isRestart)
	{
		if (!isRestart && state == curState && IsLoopState(state))
			return;

		PutBack_BallBone();

		curState = state;
		stateTime = 0;
		eventDone = false;
		isPlayingOneShot = !IsLoopState(state);

		if (IsDunkState(state) && ballAnimationBone != null)
		{
			boneLocalPos = ballAnimationBone.localPosition;
			isBoneLifted = true;
		}
	}

	public void PlaySteal ()
	{
		enableSteal = false;
		Play_StateName(StateDictionary.PlayerAnimationState.Steal, true);
	}

	public bool IsCurState (StateDictionary.PlayerAnimationState state)
	{
		return curState == state;
	}

	public void AnimationEvent_JumpEnd ()
	{
		isJumping = false;
	}

	public void Set_BallToAnimationBone ()
	{
		Set_BallTo(ballAnimationBone);
	}

	public void Set_BallToDefaultBone ()
	{
		Set_BallTo(player.rightHand.transform);
	}

	void Set_BallTo (Transform bone)
	{
		BasketBall ball = player.ball;
		ball.rigidbody.isKinematic = true;
		ball.transform.parent = bone;
		ball.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Ends a ring hang after a dunk: the hoop lets go of the player.
	/// </summary>
	public void Detach_Ring ()
	{
		player.team.enemyGoal.GetComponent<GoalHoop>().isPlayingStandAni = false;
	}

	void AnimationEvent (StateDictionary.PlayerAnimationState state)
	{
		switch (state)
		{
		case StateDictionary.PlayerAnimationState.Shoot:
		case StateDictionary.PlayerAnimationState.Shoot_DoubleClutch:
		case StateDictionary.PlayerAnimationState.Shoot_Fadeway:
		case StateDictionary.PlayerAnimationState.Shoot_Hook:
		case StateDictionary.PlayerAnimationState.Shoot_ForwardDunk:
		case StateDictionary.PlayerAnimationState.Shoot_ForwardDunkLong:
		case StateDictionary.PlayerAnimationState.Shoot_CenterTwoHandDunk:
		case StateDictionary.PlayerAnimationState.Shoot_CenterOneHandDunk:
		case StateDictionary.PlayerAnimationState.Shoot_CenterDunkLong:
			enableShoot = true;
			break;
		case StateDictionary.PlayerAnimationState.Steal:
			enableSteal = true;
			break;
		case StateDictionary.PlayerAnimationState.Jump:
		case StateDictionary.PlayerAnimationState.Jump_Rebound:
			TryCatch();
			break;
		}
	}

	/// <summary>
	/// The top of a jump: a live ball within reach and not above jump height is claimed.
	/// </summary>
	void TryCatch ()
	{
		BasketBall ball = player.ball;
		if (player.inPlay.ballOwner != null || ball.state == StateDictionary.BallState.NONE)
			return;
		if (ball.actionPlayer != null && ball.actionPlayer != player)
			return;

		Vector3 toBall = ball.transform.position - player.transform.position;
		toBall.y = 0;
		if (toBall.magnitude <= player.reach && ball.transform.position.y <= AIStateTryAirGrab.jumpMaxHeight)
		{
			ball.Set_ActionPlayer(player);
			enableRebound = true;
		}
	}

	void Finish ()
	{
		StateDictionary.PlayerAnimationState state = curState;

		// the clip ends back in Idle, as its exit transition would
		isPlayingOneShot = false;
		PutBack_BallBone();
		curState = StateDictionary.PlayerAnimationState.Idle;

		if (state == StateDictionary.PlayerAnimationState.Jump || state == StateDictionary.PlayerAnimationState.Jump_Rebound)
		{
			AnimationEvent_JumpEnd();
		}

		if (player.aiSystem != null && player.aiSystem.currentState != null)
		{
			player.aiSystem.currentState.Callback_FinishAnimation(state);
		}
	}

	void Lift_BallBone ()
	{
		// from the bone's own height at the start up to over the ring at the release
		ballAnimationBone.localPosition = boneLocalPos;
		Vector3 pos = ballAnimationBone.position;
		float ringHeight = player.team.enemyGoal.position.y + dunkHeightOverRing;
		pos.y = Mathf.Lerp(pos.y, ringHeight, Mathf.Clamp01(stateTime / eventTime));
		ballAnimationBone.position = pos;
	}

	void PutBack_BallBone ()
	{
		if (isBoneLifted)
		{
			isBoneLifted = false;
			ballAnimationBone.localPosition = boneLocalPos;
		}
	}

	static bool IsLoopState (StateDictionary.PlayerAnimationState state)
	{
		switch (state)
		{
		case StateDictionary.PlayerAnimationState.None:
		case StateDictionary.PlayerAnimationState.Idle:
		case StateDictionary.PlayerAnimationState.Run:
		case StateDictionary.PlayerAnimationState.Dribble_RunCheck:
		case StateDictionary.PlayerAnimationState.Dribble_Run:
		case StateDictionary.PlayerAnimationState.Dribble_Idle:
		case StateDictionary.PlayerAnimationState.Marking:
		case StateDictionary.PlayerAnimationState.Marking_Sway:
		case StateDictionary.PlayerAnimationState.ReultWin_Center:
		case StateDictionary.PlayerAnimationState.ReultWin_Forward:
		case StateDictionary.PlayerAnimationState.ReultWin_Guard:
		case StateDictionary.PlayerAnimationState.ReultLost_Center:
		case StateDictionary.PlayerAnimationState.ReultLost_Forward:
		case StateDictionary.PlayerAnimationState.ReultLost_Guard:
			return true;
		}
		return false;
	}

	static bool IsDunkState (StateDictionary.PlayerAnimationState state)
	{
		return state == StateDictionary.PlayerAnimationState.Shoot_ForwardDunk
			|| state == StateDictionary.PlayerAnimationState.Shoot_ForwardDunkLong
			|| state == StateDictionary.PlayerAnimationState.Shoot_CenterTwoHandDunk
			|| state == StateDictionary.PlayerAnimationState.Shoot_CenterOneHandDunk
			|| state == StateDictionary.PlayerAnimationState.Shoot_CenterDunkLong;
	}
}
