/*
 * Drives whole matches through the TestGame harness and checks match flow, scoring, the shot-clock
 * and half-court rules, throw-ins and difficulty scaling. Each test either starts a match directly
 * or clicks through the lobby and team select (Play), then sets up a scene by hand with the
 * helpers: Hold gives one player the ball and sets the other team aside, Shoot makes a south
 * player shoot with the D key, and Loose sets the ball free in the air. Time passes only through
 * TestGame.Do waits and RunUntil calls, each given a condition and a time limit, so most timing
 * checks are upper bounds. With side "A" the user plays south, whose points show as the red score.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static StateDictionary;

public class MatchTests
{
	// ---------------------------------------------------------------- Match flow

	[Fact]
	public void MatchStart_ShowsTheQuarterTextThenTipsOffAndRunsTheClock()
	{
		InPlayManager m = TestGame.StartMatch("A");
		UI_InGame ui = m.root_InGameUI;
		Assert.True(ui.gameObject.activeSelf);
		Assert.True(TestGame.Named("sprite_Start1").activeSelf);
		// label_Quater shows the number of the current quarter, and the clock starts each quarter
		// at one minute.
		Assert.Equal("1", ui.label_Quater.text);
		Assert.Equal("1:00", Clock(ui));

		// After 2.1 seconds the start sprite is gone and the user controls the south center for
		// the tip-off.
		TestGame.Do("wait 2.1");
		Assert.False(TestGame.Named("sprite_Start1").activeSelf);
		Assert.True(m.south.center.curUserInput);

		Assert.True(TestGame.RunUntil(() => m.ball.state == BallState.JUMP_BALL, 1));
		Assert.Equal(PlayState.PLAY, m.playState);
		Assert.True(TestGame.RunUntil(() => m.ballOwner != null, 3));
		// The ball's state has to name the team of whoever now holds it.
		Assert.Equal(m.ballOwner.teamID == TeamID.NORTH_TEAM ? BallState.BELONG_TO_NORTH : BallState.BELONG_TO_SOUTH, m.ball.state);
		// The clock must fall from 1:00 to 0:57 within four seconds of play, which shows it runs
		// during play.
		Assert.True(TestGame.RunUntil(() => Clock(ui) == "0:57", 4));
	}

	[Fact]
	public void TwoQuarterMatch_ChangesEndsAtTheBreakAndShowsTheResultAtTheEnd()
	{
		// One Quater click makes this a two-quarter match, as the test's name says; difficulty
		// stays at its first setting.
		InPlayManager m = Play("A", 1, 0);
		UI_InGame ui = m.root_InGameUI;
		// The limit of 70 leaves room for the one-minute quarter plus the tip-off and the breaks
		// in play.
		Assert.True(TestGame.RunUntil(() => TestGame.Named("sprite_End1").activeSelf, 70));
		Assert.Equal("0:00", Clock(ui));
		int south = Hoop(m.south).score, north = Hoop(m.north).score;
		Assert.NotEqual(south, north);

		// At the break the scores carry over and the ends swap: the user's team now attacks the
		// north goal, and the north team's throw-in point is the object named southThrowIn.
		Assert.True(TestGame.RunUntil(() => TestGame.Named("sprite_Start2").activeSelf, 4));
		Assert.Equal(TeamID.NORTH_TEAM, m.curUserTeamGoal);
		Assert.Equal(south, Hoop(m.south).score);
		Assert.Equal(north, Hoop(m.north).score);
		Assert.Same(TestGame.Named("southThrowIn").transform, m.northThrowIn);
		Assert.Equal("2", ui.label_Quater.text);
		Assert.Equal("1:00", Clock(ui));
		// The players go back to their tip-off spots for a new jump ball and wait in READY until
		// play starts.
		Assert.Equal(new Vector3(0, 0, 4), m.north.guard.transform.position);
		Assert.Equal(new Vector3(0, 0, -0.6f), m.south.center.transform.position);
		Assert.Equal(BallState.JUMP_BALL, m.ball.state);
		Assert.Equal(PlayState.READY, m.playState);
		Assert.True(TestGame.RunUntil(() => m.playState == PlayState.PLAY, 3));
		Assert.False(TestGame.Named("sprite_Start2").activeSelf);
		Assert.True(UI_GameEvent.Instance.enableEvent);

		Assert.True(TestGame.RunUntil(() => ui.root_Result.activeSelf, 70));
		int red = int.Parse(ui.label_RedScore.text), blue = int.Parse(ui.label_BlueScore.text);
		// With side A, red is the user's score, so the win sprite shows exactly when red leads and
		// the lose sprite exactly when blue leads.
		Assert.Equal(red > blue, ui.sprite_Win.enabled);
		Assert.Equal(red < blue, ui.sprite_Lose.enabled);
		Assert.Contains("[ad] interstitial shown", TestGame.Said());
		// After the ends swap the result camera sits at x = -7 even with side A, matching the
		// theory rows below, where the camera's x follows the user's side of the court and not who
		// won.
		Assert.Equal(-7f, m.gameViewCamera.transform.position.x, 2);
	}

	[Theory]
	[InlineData("A", 6, 2, "sprite_Win", true, 7f)]
	[InlineData("B", 6, 2, "sprite_Lose", true, -7f)]
	[InlineData("B", 2, 6, "sprite_Win", false, -7f)]
	public void GameFinish_TheTeamWithMorePointsWins(string side, int south, int north, string sprite, bool southWins, float cameraX)
	{
		InPlayManager m = Playing(side);
		Hoop(m.south).score = south;
		Hoop(m.north).score = north;
		// GameFinish is called directly on a running match, so the clock is not involved.
		m.GameFinish();
		Assert.Contains("[ad] interstitial shown", TestGame.Said());
		Assert.Equal(southWins, m.south.isWin);
		Assert.Equal(!southWins, m.north.isWin);

		Assert.True(TestGame.RunUntil(() => m.root_InGameUI.root_Result.activeSelf, 5));
		Assert.Equal(new[] { sprite }, ShownResults(m.root_InGameUI));
		Assert.Equal(new Vector3(cameraX, 1.5f, 0), m.gameViewCamera.transform.position);
		Assert.False(m.root_InGameUI.root_Joystick.activeSelf);
	}

	[Fact]
	public void GameFinish_ADrawShowsTheDrawPanel()
	{
		InPlayManager m = Playing("A");
		Hoop(m.south).score = 4;
		Hoop(m.north).score = 4;
		m.GameFinish();
		Assert.NotEqual(m.south.isWin, m.north.isWin);

		Assert.True(TestGame.RunUntil(() => m.root_InGameUI.root_Result.activeSelf, 5));
		Assert.Equal(new[] { "sprite_Draw" }, ShownResults(m.root_InGameUI));
		// A draw plays the same EndLost sound that a loss plays.
		Assert.Contains("[audio] play SoundClipType_EndLost", TestGame.Said());
	}

	[Fact]
	public void GameFinish_DuringADunksHang_TheHoopLetsTheDunkerGo()
	{
		InPlayManager m = Playing("A");
		Shoot(m, PlayerPosition.CENTER, 10.8f, 1);
		// Waits until the dunker is hanging on the north ring, then checks that finishing the
		// match ends the hang, so his position changes within 0.3 seconds.
		Assert.True(TestGame.RunUntil(() => m.northGoal.isPlayingStandAni, 3));
		m.GameFinish();
		Assert.False(m.northGoal.isPlayingStandAni);
		Vector3 hang = m.south.center.transform.position;
		TestGame.Do("wait 0.3");
		Assert.NotEqual(hang, m.south.center.transform.position);
	}

	// ---------------------------------------------------------------- Scoring

	[Fact]
	public void Shot_FromInsideTheArc_GoesInForTwo()
	{
		InPlayManager m = Playing("A");
		// South shoots at the north goal, so the basket counts in northGoal.score and shows in the
		// red label.
		Hold(m, m.south.guard, new Vector3(0, 0, 8));
		TestGame.Do("wait 0.2");
		TestGame.Do("key D down");
		// D is held for 0.45 seconds before release, longer than the 0.1-second press that Shoot
		// uses.
		TestGame.Do("wait 0.45");
		TestGame.Do("key D up");
		Assert.True(TestGame.RunUntil(() => m.ball.state == BallState.SHOOTING_BALL, 1));

		Assert.True(TestGame.RunUntil(() => m.root_InGameUI.label_RedScore.text == "2", 3));
		Assert.Equal(2, m.northGoal.score);
		Assert.Equal("2 Points", Shown(m.root_InGameUI.uf_RedShootSuccess.label));
	}

	[Fact]
	public void Shot_FromBeyondTheArc_ScoresThree()
	{
		InPlayManager m = Playing("A");
		PlayerInfo shooter = m.north.guard;
		// shootProbability is set to 100 before the AI is sent into its shoot state at (1, 0, -5).
		shooter.shootProbability = 100;
		Hold(m, shooter, new Vector3(1, 0, -5));
		shooter.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_SHOOT);

		Assert.True(TestGame.RunUntil(() => m.root_InGameUI.label_BlueScore.text == "3", 4));
		Assert.Equal(3, m.southGoal.score);
		Assert.Equal("3 Points", Shown(m.root_InGameUI.uf_BlueShootSuccess.label));
	}

	[Fact]
	public void Ball_ComingUpThroughTheRing_IsNoBasket()
	{
		InPlayManager m = Playing("A");
		// The ball starts below the north ring, moving up at 5 per second; topChecker switches on
		// as it rises, yet the ball falls back below 2 with no point given, because a basket must
		// come from above.
		BasketBall ball = Loose(m, new Vector3(0, 2.2f, 12.5f), new Vector3(0, 5, 0));
		Assert.True(TestGame.RunUntil(() => m.northGoal.topChecker.isOn, 1));
		Assert.True(TestGame.RunUntil(() => ball.transform.position.y < 2f, 2));
		Assert.Equal(0, m.northGoal.score);
		Assert.Equal("0", m.root_InGameUI.label_RedScore.text);
	}

	[Theory]
	[InlineData(PlayerPosition.GUARD, 11f, 1, "Perfect Fade Away")]
	[InlineData(PlayerPosition.GUARD, 10.2f, 1, "All-Star Clutch")]
	[InlineData(PlayerPosition.FORWARD, 10.8f, 1, "Marvelous hook")]
	[InlineData(PlayerPosition.CENTER, 10.8f, 2, "Monster Dunk")]
	public void SpecialShot_NearTheGoal_ShowsItsTextAndTurnsTheNetOff(PlayerPosition position, float z, int seed, string text)
	{
		InPlayManager m = Playing("A");
		InteractiveCloth net = m.northGoal.GetComponentInChildren<InteractiveCloth>();
		Shoot(m, position, z, seed);
		Assert.Equal(text, Shown(m.root_InGameUI.uf_SpecialShoot.label));
		Assert.True(TestGame.RunUntil(() => m.ball.state == BallState.SHOOTING_BALL, 3));
		// The net's cloth is switched off while the special shot is in the air.
		Assert.False(net.enabled);

		Assert.True(TestGame.RunUntil(() => m.root_InGameUI.label_RedScore.text == "2", 3));
		Assert.Equal("2 Points", Shown(m.root_InGameUI.uf_RedShootSuccess.label));
	}

	[Fact]
	public void Dunk_HangsOnTheRingUnderTheDunkCamera_TheNextOneInSlowMotion()
	{
		InPlayManager m = Playing("A");
		Shoot(m, PlayerPosition.CENTER, 10.8f, 1);
		// The first dunk freezes time completely and takes the camera off follow.
		Assert.Equal("UnBelievable Dunk", Shown(m.root_InGameUI.uf_SpecialShoot.label));
		Assert.True(TestGame.RunUntil(() => Time.timeScale == 0f, 1));
		Assert.False(m.gameViewCamera.isFollow);

		Assert.True(TestGame.RunUntil(() => m.northGoal.isPlayingStandAni, 3));
		Assert.True(TestGame.RunUntil(() => m.root_InGameUI.label_RedScore.text == "2", 1));
		Assert.True(m.northGoal.isPlayingStandAni);
		Assert.False(m.northGoal.GetComponentInChildren<InteractiveCloth>().enabled);
		// While hanging, the dunker stays at z = 12.2 to two decimal places.
		Assert.Equal(12.2f, m.south.center.transform.position.z, 2);

		Assert.True(TestGame.RunUntil(() => m.gameViewCamera.isFollow, 3));
		// A second dunk once the camera follows again runs at 0.3 time scale instead of freezing,
		// and keeps the follow camera.
		Shoot(m, PlayerPosition.CENTER, 10.8f, 1);
		Assert.True(TestGame.RunUntil(() => Time.timeScale == 0.3f, 1));
		Assert.True(m.gameViewCamera.isFollow);
	}

	[Fact]
	public void Dunk_BegunUnderTheRing_ScoresTwo()
	{
		InPlayManager m = Playing("A");
		// At z = 11.6 the center starts the dunk under the ring rather than at 10.8 as in the
		// other dunk tests.
		Shoot(m, PlayerPosition.CENTER, 11.6f, 1);
		Assert.True(TestGame.RunUntil(() => m.root_InGameUI.label_RedScore.text == "2", 4));
	}

	// ---------------------------------------------------------------- Rules

	[Fact]
	public void ShotClock_CountsDownFromTwelve_ThenTheOtherTeamThrowsIn()
	{
		InPlayManager m = Playing("A");
		UI_InGame ui = m.root_InGameUI;
		Hold(m, m.south.guard, new Vector3(0, 0, -3));
		TestGame.Do("wait 0.1");
		// Only the attacking team's offense-time label is shown; it reads 12 after 0.1 seconds and
		// 11 one second later.
		Assert.Equal("12", Shown(ui.label_RedOffenseTime));
		Assert.False(ui.label_BlueOffenseTime.enabled);
		TestGame.Do("wait 1");
		Assert.Equal("11", Shown(ui.label_RedOffenseTime));

		// The alarm must come within twelve more seconds, and the half-court alarm must not come
		// with it.
		Assert.True(TestGame.RunUntil(() => ui.alaram_OverOffenseTime.activeSelf, 12));
		Assert.False(ui.alaram_HalfCourtViolation.activeSelf);
		AssertThrowIn(m, BallState.THROW_IN_NORTH, m.northThrowIn);
	}

	[Fact]
	public void ShotClock_AShotBegunAtTheBuzzer_IsCutOffAndTheBallThrownIn()
	{
		InPlayManager m = Playing("A");
		Hold(m, m.south.guard, new Vector3(0, 0, 8));
		// Waiting 11.7 seconds leaves about 0.3 seconds of the twelve, and D is pressed but never
		// let go, so the shot is still unfinished at the buzzer.
		TestGame.Do("wait 11.7");
		TestGame.Do("key D down");
		Assert.True(TestGame.RunUntil(() => m.root_InGameUI.alaram_OverOffenseTime.activeSelf, 1));
		TestGame.Do("wait 1");
		AssertThrowIn(m, BallState.THROW_IN_NORTH, m.northThrowIn);
		Assert.Equal(0, m.northGoal.score);
	}

	[Fact]
	public void ShotClock_ADunkBegunBeforeTheBuzzer_DecidesItself()
	{
		InPlayManager m = Playing("A");
		UI_InGame ui = m.root_InGameUI;
		Hold(m, m.south.center, new Vector3(0, 0, 10.8f));
		// The dunk starts with about 0.6 seconds left, so either the alarm or the basket can come
		// first; the test then requires that the basket counted.
		TestGame.Do("wait 11.4");
		Shoot(m, PlayerPosition.CENTER, 10.8f, 1);
		Assert.True(TestGame.RunUntil(() => ui.alaram_OverOffenseTime.activeSelf || ui.label_RedScore.text == "2", 5));
		Assert.Equal("2", ui.label_RedScore.text);
	}

	[Fact]
	public void HalfCourt_BringingTheBallBackFromTheFrontHalf_GivesItAway()
	{
		InPlayManager m = Playing("A");
		// South attacks toward +z, so z = 2 is in the front half; holding the down arrow walks the
		// guard back past -GameRule.halfCourtMargin.
		Hold(m, m.south.guard, new Vector3(0, 0, 2));
		TestGame.Do("wait 0.1");
		TestGame.Do("key DownArrow down");

		Assert.True(TestGame.RunUntil(() => m.root_InGameUI.alaram_HalfCourtViolation.activeSelf, 4));
		Assert.True(m.south.guard.transform.position.z < -GameRule.halfCourtMargin);
		AssertThrowIn(m, BallState.THROW_IN_NORTH, m.northThrowIn);
	}

	[Fact]
	public void ThrowIn_AfterABasket_GoesToTheScoredOnTeam_InPlayOnceTheTakerIsOnTheField()
	{
		InPlayManager m = Playing("A");
		// The ball is dropped from above the north ring, falls through it, and scores 2 for south,
		// so north gets the throw-in.
		Loose(m, new Vector3(0, 4, 12.5f), Vector3.zero);
		Assert.True(TestGame.RunUntil(() => m.ball.state == BallState.THROW_IN_NORTH, 2));
		Assert.Equal(2, m.northGoal.score);
		AssertThrowIn(m, BallState.THROW_IN_NORTH, m.northThrowIn);

		// The taker stands out of bounds behind the point; his mates rank below him, so he keeps the ball.
		PlayerInfo taker = m.north.guard;
		m.north.forward.shouldPass = m.north.center.shouldPass = true;
		TestGame.Do("wait 0.1");
		// z = 15.3 is out of bounds behind the throw-in point, so the ball goes OUT_OF_PLAY with
		// the taker holding it, until he walks back onto the field past z = 13.5.
		taker.movingControl.SetPosition(new Vector3(0, 0, 15.3f));
		Assert.True(TestGame.RunUntil(() => m.ball.state == BallState.OUT_OF_PLAY, 1));
		Assert.Same(taker, m.ballOwner);
		Assert.True(TestGame.RunUntil(() => m.ball.state != BallState.OUT_OF_PLAY, 3));
		Assert.Equal(BallState.BELONG_TO_NORTH, m.ball.state);
		Assert.True(m.zoneSystem.IsOnField(taker.transform.position));
		Assert.True(taker.transform.position.z > 13.5f);
	}

	[Fact]
	public void ThrowIn_HeldBackAfterASpecialBasket_NobodyTouchesTheBallMeanwhile()
	{
		InPlayManager m = Playing("A");
		PlayerInfo center = m.north.center;
		Shoot(m, PlayerPosition.GUARD, 11f, 1);
		Assert.True(TestGame.RunUntil(() => m.northGoal.score == 2, 3));
		// After the special basket the north center is put just under the ring and set roaming;
		// the test waits until he chases the ball or the throw-in starts, and then the throw-in
		// must still be set up with no one holding the ball.
		center.movingControl.SetPosition(new Vector3(0.5f, 0, 13.3f));
		center.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_ROAMING);
		Assert.True(TestGame.RunUntil(() => center.aiSystem.currentState is AIStateChaseTheBall || m.ball.state == BallState.THROW_IN_NORTH, 4));
		AssertThrowIn(m, BallState.THROW_IN_NORTH, m.northThrowIn);
	}

	// ---------------------------------------------------------------- Difficulty

	[Theory]
	[InlineData("A", 0, 24f, 2.55f, 56f, 0.8f)]
	[InlineData("A", 2, 84f, 3.45f, 84f, 1.2f)]
	[InlineData("B", 2, 84f, 3.45f, 84f, 1.2f)]
	public void Difficulty_ScalesTheComputerTeamOnly(string side, int clicks, float steal, float speed, float shoot, float userShootError)
	{
		InPlayManager m = Play(side, 0, clicks);
		PlayerInfo com = (side == "A" ? m.north : m.south).guard;
		PlayerInfo user = m.userTeam.guard;
		Assert.Equal(steal, com.stealSuccessProbability, 3);
		Assert.Equal(speed, com.movingControl.forwardSpeed, 3);
		Assert.Equal(shoot, com.shootProbability, 3);
		Assert.Equal(userShootError, com.shootUserProbability, 3);
		Assert.Equal(50f, user.stealSuccessProbability);
		Assert.Equal(3f, user.movingControl.forwardSpeed);
		Assert.Equal(70f, user.shootProbability);
	}

	// ---------------------------------------------------------------- helpers

	static InPlayManager Play(string side, int quarterClicks, int difficultyClicks)
	{
		// Goes from the lobby through team select: pick the side, click Quater and Difficulty the
		// given number of times, then Play.
		TestGame.Lobby();
		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_Select" + side);
		for (int i = 0; i < quarterClicks; i++) TestGame.Do("click UI_TeamSelect.ButtonDelegate_Quater");
		for (int i = 0; i < difficultyClicks; i++) TestGame.Do("click UI_TeamSelect.ButtonDelegate_Difficulty");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_Play");
		return InPlayManager.Instnace;
	}

	/// <summary>A match just after its jump ball.</summary>
	static InPlayManager Playing(string side)
	{
		InPlayManager m = TestGame.StartMatch(side);
		Assert.True(TestGame.RunUntil(() => m.playState == PlayState.PLAY, 5));
		return m;
	}

	/// <summary>p holds the ball at a spot; the other team stands aside (result state) and leaves play to p.</summary>
	static void Hold(InPlayManager m, PlayerInfo p, Vector3 at)
	{
		// Every player of the other team is put in the result state so none of them chases the
		// ball.
		foreach (PlayerInfo o in p.team.enemyTeam.player)
			o.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_RESULT);
		p.movingControl.SetPosition(at);
		// The ball's state is set to match the holder's team before HaveBall and the dribble state
		// give it to him.
		m.ball.state = p.teamID == TeamID.NORTH_TEAM ? BallState.BELONG_TO_NORTH : BallState.BELONG_TO_SOUTH;
		p.team.HaveBall(p);
		p.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE);
	}

	/// <summary>The user's (south) player of that position shoots with D from (0, 0, z); seed picks the special shot's roll.</summary>
	static void Shoot(InPlayManager m, PlayerPosition position, float z, int seed)
	{
		PlayerInfo p = System.Array.Find(m.south.player, x => x.playerPosition == position);
		Hold(m, p, new Vector3(0, 0, z));
		TestGame.Do("wait 0.2");
		// The seed is set after the 0.2-second wait, right before D is pressed, so the rolls made
		// for the press draw from it.
		UnityEngine.Random.seed = seed;
		TestGame.Do("key D down");
		TestGame.Do("wait 0.1");
		TestGame.Do("key D up");
	}

	/// <summary>The ball loose in the air as a south shot of 2 from (0, 0, 8).</summary>
	static BasketBall Loose(InPlayManager m, Vector3 at, Vector3 velocity)
	{
		BasketBall ball = m.ball;
		// The ball is unparented and made non-kinematic so the physics step moves it under gravity
		// in world space.
		ball.transform.parent = null;
		ball.rigidbody.isKinematic = false;
		ball.transform.position = at;
		ball.rigidbody.velocity = velocity;
		ball.state = BallState.SHOOTING_BALL;
		// The shot info makes the ball count as a shot by the south guard from (0, 0, 8) at the
		// north goal.
		ball.Set_ShootPosInfo(new Vector3(0, 0, 8), m.northGoal.transform.position, m.south.guard, "");
		return ball;
	}

	static void AssertThrowIn(InPlayManager m, BallState state, Transform point)
	{
		// Only x and z are compared with the throw-in point, to two decimal places; the ball's
		// height is not checked.
		Assert.True(TestGame.RunUntil(() => m.ball.state == state, 1));
		Assert.Null(m.ballOwner);
		Assert.Equal(point.position.x, m.ball.transform.position.x, 2);
		Assert.Equal(point.position.z, m.ball.transform.position.z, 2);
	}

	static GoalHoop Hoop(Team scorer)
	{
		// A team scores in its enemyGoal, so that hoop's score is the team's points.
		return scorer.enemyGoal.GetComponent<GoalHoop>();
	}

	static string Clock(UI_InGame ui)
	{
		// Joins the two clock labels, for example "1" and "00" into "1:00".
		return ui.label_TimeLeft.text + ":" + ui.label_TimeRight.text;
	}

	static string Shown(UILabel label)
	{
		// Gives null for a label that is hidden or disabled, so a check can tell hidden text from
		// shown text.
		return label.gameObject.activeInHierarchy && label.enabled ? label.text : null;
	}

	static string[] ShownResults(UI_InGame ui)
	{
		// Lists the names of the enabled result sprites in the order win, lose, draw, so a correct
		// result gives exactly one name.
		return System.Array.FindAll(new[] { ui.sprite_Win, ui.sprite_Lose, ui.sprite_Draw }, s => s.enabled)
			.Select(s => s.name).ToArray();
	}
}
