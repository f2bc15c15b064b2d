// Stand-in for Unity's UnityEngine.Transform and RectTransform (engine stub; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Vector3 _lp, _ls = Vector3.one;
    internal Quaternion _lr = Quaternion.identity;
    internal Transform _parent;
    internal readonly List<Transform> _children = new List<Transform>();
    internal Transform() { }

    public bool hasChanged { get; set; }
    public Vector3 localPosition { get => _lp; set { _lp = value; hasChanged = true; } }
    public Quaternion localRotation { get => _lr; set { _lr = value.normalized; hasChanged = true; } }
    public Vector3 localScale { get => _ls; set { _ls = value; hasChanged = true; } }
    public Vector3 localEulerAngles { get => _lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }
    public Vector3 position
    {
        get => _parent == null ? _lp : _parent.TransformPoint(_lp);
        set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => _parent == null ? _lr : _parent.rotation * _lr;
        set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);
    public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;
    public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }

    public Vector3 TransformPoint(Vector3 p)
    {
        for (var t = this; t != null; t = t._parent) p = t._lr * Vector3.Scale(t._ls, p) + t._lp;
        return p;
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        if (_parent != null) p = _parent.InverseTransformPoint(p);
        p = Quaternion.Inverse(_lr) * (p - _lp);
        return new Vector3(Div(p.x, _ls.x), Div(p.y, _ls.y), Div(p.z, _ls.z));
    }
    static float Div(float a, float b) => b == 0 ? 0 : a / b;
    public Vector3 TransformDirection(Vector3 d) => rotation * d;
    public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

    public void Translate(Vector3 t, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? t : TransformDirection(t);
    public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
    {
        var q = Quaternion.Euler(eulers);
        if (relativeTo == Space.Self) localRotation = _lr * q; else rotation = q * rotation;
    }
    public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
    public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
    {
        if (relativeTo == Space.Self) localRotation = _lr * Quaternion.AngleAxis(angle, axis);
        else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
    }
    public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
    public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
    public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
    public void LookAt(Vector3 worldPosition, Vector3 worldUp) { var d = worldPosition - position; if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp); }

    public Transform parent { get => _parent; set => SetParent(value, true); }
    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (p is null || p._dead) p = null;
        if (p == _parent) return;
        for (var t = p; t != null; t = t._parent) if (t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
        Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
        if (_parent != null) _parent._children.Remove(this); else Engine.roots.Remove(_go);
        _parent = p;
        if (p != null) p._children.Add(this); else Engine.roots.Add(_go);
        if (worldPositionStays)
        {
            position = wp; rotation = wr;
            var ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
        }
        hasChanged = true;
        Engine.Sync(_go);
    }
    public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
    public int childCount => _children.Count;
    public Transform GetChild(int index) => _children[index];
    public int GetSiblingIndex() => _parent != null ? _parent._children.IndexOf(this) : Engine.roots.IndexOf(_go);
    public void SetSiblingIndex(int index)
    {
        // Root objects keep their order here, so this call does nothing for them. In Unity, the
        // call reorders roots within their scene.
        if (_parent == null) return;
        var l = _parent._children; l.Remove(this); l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
    }
    public void SetAsFirstSibling() => SetSiblingIndex(0);
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }
    public void DetachChildren() { foreach (var c in _children.ToArray()) c.SetParent(null, true); }
    /// <summary>Direct child by name, or a path "a/b" of children.</summary>
    public Transform Find(string n)
    {
        var t = this;
        foreach (var part in n.Split('/'))
        {
            if (part.Length == 0) continue;
            Transform found = null;
            foreach (var c in t._children) if (c._go.name == part) { found = c; break; }
            if (found == null) return null;
            t = found;
        }
        return t;
    }
    public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
}

public class RectTransform : Transform
{
    public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100);
    /// <summary>Stand-in: the pivot's offset from the parent's centre, i.e. localPosition x, y.</summary>
    public Vector2 anchoredPosition { get => new Vector2(_lp.x, _lp.y); set => localPosition = new Vector3(value.x, value.y, _lp.z); }
    public Vector3 anchoredPosition3D { get => _lp; set => localPosition = value; }
    /// <summary>
    /// The size is taken from sizeDelta alone and the anchors are ignored. In Unity, the rect size
    /// also grows by the anchor spread times the parent's size.
    /// </summary>
    public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
}
