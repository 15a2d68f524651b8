// A working replacement for the DOTween tween library (DG.Tweening), with the calls the game
// makes: tweens run on the engine's frame loop from the property's value when the tween starts
// (after its delay) to the end value, with the eases used, loops (Restart or Yoyo, -1 forever),
// OnStart and OnComplete (after the last loop), and DOKill by target without callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens live in one shared list that Register fills and whose frame hook it adds on the first
    /// tween. Each frame UpdateAll steps every live tween, and a tween reads its start value in
    /// Begin once its delay has passed. Complete and Kill only mark a tween killed, and the next
    /// step removes it from the list.
    /// </summary>
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InOutQuad, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static bool hooked;

        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onStart, onComplete;
        internal bool started, killed;

        internal abstract void Begin();
        internal abstract void Apply(float t);

        internal void Register()
        {
            if (!hooked)
            {
                hooked = true;
                Engine.afterUpdate += UpdateAll;
            }
            active.Add(this);
        }

        static void UpdateAll()
        {
            foreach (var tween in active.ToArray())
            {
                if (tween.killed) continue;
                if (tween.target is UnityEngine.Object o && !o) { tween.killed = true; continue; }
                tween.Update(Time.deltaTime);
            }
            active.RemoveAll(t => t.killed);
        }

        void Update(float dt)
        {
            elapsed += dt;
            if (elapsed < delay - 1e-5f) return;
            if (!started)
            {
                started = true;
                Begin();
                if (onStart != null) Engine.Safe(() => onStart(), "OnStart");
                if (killed) return;
            }
            float local = elapsed - delay;
            if (duration <= 0f || (loops >= 0 && local >= duration * loops - 1e-5f))
            {
                Complete();
                return;
            }
            int loop = (int)(local / duration);
            float t = (local - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            Apply(Evaluate(ease, t));
        }

        internal void Complete()
        {
            if (!started) { started = true; Begin(); }
            bool backAtStart = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
            Apply(backAtStart ? 0f : 1f);
            killed = true;
            if (onComplete != null) Engine.Safe(() => onComplete(), "OnComplete");
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (var tween in active.ToArray())
            {
                if (tween.killed || !ReferenceEquals(tween.target, target)) continue;
                count++;
                if (complete) tween.Complete();
                tween.killed = true;
            }
            return count;
        }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        Action<float> apply;

        Tweener(Action begin) { this.begin = begin; }

        internal override void Begin() => begin();
        internal override void Apply(float t) => apply?.Invoke(t);

        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            Tweener tween = null;
            tween = new Tweener(() =>
            {
                var from = get();
                tween.apply = t => set(lerp(from, end, t));
            }) { target = target, duration = duration };
            tween.Register();
            return tween;
        }

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration) =>
            To(target, get, set, end, duration, (a, b, t) => a + (b - a) * t);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => Tween.Kill(target, complete);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            Tweener.To(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, LerpV3);

        /// <summary>
        /// This stub ignores the snapping argument, so the position passes through fractional
        /// values. In DOTween, true rounds each value to a whole number.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            Tweener.To(target, () => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.Lerp);

        internal static Vector3 LerpV3(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
    }

    public static class DOTweenModuleUI
    {
        static Tweener Fade(object target, Func<Color> get, Action<Color> set, float endValue, float duration) =>
            Tweener.Float(target, () => get().a, a => { var c = get(); c.a = a; set(c); }, endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFade(this Text target, float endValue, float duration) =>
            Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            Tweener.To(target, () => target.color, c => target.color = c, endValue, duration, (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            Tweener.Float(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);

        /// <summary>
        /// As with DOMoveX, snapping is ignored here, unlike DOTween, which rounds the anchored
        /// position to whole numbers when it is true.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);

        /// <summary>Reveals the text a character at a time.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true) =>
            Tweener.To(target, () => 0, n => target.text = endValue.Substring(0, n), endValue.Length, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t));
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Tweener.Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
    }
}
