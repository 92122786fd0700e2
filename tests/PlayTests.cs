/*
 * Plays whole matches through keyboard, touch and UI-button commands sent to TestGame. The tests
 * then check players' AI states, animations, ball state and on-screen labels. Most tests call
 * Play, which stores the match in the static inPlay and waits until the jump ball has an owner.
 * Give and Loose then teleport a player and free the ball beside him, so each case starts from a
 * known possession. Several tests depend on exact waits between a key's down and up, because shot,
 * fake and steal timing is judged by hold length and cooldowns.
 */
using UnityEngine;
using Xunit;
using Anim = StateDictionary.PlayerAnimationState;
using Ball = StateDictionary.BallState;

// Playing as the user (side A: south) and computer play.
public class PlayTests
{
	/// <summary>
	/// Shared by every helper and reassigned at the start of each test, so helpers may only run
	/// after Play or StartMatch has set it.
	/// </summary>
	static InPlayManager inPlay;

	// A match from the lobby (user: South Center), run until the jump ball has an owner.
	static void Play()
	{
		inPlay = TestGame.StartMatch("A");
		Assert.True(TestGame.RunUntil(() => inPlay.ballOwner != null, 5));
	}

	static PlayerInfo P(string name) { return TestGame.Named(name).GetComponent<PlayerInfo>(); }

	/// <summary>
	/// An is-check, so a state that derives from T also counts.
	/// </summary>
	static bool In<T>(PlayerInfo p) where T : AIState { return p.aiSystem.currentState is T; }

	static bool Plays(PlayerInfo p, Anim a) { return p.animationControl.IsCurState(a); }

	static bool Shown(string name) { return TestGame.Named(name).activeSelf; }

	/// <summary>
	/// Sends down and up with no wait between them, the shortest press the driver can give.
	/// </summary>
	static void Press(string key) { TestGame.Do("key " + key + " down"); TestGame.Do("key " + key + " up"); }

	/// <summary>
	/// The first wait lets the player finish slowing down; after it the position must not change at
	/// all, by exact equality, over the next 0.3.
	/// </summary>
	static void AssertStopped(PlayerInfo p)
	{
		TestGame.Do("wait 0.1");
		Vector3 stopped = p.transform.position;
		TestGame.Do("wait 0.3");
		Assert.Equal(stopped, p.transform.position);
	}

	// Takes the ball from its owner and leaves it free at pos.
	static void Loose(Vector3 pos)
	{
		// Both teams drop ownership so neither still counts as holding the ball. Unparenting and
		// turning kinematic off let physics take over, and zeroing velocity makes the ball simply
		// fall from pos.
		inPlay.north.LostBall();
		inPlay.south.LostBall();
		BasketBall ball = inPlay.ball;
		ball.transform.parent = null;
		ball.rigidbody.isKinematic = false;
		ball.rigidbody.velocity = Vector3.zero;
		ball.transform.position = pos;
		ball.state = Ball.FREE;
	}

	// Places the player at (x, 0, z) with a free ball at his feet, which he picks up himself.
	static PlayerInfo Give(string name, float x, float z)
	{
		PlayerInfo p = P(name);
		p.movingControl.SetPosition(new Vector3(x, 0, z));
		// The ball drops 0.4 ahead of the player and 0.12 up, close enough that he must pick it up
		// within a limit of 1.
		Loose(p.transform.position + p.transform.forward * 0.4f + Vector3.up * 0.12f);
		Assert.True(TestGame.RunUntil(() => p.havingBall, 1));
		return p;
	}

	// How far a UI label is from the player's head as the game camera shows it.
	static float LabelOff(string label, PlayerInfo p)
	{
		// The head is projected to a viewport point by the game camera, then turned into a world
		// point of the UI camera. Only x and y are compared, since the label and that point may
		// differ in depth.
		Vector3 w = UICamera.mainCamera.ViewportToWorldPoint(inPlay.gameViewCamera.camera.WorldToViewportPoint(p.headBone.position));
		Vector3 l = TestGame.Named(label).transform.position;
		return Mathf.Sqrt((w.x - l.x) * (w.x - l.x) + (w.y - l.y) * (w.y - l.y));
	}

	// 7. the user

	[Fact]
	public void Keys_ArrowMovesTheUser_ReleaseStops()
	{
		Play();
		PlayerInfo user = P("South Center");
		TestGame.Do("key RightArrow down");
		TestGame.Do("wait 0.5");
		// Half a second of holding the arrow must carry the user more than 1 unit along positive
		// x.
		Assert.True(user.transform.position.x > 1f);
		TestGame.Do("key RightArrow up");
		AssertStopped(user);
	}

	[Fact]
	public void Pad_AboveCentreMovesTheUserUpCourt_ReleaseStops()
	{
		Play();
		PlayerInfo user = P("South Center");
		user.movingControl.SetPosition(new Vector3(-4, 0, -3));
		TestGame.Do("touch 192 400");
		TestGame.Do("click UI_JoyStick.Pad_OnPress");
		TestGame.Do("wait 0.5");
		// Starting from z = -3, the user must pass -2, moving more than 1 unit up court.
		Assert.True(user.transform.position.z > -2f);
		TestGame.Do("click UI_JoyStick.Pad_OnRelese");
		AssertStopped(user);
	}

	[Fact]
	public void Offense_ABPassToLabelledMates_ControlFollows()
	{
		Play();
		PlayerInfo guard = P("South Guard"), forward = P("South Forward");
		PlayerInfo center = Give("South Center", 0, -6);
		Assert.Equal("btn_pass_a", inPlay.root_InGameUI.sprite_A.normalSprite);
		// Before the pass, A labels the guard and B labels the forward. After the guard receives,
		// the labels move to the new controller's mates: A to the forward, B to the center.
		Assert.True(LabelOff("uf_A", guard) < 0.01f && LabelOff("uf_B", forward) < 0.01f);

		TestGame.Do("click UI_JoyStick.ButtonDelegate_Abutton");
		// The click itself starts the pass, with no frame needed in between.
		Assert.Equal(Ball.PASS, inPlay.ball.state);
		Assert.True(TestGame.RunUntil(() => guard.havingBall, 2));
		Assert.True(guard.curUserInput);
		Assert.False(center.curUserInput);
		TestGame.Do("wait 0.1");
		Assert.True(LabelOff("uf_A", forward) < 0.01f && LabelOff("uf_B", center) < 0.01f);

		// S works as the B button here: the center carries the uf_B label, so pressing it passes
		// back to him.
		Press("S");
		TestGame.Do("wait 0.05");
		Assert.True(center.amIreceiver);
		Assert.True(TestGame.RunUntil(() => center.havingBall, 2));
		Assert.True(center.curUserInput);
	}

	[Fact]
	public void Offense_PassRightAfterAPickUp_ReachesTheMate()
	{
		Play();
		PlayerInfo guard = P("South Guard");
		Give("South Center", 0, -10);
		TestGame.Do("click UI_JoyStick.ButtonDelegate_Abutton");
		Assert.True(TestGame.RunUntil(() => guard.havingBall, 2));
		Assert.True(Plays(guard, Anim.Receive));
	}

	[Fact]
	public void Offense_PassStateRefusesOtherButtons()
	{
		Play();
		PlayerInfo center = Give("South Center", 0, -6);
		// Once A has started a pass, the C and B buttons must neither change the passer's state
		// nor the ball's.
		Press("A");
		TestGame.Do("wait 0.05");
		TestGame.Do("click UI_JoyStick.ButtonDelegate_CbuttonPress");
		TestGame.Do("click UI_JoyStick.ButtonDelegate_Bbutton");
		TestGame.Do("wait 0.05");
		Assert.True(In<AIStatePass>(center));
		Assert.Equal(Ball.PASS, inPlay.ball.state);
	}

	[Fact]
	public void Offense_CHeldPastRelease_TooLate()
	{
		Play();
		Give("South Center", 0, 7);
		TestGame.Do("key D down");
		// At 0.6 the shot is already in the air but no timing label shows. Still holding after a
		// further 0.3 brings up "Too Late".
		TestGame.Do("wait 0.6");
		Assert.Equal(Ball.SHOOTING_BALL, inPlay.ball.state);
		Assert.False(Shown("label_ShootTiming"));
		TestGame.Do("wait 0.3");
		Assert.True(Shown("label_ShootTiming"));
		Assert.Equal("Too Late", inPlay.root_InGameUI.label_ShootTiming.text);
	}

	[Fact]
	public void Offense_CReleasedInTime_NoTooLate()
	{
		Play();
		Give("South Center", 0, 7);
		TestGame.Do("key D down");
		// Releasing at 0.4, before the ball leaves, must not bring up the timing label.
		TestGame.Do("wait 0.4");
		TestGame.Do("key D up");
		TestGame.Do("wait 0.6");
		Assert.Equal(Ball.SHOOTING_BALL, inPlay.ball.state);
		Assert.False(Shown("label_ShootTiming"));
	}

	[Fact]
	public void Offense_ShotRightAfterAPickUp_LeavesTheHands()
	{
		Play();
		PlayerInfo center = Give("South Center", 0, 7);
		TestGame.Do("key D down");
		Assert.True(TestGame.RunUntil(() => inPlay.ball.state == Ball.SHOOTING_BALL, 0.65f));
		TestGame.Do("wait 0.1");
		// 0.1 after the shot starts, the ball must be more than 0.5 from the right hand, so a shot
		// straight after a pickup does not stay in the hand.
		Assert.True((inPlay.ball.transform.position - center.rightHand.transform.position).magnitude > 0.5f);
	}

	[Fact]
	public void Offense_CQuickTapAfterTheRelease_BallFliesOn()
	{
		Play();
		PlayerInfo center = Give("South Center", 0, 7);
		TestGame.Do("key D down");
		Assert.True(TestGame.RunUntil(() => inPlay.ball.state == Ball.SHOOTING_BALL, 0.65f));
		TestGame.Do("key D up");
		TestGame.Do("wait 0.1");
		// A 0.03 tap after the release must not pull the ball back: it stays unparented and ends
		// more than 1 from the hand.
		TestGame.Do("key D down");
		TestGame.Do("wait 0.03");
		TestGame.Do("key D up");
		TestGame.Do("wait 0.1");
		Assert.Null(inPlay.ball.transform.parent);
		Assert.True((inPlay.ball.transform.position - center.rightHand.transform.position).magnitude > 1);
	}

	[Fact]
	public void Offense_CQuickRelease_Fakes()
	{
		Play();
		PlayerInfo center = Give("South Center", 0, 7);
		TestGame.Do("click UI_JoyStick.ButtonDelegate_CbuttonPress");
		TestGame.Do("wait 0.02");
		// A 0.02 hold counts as a fake. The center keeps the ball on his ball bone, with the state
		// still BELONG_TO_SOUTH.
		TestGame.Do("click UI_JoyStick.ButtonDelegate_CbuttonRelese");
		TestGame.Do("wait 0.8");
		Assert.True(Plays(center, Anim.Shoot_Fake));
		Assert.True(center.havingBall);
		Assert.Equal(Ball.BELONG_TO_SOUTH, inPlay.ball.state);
		Assert.Same(center.animationControl.ballAnimationBone, inPlay.ball.transform.parent);
	}

	[Fact]
	public void Defense_ASwitchesToMateNearestBall()
	{
		Play();
		PlayerInfo center = P("South Center"), guard = P("South Guard");
		// The guard sits one unit off the owner and the forward is sent far away, so the guard is
		// the mate nearest the ball. The 0.15 wait lets the positions take effect.
		guard.movingControl.SetPosition(inPlay.ballOwner.transform.position + new Vector3(1, 0, -1));
		P("South Forward").movingControl.SetPosition(new Vector3(-7, 0, -12));
		TestGame.Do("wait 0.15");
		Press("A");
		TestGame.Do("wait 0.05");
		Player_InputController g = guard.inputController, c = center.inputController;
		Assert.True(guard.curUserInput && g.enabled && g.selectedSprite.activeSelf);
		Assert.False(center.curUserInput || c.enabled || c.selectedSprite.activeSelf);
		// The name label is hidden on the player who is now controlled and shown again on the one
		// who was.
		Assert.False(Shown("uf_Guard"));
		Assert.True(Shown("uf_Center"));
	}

	[Fact]
	public void Defense_BSteals()
	{
		Play();
		TestGame.Do("wait 1");
		PlayerInfo user = P("South Center"), owner = inPlay.ballOwner;
		// A probability of 100 makes the steal's result certain. The user stands one unit in front
		// of the owner.
		owner.stealUserSuccessProbability = 100;
		user.movingControl.SetPosition(owner.transform.position + owner.transform.forward);
		Press("S");
		TestGame.Do("wait 0.05");
		Assert.True(In<AIStateSteal>(user));
		Assert.True(Plays(user, Anim.Steal));
		TestGame.Do("wait 0.5");
		Assert.Same(user, inPlay.ballOwner);
		Assert.Equal(Ball.BELONG_TO_SOUTH, inPlay.ball.state);
		Assert.True(In<AIStateDribbleDamaged>(owner));
		Assert.Contains("[audio] play SoundClipType_Cheer3", TestGame.Said());
	}

	[Fact]
	public void Defense_BAgainWaitsForTheStealCoolTime()
	{
		Play();
		PlayerInfo user = P("South Center");
		// A probability of 0 keeps the ball with its owner. After the steal ends, a press 0.5
		// later is refused, and one a further 0.5 on is accepted.
		inPlay.ballOwner.stealUserSuccessProbability = 0;
		Press("S");
		TestGame.Do("wait 0.05");
		Assert.True(TestGame.RunUntil(() => !In<AIStateSteal>(user), 1.5f));
		TestGame.Do("wait 0.5");
		Press("S");
		TestGame.Do("wait 0.05");
		Assert.False(In<AIStateSteal>(user));
		TestGame.Do("wait 0.5");
		Press("S");
		TestGame.Do("wait 0.05");
		Assert.True(In<AIStateSteal>(user));
	}

	[Fact]
	public void Defense_CJumps()
	{
		Play();
		PlayerInfo user = P("South Center");
		TestGame.Do("click UI_JoyStick.ButtonDelegate_CbuttonPress");
		// Pressing C on defense starts the jump within the same call. After 1.1 the user is back
		// to man marking.
		Assert.True(In<AIStateTryAirGrab>(user));
		Assert.True(user.animationControl.isJumping && Plays(user, Anim.Jump));
		TestGame.Do("wait 1.1");
		Assert.True(In<AIStateManMarking>(user));
		Assert.False(user.animationControl.isJumping);
	}

	[Fact]
	public void JumpBall_FirstQuarter_CJumps()
	{
		// Play is not used because it waits for an owner, which would end the jump ball before D
		// is pressed.
		inPlay = TestGame.StartMatch("A");
		Assert.True(TestGame.RunUntil(() => inPlay.ball.state == Ball.JUMP_BALL, 4));
		Press("D");
		TestGame.Do("wait 0.05");
		Assert.True(In<AIStateTryAirGrab>(P("South Center")));
	}

	[Fact]
	public void Arrow_OnDefenseWhileUserOffScreen()
	{
		Play();
		GameObject arrow = TestGame.Named("arrowToPlayer");
		P("South Center").movingControl.SetPosition(new Vector3(-7.5f, 0, -13));
		TestGame.Do("wait 0.2");
		Assert.True(arrow.activeSelf);
		P("South Center").movingControl.SetPosition(new Vector3(0, 0, -3));
		TestGame.Do("wait 0.2");
		Assert.False(arrow.activeSelf);
		// The arrow is off when the user holds the ball, even at the same off-screen spot where it
		// showed on defense.
		Give("South Center", -7.5f, -13);
		TestGame.Do("wait 0.2");
		Assert.False(arrow.activeSelf);
	}

	[Fact]
	public void Events_IgnoredWhileDisabled()
	{
		Play();
		PlayerInfo user = P("South Center");
		Vector3 at = user.transform.position;
		UI_GameEvent.Instance.enableEvent = false;
		TestGame.Do("key RightArrow down");
		TestGame.Do("click UI_JoyStick.ButtonDelegate_CbuttonPress");
		TestGame.Do("wait 0.3");
		// With events disabled, neither the held arrow nor the C button may move the user or
		// change his state.
		Assert.Equal(at, user.transform.position);
		Assert.True(In<AIStateManMarking>(user));
	}

	[Fact]
	public void HaveBall_SameOwnerChangesNothing()
	{
		Play();
		PlayerInfo center = Give("South Center", 0, -6), guard = P("South Guard");
		inPlay.south.passReceiver = guard;
		// HaveBall with the current owner leaves passReceiver alone. A different owner clears it
		// and takes both the ball and user control.
		inPlay.south.HaveBall(center);
		Assert.Same(guard, inPlay.south.passReceiver);
		inPlay.south.HaveBall(guard);
		Assert.Null(inPlay.south.passReceiver);
		Assert.True(guard.havingBall && guard.curUserInput);
		Assert.False(center.havingBall);
	}

	// 8. the computer

	[Fact]
	public void JumpBall_ComputerCentreWinsIt()
	{
		inPlay = TestGame.StartMatch("A");
		Assert.True(TestGame.RunUntil(() => inPlay.ball.state == Ball.JUMP_BALL, 4));
		Assert.True(TestGame.RunUntil(() => In<AIStateTryAirGrab>(P("North Center")), 1));
		Assert.True(TestGame.RunUntil(() => inPlay.ballOwner != null, 1));
		// With no key pressed, the computer's North Center wins the tip and South switches to
		// defense.
		Assert.Same(P("North Center"), inPlay.ballOwner);
		Assert.Equal(Ball.BELONG_TO_NORTH, inPlay.ball.state);
		Assert.Equal(StateDictionary.TeamActionState.DEFENSE, inPlay.south.actionState);
		Assert.False(In<AIStateTryAirGrab>(P("South Center")));
	}

	[Fact]
	public void FreeBall_ClosestPlayerPicksItUp()
	{
		Play();
		PlayerInfo forward = P("North Forward");
		// The forward stands 2 units from the ball, which lies at (5, 0.12, 7), so he is expected
		// to chase it within 0.2 and hold it within 1.
		forward.movingControl.SetPosition(new Vector3(5, 0, 5));
		Loose(new Vector3(5, 0.12f, 7));
		TestGame.Do("wait 0.2");
		Assert.True(In<AIStateChaseTheBall>(forward));
		Assert.True(TestGame.RunUntil(() => forward.havingBall, 1));
		Assert.Equal(Ball.BELONG_TO_NORTH, inPlay.ball.state);
		Assert.True(Plays(forward, Anim.LiftUpBall));
		Assert.True(In<AIStateDribble>(forward));
		Assert.Contains("[audio] play SoundClipType_Receive", TestGame.Said());
	}

	[Fact]
	public void Dribble_TowardEnemyGoal()
	{
		Play();
		PlayerInfo owner = inPlay.ballOwner;
		Assert.True(TestGame.RunUntil(() => In<AIStateDribble>(owner), 1));
		float before = owner.transform.position.z;
		TestGame.Do("wait 0.5");
		Assert.True(owner.havingBall && Plays(owner, Anim.Dribble_Run));
		// Play leaves North with the ball, as the jump-ball test shows, so dribbling toward its
		// enemy goal moves along negative z, here more than 0.7 in 0.5.
		Assert.True(owner.transform.position.z < before - 0.7f);
	}

	[Fact]
	public void Pass_ToBestPlacedMate()
	{
		Play();
		PlayerInfo passer = inPlay.ballOwner;
		Assert.True(TestGame.RunUntil(() => inPlay.ball.state == Ball.PASS, 4));
		PlayerInfo receiver = inPlay.north.passReceiver;
		Assert.NotSame(passer, receiver);
		Assert.Same(inPlay.north.inBestPositionToAttack, receiver);
		Assert.True(receiver.amIreceiver && In<AIStatePass>(passer));
		Assert.True(TestGame.RunUntil(() => receiver.havingBall, 2));
		Assert.True(Plays(receiver, Anim.Receive));
	}

	[Fact]
	public void ThrowIn_TheTakersMatesRoam_TheOtherTeamMarks()
	{
		Play();
		Give("South Guard", 0, -3);
		inPlay.gameRule.ThrowIn(StateDictionary.TeamID.NORTH_TEAM);
		TestGame.Do("wait 0.6");
		Assert.Equal(Ball.THROW_IN_NORTH, inPlay.ball.state);
		// Checked over five frames 0.02 apart, so the roles must hold steadily rather than for a
		// single frame. p.name labels any failure.
		for (int frame = 0; frame < 5; frame++)
		{
			foreach (PlayerInfo p in inPlay.north.player)
				Assert.True(p == inPlay.north.closestToTheBall ? In<AIStateChaseTheBall>(p) : In<AIStateRoaming>(p), p.name);
			Assert.True(In<AIStateManMarking>(P("South Guard")) && In<AIStateManMarking>(P("South Forward")));
			TestGame.Do("wait 0.02");
		}
	}

	[Fact]
	public void Shoot_WhenOpenAndInRange()
	{
		Play();
		// From (3, -9), near the goal North attacks, the forward is expected to start a shot
		// within 0.5.
		PlayerInfo forward = Give("North Forward", 3, -9);
		Assert.True(TestGame.RunUntil(() => In<AIStateShoot>(forward), 0.5f));
		Assert.True(TestGame.RunUntil(() => inPlay.ball.state == Ball.SHOOTING_BALL, 1));
		Assert.False(forward.havingBall);
		Assert.Contains("[audio] play SoundClipType_Shooting", TestGame.Said());
	}

	[Fact]
	public void CheckChildren_InOrder_ShootBeforePass()
	{
		Play();
		PlayerInfo guard = Give("North Guard", 0, 5);
		// Passing is made attractive here with a best-placed mate, and only 1 of game time
		// remains. After one 0.02 wait the shoot check must win, leaving dribble as the previous
		// state, its component disabled.
		guard.shouldPass = true;
		guard.offensiveDegree = -100;
		inPlay.north.inBestPositionToAttack = P("North Forward");
		inPlay.remainedGameTime = 1;
		TestGame.Do("wait 0.02");
		Assert.True(In<AIStateShoot>(guard));
		Assert.Equal(StateDictionary.AIState.AISTATE_DRIBBLE, guard.aiSystem.prevStateEnum);
		Assert.False(guard.aiSystem.GetComponent<AIStateDribble>().enabled);
	}

	[Fact]
	public void Roaming_FarMateComesForTheBall()
	{
		Play();
		Give("South Center", 0, 3);
		PlayerInfo forward = P("South Forward");
		// From (6, -12) the forward is expected to head for the ball, moving past z = -10, more
		// than 2 units, within 1.
		forward.movingControl.SetPosition(new Vector3(6, 0, -12));
		TestGame.Do("wait 0.2");
		Assert.True(In<AIStateRoaming>(forward));
		Assert.Equal(StateDictionary.MovingState.TO_RECEIVING_BALL, forward.aiSystem.GetComponent<AIStateRoaming>().movintState);
		TestGame.Do("wait 1");
		Assert.True(forward.transform.position.z > -10f);
	}

	[Fact]
	public void ManMarking_BetweenManAndGoal()
	{
		Play();
		Give("South Center", 0, 3);
		PlayerInfo marker = P("North Center");
		TestGame.Do("wait 2.5");
		Assert.True(In<AIStateManMarking>(marker));
		// With its man at (0, 0, 3), the marker must stand within 0.35 of (0, 0, 4.2), 1.2 further
		// along positive z.
		Assert.True((marker.transform.position - new Vector3(0, 0, 4.2f)).magnitude <= 0.35f);
	}

	[Fact]
	public void Steal_AfterInterval_VictimDefends()
	{
		Play();
		PlayerInfo user = Give("South Center", 0, 3), marker = P("North Center");
		marker.stealSuccessProbability = 100;
		// Even at probability 100 the ball is still held after 4, so steals come only after an
		// interval, expected within 4 more.
		TestGame.Do("wait 4");
		Assert.True(user.havingBall);
		Assert.True(TestGame.RunUntil(() => In<AIStateSteal>(marker), 4));
		Assert.True(TestGame.RunUntil(() => marker.havingBall, 0.6f));
		Assert.Equal(Ball.BELONG_TO_NORTH, inPlay.ball.state);
		Assert.True(In<AIStateDribbleDamaged>(user) && Plays(user, Anim.Dribble_Damaged));
		// Once the user loses the ball, the A button shows the switch sprite and the A mate label
		// is hidden.
		Assert.Equal("btn_switch", inPlay.root_InGameUI.sprite_A.normalSprite);
		Assert.False(Shown("uf_A"));
		TestGame.Do("wait 1.1");
		Assert.True(In<AIStateManMarking>(user));
		Assert.True(In<AIStateDribble>(marker));
	}

	[Fact]
	public void Rebound_FallingBallInReach()
	{
		Play();
		PlayerInfo guard = P("North Guard");
		// The guard settles for 0.1 before the ball is freed 3.5 up, just beside him, so a falling
		// ball within his reach is what triggers the rebound.
		guard.movingControl.SetPosition(new Vector3(2, 0, 6));
		TestGame.Do("wait 0.1");
		Loose(new Vector3(2.2f, 3.5f, 6));
		Assert.True(TestGame.RunUntil(() => In<AIStateTryAirGrab>(guard), 0.5f));
		Assert.True(Plays(guard, Anim.Jump_Rebound));
		Assert.Same(guard, inPlay.ball.actionPlayer);
		Assert.True(TestGame.RunUntil(() => guard.havingBall, 0.6f));
		Assert.Same(guard.animationControl.ballAnimationBone, inPlay.ball.transform.parent);
		TestGame.Do("wait 0.6");
		Assert.True(In<AIStateDribble>(guard));
	}

	[Fact]
	public void Result_WalkToCentreAndPose()
	{
		Play();
		// Giving northGoal the only score makes South the winner. Both centres are expected to
		// enter the result state and walk to their spots within 1, and North Center's AI object is
		// expected to be inactive.
		inPlay.northGoal.score = 2;
		inPlay.GameFinish();
		Assert.True(In<AIStateReult>(P("South Center")) && In<AIStateReult>(P("North Center")));
		TestGame.Do("wait 4");
		Assert.True(P("South Center").animationControl.IsCurState(Anim.ReultWin_Center));
		Assert.True(P("North Center").animationControl.IsCurState(Anim.ReultLost_Center));
		Assert.True((P("South Center").transform.position - new Vector3(0, 0, 2)).magnitude < 1f);
		Assert.True((P("North Center").transform.position - new Vector3(-5, 0, 2)).magnitude < 1f);
		Assert.False(P("North Center").aiSystem.gameObject.activeSelf);
	}
}
