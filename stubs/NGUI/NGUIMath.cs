// Stand-in for NGUI (not NGUI's code): the math, time and random helpers the game calls.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>Moves from toward to; the share covered depends only on strength * deltaTime,
    /// so the approach is the same at any frame rate.</summary>
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        float t = 1f - (float)System.Math.Exp(-strength * deltaTime);
        if (t < 0f) t = 0f;
        if (t > 1f) t = 1f;
        return from + (to - from) * t;
    }
}

public static class RealTime
{
    /// <summary>Frame time that ignores Time.timeScale.</summary>
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUITools
{
    /// <summary>Random int from min to max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min >= max) return min;
        return UnityEngine.Random.Range(min, max + 1);
    }
}
