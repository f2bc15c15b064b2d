// Stand-in for DOTween's tween engine: Tween, Tweener, eases, tween settings and the DOTween class (stub; not DOTween's code).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Imitates a part of DOTween's tweening. Tweens here move only when the engine calls
    /// DOTween.Tick. Start values are read at startup and set each update through the startup and
    /// apply actions. Only a float overload of DOTween.To is given. The Ease enum holds fewer
    /// curves than DOTween's, which also has Quart, Quint, Circ and Bounce eases, among others.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InExpo, OutExpo, InElastic, OutElastic, InBack, OutBack, InOutBack
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // A running tween: it waits its delay, takes its start values (startup), then applies the eased progress each frame.
    public abstract class Tween
    {
        public object id;
        public object target;
        internal float duration, delay, delayDone, position;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f, period;
        internal bool relative, isFrom, started, playing = true, active = true, complete, autoKill = true, unscaled;
        internal TweenCallback onStart, onUpdate, onComplete, onKill;
        internal Action startup;          // reads the start values
        internal Action<float> apply;     // sets the value for an eased progress (0 = start, 1 = end)

        internal bool TargetDead => target is UnityEngine.Object o && o == null;

        static void Call(TweenCallback c)
        {
            if (c == null) return;
            try { c(); } catch (Exception e) { Debug.LogException(e); }
        }

        void Set(float p)
        {
            if (apply == null || TargetDead) return;
            try { apply(p); } catch (Exception e) { Debug.LogException(e); }
        }

        void Begin(bool callbacks)
        {
            started = true;
            try { startup?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            if (callbacks) Call(onStart);
        }

        /// <summary>
        /// LoopType.Incremental plays like Restart here, since only Yoyo changes the progress; in
        /// DOTween an Incremental loop adds the start-to-end change to the values at each new loop.
        /// </summary>
        float Eased(float raw, int loop) =>
            Eases.Evaluate(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - raw : raw, duration, overshoot, period);

        internal void Update(float dt)
        {
            if (!active || !playing || complete) return;
            if (TargetDead) { Die(); return; }
            if (!started)
            {
                delayDone += dt;
                if (delayDone < delay) return;
                dt = delayDone - delay;
                delayDone = delay;
                Begin(true);
                if (!active) return;
            }
            position += dt;
            while (duration <= 0 || position >= duration)
            {
                if (loops >= 0 && loopsDone + 1 >= loops) { Finish(true); return; }
                loopsDone++;
                if (duration <= 0) { position = 0; break; }
                position -= duration;
            }
            Set(Eased(duration > 0 ? position / duration : 1, loopsDone));
            Call(onUpdate);
        }

        // Goes to the end of the last loop.
        void Finish(bool callbacks)
        {
            int last = Math.Max(loops, 1) - 1;
            loopsDone = last;
            position = duration;
            complete = true;
            playing = false;
            Set(Eased(1, last));
            if (callbacks) { Call(onUpdate); Call(onComplete); }
            if (autoKill) Die();
        }

        internal void DoComplete(bool withCallbacks)
        {
            if (!active || complete || loops < 0) return;
            if (TargetDead) { Die(); return; }
            if (!started) Begin(withCallbacks);
            if (active) Finish(withCallbacks);
        }

        internal void DoRewind(bool includeDelay)
        {
            if (!active) return;
            if (started && !TargetDead) Set(Eased(0, 0));
            position = 0; loopsDone = 0; complete = false; playing = false;
            if (includeDelay) delayDone = 0;
        }

        internal void DoKill(bool complete)
        {
            if (complete) DoComplete(true);
            Die();
        }

        void Die()
        {
            if (!active) return;
            active = false;
            playing = false;
            Call(onKill);
        }

        // Public controls (DOTween's TweenExtensions).
        public void Kill(bool complete = false) => DoKill(complete);
        public void Complete() => DoComplete(false);
        public bool IsActive() => active;
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }
    }

    // Chained settings (DOTween's TweenSettingsExtensions); each returns the tween.
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.SetEase(ease); t.overshoot = overshoot; return t; }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween { t.SetEase(ease); t.overshoot = amplitude; t.period = period; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.SetLoops(loops); t.loopType = loopType; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.relative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T From<T>(this T t) where T : Tweener { t.isFrom = true; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t.active && !t.complete) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t) => tweens.Add(t);

        // Called by the engine once a frame, after the Updates and coroutines.
        internal static void Tick()
        {
            foreach (var t in tweens.ToArray())
                t.Update(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => !t.active);
        }

        static int Each(object targetOrId, Action<Tween> act)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && targetOrId != null && (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId))) { act(t); n++; }
            tweens.RemoveAll(t => !t.active);
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            tweens.Clear();
            foreach (var t in all) t.DoKill(complete);
            return all.Length;
        }

        public static int Kill(object targetOrId, bool complete = false) => Each(targetOrId, t => t.DoKill(complete));
        public static int Complete(object targetOrId, bool withCallbacks = false) => Each(targetOrId, t => t.DoComplete(withCallbacks));
        public static int Rewind(object targetOrId, bool includeDelay = true) => Each(targetOrId, t => t.DoRewind(includeDelay));

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make<float>(null, () => getter(), v => setter(v), endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);

        // Builds a tween from start (read at startup) to end; relative adds end to the start; From swaps them.
        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var tw = new Tweener(target, duration);
            T from = default(T), to = end;
            tw.startup = () =>
            {
                from = get();
                to = tw.relative ? add(from, end) : end;
                // From swaps start and end only when the tween starts, after its delay, so the
                // target keeps its own value through the delay; DOTween's From sends the target to
                // the from value at once.
                if (tw.isFrom) { var cur = from; from = to; to = cur; }
            };
            tw.apply = p => set(lerp(from, to, p));
            return tw;
        }

        // Stand-in helper: runs an action after some unscaled seconds (used by the store stand-in's replies).
        internal static void After(float seconds, Action action)
        {
            var tw = new Tweener(null, seconds) { unscaled = true };
            tw.onComplete = () => action();
        }

        // A tween that adds an offset (a function of the clamped progress, zero at the end) to the start value.
        internal static Tweener Offset(object target, Func<Vector3> get, Action<Vector3> set, float duration, Func<float, Vector3> offset)
        {
            var tw = new Tweener(target, duration);
            Vector3 from = default(Vector3);
            tw.startup = () => from = get();
            tw.apply = p => set(from + offset(Mathf.Clamp01(p)));
            return tw;
        }
    }

    // The easing curves: progress t in 0..1 -> eased progress (may leave 0..1 for Back and Elastic).
    internal static class Eases
    {
        const float PI = (float)Math.PI;

        internal static float Evaluate(Ease e, float t, float duration, float overshoot, float period)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            float s = overshoot, u = t - 1;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * PI / 2);
                case Ease.InOutSine: return 0.5f * (1 - (float)Math.Cos(PI * t));
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return u * u * u + 1;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 + 4 * u * u * u;
                case Ease.InExpo: return (float)Math.Pow(2, 10 * u);
                case Ease.OutExpo: return 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: return u * u * ((s + 1) * u + s) + 1;
                case Ease.InOutBack:
                    {
                        float k = s * 1.525f, x = t * 2;
                        if (x < 1) return 0.5f * x * x * ((k + 1) * x - k);
                        x -= 2;
                        return 0.5f * (x * x * ((k + 1) * x + k) + 2);
                    }
                case Ease.InElastic:
                case Ease.OutElastic:
                    {
                        if (duration <= 0) return 1;
                        // amplitude and period (seconds; default 0.3 of the duration) as given to SetEase.
                        float p = period == 0 ? duration * 0.3f : period, a = overshoot, sh;
                        if (a < 1) { a = 1; sh = p / 4; }
                        else sh = p / (2 * PI) * (float)Math.Asin(1 / a);
                        if (e == Ease.OutElastic)
                            return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * duration - sh) * 2 * PI / p) + 1;
                        return -(a * (float)Math.Pow(2, 10 * u) * (float)Math.Sin((u * duration - sh) * 2 * PI / p));
                    }
                default: return t * (2 - t); // OutQuad, DOTween's default ease
            }
        }
    }
}
