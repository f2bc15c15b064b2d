// Stand-in for DOTween's shortcut extension methods (DOMove, DOScale, DOFade, punches, shakes, DOComplete...) (stub; not DOTween's code).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener F(object target, Func<float> get, Action<float> set, float end, float duration) =>
            DOTween.Make(target, get, set, end, duration, Mathf.LerpUnclamped, (a, b) => a + b);

        static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Make(target, get, set, end, duration, Vector3.LerpUnclamped, (a, b) => a + b);

        static Tweener Alpha(object target, Func<Color> get, Action<Color> set, float end, float duration) =>
            F(target, () => get().a, a => { var c = get(); c.a = a; set(c); }, end, duration);

        static Tweener Col(object target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            DOTween.Make(target, get, set, end, duration, Color.LerpUnclamped, (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));

        static Vector3 With(Vector3 v, int axis, float x) { if (axis == 0) v.x = x; else if (axis == 1) v.y = x; else v.z = x; return v; }

        // ---- Transform
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            V3(t, () => t.position, v => t.position = v, endValue, duration);
        /// <summary>
        /// snapping is ignored by every method that takes it in this stub; DOTween rounds the
        /// tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            F(t, () => t.position.x, x => t.position = With(t.position, 0, x), endValue, duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            F(t, () => t.position.y, x => t.position = With(t.position, 1, x), endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            F(t, () => t.localPosition.y, x => t.localPosition = With(t.localPosition, 1, x), endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            DOScale(t, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            F(t, () => t.localScale.x, x => t.localScale = With(t.localScale, 0, x), endValue, duration);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            F(t, () => t.localScale.y, x => t.localScale = With(t.localScale, 1, x), endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rot(t, () => t.rotation, q => t.rotation = q, endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rot(t, () => t.localRotation, q => t.localRotation = q, endValue, duration, mode);

        // Fast: the shortest way to the end rotation; otherwise (or relative) the Euler angles are added.
        static Tweener Rot(Transform t, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration, RotateMode mode)
        {
            var tw = new Tweener(t, duration);
            Quaternion q0 = Quaternion.identity, q1 = Quaternion.identity;
            Vector3 e0 = Vector3.zero, de = Vector3.zero;
            bool slerp = false;
            tw.startup = () =>
            {
                q0 = get(); e0 = q0.eulerAngles;
                // Every mode but Fast tweens the Euler angles toward end, or by end when relative;
                // DOTween's WorldAxisAdd and LocalAxisAdd always add end as a turn about the world
                // or local axes.
                slerp = mode == RotateMode.Fast && !tw.relative;
                if (slerp) q1 = Quaternion.Euler(end);
                else de = tw.relative ? end : end - e0;
                if (tw.isFrom) { if (slerp) { var q = q0; q0 = q1; q1 = q; } else { e0 += de; de = -de; } }
            };
            tw.apply = p => set(slerp ? Quaternion.SlerpUnclamped(q0, q1, p) : Quaternion.Euler(e0 + de * p));
            return tw;
        }

        // Punches go out by the punch vector, swing back and forth (vibrato half-swings, the backward ones scaled by
        // elasticity) with a fading size and end where they started.
        static Func<float, Vector3> Punch(Vector3 punch, int vibrato, float elasticity) => t =>
        {
            if (t >= 1) return Vector3.zero;
            float s = (float)Math.Sin(Math.PI * Math.Max(1, vibrato) * t);
            if (s < 0) s *= Mathf.Clamp01(elasticity);
            return punch * (s * (1 - t));
        };

        /// <summary>
        /// Fixed seed: each run of the program gives the same shake offsets in the same order.
        /// </summary>
        static readonly System.Random shakeRandom = new System.Random(7);

        // Shakes jump between random offsets (vibrato per second, fading out) and end where they started.
        static Func<float, Vector3> Shake(float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            int n = Math.Max(2, (int)Math.Round(Math.Max(1, vibrato) * duration));
            var pts = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float k = fadeOut ? 1 - (float)i / n : 1;
                pts[i] = new Vector3(R() * strength.x, R() * strength.y, R() * strength.z) * k;
            }
            return t =>
            {
                if (t >= 1) return Vector3.zero;
                float x = t * n; int i = (int)x;
                return Vector3.LerpUnclamped(pts[i], pts[i + 1], x - i);
            };
        }
        static float R() => (float)(shakeRandom.NextDouble() * 2 - 1);

        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) =>
            DOTween.Offset(t, () => t.localPosition, v => t.localPosition = v, duration, Punch(punch, vibrato, elasticity));
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            DOTween.Offset(t, () => t.localScale, v => t.localScale = v, duration, Punch(punch, vibrato, elasticity));
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            DOTween.Offset(t, () => t.localEulerAngles, v => t.localEulerAngles = v, duration, Punch(punch, vibrato, elasticity));
        /// <summary>
        /// randomness is ignored by the three shakes in this stub; in DOTween it sets how far the
        /// direction of each shake step may vary.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            DOTween.Offset(t, () => t.localPosition, v => t.localPosition = v, duration, Shake(duration, strength, vibrato, fadeOut));
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            DOTween.Offset(t, () => t.localEulerAngles, v => t.localEulerAngles = v, duration, Shake(duration, strength, vibrato, fadeOut));
        public static Tweener DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            DOTween.Offset(t, () => t.localScale, v => t.localScale = v, duration, Shake(duration, strength, vibrato, fadeOut));

        // ---- RectTransform
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false) =>
            F(t, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(x, t.anchoredPosition.y), endValue, duration);
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) =>
            F(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), endValue, duration);

        // ---- UI, renderers, materials, audio
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            F(g, () => g.alpha, a => g.alpha = a, endValue, duration);
        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            Alpha(g, () => g.color, c => g.color = c, endValue, duration);
        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            Col(g, () => g.color, c => g.color = c, endValue, duration);
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            Alpha(r, () => r.color, c => r.color = c, endValue, duration);
        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) =>
            Col(r, () => r.color, c => r.color = c, endValue, duration);
        public static Tweener DOFade(this Material m, float endValue, float duration) =>
            Alpha(m, () => m.color, c => m.color = c, endValue, duration);
        public static Tweener DOFade(this Material m, float endValue, string property, float duration) =>
            Alpha(m, () => m.GetColor(property), c => m.SetColor(property, c), endValue, duration);
        public static Tweener DOFade(this AudioSource a, float endValue, float duration) =>
            F(a, () => a.volume, v => a.volume = v, endValue, duration);

        // ---- Control by target
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DORewind(this Component target, bool includeDelay = true) => DOTween.Rewind(target, includeDelay);
        public static int DOComplete(this Material target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
