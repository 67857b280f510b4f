// Stand-in for DOTween (DG.Tweening), the tween library the game moves and scales its objects with.
// A small working replacement: each tween really moves its value over game time, driven every frame
// by a hidden runner object of the engine stand-in. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only five eases exist here, while DOTween's Ease has many more; OutQuad is the default in
    /// both.
    /// </summary>
    public enum Ease { Linear, InBack, OutBack, OutQuad, InOutSine }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action<float> apply;
        internal bool killed;

        // moves the value to where it is after dt more seconds; false once the tween is over
        internal bool Advance(float dt)
        {
            elapsed += dt;
            int round = duration > 0 ? (int)(elapsed / duration) : int.MaxValue;
            bool over = loops >= 0 && round >= loops;
            float t = over ? 1f : (elapsed - round * duration) / duration;
            if (over && loopType == LoopType.Yoyo && loops % 2 == 0) t = 0f;
            else if (!over && loopType == LoopType.Yoyo && round % 2 == 1) t = 1f - t;
            apply(Evaluate(t));
            return !over;
        }

        float Evaluate(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2;
                default: return t;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        // loops -1: forever
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTweenRunner.Add(target, duration, t => target.position = start + (endValue - start) * t);
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.position.x;
            return DOTweenRunner.Add(target, duration, t => target.position = new Vector3(start + (endValue - start) * t, target.position.y, target.position.z));
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.position.y;
            return DOTweenRunner.Add(target, duration, t => target.position = new Vector3(target.position.x, start + (endValue - start) * t, target.position.z));
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.localPosition.x;
            return DOTweenRunner.Add(target, duration, t =>
            {
                float x = start + (endValue - start) * t;
                target.localPosition = new Vector3(snapping ? (float)Math.Round(x) : x, target.localPosition.y, target.localPosition.z);
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTweenRunner.Add(target, duration, t => target.localScale = start + (endValue - start) * t);
        }

        // shakes the rotation around its start by punch, vibrato times, fading out, and comes back
        public static Tween DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = target.localEulerAngles;
            return DOTweenRunner.Add(target, duration, t =>
            {
                float swing = t >= 1f ? 0f : (float)Math.Sin(t * vibrato * Math.PI) * (1f - t) * Math.Min(1f, elasticity);
                target.localEulerAngles = start + punch * swing;
            }).SetEase(Ease.Linear);
        }

        /// <summary>
        /// The complete flag is ignored here: killed tweens stop where they are. DOTween, with
        /// complete set to true, first moves them to their end values.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTweenRunner.Kill(target.transform);
        }
    }

    // the hidden object whose Update drives every tween
    public class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(Transform target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static int Kill(Transform target)
        {
            int killed = 0;
            foreach (var tween in tweens)
            {
                if (tween.target == target && !tween.killed)
                {
                    tween.killed = true;
                    killed++;
                }
            }
            return killed;
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed || tween.target == null || !tween.Advance(Time.deltaTime))
                    tweens.Remove(tween);
            }
        }
    }
}
