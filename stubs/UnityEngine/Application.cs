// Stand-in for the Unity engine (not Unity's code): Application, Time, Input, Debug, Screen, PlayerPrefs, their enums and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Application
{
    /// <summary>Loads the scene at the end of the current frame.</summary>
    public static void LoadLevel(string name) { Engine.pendingLoad = name; }
    public static void Quit()
    {
        Console.Out.WriteLine("[app] quit");
        Engine.QuitRequested = true;
    }
    public static bool isEditor { get { return false; } }
    public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
}

/// <summary>The simulated clock the Engine advances frame by frame (never the wall clock).</summary>
public static class Time
{
    internal static double timeD, realtimeD;
    internal static float dt, udt;
    static float scale = 1f;

    /// <summary>The frame's scaled time; during FixedUpdate it is fixedDeltaTime, as in Unity.</summary>
    public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : dt; } }
    public static float time { get { return (float)timeD; } }
    public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
    public static float realtimeSinceStartup { get { return (float)realtimeD; } }
    public static float unscaledDeltaTime { get { return udt; } }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static int frameCount { get; internal set; }

    internal static void Reset()
    {
        timeD = realtimeD = 0;
        dt = udt = 0f;
        scale = 1f;
        fixedDeltaTime = 0.02f;
        frameCount = 0;
    }
}

/// <summary>Keys the host presses and releases through Engine.SetKey; no pad is attached.</summary>
public static class Input
{
    internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

    public static bool GetKey(KeyCode key) { return held.Contains(key); }
    public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

    /// <summary>"Horizontal": right arrow minus left arrow; "Vertical": up arrow minus down arrow.</summary>
    public static float GetAxis(string axisName)
    {
        if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.LeftArrow);
        if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.DownArrow);
        return 0f;
    }

    public static string[] GetJoystickNames() { return new string[0]; }

    static float Axis(KeyCode plus, KeyCode minus) { return (GetKey(plus) ? 1f : 0f) - (GetKey(minus) ? 1f : 0f); }

    internal static void Set(KeyCode key, bool isDown)
    {
        if (isDown && held.Add(key)) down.Add(key);
        else if (!isDown && held.Remove(key)) up.Add(key);
    }

    internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); }
}

/// <summary>One line each to Console.Out.</summary>
public static class Debug
{
    public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
    public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
    public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }

    static string Text(object message) { return message == null ? "Null" : message.ToString(); }
}

public static class Screen
{
    public static int width { get { return 1280; } }
    public static int height { get { return 720; } }
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
}

public static class SleepTimeout
{
    public const int NeverSleep = -1;
    public const int SystemSetting = -2;
}

/// <summary>Kept in memory only.</summary>
public static class PlayerPrefs
{
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
    public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    public static void SetFloat(string key, float value) { values[key] = value; }
    public static void DeleteAll() { values.Clear(); }
    public static void Save() { }
}

public enum SystemLanguage { Chinese = 6, English = 10 }

public enum PrimitiveType { Cube = 3, Quad = 5 }

public enum KeyCode
{
    Escape = 27, A = 97, D = 100, S = 115, Keypad0 = 256,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button11 = 361,
}

/// <summary>AddComponent adds the named component first when it is missing.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class AddComponentMenu : Attribute
{
    public AddComponentMenu(string menuName) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

/// <summary>A private field that Instantiate copies like a public one.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }
