// Stand-in for the Unity engine (not Unity's code): Application, Time, Input, Debug, Screen, PlayerPrefs, their enums and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Application
{
    /// <summary>Loads the scene at the end of the current frame.</summary>
    public static void LoadLevel(string name) { Engine.pendingLoad = name; }
    public static string loadedLevelName { get { return Engine.LoadedScene; } }
    public static void Quit()
    {
        Console.Out.WriteLine("[app] quit");
        Engine.QuitRequested = true;
    }
    public static bool isEditor { get { return false; } }
    public static bool isPlaying { get { return true; } }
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
    public static bool anyKey { get { return held.Count > 0; } }
    public static bool anyKeyDown { get { return down.Count > 0; } }

    /// <summary>"Horizontal": right arrow minus left arrow; "Vertical": up arrow minus down arrow.</summary>
    public static float GetAxis(string axisName)
    {
        if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.LeftArrow);
        if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.DownArrow);
        return 0f;
    }

    public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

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
    public static void Log(object message, Object context) { Log(message); }
    public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
    public static void LogWarning(object message, Object context) { LogWarning(message); }
    public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
    public static void LogError(object message, Object context) { LogError(message); }
    public static void LogException(Exception exception) { Engine.LogException(exception); }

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

    public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
    public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
    public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    public static void SetInt(string key, int value) { values[key] = value; }
    public static void SetFloat(string key, float value) { values[key] = value; }
    public static void SetString(string key, string value) { values[key] = value; }
    public static bool HasKey(string key) { return values.ContainsKey(key); }
    public static void DeleteKey(string key) { values.Remove(key); }
    public static void DeleteAll() { values.Clear(); }
    public static void Save() { }
}

public enum SystemLanguage
{
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
    Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
    Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
    Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
}

public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Delete = 127,
    Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
    KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
    F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    Mouse0 = 323, Mouse1, Mouse2,
    JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3,
    Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
    Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
    Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13, Joystick1Button14,
    Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
}

/// <summary>AddComponent adds the named components first when they are missing.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
    public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class AddComponentMenu : Attribute
{
    public AddComponentMenu(string menuName) { }
    public AddComponentMenu(string menuName, int order) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

/// <summary>A private field that Instantiate copies like a public one.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }
