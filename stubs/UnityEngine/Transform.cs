// Stand-in for the Unity engine (not Unity's code): Transform, position, rotation and scale in a parent hierarchy.
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>Keeps local position, rotation and scale; world values are worked out through the parents.</summary>
public class Transform : Component
{
    internal Vector3 localPos;
    internal Quaternion localRot = Quaternion.identity;
    internal Vector3 localScl = Vector3.one;
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();

    internal Transform() { }

    public Transform parent
    {
        get { return parentT; }
        set { SetParent(value); }
    }

    /// <summary>Moves under p (null: the root), keeping the world position, rotation and scale.</summary>
    void SetParent(Transform p)
    {
        if (p is not null && p.destroyed) p = null;
        if (ReferenceEquals(p, parentT)) return;
        for (Transform t = p; t is not null; t = t.parentT) if (ReferenceEquals(t, this)) return;
        bool wasLive = go.activeInHierarchy && !go.IsPrefab;
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        position = wp;
        rotation = wr;
        localScl = p is null ? ws : Div(ws, p.lossyScale);
        if (wasLive != (go.activeInHierarchy && !go.IsPrefab)) Engine.RefreshTree(go);
    }

    public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
    public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
    public Vector3 localScale { get { return localScl; } set { localScl = value; } }
    public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

    public Vector3 position
    {
        get { return parentT is null ? localPos : parentT.TransformPoint(localPos); }
        set { localPos = parentT is null ? value : parentT.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
        get { return parentT is null ? localRot : parentT.rotation * localRot; }
        set { localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
    }

    public Vector3 lossyScale { get { return parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

    public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
    /// <summary>
    /// Unlike Unity, where right can also be set (turning the transform so its right axis points
    /// along the value), this stub gives right no setter.
    /// </summary>
    public Vector3 right { get { return rotation * Vector3.right; } }
    public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
        return parentT is null ? q : parentT.TransformPoint(q);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 q = parentT is null ? p : parentT.InverseTransformPoint(p);
        return Div(Quaternion.Inverse(localRot) * (q - localPos), localScl);
    }

    /// <summary>Turns so forward points at the target, keeping the world up as up.</summary>
    public void LookAt(Vector3 worldPosition)
    {
        Vector3 d = worldPosition - position;
        if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d);
    }

    public Transform root
    {
        get
        {
            Transform t = this;
            while (t.parentT is not null) t = t.parentT;
            return t;
        }
    }

    /// <summary>The child of that name; a path "a/b" goes down through children.</summary>
    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/'))
        {
            Transform found = null;
            foreach (var c in t.children) if (c.go.objName == part) { found = c; break; }
            if (found is null) return null;
            t = found;
        }
        return t;
    }

    static Vector3 Div(Vector3 a, Vector3 b)
    {
        return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
    }
}
