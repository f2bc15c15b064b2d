// Stand-in for Unity's player loop and object registry: frame loop, lifecycle messages, coroutines, Destroy, Instantiate (engine stub; not Unity's code).
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>Stand-in only: drives the game without Unity's player.</summary>
public static class Engine
{
    internal static readonly List<GameObject> roots = new List<GameObject>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<(Object o, float t)> destroyQueue = new List<(Object, float)>();
    internal static int deferWake;
    internal static bool inFrame, dirty;

    public static int frameCount { get; private set; }
    /// <summary>Exceptions thrown by game code and Debug.LogError messages since the last Reset.</summary>
    public static readonly List<string> errors = new List<string>();

    // ---------------- frame loop ----------------
    public static void Run(float seconds) { int n = (int)Math.Round(seconds * 60f); for (int i = 0; i < n; i++) RunFrame(); }

    public static void RunFrame()
    {
        if (inFrame) throw new InvalidOperationException("Engine.RunFrame is not re-entrant");
        inFrame = true;
        try
        {
            frameCount++;
            Time.BeginFrame();
            Guard(Input.Tick);
            Guard(Physics.Tick);
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var b = behaviours[i];
                if (!b._started && !b._dead && b._awoken && b.isActiveAndEnabled) { b._started = true; Message(b, "Start"); }
            }
            for (int i = 0; i < n; i++)
            {
                var b = behaviours[i];
                if (b._update != null && b._started && !b._dead && b.isActiveAndEnabled) Call(b._update);
            }
            RunCoroutines();
            for (int i = 0; i < n; i++)
            {
                var b = behaviours[i];
                if (b._lateUpdate != null && b._started && !b._dead && b.isActiveAndEnabled) Call(b._lateUpdate);
            }
            Guard(DG.Tweening.DOTween.Tick);
            Guard(Animator.Tick);
            Guard(ParticleSystem.Tick);
            Guard(AudioSource.Tick);
            ProcessDestroys();
            SceneManager.EndOfFrame();
            Compact();
        }
        finally { inFrame = false; }
    }

    /// <summary>Destroys every object (DontDestroyOnLoad ones too) without messages, and resets time, input, tweens and PlayerPrefs.</summary>
    public static void Reset()
    {
        foreach (var r in roots.ToArray()) Kill(r);
        roots.Clear(); behaviours.Clear(); byType.Clear(); coroutines.Clear(); destroyQueue.Clear();
        deferWake = 0; inFrame = false; dirty = false; frameCount = 0;
        Time.ResetState(); Input.ResetState(); SceneManager.ResetState();
        Guard(() => DG.Tweening.DOTween.KillAll());
        PlayerPrefs.Load();
        errors.Clear();
    }
    static void Kill(GameObject go)
    {
        foreach (var c in go._comps) c._dead = true;
        foreach (var ch in go._tr._children) Kill(ch._go);
        go._dead = true;
    }

    static void Compact()
    {
        if (!dirty) return;
        dirty = false;
        behaviours.RemoveAll(b => b._dead);
        foreach (var l in byType.Values) l.RemoveAll(c => c._dead);
    }

    // ---------------- registry ----------------
    /// <summary>Live components of type T that are active in hierarchy and (if Behaviours) enabled.</summary>
    public static IEnumerable<T> All<T>() where T : Component
    {
        var res = new List<T>();
        foreach (var c in Components(typeof(T))) if (c._on && c._go.activeInHierarchy) res.Add((T)c);
        return res;
    }
    /// <summary>Live (not destroyed) components of type T, active or not.</summary>
    public static IEnumerable<T> AllIncludingInactive<T>() where T : Component
    {
        var res = new List<T>();
        foreach (var c in Components(typeof(T))) res.Add((T)c);
        return res;
    }
    internal static List<Component> Components(Type t)
    {
        var res = new List<Component>();
        foreach (var kv in byType) if (t.IsAssignableFrom(kv.Key)) foreach (var c in kv.Value) if (!c._dead) res.Add(c);
        return res;
    }
    internal static List<GameObject> AllGameObjects()
    {
        var res = new List<GameObject>();
        void Add(GameObject g) { if (g._dead) return; res.Add(g); foreach (var ch in g._tr._children) Add(ch._go); }
        foreach (var r in roots.ToArray()) Add(r);
        return res;
    }
    internal static void Register(Component c)
    {
        var t = c.GetType();
        if (!byType.TryGetValue(t, out var l)) byType[t] = l = new List<Component>();
        l.Add(c);
        if (c is MonoBehaviour mb)
        {
            behaviours.Add(mb);
            mb._update = Bind(mb, "Update");
            mb._lateUpdate = Bind(mb, "LateUpdate");
        }
    }
    static Action Bind(MonoBehaviour mb, string name)
    {
        var m = FindMethod(mb.GetType(), name, false);
        return m == null || m.GetParameters().Length != 0 ? null : (Action)m.CreateDelegate(typeof(Action), mb);
    }

    internal static Component AddComponent(GameObject go, Type type)
    {
        if (go is null || go._dead) { Debug.LogError("AddComponent on a destroyed GameObject"); return null; }
        if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: invalid type " + type); return null; }
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                if (rt != null && go.GetComponent(rt) == null) AddComponent(go, rt);
        if (typeof(Transform).IsAssignableFrom(type))
        {
            if (type == typeof(RectTransform) && !(go._tr is RectTransform)) ToRect(go);
            return go._tr;
        }
        var c = Create(go, type);
        ApplyDefaults(c);
        if (deferWake == 0 && go.activeInHierarchy) { c._awoken = true; Message(c, "Awake"); SyncEnable(c); }
        return c;
    }
    static Component Create(GameObject go, Type type)
    {
        var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
        c._go = go;
        try { type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(c, null); }
        catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
        go._comps.Add(c);
        Register(c);
        return c;
    }
    static void ToRect(GameObject go)
    {
        var old = go._tr;
        var rt = new RectTransform { _go = go, _lp = old._lp, _lr = old._lr, _ls = old._ls, _parent = old._parent };
        rt._children.AddRange(old._children);
        foreach (var ch in rt._children) ch._parent = rt;
        if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
        go._comps[0] = rt; go._tr = rt;
        old._dead = true; dirty = true;
        Register(rt);
    }

    // ---------------- serialized defaults ----------------
    static readonly Dictionary<Type, FieldInfo[]> serFields = new Dictionary<Type, FieldInfo[]>();
    static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();
    static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
        || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(object) || t == null;
    static FieldInfo[] FieldsOf(Type type)
    {
        if (copyFields.TryGetValue(type, out var fs)) return fs;
        var l = new List<FieldInfo>();
        for (var t = type; !IsCore(t); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsNotSerialized) l.Add(f);
        return copyFields[type] = l.ToArray();
    }
    internal static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && !t.IsGenericType && t != typeof(string)
        && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
        && !(t.Namespace ?? "").StartsWith("System");
    static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
        ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

    /// <summary>Sets null serialized fields (public or [SerializeField]) of string, array, List or [Serializable] class types to empty values.</summary>
    internal static void ApplyDefaults(object o, int depth = 0)
    {
        var type = o.GetType();
        if (!serFields.TryGetValue(type, out var fs))
        {
            var l = new List<FieldInfo>();
            foreach (var f in FieldsOf(type))
            {
                var ft = f.FieldType;
                if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                if (ft == typeof(string) || (ft.IsArray && ft.GetArrayRank() == 1) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) || IsSerializableClass(ft)) l.Add(f);
            }
            serFields[type] = fs = l.ToArray();
        }
        foreach (var f in fs)
        {
            if (f.GetValue(o) != null) continue;
            var ft = f.FieldType;
            if (ft == typeof(string)) f.SetValue(o, "");
            else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
            else if (ft.IsGenericType) f.SetValue(o, Activator.CreateInstance(ft));
            else if (depth < 7) { var v = New(ft); ApplyDefaults(v, depth + 1); f.SetValue(o, v); }
        }
    }

    // ---------------- Instantiate ----------------
    internal static Object Instantiate(Object original, Transform parent, bool inWorld, Vector3? pos, Quaternion rot)
    {
        if (original is null || original._dead) throw new ArgumentException("The Object you want to instantiate is null.");
        var src = original as GameObject ?? (original as Component)?._go;
        if (src == null) return original.InstantiateCopy();
        var map = new Dictionary<Object, Object>();
        var pairs = new List<(Component, Component)>();
        GameObject clone;
        deferWake++;
        try
        {
            clone = CloneTree(src, map, pairs);
            clone.name = src.name + "(Clone)";
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            var ct = clone._tr;
            if (pos.HasValue) { if (parent != null) ct.SetParent(parent, false); ct.position = pos.Value; ct.rotation = rot; }
            else if (parent != null)
            {
                if (inWorld) { ct._lp = src._tr.position; ct._lr = src._tr.rotation; ct.SetParent(parent, true); }
                else ct.SetParent(parent, false);
            }
            else { ct._lp = src._tr.position; ct._lr = src._tr.rotation; }
        }
        finally { deferWake--; }
        Sync(clone);
        return original is GameObject ? clone : map[original];
    }
    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
    {
        var go = new GameObject(src.name, src._tr is RectTransform) { tag = src.tag, layer = src.layer };
        go._active = src._active;
        go.hideFlags = src.hideFlags;
        var st = src._tr; var tr = go._tr;
        tr._lp = st._lp; tr._lr = st._lr; tr._ls = st._ls;
        map[src] = go; map[st] = tr;
        pairs.Add((st, tr));
        foreach (var c in src._comps)
        {
            if (c is Transform) continue;
            var n = Create(go, c.GetType());
            if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
            n.hideFlags = c.hideFlags;
            map[c] = n; pairs.Add((c, n));
        }
        foreach (var ch in st._children) CloneTree(ch._go, map, pairs)._tr.SetParent(tr, false);
        return go;
    }
    static void CopyFields(object a, object b, Dictionary<Object, Object> map, int depth = 0)
    {
        // Every field not marked [NonSerialized] is copied into the clone, including private
        // fields without [SerializeField]. Unity's Instantiate carries over only serialized fields
        // and leaves the others at what the constructor and field initializers set.
        foreach (var f in FieldsOf(a.GetType()))
            if (TryCopy(f.GetValue(a), map, depth, out var v)) f.SetValue(b, v);
    }
    static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object r)
    {
        r = v;
        if (v == null) return true;
        if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
        var t = v.GetType();
        if (t.IsValueType || v is string || v is Delegate || v is Type || depth > 10) return true;
        if (v is Array arr && t.GetArrayRank() == 1)
        {
            var na = Array.CreateInstance(t.GetElementType(), arr.Length);
            for (int i = 0; i < arr.Length; i++) na.SetValue(TryCopy(arr.GetValue(i), map, depth + 1, out var e) ? e : arr.GetValue(i), i);
            r = na; return true;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var nl = (IList)Activator.CreateInstance(t);
            foreach (var x in (IList)v) nl.Add(TryCopy(x, map, depth + 1, out var e) ? e : x);
            r = nl; return true;
        }
        if (IsSerializableClass(t)) { var n = New(t); CopyFields(v, n, map, depth + 1); r = n; return true; }
        return false;
    }
    internal static void ResetCopy(Object c)
    {
        c._dead = false;
        c._id = Object.NewId();
        var map = new Dictionary<Object, Object>();
        foreach (var f in FieldsOf(c.GetType()))
            if (!f.IsInitOnly && TryCopy(f.GetValue(c), map, 0, out var v)) f.SetValue(c, v);
    }

    // ---------------- lifecycle ----------------
    /// <summary>Brings a GameObject's subtree in line with its activity: Awake once when active, OnEnable/OnDisable on changes.</summary>
    internal static void Sync(GameObject go)
    {
        if (deferWake > 0 || go is null || go._dead || go._destroying) return;
        bool active = go.activeInHierarchy;
        foreach (var c in go._comps.ToArray())
        {
            if (c._dead) continue;
            if (active)
            {
                if (!go.activeInHierarchy) break;
                if (!c._awoken) { c._awoken = true; Message(c, "Awake"); }
            }
            else if (c is MonoBehaviour mb && coroutines.Count > 0) StopCoroutines(mb);
            SyncEnable(c);
        }
        foreach (var ch in go._tr._children.ToArray()) if (ch._parent == go._tr) Sync(ch._go);
    }
    internal static void SyncEnable(Component c)
    {
        if (deferWake > 0 || c._dead) return;
        bool want = c._awoken && c._on && !c._go._destroying && c._go.activeInHierarchy;
        if (want == c._enSent) return;
        c._enSent = want;
        Message(c, want ? "OnEnable" : "OnDisable");
    }

    // ---------------- messages ----------------
    static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
    static MethodInfo[] Methods(Type type, string name)
    {
        if (methods.TryGetValue((type, name), out var ms)) return ms;
        var l = new List<MethodInfo>();
        for (var t = type; !IsCore(t); t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
        return methods[(type, name)] = l.ToArray();
    }
    /// <summary>Method of that name with no parameter, or (if withArg) preferably one parameter.</summary>
    internal static MethodInfo FindMethod(Type type, string name, bool withArg)
    {
        MethodInfo zero = null, one = null;
        foreach (var m in Methods(type, name)) { if (m.GetParameters().Length == 0) zero ??= m; else one ??= m; }
        return withArg ? one ?? zero : zero;
    }
    /// <summary>Calls a parameterless message method of any access level, if the object has it. A returned IEnumerator becomes a coroutine.</summary>
    internal static void Message(object target, string name)
    {
        var m = FindMethod(target.GetType(), name, false);
        if (m == null) return;
        object r = null;
        try { r = m.Invoke(target, null); }
        catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
        // Any message method that returns an IEnumerator is started as a coroutine here, Awake
        // included. Unity reports an error for an Awake written as a coroutine instead of running
        // it.
        if (r is IEnumerator ie && target is MonoBehaviour mb) StartCoroutine(mb, ie);
    }
    internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
    {
        if (go is null || go._dead) return;
        bool found = false;
        foreach (var c in go._comps.ToArray())
        {
            if (!(c is MonoBehaviour) || c._dead) continue;
            MethodInfo pick = null;
            foreach (var m in Methods(c.GetType(), name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { if (hasValue || pick == null) pick = m; if (hasValue) break; }
                else if (ps.Length == 0 && (pick == null || !hasValue)) { pick = m; if (!hasValue) break; }
            }
            if (pick == null) continue;
            found = true;
            object r = null;
            try { r = pick.Invoke(c, pick.GetParameters().Length == 1 ? new[] { value } : null); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            if (r is IEnumerator ie) StartCoroutine((MonoBehaviour)c, ie);
        }
        if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
    }
    static void Call(Action a)
    {
        try { a(); }
        catch (Exception e) { LogException(e); }
    }
    static void Guard(Action a) => Call(a);
    internal static void LogException(Exception e)
    {
        Debug.LogException(e);
    }

    // ---------------- coroutines ----------------
    internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
    {
        if (routine == null) throw new NullReferenceException("routine is null");
        if (mb is null || mb._dead || !mb._go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + mb?.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = mb };
        c.stack.Push(routine);
        coroutines.Add(c);
        Step(c);
        return c;
    }
    static void Step(Coroutine c)
    {
        c.lastFrame = frameCount; c.wait = null;
        while (!c.done)
        {
            var top = c.stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception e) { c.done = true; LogException(e); return; }
            if (c.done) return;
            if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
            var y = top.Current;
            if (y is IEnumerator ie) { c.stack.Push(ie); continue; }
            c.wait = y;
            if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
            return;
        }
    }
    static void RunCoroutines()
    {
        int n = coroutines.Count;
        for (int i = 0; i < n; i++)
        {
            var c = coroutines[i];
            if (c.done) continue;
            if (c.owner._dead || !c.owner._go.activeInHierarchy) { c.done = true; continue; }
            if (c.lastFrame >= frameCount) continue;
            // Any other yielded value counts as ready, WaitForEndOfFrame and WaitForFixedUpdate
            // included, so the routine resumes at this point of the next frame. Unity resumes
            // WaitForEndOfFrame at the end of the frame in which it was yielded, and
            // WaitForFixedUpdate after the next physics step.
            bool ready = c.wait switch
            {
                WaitForSeconds _ => Time.time >= c.until,
                Coroutine other => other.done,
                AsyncOperation op => op.isDone,
                _ => true,
            };
            if (ready) Step(c);
        }
        coroutines.RemoveAll(c => c.done);
    }
    internal static void StopCoroutines(MonoBehaviour mb) { foreach (var c in coroutines) if (c.owner == (object)mb) c.done = true; }

    // ---------------- destroy ----------------
    internal static void ScheduleDestroy(Object o, float t)
    {
        if (o is null || o._dead) return;
        destroyQueue.Add((o, Time.time + Math.Max(0, t)));
    }
    static void ProcessDestroys()
    {
        for (int pass = 0; pass < 20 && destroyQueue.Count > 0; pass++)
        {
            float now = Time.time + 1e-5f;
            var due = destroyQueue.FindAll(d => d.t <= now);
            if (due.Count == 0) return;
            destroyQueue.RemoveAll(d => d.t <= now);
            foreach (var d in due) DestroyNow(d.o);
        }
    }
    internal static void DestroyNow(Object o)
    {
        if (o is null || o._dead) return;
        dirty = true;
        if (o is GameObject go) { DestroyTree(go); return; }
        if (o is Transform) { Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead."); return; }
        if (o is Component c)
        {
            if (c._enSent) { c._enSent = false; Message(c, "OnDisable"); }
            if (c._awoken) Message(c, "OnDestroy");
            if (c is MonoBehaviour mb) StopCoroutines(mb);
            c._go._comps.Remove(c);
            c._dead = true;
            return;
        }
        Message(o, "OnDestroy");
        o._dead = true;
    }
    static void DestroyTree(GameObject go)
    {
        if (go._destroying) return;
        var all = new List<GameObject>();
        foreach (var t in go.GetComponentsInChildren<Transform>(true)) { t._go._destroying = true; all.Add(t._go); }
        foreach (var g in all) foreach (var c in g._comps.ToArray()) if (c._enSent && !c._dead) { c._enSent = false; Message(c, "OnDisable"); }
        foreach (var g in all) foreach (var c in g._comps.ToArray()) if (c._awoken && !c._dead) Message(c, "OnDestroy");
        var tr = go._tr;
        if (tr._parent != null) { tr._parent._children.Remove(tr); tr._parent = null; } else roots.Remove(go);
        foreach (var g in all)
        {
            foreach (var c in g._comps) { c._dead = true; if (c is MonoBehaviour mb) StopCoroutines(mb); }
            g._dead = true;
        }
    }

    // ---------------- scenes ----------------
    internal static void Build(Action build)
    {
        deferWake++;
        try { build(); }
        catch (Exception e) { LogException(e); }
        finally { deferWake--; }
        if (deferWake == 0) foreach (var r in roots.ToArray()) Sync(r);
    }
    internal static void Unload()
    {
        foreach (var r in roots.ToArray()) if (!r._keep && !r._dead) DestroyNow(r);
    }
}
