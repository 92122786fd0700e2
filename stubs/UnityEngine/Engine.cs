// Stand-in for the Unity engine (not Unity's code): the host API, the frame loop, the scenes and the lifecycle of components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// What the host drives: scenes built in code, the frame loop and the keys. Lifecycle callbacks
/// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) are found by
/// reflection on every component type, private or public, and called in Script Execution Order,
/// then creation order.
/// </summary>
public static class Engine
{
    public static float FrameTime = 1f / 60f;

    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
    static string loadedScene;
    internal static string pendingLoad;
    static bool building;          // a scene's builder is running: lifecycle calls are held
    internal static int holdDepth; // an Instantiate is copying: lifecycle calls are held
    internal static bool inFixed;
    static double fixedAccumulator;
    static int nextId;
    // Counters of the phases a coroutine can wait for: it resumes once the counter passed the value it saw.
    static int updateSerial, fixedSerial, endSerial;

    static readonly List<GameObject> objects = new List<GameObject>();   // creation order, prefabs too
    static readonly List<Component> ticking = new List<Component>();     // components with FixedUpdate/Update/LateUpdate
    static bool tickingDirty;
    static readonly List<Component> snapshot = new List<Component>();
    static readonly List<Component> pendingStart = new List<Component>();
    static readonly List<Object> pendingDestroy = new List<Object>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<InvokeCall> invokes = new List<InvokeCall>();

    const int WaitNull = 0, WaitSeconds = 1, WaitFixed = 2, WaitEnd = 3, WaitChild = 4;

    sealed class InvokeCall
    {
        public MonoBehaviour owner;
        public MethodInfo method;
        public double due;
        public bool done;
    }

    // ---- host API ----

    public static void RegisterScene(string name, Action build) { scenes[name] = build; }

    public static void SetExecutionOrder(Type type, int order)
    {
        executionOrder[type] = order;
        tickingDirty = true;
    }

    /// <summary>A prefab gets no lifecycle calls and is left out of scene queries; Instantiate of it is live.</summary>
    public static void MarkPrefab(GameObject go)
    {
        go.prefab = true;
        RefreshTree(go);
    }

    public static string LoadedScene { get { return loadedScene; } }

    public static bool QuitRequested { get; internal set; }

    public static IEnumerable<GameObject> SceneObjects
    {
        get
        {
            var list = new List<GameObject>();
            foreach (var g in objects) if (!g.destroyed && !g.IsPrefab) list.Add(g);
            return list;
        }
    }

    public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }

    /// <summary>Destroys the current scene, builds the named one with lifecycle calls held, then wakes it.</summary>
    public static void LoadScene(string name)
    {
        if (name == null || !scenes.TryGetValue(name, out Action build))
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded: no scene of that name is registered.");
            return;
        }
        DestroyAll();
        loadedScene = name;
        building = true;
        try { build(); }
        catch (Exception e) { LogException(e); }
        finally { building = false; }
        var all = new List<Component>();
        foreach (var g in objects.ToArray()) if (!g.destroyed) all.AddRange(g.components);
        all.Sort(CompareOrder);
        foreach (var c in all) Refresh(c);
    }

    public static void Run(float seconds)
    {
        double elapsed = 0;
        while (elapsed + 1e-9 < seconds && !QuitRequested)
        {
            Step();
            elapsed += FrameTime;
        }
    }

    /// <summary>One frame of FrameTime.</summary>
    public static void Step()
    {
        Time.frameCount++;
        Time.udt = FrameTime;
        Time.dt = FrameTime * Time.timeScale;
        Time.timeD += Time.dt;
        Time.realtimeD += FrameTime;

        FlushStarts();
        float fdt = Time.fixedDeltaTime;
        fixedAccumulator += Time.dt;
        // Runs at most ten fixed steps per frame. Unity limits the catch-up by capping the frame's
        // time at Time.maximumDeltaTime, not by a step count. For example, with FrameTime 0.5 and
        // fixedDeltaTime 0.02, this loop stops after 10 steps, covering 0.2 of the 0.5 seconds.
        for (int steps = 0; fixedAccumulator + 1e-7 >= fdt && steps < 10; steps++)
        {
            fixedAccumulator -= fdt;
            inFixed = true;
            try
            {
                RunPhase(0);
                try { Physics.Simulate(fdt); }
                catch (Exception e) { LogException(e); }
                fixedSerial++;
                RunCoroutines(WaitFixed);
            }
            finally { inFixed = false; }
        }
        // When the cap was hit, the backlog left in the accumulator is dropped rather than carried
        // into the next frame. That fixed time is lost, so Time.time and the fixed steps drift
        // apart after a long frame.
        if (fixedAccumulator >= fdt) fixedAccumulator = 0;

        FlushStarts();
        updateSerial++;
        RunPhase(1);
        RunInvokes();
        RunCoroutines(WaitNull);
        RunPhase(2);
        Render();
        endSerial++;
        RunCoroutines(WaitEnd);
        ProcessDestroys();
        if (pendingLoad != null)
        {
            string scene = pendingLoad;
            pendingLoad = null;
            LoadScene(scene);
        }
        Input.down.Clear();
        Input.up.Clear();
        coroutines.RemoveAll(c => c.done);
        invokes.RemoveAll(i => i.done);
    }

    /// <summary>Destroys everything (prefabs too) and clears time, input, PlayerPrefs and the scene state.</summary>
    public static void Reset()
    {
        DestroyAll();
        loadedScene = null;
        pendingLoad = null;
        building = false;
        holdDepth = 0;
        inFixed = false;
        fixedAccumulator = 0;
        updateSerial = fixedSerial = endSerial = 0;
        QuitRequested = false;
        Time.Reset();
        Input.Reset();
        PlayerPrefs.DeleteAll();
        Physics.Reset();
    }

    // ---- registry ----

    internal static int NextId() { return ++nextId; }

    internal static bool Held { get { return building || holdDepth > 0; } }

    internal static void Register(GameObject g) { objects.Add(g); }

    /// <summary>Adds a new component to g; it wakes at once unless calls are held.</summary>
    internal static void Attach(GameObject g, Component c)
    {
        c.go = g;
        c.info = Info(c.GetType());
        g.components.Add(c);
        if (c.info.Ticks)
        {
            ticking.Add(c);
            tickingDirty = true;
        }
        if (!Held) Refresh(c);
    }

    static int Order(Component c) { return executionOrder.TryGetValue(c.GetType(), out int o) ? o : 0; }

    static int CompareOrder(Component a, Component b)
    {
        int d = Order(a).CompareTo(Order(b));
        return d != 0 ? d : a.id.CompareTo(b.id);
    }

    internal static List<Object> FindAll(Type type)
    {
        var list = new List<Object>();
        for (int i = 0; i < objects.Count; i++)
        {
            GameObject g = objects[i];
            if (g.destroyed) continue;
            int live = 0; // 0 unknown, 1 active non-prefab, -1 not
            if (type.IsInstanceOfType(g) && (live = g.activeInHierarchy && !g.IsPrefab ? 1 : -1) > 0) list.Add(g);
            foreach (var c in g.components)
            {
                if (!type.IsInstanceOfType(c)) continue;
                if (live == 0) live = g.activeInHierarchy && !g.IsPrefab ? 1 : -1;
                if (live < 0) break;
                list.Add(c);
            }
        }
        return list;
    }

    // ---- lifecycle ----

    /// <summary>
    /// Brings a component's callbacks in line with its state: Awake once when its object is first
    /// active, OnEnable/OnDisable as it becomes enabled-and-active or not, Start queued on first enable.
    /// </summary>
    internal static void Refresh(Component c)
    {
        if (c.destroyed || Held || c.go is null) return;
        GameObject g = c.go;
        bool active = !c.dying && !g.dying && g.activeInHierarchy && !g.IsPrefab;
        if (!active)
        {
            if (c.live)
            {
                c.live = false;
                Call(c, c.info.OnDisable);
            }
            return;
        }
        if (!c.awoken)
        {
            c.awoken = true;
            Call(c, c.info.Awake);
            Refresh(c);
            return;
        }
        bool run = c is not Behaviour b || b.enabledFlag;
        if (run && !c.live)
        {
            c.live = true;
            if (!c.started)
            {
                if (c.info.Start == null) c.started = true;
                else if (!c.startQueued)
                {
                    c.startQueued = true;
                    pendingStart.Add(c);
                }
            }
            Call(c, c.info.OnEnable);
        }
        else if (!run && c.live)
        {
            c.live = false;
            Call(c, c.info.OnDisable);
        }
    }

    /// <summary>
    /// Refreshes the components of g and its descendants in execution order, then creation order
    /// (a new Instantiate copy wakes this way); objects left inactive lose their coroutines.
    /// </summary>
    internal static void RefreshTree(GameObject g)
    {
        var all = new List<Component>();
        CollectComponents(g, all);
        all.Sort(CompareOrder);
        foreach (var c in all) Refresh(c);
        foreach (var c in all)
            if (c is MonoBehaviour mb && (!c.go.activeInHierarchy || c.go.IsPrefab)) StopCoroutines(mb, null);
    }

    static void CollectComponents(GameObject g, List<Component> list)
    {
        list.AddRange(g.components);
        foreach (var child in g.tr.children) CollectComponents(child.go, list);
    }

    static void FlushStarts()
    {
        if (pendingStart.Count == 0) return;
        Component[] list = pendingStart.ToArray();
        pendingStart.Clear();
        Array.Sort(list, CompareOrder);
        foreach (var c in list)
        {
            c.startQueued = false;
            if (c.destroyed || c.started || !c.live) continue; // a disabled one is queued again on its next OnEnable
            c.started = true;
            try
            {
                if (c.info.Start(c) is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, "Start");
            }
            catch (Exception e) { LogException(e); }
        }
    }

    // phase 0 FixedUpdate, 1 Update, 2 LateUpdate
    static void RunPhase(int phase)
    {
        if (tickingDirty)
        {
            ticking.RemoveAll(c => c.destroyed);
            ticking.Sort(CompareOrder);
            tickingDirty = false;
        }
        snapshot.Clear();
        snapshot.AddRange(ticking);
        foreach (var c in snapshot)
        {
            if (c.destroyed || !c.live || !c.started) continue;
            Action<Component> a = phase == 0 ? c.info.FixedUpdate : phase == 1 ? c.info.Update : c.info.LateUpdate;
            if (a != null) Call(c, a);
        }
    }

    static readonly object[] renderArgs = new object[2];

    /// <summary>The renderer's stand-in: OnRenderImage(null, null) on the components of every active object with an enabled Camera.</summary>
    static void Render()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            GameObject g = objects[i];
            if (g.destroyed || !g.activeInHierarchy || g.IsPrefab) continue;
            Camera cam = g.GetComponent<Camera>();
            if (cam is null || !cam.enabledFlag) continue;
            foreach (var c in g.components.ToArray())
            {
                if (c.info.OnRenderImage == null || c.destroyed || !c.live) continue;
                renderArgs[0] = renderArgs[1] = null;
                // Both textures passed are null and nothing is drawn. Unity passes real source and
                // destination render textures here and expects the destination to be written, so
                // an image effect that reads its source gets null in this stub.
                try { c.info.OnRenderImage.Invoke(c, renderArgs); }
                catch (Exception e) { LogException(e); }
            }
        }
    }

    static void Call(Component c, Action<Component> a)
    {
        if (a == null) return;
        try { a(c); }
        catch (Exception e) { LogException(e); }
    }

    /// <summary>Prints an exception from a script as Unity's console would, in one line.</summary>
    internal static void LogException(Exception e)
    {
        while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        // Only the exception's type, message and first stack frame are printed. Unity's console
        // also shows the full stack trace.
        MethodBase m = new System.Diagnostics.StackTrace(e, false).GetFrame(0)?.GetMethod();
        string at = m == null ? "" : " (at " + m.DeclaringType?.FullName + "." + m.Name + ")";
        Debug.LogError(e.GetType().Name + ": " + e.Message + at);
    }

    // ---- destroy ----

    internal static void QueueDestroy(Object obj)
    {
        if (!obj) return;
        pendingDestroy.Add(obj);
    }

    static void ProcessDestroys()
    {
        if (pendingDestroy.Count == 0) return;
        while (pendingDestroy.Count > 0)
        {
            Object[] list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in list) DestroyNow(o);
        }
        objects.RemoveAll(g => g.destroyed);
    }

    internal static void DestroyNow(Object o)
    {
        if (o is null || o.destroyed) return;
        if (o is GameObject g) DestroyObject(g);
        else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
        else if (o is Component c) DestroyComponent(c);
        else o.destroyed = true;
    }

    // OnDisable on the whole hierarchy, then OnDestroy, then it is gone.
    static void DestroyObject(GameObject root)
    {
        var gos = new List<GameObject>();
        CollectObjects(root, gos);
        foreach (var g in gos) g.dying = true;
        var comps = new List<Component>();
        foreach (var g in gos) comps.AddRange(g.components);
        foreach (var c in comps) Refresh(c);
        foreach (var c in comps) if (c is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvoke(mb); }
        foreach (var c in comps) if (c.awoken && !c.destroyed) Call(c, c.info.OnDestroy);
        foreach (var c in comps) c.destroyed = true;
        foreach (var g in gos) g.destroyed = true;
        root.tr.parentT?.children.Remove(root.tr);
        tickingDirty = true;
    }

    static void CollectObjects(GameObject g, List<GameObject> list)
    {
        list.Add(g);
        foreach (var child in g.tr.children) CollectObjects(child.go, list);
    }

    static void DestroyComponent(Component c)
    {
        c.dying = true;
        Refresh(c);
        if (c is MonoBehaviour mb)
        {
            StopCoroutines(mb, null);
            CancelInvoke(mb);
        }
        if (c.awoken) Call(c, c.info.OnDestroy);
        c.destroyed = true;
        c.go.components.Remove(c);
        tickingDirty = true;
    }

    static void DestroyAll()
    {
        for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.tr.parentT is null) DestroyObject(g);
            foreach (var g in objects.ToArray()) if (!g.destroyed) DestroyObject(g);
            objects.RemoveAll(g => g.destroyed);
        }
        objects.Clear();
        ticking.Clear();
        pendingStart.Clear();
        pendingDestroy.Clear();
        coroutines.Clear();
        invokes.Clear();
    }

    // ---- coroutines ----

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
    {
        if (routine == null) return null;
        if (owner.destroyed || owner.go is null || !owner.go.activeInHierarchy || owner.go.IsPrefab)
        {
            Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        // Coroutines started from an IEnumerator are named after the iterator's method, so
        // StopCoroutines by method name also stops them. Unity's StopCoroutine(string) only stops
        // coroutines that were started with a string.
        var co = new Coroutine { owner = owner, routine = routine, method = method ?? IteratorName(routine) };
        coroutines.Add(co);
        Advance(co);
        return co;
    }

    // "<Co_Name>d__3" -> "Co_Name"
    static string IteratorName(IEnumerator routine)
    {
        string n = routine.GetType().Name;
        int end = n.IndexOf('>');
        return n.StartsWith("<") && end > 1 ? n.Substring(1, end - 1) : n;
    }

    /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
    static void Advance(Coroutine co)
    {
        if (co.done) return;
        object current;
        bool more;
        try
        {
            more = co.routine.MoveNext();
            current = more ? co.routine.Current : null;
        }
        catch (Exception e)
        {
            co.done = true;
            LogException(e);
            return;
        }
        if (co.done) return; // stopped during its own step
        if (!more)
        {
            co.done = true;
            Coroutine p = co.parent;
            if (p != null && !p.done && p.wait == WaitChild) Advance(p);
            return;
        }
        if (current is IEnumerator nested) current = StartCoroutine(co.owner, nested, null);
        if (current is WaitForSeconds w)
        {
            co.wait = WaitSeconds;
            co.serial = updateSerial;
            co.resumeAt = Time.timeD + w.seconds;
        }
        else if (current is WaitForFixedUpdate) { co.wait = WaitFixed; co.serial = fixedSerial; }
        else if (current is WaitForEndOfFrame) { co.wait = WaitEnd; co.serial = endSerial; }
        else if (current is Coroutine child && !child.done)
        {
            co.wait = WaitChild;
            child.parent = co;
        }
        else { co.wait = WaitNull; co.serial = updateSerial; }
    }

    // WaitNull also resumes the WaitForSeconds ones that are due.
    static void RunCoroutines(int kind)
    {
        int n = coroutines.Count;
        for (int i = 0; i < n && i < coroutines.Count; i++)
        {
            Coroutine co = coroutines[i];
            if (co.done) continue;
            bool ready;
            switch (co.wait)
            {
                // A coroutine that yields null or starts waiting during a frame's Update does not
                // resume until a later Update phase. This is because the serial must pass the
                // value saved in Advance, as in Unity.
                case WaitNull: ready = kind == WaitNull && updateSerial > co.serial; break;
                case WaitSeconds: ready = kind == WaitNull && updateSerial > co.serial && Time.timeD + 1e-6 >= co.resumeAt; break;
                case WaitFixed: ready = kind == WaitFixed && fixedSerial > co.serial; break;
                case WaitEnd: ready = kind == WaitEnd && endSerial > co.serial; break;
                default: ready = false; break;
            }
            if (ready) Advance(co);
        }
    }

    /// <summary>Stops owner's coroutines: all, or those of a method name.</summary>
    internal static void StopCoroutines(MonoBehaviour owner, string method)
    {
        foreach (var co in coroutines)
            if (ReferenceEquals(co.owner, owner) && (method == null || co.method == method))
                co.done = true;
    }

    // ---- Invoke ----

    internal static void Invoke(MonoBehaviour owner, string name, float time)
    {
        MethodInfo m = FindMessage(owner.GetType(), name, false);
        if (m == null || m.GetParameters().Length != 0)
        {
            Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
            return;
        }
        invokes.Add(new InvokeCall { owner = owner, method = m, due = Time.timeD + time });
    }

    internal static void CancelInvoke(MonoBehaviour owner)
    {
        foreach (var call in invokes)
            if (ReferenceEquals(call.owner, owner)) call.done = true;
    }

    static void RunInvokes()
    {
        int n = invokes.Count;
        for (int i = 0; i < n && i < invokes.Count; i++)
        {
            InvokeCall call = invokes[i];
            if (call.done || Time.timeD + 1e-6 < call.due) continue;
            call.done = true;
            if (call.owner.destroyed) continue;
            try { call.method.Invoke(call.owner, null); }
            catch (Exception e) { LogException(e); }
        }
    }

    // ---- reflection caches ----

    /// <summary>A component type's lifecycle callbacks (null where it declares none).</summary>
    internal sealed class ScriptInfo
    {
        public Action<Component> Awake, OnEnable, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
        public Func<Component, object> Start;
        public MethodInfo OnRenderImage;
        public bool Ticks;
    }

    static readonly Dictionary<Type, ScriptInfo> infos = new Dictionary<Type, ScriptInfo>();
    static readonly Dictionary<(Type, string, bool), MethodInfo> messages = new Dictionary<(Type, string, bool), MethodInfo>();
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    internal static ScriptInfo Info(Type type)
    {
        if (infos.TryGetValue(type, out ScriptInfo info)) return info;
        info = new ScriptInfo
        {
            Awake = Callback(type, "Awake"), OnEnable = Callback(type, "OnEnable"),
            FixedUpdate = Callback(type, "FixedUpdate"), Update = Callback(type, "Update"), LateUpdate = Callback(type, "LateUpdate"),
            OnDisable = Callback(type, "OnDisable"), OnDestroy = Callback(type, "OnDestroy"),
            OnRenderImage = Find(type, "OnRenderImage", new[] { typeof(RenderTexture), typeof(RenderTexture) }),
        };
        MethodInfo start = Find(type, "Start", Type.EmptyTypes);
        if (start != null)
        {
            if (start.ReturnType == typeof(void))
            {
                Action<Component> a = Wrap(start);
                info.Start = c => { a(c); return null; };
            }
            else info.Start = c => start.Invoke(c, null);
        }
        info.Ticks = info.FixedUpdate != null || info.Update != null || info.LateUpdate != null;
        infos[type] = info;
        return info;
    }

    // The most derived declaration, private or public.
    static MethodInfo Find(Type type, string name, Type[] args)
    {
        for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, Declared, null, args, null);
            if (m != null) return m;
        }
        return null;
    }

    static Action<Component> Callback(Type type, string name)
    {
        MethodInfo m = Find(type, name, Type.EmptyTypes);
        if (m == null) return null;
        if (m.ReturnType != typeof(void)) return c => m.Invoke(c, null);
        return Wrap(m);
    }

    static Action<Component> Wrap(MethodInfo m)
    {
        // The generic helper builds a typed delegate for the method's declaring type. This allows
        // lifecycle callbacks to be called without MethodInfo.Invoke on each frame.
        MethodInfo make = typeof(Engine).GetMethod(nameof(MakeAction), BindingFlags.NonPublic | BindingFlags.Static);
        return (Action<Component>)make.MakeGenericMethod(m.DeclaringType).Invoke(null, new object[] { m });
    }

    static Action<Component> MakeAction<T>(MethodInfo m) where T : class
    {
        var d = (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), m);
        return c => d((T)(object)c);
    }

    /// <summary>The method SendMessage, Invoke or StartCoroutine(string) calls: that name, with one parameter or none.</summary>
    internal static MethodInfo FindMessage(Type type, string name, bool withArg)
    {
        var key = (type, name, withArg);
        if (messages.TryGetValue(key, out MethodInfo found)) return found;
        for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in t.GetMethods(Declared))
            {
                if (m.Name != name || m.IsGenericMethodDefinition) continue;
                int n = m.GetParameters().Length;
                if (n == 0) none ??= m;
                else if (n == 1) one ??= m;
            }
            found = withArg ? one ?? none : none ?? one;
        }
        messages[key] = found;
        return found;
    }
}
