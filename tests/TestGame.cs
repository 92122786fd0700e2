using System;
using System.IO;
using UnityEngine;

// The engine's state is static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does: its scenes, its frame loop and its typed commands, with the output
/// captured. Each test begins with Load, which clears the engine and the statics a real start would find clear.
/// </summary>
static class TestGame
{
	public static StringWriter Output;

	public static void Load(string scene)
	{
		Output = new StringWriter();
		Console.SetOut(Output);
		Engine.Reset();
		UnityEngine.Random.seed = 1;
		InPlayManager.isReStart = false;
		InPlayManager.reStartTeamID = StateDictionary.TeamID.NONE;
		InPlayManager.quaterCount = 1;
		InPlayManager.difficultMode = StateDictionary.DifficultMode.Easy;
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Step();
	}

	/// <summary>Runs a typed command (wait, click, key, touch, scene, status), as a line of the host's input.</summary>
	public static void Do(string line)
	{
		Commands.Execute(line);
	}

	/// <summary>The lobby, 1 s after the game scene loaded (taps in its first 0.5 s are ignored).</summary>
	public static void Lobby()
	{
		Load(Scenes.Game);
		Do("wait 1");
	}

	/// <summary>From the lobby through team select into a match with the user on side A (south) or B (north).</summary>
	public static InPlayManager StartMatch(string side = "A")
	{
		Lobby();
		Do("click UI_Lobby.ButtonDelegate_Play");
		Do("click UI_TeamSelect.ButtonDelegate_Select" + side);
		Do("click UI_TeamSelect.ButtonDelegate_Play");
		return InPlayManager.Instnace;
	}

	public static T Find<T>() where T : Component
	{
		foreach (GameObject go in Engine.SceneObjects)
		{
			T c = go.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}

	public static GameObject Named(string name)
	{
		foreach (GameObject go in Engine.SceneObjects)
		{
			if (go.name == name)
				return go;
		}
		return null;
	}

	/// <summary>Runs frames until the condition holds or the time is up; returns whether it held.</summary>
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (!condition())
		{
			if (Time.realtimeSinceStartup >= end)
				return false;
			Engine.Step();
		}
		return true;
	}

	public static string Said()
	{
		return Output.ToString();
	}
}
