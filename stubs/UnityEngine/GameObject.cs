// Stand-in for the Unity engine (not Unity's code): GameObject, a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal readonly Transform tr;
    internal bool activeSelfFlag = true;
    internal bool prefab;   // set by Engine.MarkPrefab
    internal bool dying;    // being destroyed
    internal string tagValue = "Untagged";

    public GameObject(string name)
    {
        objName = name ?? "";
        Engine.Register(this);
        tr = new Transform();
        Engine.Attach(this, tr);
    }

    public GameObject gameObject { get { return this; } }
    public Transform transform { get { return tr; } }
    public Collider collider { get { return GetComponent<Collider>(); } }
    public Renderer renderer { get { return GetComponent<Renderer>(); } }

    public string tag { get { return tagValue; } set { tagValue = value; } }
    public bool CompareTag(string tag) { return tagValue == tag; }

    public bool activeSelf { get { return activeSelfFlag; } }

    public bool activeInHierarchy
    {
        get { return activeSelfFlag && (tr.parentT is null || tr.parentT.go.activeInHierarchy); }
    }

    /// <summary>This object or one of its parents was marked as a prefab.</summary>
    internal bool IsPrefab
    {
        get
        {
            for (Transform t = tr; t is not null; t = t.parentT) if (t.go.prefab) return true;
            return false;
        }
    }

    /// <summary>OnEnable/OnDisable go to its components and its children's; deactivation ends their coroutines.</summary>
    public void SetActive(bool value)
    {
        if (activeSelfFlag == value || destroyed) return;
        activeSelfFlag = value;
        Engine.RefreshTree(this);
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    /// <summary>Adds a component (after the one each [RequireComponent] asks for); it wakes at once on an active object.</summary>
    public Component AddComponent(Type type)
    {
        if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
        {
            Debug.LogError("AddComponent asking for invalid type " + type);
            return null;
        }
        if (type == typeof(Transform)) return tr;
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            Type need = rc.m_Type0;
            if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
        }
        var c = (Component)Activator.CreateInstance(type, true);
        Engine.Attach(this, c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (var c in components) if (c is T t) return t;
        return default;
    }

    public Component GetComponent(Type type)
    {
        foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
        return null;
    }

    public T[] GetComponents<T>()
    {
        var list = new List<T>();
        foreach (var c in components) if (c is T t) list.Add(t);
        return list.ToArray();
    }

    /// <summary>This object's and its descendants' components, depth first; inactive objects only if asked.</summary>
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(this, includeInactive, list);
        return list.ToArray();
    }

    public T GetComponentInChildren<T>()
    {
        var all = GetComponentsInChildren<T>();
        return all.Length > 0 ? all[0] : default;
    }

    static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
    {
        if (!includeInactive && !g.activeInHierarchy) return;
        foreach (var c in g.components) if (c is T t) list.Add(t);
        foreach (var child in g.tr.children) Collect(child.go, includeInactive, list);
    }

    /// <summary>Calls the method of that name on each component that has one (with value if it takes one parameter).</summary>
    public void SendMessage(string methodName, object value = null)
    {
        if (!activeInHierarchy) return;
        foreach (var c in components.ToArray())
        {
            if (c.destroyed) continue;
            MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value != null);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try { m.Invoke(c, args); }
            catch (Exception e) { Engine.LogException(e); }
        }
    }

    /// <summary>A cube or quad with a BoxCollider and a MeshRenderer.</summary>
    public static GameObject CreatePrimitive(PrimitiveType type)
    {
        var go = new GameObject(type.ToString());
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>().material = new Material();
        return go;
    }
}
