// Stand-in for NGUI (not NGUI's code): tweens that move a value from `from` to `to` over duration seconds.
using UnityEngine;

/// <summary>Runs while enabled: each frame the factor grows by the frame time / duration and the
/// value is written; at factor 1 the tween disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    protected float mFactor;

    /// <summary>Writes the value for factor f (0 = from, 1 = to).</summary>
    protected abstract void Apply(float f);

    // Public so the reflective lifecycle call finds it on subclasses.
    public void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + dt / duration) : 1f;
        Apply(mFactor);
        if (mFactor >= 1f) enabled = false;
    }

    /// <summary>Plays forward from the current factor; a finished tween starts again from the beginning.</summary>
    public void PlayForward()
    {
        if (mFactor >= 1f) mFactor = 0f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = 0f;
        Apply(0f);
    }

    /// <summary>Restarts from 0; a duration of 0 or less writes the end value at once.</summary>
    protected void Restart(float newDuration)
    {
        duration = newDuration;
        mFactor = 0f;
        if (newDuration <= 0f)
        {
            mFactor = 1f;
            Apply(1f);
            enabled = false;
        }
        else
        {
            enabled = true;
        }
    }

    protected static T GetOrAdd<T>(GameObject go) where T : UITweener, new()
    {
        T tw = go.GetComponent<T>();
        if (tw == null) tw = go.AddComponent<T>();
        return tw;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float f)
    {
        transform.localPosition = f >= 1f ? to : from + (to - from) * f;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Apply(float f)
    {
        transform.localScale = f >= 1f ? to : from + (to - from) * f;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tw = GetOrAdd<TweenScale>(go);
        tw.from = go.transform.localScale;
        tw.to = scale;
        tw.Restart(duration);
        return tw;
    }
}

/// <summary>Fades the alpha of the UIPanel on its object, or else of its UIWidget.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float value
    {
        get
        {
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null) return panel.alpha;
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.alpha : 1f;
        }
        set
        {
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null) { panel.alpha = value; return; }
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) widget.alpha = value;
        }
    }

    protected override void Apply(float f)
    {
        value = f >= 1f ? to : from + (to - from) * f;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tw = GetOrAdd<TweenAlpha>(go);
        tw.from = tw.value;
        tw.to = alpha;
        tw.Restart(duration);
        return tw;
    }
}
