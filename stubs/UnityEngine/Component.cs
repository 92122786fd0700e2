// Stand-in for the Unity engine (not Unity's code): Component, a part attached to a GameObject.
namespace UnityEngine;

public class Component : Object
{
    internal GameObject go;
    internal Engine.ScriptInfo info;
    // Lifecycle state kept by the Engine: Awake done, OnEnable in force, Start done / queued, being destroyed.
    internal bool awoken, live, started, startQueued, dying;

    public GameObject gameObject { get { return go; } }
    public Transform transform { get { return go?.tr; } }
    public Collider collider { get { return GetComponent<Collider>(); } }
    public Renderer renderer { get { return GetComponent<Renderer>(); } }
    public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    public Camera camera { get { return GetComponent<Camera>(); } }

    public bool CompareTag(string tag) { return go.CompareTag(tag); }

    public T GetComponent<T>() { return go.GetComponent<T>(); }
    public T[] GetComponents<T>() { return go.GetComponents<T>(); }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
}
