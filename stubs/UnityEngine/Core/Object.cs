// Stand-in for Unity's UnityEngine.Object, its enums and the script attributes (engine stub; not Unity's code).
using System;
using System.Collections.Generic;

#pragma warning disable 660, 661
namespace UnityEngine;

[Flags]
public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
public enum Space { World = 0, Self = 1 }

public class Object
{
    static int nextId;
    internal bool _dead;
    internal string _name = "";
    internal int _id = ++nextId;
    internal static int NewId() => ++nextId;
    public HideFlags hideFlags { get; set; }
    public virtual string name { get => _name; set => _name = value ?? ""; }
    public int GetInstanceID() => _id;
    public override int GetHashCode() => _id;
    public override string ToString() => (this == null ? "null" : name) + " (" + GetType().FullName + ")";

    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a._dead, bn = b is null || b._dead;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !(o is null || o._dead);

    /// <summary>Copy of a plain (non-GameObject, non-Component) object for Instantiate. Stand-ins may override.</summary>
    internal virtual Object InstantiateCopy() { var c = (Object)MemberwiseClone(); Engine.ResetCopy(c); return c; }

    public static void Destroy(Object obj) => Destroy(obj, 0f);
    public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);
    public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
    /// <summary>
    /// The flag is ignored here, while Unity refuses to destroy an asset unless it is true.
    /// </summary>
    public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
    public static void DontDestroyOnLoad(Object target)
    {
        // For a child object this marks its root, while Unity logs that DontDestroyOnLoad only
        // works for root objects.
        var go = target as GameObject ?? (target as Component)?.gameObject;
        if (go != null) go.transform.root.gameObject._keep = true;
    }

    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false, null, default);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false, null, default);
    public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Engine.Instantiate(original, parent, instantiateInWorldSpace, null, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Instantiate(original, null, false, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false, position, rotation);

    public static T FindObjectOfType<T>() where T : Object { foreach (var o in FindObjectsOfType(typeof(T))) return (T)o; return null; }
    public static Object FindObjectOfType(Type type) { foreach (var o in FindObjectsOfType(type)) return o; return null; }
    public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
    public static Object[] FindObjectsOfType(Type type)
    {
        var res = new List<Object>();
        if (typeof(GameObject).IsAssignableFrom(type)) { foreach (var go in Engine.AllGameObjects()) if (go.activeInHierarchy) res.Add(go); }
        else foreach (var c in Engine.Components(type)) if (c.gameObject.activeInHierarchy) res.Add(c);
        return res.ToArray();
    }
}

public class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type t) { m_Type0 = t; }
    public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
    public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
}
