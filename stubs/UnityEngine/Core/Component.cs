// Stand-in for Unity's Component, Behaviour, MonoBehaviour, ScriptableObject, coroutine yield types and AsyncOperation (engine stub; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Imitates Unity's component and coroutine types, with their work handed to Engine: a component
/// reaches its object through _go, a change to a Behaviour's enabled flag goes to Engine.SyncEnable
/// once the component has an object, a coroutine records its owner, its stack of enumerators, its
/// wait and whether it is done, and AsyncOperation.Finish sets progress to 1 and isDone before
/// raising completed.
/// </summary>
public class Component : Object
{
    internal GameObject _go;
    internal bool _awoken, _enSent;
    public GameObject gameObject => _go;
    public Transform transform => _go?._tr;
    public override string name { get => _go != null ? _go.name : base.name; set { if (_go != null) _go.name = value; else base.name = value; } }
    public string tag { get => _go.tag; set => _go.tag = value; }
    public bool CompareTag(string t) => _go.CompareTag(t);
    internal virtual bool _on => true;

    public T GetComponent<T>() => _go.GetComponent<T>();
    public Component GetComponent(Type type) => _go.GetComponent(type);
    public bool TryGetComponent<T>(out T component) => _go.TryGetComponent(out component);
    public T[] GetComponents<T>() => _go.GetComponents<T>();
    public Component[] GetComponents(Type type) => _go.GetComponents(type);
    public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
    public T GetComponentInChildren<T>(bool includeInactive) => _go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive) => _go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
    public void SendMessage(string methodName) => _go.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => _go.SendMessage(methodName, value);
    public void SendMessage(string methodName, SendMessageOptions options) => _go.SendMessage(methodName, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => _go.SendMessage(methodName, value, options);
}

public class Behaviour : Component
{
    internal bool _enabled = true;
    internal override bool _on => _enabled;
    public bool enabled
    {
        get => _enabled;
        set { if (_enabled == value) return; _enabled = value; if (_go != null) Engine.SyncEnable(this); }
    }
    public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool _started;
    internal Action _update, _lateUpdate;
    public static void print(object message) => Debug.Log(message);

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
    public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == this && c.stack.Count > 0 && c.stack.ToArray()[c.stack.Count - 1] == routine) c.done = true; }
    public void StopAllCoroutines() => Engine.StopCoroutines(this);
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    public static ScriptableObject CreateInstance(Type type)
    {
        var so = (ScriptableObject)Activator.CreateInstance(type, true);
        so.name = "";
        Engine.ApplyDefaults(so);
        Engine.Message(so, "Awake");
        Engine.Message(so, "OnEnable");
        return so;
    }
}

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public virtual void Reset() { }
}
public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> f; public WaitUntil(Func<bool> predicate) { f = predicate; } public override bool keepWaiting => !f(); }
public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> f; public WaitWhile(Func<bool> predicate) { f = predicate; } public override bool keepWaiting => f(); }

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal object wait;
    internal float until;
    internal int lastFrame = -1;
    internal bool done;
}
public class AsyncOperation : YieldInstruction
{
    internal int sceneIndex = -1;
    internal SceneManagement.LoadSceneMode mode;
    public bool isDone { get; internal set; }
    public float progress { get; internal set; }
    public bool allowSceneActivation { get; set; } = true;
    public int priority { get; set; }
    public event Action<AsyncOperation> completed;
    internal void Finish() { progress = 1; isDone = true; completed?.Invoke(this); }
}
