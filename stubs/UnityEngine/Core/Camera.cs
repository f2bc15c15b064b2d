// Stand-in for Unity's UnityEngine.Camera: projection from the camera's transform, looking along its forward (engine stub; not Unity's code).
using System;

namespace UnityEngine;

public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

public class Camera : Behaviour
{
    public bool orthographic;
    /// <summary>
    /// Nothing is drawn in this stub, so depth here and the clear, colour and mask fields below
    /// change no output, while Unity renders with them.
    /// </summary>
    public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
    public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
    public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
    public int cullingMask = -1;
    float _aspect = -1;

    /// <summary>The enabled camera tagged "MainCamera" on an active object.</summary>
    public static Camera main
    {
        get
        {
            foreach (var c in Engine.Components(typeof(Camera)))
                if (c._on && c._go.CompareTag("MainCamera") && c._go.activeInHierarchy) return (Camera)c;
            return null;
        }
    }

    public float aspect { get => _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; set => _aspect = value; }
    /// <summary>
    /// This is always the full screen, as the stub has no viewport rect, while Unity scales it by
    /// the camera's rect.
    /// </summary>
    public int pixelWidth => Screen.width;
    public int pixelHeight => Screen.height;
    public int scaledPixelWidth => Screen.width;
    public int scaledPixelHeight => Screen.height;

    // half extents of the view at camera-space depth z
    Vector2 Half(float z)
    {
        float h = orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        return new Vector2(h * aspect, h);
    }
    public Vector3 WorldToViewportPoint(Vector3 p)
    {
        var t = transform;
        var l = Quaternion.Inverse(t.rotation) * (p - t.position);
        var h = Half(l.z);
        if (h.y == 0) return new Vector3(0.5f, 0.5f, l.z);
        return new Vector3(l.x / h.x * 0.5f + 0.5f, l.y / h.y * 0.5f + 0.5f, l.z);
    }
    public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
    public Vector3 ViewportToWorldPoint(Vector3 v)
    {
        var h = Half(v.z);
        var t = transform;
        return t.position + t.rotation * new Vector3((v.x - 0.5f) * 2 * h.x, (v.y - 0.5f) * 2 * h.y, v.z);
    }
    public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
    public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
    public Ray ViewportPointToRay(Vector3 v)
    {
        var t = transform;
        if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), t.forward);
        return new Ray(t.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - t.position);
    }
    public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
}
