// Stand-in for DOTween (DG.Tweening): a small working tween engine, written from what the scripts
// call. A tween waits out its delay, takes its start value, calls OnStart, moves the value every
// frame by the eased share of its time, sets the end value and calls OnComplete. The engine's
// frame loop steps it; a tween whose target is destroyed, or that is killed, is dropped without a
// word.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InOutQuad, InOutCubic, OutCubic, OutExpo, InExpo, OutBack, InOutBack, OutBounce }

    public enum RotateMode { Fast }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal readonly UnityEngine.Object m_target;
        internal bool m_killed;
        readonly float m_duration;
        readonly Func<Action<float>> m_begin;
        Action<float> m_apply;
        float m_delay, m_elapsed;
        Ease m_ease = Ease.OutQuad;
        TweenCallback m_onStart, m_onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            m_target = target;
            m_duration = duration;
            m_begin = begin;
            DOTween.s_tweens.Add(this);
        }

        public Tweener SetEase(Ease ease) { m_ease = ease; return this; }
        public Tweener SetDelay(float delay) { m_delay = delay; return this; }
        public Tweener OnStart(TweenCallback action) { m_onStart = action; return this; }
        public Tweener OnComplete(TweenCallback action) { m_onComplete = action; return this; }

        /// <summary>False once the tween is over.</summary>
        internal bool Step(float deltaTime)
        {
            if (!m_target || m_killed) return false;
            m_elapsed += deltaTime;
            if (m_elapsed < m_delay) return true;
            if (m_apply == null)
            {
                m_apply = m_begin();
                m_onStart?.Invoke();
            }
            float t = m_duration <= 0 ? 1 : Math.Min(1f, (m_elapsed - m_delay) / m_duration);
            m_apply(t >= 1 ? 1 : Evaluate(m_ease, t));
            if (t < 1) return true;
            m_onComplete?.Invoke();
            return false;
        }

        static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
                case Ease.OutExpo: return 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutBack: return 1 + (c1 + 1) * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? (float)Math.Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2) / 2
                        : ((float)Math.Pow(2 * t - 2, 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
                case Ease.OutBounce:
                    const float n1 = 7.5625f, d1 = 2.75f;
                    if (t < 1 / d1) return n1 * t * t;
                    if (t < 2 / d1) return n1 * (t -= 1.5f / d1) * t + 0.75f;
                    if (t < 2.5f / d1) return n1 * (t -= 2.25f / d1) * t + 0.9375f;
                    return n1 * (t -= 2.625f / d1) * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> s_tweens = new List<Tweener>();

        internal static void Step(float deltaTime)
        {
            foreach (var tween in s_tweens.ToArray())
            {
                bool running = false;
                Engine.Guard(() => running = tween.Step(deltaTime));
                if (!running) s_tweens.Remove(tween);
            }
        }

        internal static void Clear() => s_tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = get(), to = end(from);
                return k => set(Vector3.LerpUnclamped(from, to, k));
            });

        static Tweener Turn(Transform t, float duration, Func<Quaternion> get, Action<Quaternion> set, Vector3 endEuler) =>
            new Tweener(t, duration, () =>
            {
                Quaternion from = get(), to = Quaternion.Euler(endEuler);
                return k => set(Quaternion.Lerp(from, to, k));
            });

        static Tweener Fade(UnityEngine.Object target, float duration, Func<Color> get, Action<Color> set, float alpha) =>
            new Tweener(target, duration, () =>
            {
                Color from = get();
                return k => set(new Color(from.r, from.g, from.b, from.a + (alpha - from.a) * k));
            });

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Move(t, duration, () => t.position, v => t.position = v, _ => endValue);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Move(t, duration, () => t.localPosition, v => t.localPosition = v, _ => endValue);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            Move(t, duration, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z),
                from => new Vector3(from.x, endValue, from.z));

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Move(t, duration, () => t.localScale, v => t.localScale = v, _ => endValue);

        /// <summary>RotateMode.Fast: the shortest way.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Turn(t, duration, () => t.rotation, q => t.rotation = q, endValue);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) =>
            Turn(t, duration, () => t.localRotation, q => t.localRotation = q, endValue);

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            Fade(r, duration, () => r.color, c => r.color = c, endValue);

        public static Tweener DOFade(this Material m, float endValue, float duration) =>
            Fade(m, duration, () => m.color, c => m.color = c, endValue);

        public static Tweener DOFade(this Image i, float endValue, float duration) =>
            Fade(i, duration, () => i.color, c => i.color = c, endValue);

        /// <summary>
        /// snapping is ignored here; in DOTween, true rounds the values to whole numbers.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            Move(t, duration, () => new Vector3(t.anchoredPosition.x, t.anchoredPosition.y, 0),
                v => t.anchoredPosition = new Vector2(v.x, v.y), _ => new Vector3(endValue.x, endValue.y, 0));

        /// <summary>Random offsets within the strength, fading out, ending where it began.</summary>
        public static Tweener DOShakeAnchorPos(this RectTransform t, float duration, Vector2 strength, int vibrato = 10, float randomness = 90) =>
            new Tweener(t, duration, () =>
            {
                // vibrato and randomness are ignored, and a fresh offset is drawn every frame; in
                // DOTween, vibrato sets how often it shakes and randomness how far the direction
                // varies.
                Vector2 from = t.anchoredPosition;
                return k => t.anchoredPosition = k >= 1 ? from : from + new Vector2(
                    UnityEngine.Random.Range(-strength.x, strength.x), UnityEngine.Random.Range(-strength.y, strength.y)) * (1 - k);
            }).SetEase(Ease.Linear);

        /// <summary>Stops the target's tweens where they are, with no OnComplete.</summary>
        public static void DOKill(this Component target)
        {
            // Nothing is returned, unlike DOTween's DOKill, which returns how many tweens it
            // killed; its complete argument, which finishes them first, is also missing.
            foreach (var tween in DOTween.s_tweens) if (tween.m_target == target) tween.m_killed = true;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Declared only so that the namespaces the scripts name exist.</summary>
    public struct VectorOptions { }
}
