// Stand-in for the Unity engine (not Unity's code): Object, the base of everything in a scene (Destroy, Instantiate, Find, null after Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal int id = Engine.NextId();
    internal bool destroyed;
    internal string objName = "";

    /// <summary>A component's name is its GameObject's.</summary>
    public string name
    {
        get { return this is Component c && c.go is not null ? c.go.objName : objName; }
        set { if (this is Component c && c.go is not null) c.go.objName = value; else objName = value; }
    }

    public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

    // A destroyed object equals null, as in Unity.
    public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

    public static bool operator ==(Object a, Object b)
    {
        if (a is null) return b is null || b.destroyed;
        if (b is null) return a.destroyed;
        return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) { return !(a == b); }

    public override bool Equals(object other)
    {
        if (other is null) return destroyed;
        return other is Object o && this == o;
    }

    public override int GetHashCode() { return id; }

    /// <summary>Destroys the object (a GameObject with its children, or one component) at the end of the frame.</summary>
    public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        var list = Engine.FindAll(typeof(T));
        var result = new T[list.Count];
        for (int i = 0; i < result.Length; i++) result[i] = (T)list[i];
        return result;
    }

    public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

    // ---- cloning ----

    /// <summary>
    /// Copies the original's whole GameObject (children, components and what Unity serializes of them)
    /// and returns the copy, or the copy's matching component. The copy wakes at once unless a scene
    /// is being built.
    /// </summary>
    static Object Clone(Object original)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.go;
        if (src is null)
        {
            var copy = (Object)original.MemberwiseClone();
            copy.id = Engine.NextId();
            return copy;
        }
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        GameObject root;
        Engine.holdDepth++;
        try
        {
            root = CloneTree(src, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from && from is not Transform)
                    CopyComponent(from, (Component)pair.Value, map);
        }
        finally { Engine.holdDepth--; }

        root.objName = src.objName + "(Clone)";
        root.tr.localPos = src.tr.position;
        root.tr.localRot = src.tr.rotation;
        // The copy of a prefab is made active even when the prefab's root is inactive; Unity keeps
        // the root's inactive state in the copy.
        if (src.IsPrefab) root.activeSelfFlag = true;
        if (!Engine.Held) Engine.RefreshTree(root);
        return original is GameObject ? root : map[original];
    }

    static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
    {
        var g = new GameObject(src.objName);
        map[src] = g;
        map[src.tr] = g.tr;
        g.tagValue = src.tagValue;
        g.activeSelfFlag = src.activeSelfFlag;
        g.tr.localPos = src.tr.localPos;
        g.tr.localRot = src.tr.localRot;
        g.tr.localScl = src.tr.localScl;
        if (parent is not null)
        {
            g.tr.parentT = parent;
            parent.children.Add(g.tr);
        }
        foreach (var c in src.components)
        {
            if (c is Transform) continue;
            var nc = (Component)Activator.CreateInstance(c.GetType(), true);
            Engine.Attach(g, nc);
            map[c] = nc;
        }
        foreach (var child in src.tr.children.ToArray()) CloneTree(child.go, g.tr, map);
        return g;
    }

    static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
    {
        if (from is Behaviour fb) ((Behaviour)to).enabledFlag = fb.enabledFlag;
        CopyFields(from.GetType(), from, to, map, 0);
    }

    /// <summary>Copies the serialized fields declared on type and its bases (below the engine's base classes).</summary>
    static void CopyFields(Type type, object from, object to, Dictionary<Object, Object> map, int depth)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
             && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                if (TryCopy(f.GetValue(from), f.FieldType, map, depth, out object v)) f.SetValue(to, v);
            }
        }
    }

    /// <summary>The copy of a serialized value; false for the kinds Unity does not serialize.</summary>
    static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
    {
        result = value;
        if (typeof(Object).IsAssignableFrom(type))
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) result = mapped;
            return true;
        }
        // Every struct is copied here, while Unity serializes only its own structs and those
        // marked [System.Serializable] and does not copy other struct fields.
        if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
        if (type.IsArray && type.GetArrayRank() == 1)
        {
            Type e = type.GetElementType();
            if (!Serializable(e)) return false;
            if (value == null) return true;
            var src = (Array)value;
            var arr = Array.CreateInstance(e, src.Length);
            for (int i = 0; i < src.Length; i++)
                if (TryCopy(src.GetValue(i), e, map, depth + 1, out object v)) arr.SetValue(v, i);
            result = arr;
            return true;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type e = type.GetGenericArguments()[0];
            if (!Serializable(e)) return false;
            if (value == null) return true;
            var list = (IList)Activator.CreateInstance(type);
            foreach (object item in (IList)value)
                list.Add(TryCopy(item, e, map, depth + 1, out object v) ? v : null);
            result = list;
            return true;
        }
        if (!IsSerializableClass(type)) return false;
        // A null nested class stays null in the copy; Unity's serializer does not keep null for
        // such fields and gives the copy a new instance.
        if (value == null || depth > 7) { result = null; return true; }
        object copy;
        try { copy = Activator.CreateInstance(type, true); }
        catch (MissingMethodException) { return false; }
        CopyFields(type, value, copy, map, depth + 1);
        result = copy;
        return true;
    }

    static bool Serializable(Type t)
    {
        return typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string)
            || t.IsValueType || IsSerializableClass(t);
    }

    // A [System.Serializable] class of the game or the stand-ins (not a collection of the framework).
    static bool IsSerializableClass(Type t)
    {
        return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(IEnumerable).IsAssignableFrom(t);
    }
}
