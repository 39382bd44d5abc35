// Stand-in for DOTween: a tween moves its transform toward the end value over its duration, once a
// frame from the player loop (linear: easing and loops are kept, not shaped).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine, InExpo }
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        public Ease ease;
        public int loops = 1;
        public LoopType loopType;
    }

    public static class ShortcutExtensions
    {
        private static Tween Run(Transform target, float duration, Action<float> apply)
        {
            var tween = new Tween();
            float elapsed = 0f;
            PlayerLoop.EveryFrame(() =>
            {
                if (target == null) return false;
                elapsed += Time.deltaTime;
                apply(duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration));
                return elapsed < duration;
            });
            return tween;
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            var from = target.position;
            return Run(target, duration, t => target.position = new Vector3(from.x, from.y + (endValue - from.y) * t, from.z));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return Run(target, duration, t => target.localScale = Vector3.Lerp(from, endValue, t));
        }

        /// <summary>
        /// The ease is only stored, so movement stays linear, unlike DOTween, which shapes it.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>
        /// Loops are only stored, so the tween plays once, unlike DOTween, which repeats it.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }
    }
}
