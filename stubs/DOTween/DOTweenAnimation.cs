// Stand-in for DOTween Pro's DOTweenAnimation and DOTweenPath components (stub; not DOTween's code).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType
    {
        None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade,
        PunchPosition, PunchRotation, PunchScale, ShakePosition, ShakeRotation, ShakeScale
    }
}

namespace DG.Tweening
{
    // A tween described by its fields, made on Start (playing at once when autoPlay) or when played after a kill.
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Component target;                // the tweened component (default: this transform, or the fading graphic)
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isRelative;
        public bool isFrom;
        public bool autoPlay = true;
        public bool autoKill = true;
        public string id = "";
        public Vector3 endValueV3;
        public float endValueFloat;
        public Color endValueColor = Color.white;
        public bool optionalBool0;              // Scale: uniform scale to endValueFloat
        public int optionalInt0 = 10;           // punches and shakes: vibrato
        public float optionalFloat0 = 1;        // punches: elasticity
        public UnityEvent onComplete = new UnityEvent();
        [NonSerialized] public Tween tween;

        void Start() { if (tween == null) CreateTween(); }
        void OnDestroy() { tween?.Kill(); }

        public void CreateTween()
        {
            // The transform types always tween this object's own transform, and target is used
            // only by Fade and Color; DOTween Pro tweens the target component for these types too.
            var t = transform;
            float d = duration;
            Tweener tw;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tw = t.DOMove(endValueV3, d); break;
                case DOTweenAnimationType.LocalMove: tw = t.DOLocalMove(endValueV3, d); break;
                case DOTweenAnimationType.Rotate: tw = t.DORotate(endValueV3, d); break;
                case DOTweenAnimationType.LocalRotate: tw = t.DOLocalRotate(endValueV3, d); break;
                case DOTweenAnimationType.Scale: tw = t.DOScale(optionalBool0 ? Vector3.one * endValueFloat : endValueV3, d); break;
                case DOTweenAnimationType.PunchPosition: tw = t.DOPunchPosition(endValueV3, d, optionalInt0, optionalFloat0); break;
                case DOTweenAnimationType.PunchRotation: tw = t.DOPunchRotation(endValueV3, d, optionalInt0, optionalFloat0); break;
                case DOTweenAnimationType.PunchScale: tw = t.DOPunchScale(endValueV3, d, optionalInt0, optionalFloat0); break;
                case DOTweenAnimationType.ShakePosition: tw = t.DOShakePosition(d, endValueV3, optionalInt0); break;
                case DOTweenAnimationType.ShakeRotation: tw = t.DOShakeRotation(d, endValueV3, optionalInt0); break;
                case DOTweenAnimationType.ShakeScale: tw = t.DOShakeScale(d, endValueV3, optionalInt0); break;
                case DOTweenAnimationType.Fade: tw = Paint(true); break;
                case DOTweenAnimationType.Color: tw = Paint(false); break;
                default: tw = null; break;
            }
            tween = tw;
            if (tw == null) return;
            tw.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetRelative(isRelative).SetAutoKill(autoKill)
              .OnComplete(() => onComplete?.Invoke());
            if (isFrom) tw.From();
            if (!autoPlay) tw.Pause();
        }

        Tweener Paint(bool fade)
        {
            var c = target != null ? target : (Component)GetComponent<Graphic>() ?? (Component)GetComponent<CanvasGroup>() ?? GetComponent<SpriteRenderer>();
            if (c is CanvasGroup g) return fade ? g.DOFade(endValueFloat, duration) : null;
            if (c is Graphic gr) return fade ? gr.DOFade(endValueFloat, duration) : gr.DOColor(endValueColor, duration);
            if (c is SpriteRenderer sr) return fade ? sr.DOFade(endValueFloat, duration) : sr.DOColor(endValueColor, duration);
            return null;
        }

        bool Live => tween != null && tween.IsActive();

        /// <summary>
        /// Only this component's own tween is played here, and it is rebuilt first if it was killed
        /// or has ended; DOTween Pro's DOPlay plays the tweens on this game object instead.
        /// </summary>
        public void DOPlay() { if (!Live) CreateTween(); tween?.Play(); }
        public void DOComplete() { if (Live) tween.Complete(); }
        public void DOKill() { tween?.Kill(); tween = null; }
    }

    // Moves its transform along the waypoints (straight segments, constant speed); relative: waypoints are offsets
    // from where the object starts.
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool relative;
        public bool isLocal;
        public bool autoPlay = true;
        public bool autoKill = true;
        public List<Vector3> wps = new List<Vector3>();
        [NonSerialized] public Tween tween;

        void Start() { if (tween == null) CreateTween(); }
        void OnDestroy() { tween?.Kill(); }

        void CreateTween()
        {
            if (wps == null || wps.Count == 0) return;
            var t = transform;
            var tw = new Tweener(t, duration);
            var pts = new List<Vector3>();
            var len = new List<float>();
            tw.startup = () =>
            {
                Vector3 o = isLocal ? t.localPosition : t.position;
                pts.Clear(); len.Clear();
                pts.Add(o); len.Add(0);
                foreach (var w in wps)
                {
                    var p = relative ? o + w : w;
                    len.Add(len[len.Count - 1] + Vector3.Distance(pts[pts.Count - 1], p));
                    pts.Add(p);
                }
            };
            tw.apply = p =>
            {
                float total = len[len.Count - 1], at = Mathf.Clamp01(p) * total;
                int i = 1;
                while (i < len.Count - 1 && len[i] < at) i++;
                float seg = len[i] - len[i - 1];
                var pos = Vector3.LerpUnclamped(pts[i - 1], pts[i], seg > 0 ? (at - len[i - 1]) / seg : 1);
                if (isLocal) t.localPosition = pos; else t.position = pos;
            };
            tween = tw.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill);
            if (!autoPlay) tw.Pause();
        }
    }
}
