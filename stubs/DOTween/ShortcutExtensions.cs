// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions for Transform and
// ShortcutExtensions46 for RectTransform and UI graphics). Each makes a tween on the target that
// reads its start value when it first runs; a tween on a null or destroyed target is killed
// silently.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }

        static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

        // Shortest turn from a to b, in degrees.
        static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        static Vector3 RotateFast(Vector3 from, Vector3 to, float p)
        {
            return new Vector3(from.x + DeltaAngle(from.x, to.x) * p, from.y + DeltaAngle(from.y, to.y) * p,
                from.z + DeltaAngle(from.z, to.z) * p);
        }

        // A tween of a vector (or of angles, turning the short way) read by get and written by set.
        internal static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, bool angles = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = get();
                return p => set(angles ? RotateFast(a, endValue, p) : Lerp(a, endValue, p));
            });
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float endValue)
        {
            return new Tweener(target, duration, () =>
            {
                float a = get();
                return p => set(Lerp(a, endValue, p));
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, v => target.position = snapping
                ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v, endValue);
        }

        /// <summary>
        /// DOTween's DOMoveX, DOMoveY, DOLocalMove and DOLocalMoveX also take an optional snapping
        /// flag, which these four lack.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.position.x, x => { Vector3 v = target.position; v.x = x; target.position = v; }, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.position.y, y => { Vector3 v = target.position; v.y = y; target.position = v; }, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.x, x => { Vector3 v = target.localPosition; v.x = x; target.localPosition = v; }, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue, true);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, true);
        }

        // Swings the local rotation by punch and back, vibrato times a second, dying out to the start;
        // the swings to the other side are elasticity (0..1) as large.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Tweener t = new Tweener(target, duration, () =>
            {
                Vector3 a = target.localEulerAngles;
                float swings = Math.Max(1f, vibrato * duration);
                return p =>
                {
                    // A sine that dies out with progress; DOTween's punch instead tweens through a
                    // row of keyframes of falling strength, so the curve between swings differs.
                    float s = (float)Math.Sin(2 * Math.PI * swings * p) * (1f - p);
                    if (s < 0f) s *= elasticity;
                    target.localEulerAngles = new Vector3(a.x + punch.x * s, a.y + punch.y * s, a.z + punch.z * s);
                };
            });
            t.m_ease = Ease.Linear;
            return t;
        }

        // Moves the local position to endValue while jumping numJumps times jumpPower high.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Tweener t = new Tweener(target, duration, () =>
            {
                Vector3 a = target.localPosition;
                int jumps = Math.Max(1, numJumps);
                return p =>
                {
                    float f = p * jumps;
                    f -= (float)Math.Floor(f);
                    if (p >= 1f) f = 0f;
                    Vector3 v = Lerp(a, endValue, p);
                    v.y += jumpPower * 4f * f * (1f - f);
                    target.localPosition = v;
                };
            });
            t.m_ease = Ease.Linear;
            Sequence s = DOTween.Sequence().Append(t);
            s.m_target = target;
            s.m_hasTarget = true;
            return s;
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class ShortcutExtensions46
    {
        /// <summary>
        /// DOTween's DOAnchorPos and DOAnchorPosY also take an optional snapping flag, which these
        /// lack.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () => target.anchoredPosition.y,
                y => { Vector2 v = target.anchoredPosition; v.y = y; target.anchoredPosition = v; }, endValue);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color a = target.color;
                return p => target.color = new Color(a.r + (endValue.r - a.r) * p, a.g + (endValue.g - a.g) * p,
                    a.b + (endValue.b - a.b) * p, a.a + (endValue.a - a.a) * p);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () => target.color.a,
                a => { Color c = target.color; c.a = a; target.color = c; }, endValue);
        }
    }
}
