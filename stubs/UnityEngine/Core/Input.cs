// Stand-in for Unity's UnityEngine.Input (touches, mouse, keys) with a simulation API for the player and tests (engine stub; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Replays queued simulated presses, moves, releases and key changes once per Tick into one touch,
/// a set of held keys and a mouse position copied from that touch. At most one touch exists and the
/// mouse buttons answer only for button 0 from that touch, unlike Unity, which reports several
/// fingers and reads the device's mouse and keyboard.
/// </summary>
public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
/// <summary>
/// Only a few key codes exist here, unlike Unity's full KeyCode set.
/// </summary>
public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }

public struct Touch
{
    public int fingerId { get; set; }
    public Vector2 position { get; set; }
    public Vector2 deltaPosition { get; set; }
    public float deltaTime { get; set; }
    public int tapCount { get; set; }
    public TouchPhase phase { get; set; }
}

public static class Input
{
    enum Ev { Press, Move, Release }
    static readonly Queue<(Ev e, Vector2 p)> queue = new Queue<(Ev, Vector2)>();
    static readonly Queue<(KeyCode k, bool down)> keyQueue = new Queue<(KeyCode, bool)>();
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), downNow = new HashSet<KeyCode>(), upNow = new HashSet<KeyCode>();
    static bool hasTouch;
    static Touch touch;
    static Vector3 mouse;

    public static Touch[] touches => hasTouch ? new[] { touch } : new Touch[0];
    public static int touchCount => hasTouch ? 1 : 0;
    public static Touch GetTouch(int index)
    {
        if (!hasTouch || index != 0) throw new ArgumentException("Index out of bounds.");
        return touch;
    }
    public static Vector3 mousePosition => mouse;
    public static bool GetMouseButtonDown(int button) => button == 0 && hasTouch && touch.phase == TouchPhase.Began;
    public static bool GetMouseButtonUp(int button) => button == 0 && hasTouch && touch.phase == TouchPhase.Ended;
    public static bool GetMouseButton(int button) => button == 0 && hasTouch && touch.phase != TouchPhase.Ended;
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => downNow.Contains(key);
    public static bool GetKeyUp(KeyCode key) => upNow.Contains(key);

    // ---- simulation (stand-in only) ----
    /// <summary>A finger goes down at a screen point: Began at the next frame.</summary>
    public static void SimulatePress(Vector2 screenPos) => queue.Enqueue((Ev.Press, screenPos));
    /// <summary>The finger moves: Moved at the next frame (several moves before a frame merge into one).</summary>
    public static void SimulateMove(Vector2 screenPos) => queue.Enqueue((Ev.Move, screenPos));
    /// <summary>The finger lifts: Ended at the next frame that has no other phase change, gone the frame after.</summary>
    public static void SimulateRelease() => queue.Enqueue((Ev.Release, default));
    /// <summary>A key goes down or up at the next frame.</summary>
    public static void SimulateKey(KeyCode key, bool down) => keyQueue.Enqueue((key, down));
    internal static void ResetState()
    {
        queue.Clear(); keyQueue.Clear(); held.Clear(); downNow.Clear(); upNow.Clear();
        hasTouch = false; touch = default; mouse = default;
    }

    internal static void Tick()
    {
        downNow.Clear(); upNow.Clear();
        while (keyQueue.Count > 0)
        {
            var (k, d) = keyQueue.Peek();
            if (downNow.Contains(k) || upNow.Contains(k)) break;
            keyQueue.Dequeue();
            if (d) { if (held.Add(k)) downNow.Add(k); }
            else if (held.Remove(k)) upNow.Add(k);
        }

        if (hasTouch && touch.phase == TouchPhase.Ended) hasTouch = false;
        bool changed = false;
        var before = touch.position;
        while (queue.Count > 0)
        {
            var (e, p) = queue.Peek();
            if (e == Ev.Press)
            {
                if (changed) break;
                if (hasTouch) { touch.phase = TouchPhase.Ended; changed = true; break; } // a new press lifts the old finger first
                queue.Dequeue();
                hasTouch = true; touch = new Touch { position = p, phase = TouchPhase.Began };
                before = p;
                changed = true; break;
            }
            if (e == Ev.Move)
            {
                if (!hasTouch) { queue.Dequeue(); continue; }
                if (changed && touch.phase != TouchPhase.Moved) break;
                queue.Dequeue();
                touch.position = p; touch.phase = TouchPhase.Moved; changed = true;
                continue;
            }
            if (!hasTouch) { queue.Dequeue(); continue; }
            if (changed) break;
            queue.Dequeue();
            touch.phase = TouchPhase.Ended; changed = true; break;
        }
        if (hasTouch)
        {
            if (!changed) touch.phase = TouchPhase.Stationary;
            touch.deltaPosition = touch.phase == TouchPhase.Began ? Vector2.zero : touch.position - before;
            touch.deltaTime = Time.unscaledDeltaTime;
            mouse = touch.position;
            if (touch.phase == TouchPhase.Began) MouseDown(touch.position);
        }
    }

    /// <summary>
    /// Only OnMouseDown is sent, found through a Physics.Raycast from Camera.main, unlike Unity,
    /// which also sends OnMouseUp, OnMouseDrag and the hover messages.
    /// </summary>
    static void MouseDown(Vector2 pos)
    {
        var cam = Camera.main;
        if (cam == null) return;
        if (Physics.Raycast(cam.ScreenPointToRay(pos), out RaycastHit hit, Mathf.Infinity) && hit.collider != null)
            hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
    }
}
