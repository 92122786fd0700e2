/*
 * Tests for the screens around a match, each driving a fresh game through TestGame's typed
 * commands (clicks, waits, key presses) and checking the result. Checks cover which screen objects
 * are active, the console output captured since the last Load (audio play and stop lines), the
 * saved sound setting and AudioSource volumes, Time.timeScale, and fields of the current
 * InPlayManager. Each test begins with TestGame.Load, directly or through Lobby, StartMatch or
 * ShowResult, so statics such as quaterCount, difficultMode and the captured output start clear.
 * The small helpers turn repeated lookups and asserts into one call.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The screens around the match: lobby, team select, tutorial, pause and exit popup, result.</summary>
public class ScreenTests
{
	// ---------------------------------------------------------------- helpers

	static bool Shown(string name)
	{
		// Named returns the first scene object with that exact name, or null.
		GameObject go = TestGame.Named(name);
		// This is false both for a missing object and for one that is inactive itself or under an
		// inactive parent.
		return go != null && go.activeInHierarchy;
	}

	static int Count(string text)
	{
		// Regex.Escape makes "[audio]" match literally rather than as a character class. The count
		// covers all output since the last Load, including output from scene reloads within the
		// same test.
		return Regex.Matches(TestGame.Said(), Regex.Escape(text)).Count;
	}

	static void AssertVolume(float vol)
	{
		// The default of -1 makes a missing "Sound" key fail the equality instead of passing as 0.
		Assert.Equal(vol, PlayerPrefs.GetFloat("Sound", -1f));
		AudioSource[] sources = TestGame.Find<Sound_Manager>().GetComponents<AudioSource>();
		// Sound_Manager must carry exactly two AudioSources, and each one must hold the saved
		// volume.
		Assert.Equal(2, sources.Length);
		foreach (AudioSource s in sources)
			Assert.Equal(vol, s.volume);
	}

	static string Faces(UI_Tutorial t)
	{
		// For example, the offense page gives "btn_pass_a btn_pass_b btn_shoot".
		return t.sprite_A.spriteName + " " + t.sprite_B.spriteName + " " + t.sprite_C.spriteName;
	}

	static void AssertAt(Vector3 expected, Vector3 actual)
	{
		// The positions are compared with a distance tolerance of 0.01, so float rounding in
		// placement does not fail the test.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
	}

	/// <summary>A match on that side ended (as the clock would end it), with its result panel shown.</summary>
	static void ShowResult(string side)
	{
		TestGame.StartMatch(side);
		// This lets the match run for a while before it is ended.
		TestGame.Do("wait 3");
		// GameFinish is called directly, standing in for the match clock running out.
		InPlayManager.Instnace.GameFinish();
		// RunUntil keeps stepping frames for up to 5 s of real time, in case the result panel
		// appears after a delay.
		Assert.True(TestGame.RunUntil(() => Shown("root_Result"), 5));
	}

	/// <summary>The scene was reloaded into a new match with the user on that side, skipping lobby and team select.</summary>
	static void AssertRestartedAs(InPlayManager old, StateDictionary.TeamID team)
	{
		InPlayManager inPlay = InPlayManager.Instnace;
		// A different instance proves the scene was really reloaded and not just reshown.
		Assert.NotSame(old, inPlay);
		Assert.Equal(team, inPlay.userTeamID);
		Assert.Equal(team == StateDictionary.TeamID.SOUTH_TEAM ? inPlay.south : inPlay.north, inPlay.userTeam);
		Assert.True(Shown("UI_InGame"));
		Assert.False(Shown("UI_Lobby"));
		Assert.False(Shown("UI_TeamSelect"));
		Assert.Equal(1f, Time.timeScale);
		// One lobbyBGM play means only the first lobby played it. Two inGameBGM plays mean one for
		// each match.
		Assert.Equal(1, Count("[audio] play lobbyBGM"));
		Assert.Equal(2, Count("[audio] play inGameBGM"));
	}

	// ---------------------------------------------------------------- Lobby

	[Fact]
	public void Lobby_PlaysItsMusicAndPlayOpensTeamSelect()
	{
		TestGame.Lobby();
		// The captured output must show lobby music started at full volume, and the sound button
		// must show its "on" sprite.
		Assert.Contains("[audio] play lobbyBGM (volume 1)", TestGame.Said());
		Assert.Equal("btn_sound_on", TestGame.Find<UI_Lobby>().button_Sound.normalSprite);

		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		Assert.False(Shown("UI_Lobby"));
		Assert.True(Shown("UI_TeamSelect"));
	}

	[Fact]
	public void Lobby_TapsInTheFirstHalfSecondAreIgnored()
	{
		TestGame.Load(Scenes.Game);
		// Load already ran one frame, and the 0.45 s wait keeps the clicks inside the first 0.5 s,
		// when taps are ignored.
		TestGame.Do("wait 0.45");
		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		TestGame.Do("click UI_Lobby.ButtonDelegate_Tutorial");
		Assert.True(Shown("UI_Lobby"));
		Assert.False(Shown("UI_TeamSelect"));
		Assert.False(Shown("UI_Tutorial"));

		// This brings the total to about 0.55 s, past the ignore window, so Play now works.
		TestGame.Do("wait 0.1");
		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		Assert.True(Shown("UI_TeamSelect"));
	}

	[Fact]
	public void Lobby_SoundTogglesSettingIconAndVolume_AndSurvivesAReload()
	{
		TestGame.Lobby();
		UIButton icon = TestGame.Find<UI_Lobby>().button_Sound;
		TestGame.Do("click UI_Lobby.ButtonDelegate_Sound");
		Assert.Equal("btn_sound_off", icon.normalSprite);
		AssertVolume(0f);

		// The "scene" command reloads without Load, so the saved setting and the captured output
		// both carry over.
		TestGame.Do("scene " + Scenes.Game);
		TestGame.Do("wait 1");
		icon = TestGame.Find<UI_Lobby>().button_Sound;
		Assert.Equal("btn_sound_off", icon.normalSprite);
		AssertVolume(0f);
		// Across both loads, the output still holds exactly one lobbyBGM play.
		Assert.Equal(1, Count("[audio] play lobbyBGM"));

		TestGame.Do("click UI_Lobby.ButtonDelegate_Sound");
		Assert.Equal("btn_sound_on", icon.normalSprite);
		AssertVolume(1f);
	}

	[Fact]
	public void Lobby_QuitEndsTheProgram()
	{
		TestGame.Lobby();
		TestGame.Do("click UI_Lobby.ButtonDelegate_quit");
		// Quit is seen through the engine's QuitRequested flag.
		Assert.True(Engine.QuitRequested);
	}

	// ---------------------------------------------------------------- Team select

	[Fact]
	public void TeamSelect_SideAThenPlayStartsTheMatchAsSouth()
	{
		InPlayManager inPlay = TestGame.StartMatch("A");
		// Side A maps to the south team, and userTeam must be the south team object.
		Assert.Equal(StateDictionary.TeamID.SOUTH_TEAM, inPlay.userTeamID);
		Assert.Same(inPlay.south, inPlay.userTeam);
		Assert.False(Shown("UI_TeamSelect"));
		Assert.True(Shown("UI_InGame"));
		// Starting the match stops the lobby music and starts the in-game music.
		Assert.Contains("[audio] stop lobbyBGM", TestGame.Said());
		Assert.Contains("[audio] play inGameBGM", TestGame.Said());
	}

	[Fact]
	public void TeamSelect_SidesSwitch_AndPressingTheChosenOneAgainClearsIt()
	{
		TestGame.Lobby();
		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_SelectA");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_SelectB");
		// Choosing B after A replaces the choice instead of adding to it.
		Assert.Equal(StateDictionary.TeamID.NORTH_TEAM, InPlayManager.Instnace.userTeamID);
		Assert.False(Shown("sprite_SelectedA"));
		Assert.True(Shown("sprite_SelectedB"));

		// Pressing the side that is already chosen resets the choice to NONE and hides its marker.
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_SelectB");
		Assert.Equal(StateDictionary.TeamID.NONE, InPlayManager.Instnace.userTeamID);
		Assert.False(Shown("sprite_SelectedB"));

		TestGame.Do("click UI_TeamSelect.ButtonDelegate_SelectA");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_SelectA");
		Assert.Equal(StateDictionary.TeamID.NONE, InPlayManager.Instnace.userTeamID);
		Assert.False(Shown("sprite_SelectedA"));
	}

	[Fact]
	public void TeamSelect_PlayIsRefusedUntilASideIsChosen()
	{
		TestGame.Lobby();
		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_Play");
		// The one-second wait gives any delayed transition time to happen, so staying on team
		// select is a real refusal.
		TestGame.Do("wait 1");
		Assert.True(Shown("UI_TeamSelect"));
		Assert.False(Shown("UI_InGame"));
		Assert.DoesNotContain("inGameBGM", TestGame.Said());
	}

	[Fact]
	public void TeamSelect_QuarterCountCycles1To4_DifficultyCyclesEasyNormalHard()
	{
		TestGame.Lobby();
		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		UI_TeamSelect select = TestGame.Find<UI_TeamSelect>();
		// Both labels start at "1" and "Easy", as the back-and-revisit test also checks.
		string quarters = select.label_Quater.text, modes = select.label_Difficulty.text;
		for (int i = 0; i < 4; i++)
		{
			TestGame.Do("click UI_TeamSelect.ButtonDelegate_Quater");
			quarters += select.label_Quater.text;
			TestGame.Do("click UI_TeamSelect.ButtonDelegate_Difficulty");
			modes += " " + select.label_Difficulty.text;
		}
		// Trace: "1" plus 2, 3, 4 and then a wrap to 1 gives "12341". The difficulty goes Easy,
		// Normal, Hard and wraps to Easy, then Normal.
		Assert.Equal("12341", quarters);
		Assert.Equal("Easy Normal Hard Easy Normal", modes);
		// The static settings follow the last shown labels, 1 and Normal.
		Assert.Equal(1, InPlayManager.quaterCount);
		Assert.Equal(StateDictionary.DifficultMode.Normal, InPlayManager.difficultMode);
	}

	[Fact]
	public void TeamSelect_BackReturnsToTheLobby_AndAFreshVisitClearsTheChoices()
	{
		TestGame.Lobby();
		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_SelectB");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_Quater");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_Difficulty");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_Back");
		Assert.True(Shown("UI_Lobby"));
		Assert.False(Shown("UI_TeamSelect"));

		// A new visit after Back clears the side, the quarter count and the difficulty shown, even
		// though all three were changed before.
		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		UI_TeamSelect select = TestGame.Find<UI_TeamSelect>();
		Assert.Equal(StateDictionary.TeamID.NONE, InPlayManager.Instnace.userTeamID);
		Assert.False(Shown("sprite_SelectedB"));
		Assert.Equal("1", select.label_Quater.text);
		Assert.Equal("Easy", select.label_Difficulty.text);
	}

	// ---------------------------------------------------------------- Tutorial

	[Fact]
	public void Tutorial_OpensWithPlayersPlaced_ChangeFlipsThePage_QuitReturnsToTheLobby()
	{
		TestGame.Lobby();
		InPlayManager inPlay = InPlayManager.Instnace;
		UI_Tutorial tutorial = TestGame.Find<UI_Tutorial>();
		TestGame.Do("click UI_Lobby.ButtonDelegate_Tutorial");
		// The half-second wait lets the tutorial finish placing its players and camera.
		TestGame.Do("wait 0.5");
		Assert.True(Shown("UI_Tutorial"));
		Assert.False(Shown("UI_Lobby"));
		// The north players move to fixed tutorial spots. Points are compared within 0.01, and the
		// camera z within 4 decimal places.
		AssertAt(new Vector3(0.7604592f, 0, -5.18764f), inPlay.north.guard.transform.position);
		AssertAt(new Vector3(5.187614f, 0, -11.6721f), inPlay.north.center.transform.position);
		AssertAt(new Vector3(-0.5460379f, 0, -10.53487f), inPlay.north.forward.transform.position);
		Assert.Equal(0.5291395f, inPlay.gameViewCamera.transform.position.z, 4);
		// A viewport point with z > 0 and x, y in (0, 1) means the guard is in front of the camera
		// and inside its view.
		Vector3 guard = inPlay.gameViewCamera.camera.WorldToViewportPoint(inPlay.north.guard.transform.position);
		Assert.True(guard.z > 0 && guard.x > 0 && guard.x < 1 && guard.y > 0 && guard.y < 1, "guard in view: " + guard);
		// During the tutorial the ball is attached to the north guard's ballAnimationBone. After
		// Quit it goes back under the tutorial object.
		Assert.Same(inPlay.north.guard.animationControl.ballAnimationBone, tutorial.ball.transform.parent);
		Assert.Equal("OFFENSE", tutorial.label.text);

		TestGame.Do("click UI_Tutorial.ButtonDelegate_Change");
		Assert.Equal("DEFENSE", tutorial.label.text);
		Assert.Equal("btn_switch btn_steal btn_jump", Faces(tutorial));
		Assert.True(tutorial.root_Deffense.activeSelf);
		Assert.False(tutorial.root_Offense.activeSelf);

		TestGame.Do("click UI_Tutorial.ButtonDelegate_Quit");
		TestGame.Do("wait 0.5");
		Assert.True(Shown("UI_Lobby"));
		Assert.False(Shown("UI_Tutorial"));
		// Quit puts the guards back on their start spots, z = 4 for north and -4 for south, and
		// returns the camera to z 6.751768.
		AssertAt(new Vector3(0, 0, 4), inPlay.north.guard.transform.position);
		AssertAt(new Vector3(0, 0, -4), inPlay.south.guard.transform.position);
		Assert.Equal(6.751768f, inPlay.gameViewCamera.transform.position.z, 4);
		Assert.Same(tutorial.transform, tutorial.ball.transform.parent);
	}

	[Fact]
	public void Tutorial_ChangeFlipsBackToOffense_AndEachVisitOpensOnOffense()
	{
		TestGame.Lobby();
		UI_Tutorial tutorial = TestGame.Find<UI_Tutorial>();
		TestGame.Do("click UI_Lobby.ButtonDelegate_Tutorial");
		TestGame.Do("click UI_Tutorial.ButtonDelegate_Change");
		TestGame.Do("click UI_Tutorial.ButtonDelegate_Change");
		Assert.Equal("OFFENSE", tutorial.label.text);
		// Two Change presses bring back the offense page, its three button faces and its root.
		Assert.Equal("btn_pass_a btn_pass_b btn_shoot", Faces(tutorial));
		Assert.True(tutorial.root_Offense.activeSelf);
		Assert.False(tutorial.root_Deffense.activeSelf);

		TestGame.Do("click UI_Tutorial.ButtonDelegate_Change");
		// The tutorial is left on the defense page, but reopening it must show OFFENSE again.
		TestGame.Do("click UI_Tutorial.ButtonDelegate_Quit");
		TestGame.Do("click UI_Lobby.ButtonDelegate_Tutorial");
		Assert.Equal("OFFENSE", tutorial.label.text);
		TestGame.Do("click UI_Tutorial.ButtonDelegate_Change");
		Assert.Equal("DEFENSE", tutorial.label.text);
	}

	// ---------------------------------------------------------------- Pause, exit popup, host app

	[Fact]
	public void Pause_FreezesTheGameAndItsClock_ResumeRestoresIt()
	{
		InPlayManager inPlay = TestGame.StartMatch("A");
		TestGame.Do("wait 4");
		TestGame.Do("click UI_InGame.ButtonDelegate_Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("root_Pause"));
		Assert.True(inPlay.isShowingPausePopUp);
		// remainedGameTime is whole seconds. It must not move during the 3 s paused wait.
		int clock = inPlay.remainedGameTime;
		TestGame.Do("wait 3");
		Assert.Equal(clock, inPlay.remainedGameTime);

		TestGame.Do("click UI_InGame.ButtonDelegate_PauseResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("root_Pause"));
		Assert.False(inPlay.isShowingPausePopUp);
		TestGame.Do("wait 2");
		// After resume, the 2 s wait takes exactly 2 off the clock, so the clock runs on scaled
		// time.
		Assert.Equal(clock - 2, inPlay.remainedGameTime);
	}

	[Fact]
	public void Pause_ResumeRestoresTheTimeScaleItFound()
	{
		TestGame.StartMatch("A");
		TestGame.Do("wait 3");
		// The time scale is set by hand so Resume can be seen to restore the value it found (0.5)
		// rather than 1.
		Time.timeScale = 0.5f;
		TestGame.Do("click UI_InGame.ButtonDelegate_Pause");
		Assert.Equal(0f, Time.timeScale);
		TestGame.Do("click UI_InGame.ButtonDelegate_PauseResume");
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void Pause_PressedAgainWhilePaused_ResumeStillPlaysOn()
	{
		TestGame.StartMatch("A");
		TestGame.Do("wait 3");
		TestGame.Do("click UI_InGame.ButtonDelegate_Pause");
		// A second Pause while already paused must not leave Resume restoring a time scale of 0.
		TestGame.Do("click UI_InGame.ButtonDelegate_Pause");
		TestGame.Do("click UI_InGame.ButtonDelegate_PauseResume");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Pause_RestartReloadsStraightIntoAMatchOnTheSameSide_KeepingTheQuarterCount()
	{
		TestGame.Lobby();
		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_SelectB");
		// One Quater click raises the count from 1 to 2, and Restart must keep it.
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_Quater");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_Play");
		InPlayManager old = InPlayManager.Instnace;
		TestGame.Do("wait 3");
		TestGame.Do("click UI_InGame.ButtonDelegate_Pause");
		TestGame.Do("click UI_InGame.ButtonDelegate_PauseRestart");
		// The short wait lets the reload finish before the new instance is checked.
		TestGame.Do("wait 0.1");
		AssertRestartedAs(old, StateDictionary.TeamID.NORTH_TEAM);
		Assert.False(Shown("root_Pause"));
		Assert.Equal(2, InPlayManager.quaterCount);
	}

	[Fact]
	public void Pause_LobbyReloadsToTheLobby()
	{
		InPlayManager old = TestGame.StartMatch("A");
		TestGame.Do("wait 3");
		TestGame.Do("click UI_InGame.ButtonDelegate_Pause");
		TestGame.Do("click UI_InGame.ButtonDelegate_PauseLobby");
		TestGame.Do("wait 0.1");
		Assert.NotSame(old, InPlayManager.Instnace);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("UI_Lobby"));
		Assert.False(Shown("UI_InGame"));
		// There are two lobbyBGM plays, one from the first lobby and one after the reload.
		Assert.Equal(2, Count("[audio] play lobbyBGM"));
	}

	[Fact]
	public void Escape_OpensOneExitPopUpUnderTheUICamera()
	{
		TestGame.Lobby();
		// Escape is pressed, released and pressed again, yet exactly one ExitPopUp clone may
		// exist, parented to the UI camera.
		TestGame.Do("key Escape down");
		TestGame.Do("wait 0.1");
		TestGame.Do("key Escape up");
		TestGame.Do("key Escape down");
		TestGame.Do("wait 0.1");
		int popups = 0;
		foreach (GameObject go in Engine.SceneObjects)
		{
			if (go.name != "ExitPopUp(Clone)") continue;
			popups++;
			Assert.Same(UICamera.mainCamera.transform, go.transform.parent);
		}
		Assert.Equal(1, popups);
	}

	[Fact]
	public void GamepadStartButton_PausesTheMatch()
	{
		TestGame.StartMatch("A");
		TestGame.Do("wait 3");
		// Joystick1Button11 is the key this test treats as the gamepad start button.
		TestGame.Do("key Joystick1Button11 down");
		TestGame.Do("wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("root_Pause"));
	}

	[Fact]
	public void HostApp_PauseIsIgnoredInTheLobbyAndPausesAMatch()
	{
		TestGame.Lobby();
		// In the lobby the host's pause request changes nothing, and the time scale stays at 1.
		TestGame.Do("click AndroidManager.ButtonPause_FromAndroid");
		Assert.Equal(1f, Time.timeScale);

		TestGame.Do("click UI_Lobby.ButtonDelegate_Play");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_SelectA");
		TestGame.Do("click UI_TeamSelect.ButtonDelegate_Play");
		TestGame.Do("wait 3");
		TestGame.Do("click AndroidManager.ButtonPause_FromAndroid");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("root_Pause"));
	}

	[Fact]
	public void HostApp_SoundSwitchesTheSavedSettingAndTheVolume()
	{
		TestGame.StartMatch("A");
		// Starting from sound on, the first call mutes the setting and both sources, and the
		// second call restores full volume.
		TestGame.Do("click AndroidManager.ButtonSound_FromAndroid");
		AssertVolume(0f);
		TestGame.Do("click AndroidManager.ButtonSound_FromAndroid");
		AssertVolume(1f);
	}

	// ---------------------------------------------------------------- Result screen

	[Fact]
	public void Result_RestartGoesStraightIntoANewMatchOnTheSameSide()
	{
		ShowResult("A");
		InPlayManager old = InPlayManager.Instnace;
		TestGame.Do("click UI_InGame.ButtonDelegate_ResultRestart");
		TestGame.Do("wait 0.1");
		AssertRestartedAs(old, StateDictionary.TeamID.SOUTH_TEAM);
		Assert.False(Shown("root_Result"));
	}

	[Fact]
	public void Result_LobbyReloadsToTheLobby()
	{
		// Side B is used here so the lobby path is also covered for a north-side match.
		ShowResult("B");
		InPlayManager old = InPlayManager.Instnace;
		TestGame.Do("click UI_InGame.ButtonDelegate_ResultLobby");
		TestGame.Do("wait 0.1");
		Assert.NotSame(old, InPlayManager.Instnace);
		Assert.True(Shown("UI_Lobby"));
		Assert.False(Shown("UI_InGame"));
		Assert.Equal(2, Count("[audio] play lobbyBGM"));
	}

	[Fact]
	public void Result_TheGamepadStartButtonNoLongerPauses()
	{
		ShowResult("A");
		// Once the result panel is up, the start key leaves the time scale at 1 and does not show
		// the pause panel.
		TestGame.Do("key Joystick1Button11 down");
		TestGame.Do("wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("root_Pause"));
	}
}
