// Stand-in for the Unity engine (not Unity's code): Behaviour, MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public class Behaviour : Component
{
    internal bool enabledFlag = true;

    /// <summary>Setting it calls OnEnable/OnDisable when the object is active.</summary>
    public bool enabled
    {
        get { return enabledFlag; }
        set
        {
            if (enabledFlag == value) return;
            enabledFlag = value;
            Engine.Refresh(this);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    /// <summary>Runs the routine at once to its first yield; later steps follow what it yields.</summary>
    public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

    public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

    public Coroutine StartCoroutine(string methodName, object value)
    {
        MethodInfo m = Engine.FindMessage(GetType(), methodName, value != null);
        if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        IEnumerator routine;
        try { routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null); }
        catch (System.Exception e) { Engine.LogException(e); return null; }
        return Engine.StartCoroutine(this, routine, methodName);
    }

    public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
    public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

    /// <summary>Calls the method after time seconds of scaled time.</summary>
    public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    public void CancelInvoke() { Engine.CancelInvoke(this); }
}

public class YieldInstruction { }

/// <summary>A running coroutine; yield it to wait until it ends.</summary>
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string method;
    internal bool done;
    internal Coroutine parent;   // the coroutine waiting for this one
    internal int wait, serial;
    internal double resumeAt;

    internal Coroutine() { }
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class WaitForFixedUpdate : YieldInstruction { }
