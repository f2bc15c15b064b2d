// Stand-in for Unity's UnityEngine.GameObject (engine stub; not Unity's code).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> _comps = new List<Component>();
    internal bool _active = true, _keep, _destroying;
    internal Transform _tr;
    string _tag = "Untagged";

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, false) { }
    public GameObject(string name, params Type[] components) : this(name, false)
    {
        foreach (var t in components) AddComponent(t);
    }
    internal GameObject(string name, bool rect)
    {
        this.name = name;
        _tr = rect ? new RectTransform() : new Transform();
        _tr._go = this;
        _comps.Add(_tr);
        Engine.Register(_tr);
        Engine.roots.Add(this);
    }

    public Transform transform => _tr;
    public GameObject gameObject => this;
    public int layer { get; set; }
    /// <summary>
    /// Any string is stored as a tag and null becomes Untagged. Unity reports an error when a tag
    /// not defined in the project's tag list is assigned.
    /// </summary>
    public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
    /// <summary>
    /// Compares strings only. Unity also reports an error when the tag compared against is not
    /// defined.
    /// </summary>
    public bool CompareTag(string t) => _tag == t;
    /// <summary>
    /// Always the active scene here. Unity gives the scene the object was loaded or created in,
    /// which for DontDestroyOnLoad objects is a separate scene.
    /// </summary>
    public Scene scene => SceneManager.GetActiveScene();
    public bool activeSelf => _active;
    public bool activeInHierarchy
    {
        get { for (var t = _tr; t != null; t = t._parent) if (!t._go._active) return false; return true; }
    }
    public void SetActive(bool value)
    {
        if (_dead || _active == value) return;
        _active = value;
        Engine.Sync(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type) => Engine.AddComponent(this, type);

    public T GetComponent<T>() { foreach (var c in _comps) if (c is T t) return t; return default; }
    public Component GetComponent(Type type) { foreach (var c in _comps) if (type.IsInstanceOfType(c)) return c; return null; }
    public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
    public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in _comps) if (c is T t) l.Add(t); return l.ToArray(); }
    public Component[] GetComponents(Type type) => _comps.FindAll(type.IsInstanceOfType).ToArray();

    public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
    public T GetComponentInChildren<T>(bool includeInactive) { foreach (var t in GetComponentsInChildren<T>(includeInactive)) return t; return default; }
    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
        var l = new List<T>();
        Collect(this, includeInactive || activeInHierarchy, includeInactive, l);
        return l.ToArray();
    }
    static void Collect<T>(GameObject go, bool ok, bool all, List<T> l)
    {
        if (!ok) return;
        foreach (var c in go._comps) if (c is T t) l.Add(t);
        foreach (var ch in go._tr._children) Collect(ch._go, all || ch._go._active, all, l);
    }
    public T GetComponentInParent<T>()
    {
        for (var t = _tr; t != null; t = t._parent) if (t._go.activeInHierarchy) { var c = t._go.GetComponent<T>(); if (c != null) return c; }
        return default;
    }

    public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, SendMessageOptions options) => Engine.SendMessage(this, methodName, null, false, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, value, true, options);

    /// <summary>Active object by name, or by path "a/b/c" from a root.</summary>
    public static GameObject Find(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        if (name.Contains('/'))
        {
            var path = name.TrimStart('/');
            int i = path.IndexOf('/');
            string first = i < 0 ? path : path.Substring(0, i);
            foreach (var r in Engine.roots.ToArray())
                if (!r._dead && r._active && r.name == first)
                {
                    var t = i < 0 ? r._tr : r._tr.Find(path.Substring(i + 1));
                    if (t != null && t._go.activeInHierarchy) return t._go;
                }
            return null;
        }
        foreach (var r in Engine.roots.ToArray()) { var g = FindIn(r, name); if (g != null) return g; }
        return null;
    }
    static GameObject FindIn(GameObject go, string name)
    {
        if (go._dead || !go._active) return null;
        if (go.name == name) return go;
        foreach (var ch in go._tr._children) { var g = FindIn(ch._go, name); if (g != null) return g; }
        return null;
    }
    public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    public static GameObject FindGameObjectWithTag(string tag) { foreach (var g in Engine.AllGameObjects()) if (g._tag == tag && g.activeInHierarchy) return g; return null; }
    public static GameObject[] FindGameObjectsWithTag(string tag) { var l = new List<GameObject>(); foreach (var g in Engine.AllGameObjects()) if (g._tag == tag && g.activeInHierarchy) l.Add(g); return l.ToArray(); }
}
