// Stand-in for DOTween (DG.Tweening), which no registry here serves: a small working replacement.
// A tween moves its value linearly from what it is when the tween starts (after its delay) to the
// end value, ticked by the engine stand-in's frame loop; a killed tween stops where it is.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum RotateMode { LocalAxisAdd }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal bool independentUpdate;
        internal Func<Action<float>> begin;
        Action<float> apply;

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>true: unscaled time, so the tween moves while timeScale is 0.</summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            independentUpdate = isIndependentUpdate;
            return this;
        }

        /// <summary>False once done, or once its target was destroyed.</summary>
        internal bool Tick()
        {
            if (target is UnityEngine.Object o && !o) return false;
            elapsed += independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < delay) return true;
            apply = apply ?? begin();
            float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
            apply(t);
            return t < 1;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween To(object target, Func<Action<float>> begin, float duration)
        {
            Tween t = new Tween { target = target, begin = begin, duration = duration };
            tweens.Add(t);
            return t;
        }

        internal static Tween To(object target, Func<float> get, Action<float> set, float endValue, float duration) =>
            To(target, () => { float from = get(); return t => set(from + (endValue - from) * t); }, duration);

        internal static void Tick()
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.Tick()) tweens.Remove(t);
        }

        public static int Kill(object target) => tweens.RemoveAll(t => t.target == target);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Material target, float endValue, float duration) =>
            DOTween.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tween DOFade(this AudioSource target, float endValue, float duration) =>
            DOTween.To(target, () => target.volume, v => target.volume = v, endValue, duration);

        public static Tween DOFillAmount(this Image target, float endValue, float duration) =>
            DOTween.To(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);

        /// <summary>Only the LocalAxisAdd mode that the game uses: turns by endValue about the local axes.</summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            DOTween.To(target, () => { Quaternion from = target.localRotation; return t => target.localRotation = from * Quaternion.Euler(endValue * t); }, duration);

        public static int DOKill(this object target, bool complete = false) => DOTween.Kill(target);
    }
}
