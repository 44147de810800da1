// Stand-in for DOTween's tween types (DG.Tweening): Tween, Tweener, Sequence, TweenCallback and the
// Ease, LoopType and RotateMode settings. Tweens run on Time.deltaTime (see DOTween.cs); a tweener
// takes its start value when it first runs, is eased, loops (Restart or Yoyo) and calls OnComplete
// at its end; a sequence runs its tweens and callbacks on one timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Unset means the default: OutQuad for a tweener, linear time for a sequence.
    public enum Ease
    {
        /// <summary>
        /// DOTween's Ease also has the Quart, Quint, Circ, Elastic and Bounce families and the
        /// Flash eases, none of which exist here.
        /// </summary>
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InExpo, OutExpo, InOutExpo,
        InBack, OutBack, InOutBack
    }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this enum lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween also has FastBeyond360, WorldAxisAdd and LocalAxisAdd; with only Fast defined here,
    /// the shortcuts' mode argument changes nothing.
    /// </summary>
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal UnityEngine.Object m_target;
        internal bool m_hasTarget;              // made by a shortcut: dies with its target
        internal float m_duration;              // one loop
        internal int m_loops = 1;               // -1: forever
        internal LoopType m_loopType;
        internal Ease m_ease;
        internal bool m_autoKill = true;
        internal bool m_active = true;          // false once killed
        internal bool m_playing = true;
        internal bool m_started;
        internal bool m_fresh = true;           // the next forward move starts a pass
        internal bool m_complete;
        internal float m_time;                  // elapsed over all loops
        internal Sequence m_parent;
        internal TweenCallback m_onComplete;

        internal Tween()
        {
            DOTween.Add(this);
        }

        internal float FullDuration { get { return m_loops < 0 ? float.PositiveInfinity : m_duration * m_loops; } }

        internal bool TargetGone { get { return m_hasTarget && m_target == null; } }

        internal virtual void Startup() { }

        // Renders one pass from local time prev to cur (prev -1 or duration+1: the pass begins);
        // false when a target has been destroyed.
        internal abstract bool RenderLocal(float prev, float cur);

        internal virtual bool ResetPass() { return true; }

        int LoopOf(float t)
        {
            int l = (int)Math.Floor(t / m_duration);
            return m_loops > 0 && l >= m_loops ? m_loops - 1 : l;
        }

        bool RenderPass(int loop, float a, float b)
        {
            if (m_loopType == LoopType.Yoyo && (loop & 1) == 1)
            {
                a = m_duration - a;
                b = m_duration - b;
            }
            return RenderLocal(a, b);
        }

        // Moves to elapsed time t, forward or back, rendering what lies between and calling
        // OnComplete on reaching the end. False when a target has been destroyed.
        internal bool Goto(float t)
        {
            float full = FullDuration;
            if (t > full) t = full;
            if (t < 0f) t = 0f;
            if (!m_started)
            {
                if (TargetGone) return false;
                m_started = true;
                Startup();
            }
            float from = m_time;
            m_time = t;
            bool ok = true;
            if (m_duration <= 0f)
            {
                if (m_fresh) ok = RenderLocal(-1f, 0f);
                m_fresh = false;
            }
            else if (t >= from)
            {
                bool fresh = m_fresh;
                m_fresh = false;
                int lf = fresh ? 0 : LoopOf(from), lt = LoopOf(t);
                for (int l = lf; ok && l <= lt; l++)
                {
                    bool newPass = fresh || l != lf;
                    if (newPass && l > 0 && m_loopType == LoopType.Restart) ok = ResetPass();
                    float a = newPass ? -1f : from - l * m_duration;
                    float b = l == lt ? t - l * m_duration : m_duration;
                    ok = ok && RenderPass(l, a, b);
                }
            }
            else
            {
                int lt = LoopOf(t);
                float a = LoopOf(from) == lt ? from - lt * m_duration : m_duration + 1f;
                ok = RenderPass(lt, a, t - lt * m_duration);
                m_fresh = t <= 0f;
            }
            if (!ok) return false;
            if (!m_active) return true;     // killed by one of its callbacks
            if (t < full)
            {
                m_complete = false;
            }
            else if (!m_complete)
            {
                m_complete = true;
                if (m_onComplete != null) m_onComplete();
            }
            return true;
        }

        // One frame of a top-level tween.
        internal void Update(float dt)
        {
            if (!m_active || !m_playing) return;
            if (!Goto(m_time + dt))
            {
                m_active = false;       // target destroyed: killed without callbacks
                return;
            }
            if (m_complete && m_active && m_time >= FullDuration)
            {
                m_playing = false;
                if (m_autoKill) m_active = false;
            }
        }

        public void Kill(bool complete = false)
        {
            if (!m_active) return;
            if (complete && m_loops >= 0) Goto(FullDuration);
            m_active = false;
            m_playing = false;
        }

        /// <summary>
        /// includeDelay is ignored because no tween here can have a delay; DOTween's Restart also
        /// waits out a SetDelay when it is true.
        /// </summary>
        public void Restart(bool includeDelay = true)
        {
            if (!m_active) return;
            if (!Goto(0f))
            {
                m_active = false;
                return;
            }
            m_playing = true;
        }

        public void Rewind(bool includeDelay = true)
        {
            if (!m_active) return;
            if (!Goto(0f)) m_active = false;
            m_playing = false;
        }

        /// <summary>
        /// DOTween's Pause and Play are extension methods that return the tween for chaining; these
        /// return nothing, so a call chained after them does not compile.
        /// </summary>
        public void Pause()
        {
            m_playing = false;
        }

        public void Play()
        {
            if (m_active && !m_complete) m_playing = true;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> m_startup;     // reads the start value, gives the setter for eased progress
        Action<float> m_apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            m_target = target;
            m_hasTarget = true;
            m_duration = duration;
            m_startup = startup;
        }

        internal override void Startup()
        {
            m_apply = m_startup();
        }

        internal override bool RenderLocal(float prev, float cur)
        {
            if (TargetGone) return false;
            float p = m_duration > 0f ? Math.Clamp(cur / m_duration, 0f, 1f) : 1f;
            m_apply(Eases.Evaluate(m_ease == Ease.Unset ? Ease.OutQuad : m_ease, p));
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Entry
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Entry> m_entries = new List<Entry>();
        float m_lastInsert;

        internal Sequence() { }

        public Sequence Append(Tween t)
        {
            return Insert(m_duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(m_lastInsert, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t.m_parent != null || t == this) return this;
            t.m_parent = this;
            if (t.m_loops < 0) t.m_loops = 1;
            m_entries.Add(new Entry { start = atPosition, tween = t });
            m_lastInsert = atPosition;
            m_duration = Math.Max(m_duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_lastInsert = m_duration;
            m_duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            m_lastInsert = m_duration;
            m_entries.Add(new Entry { start = m_duration, callback = callback });
            return this;
        }

        internal override bool ResetPass()
        {
            for (int i = m_entries.Count - 1; i >= 0; i--)
            {
                Tween t = m_entries[i].tween;
                if (t != null && t.m_started && !t.Goto(0f)) return false;
            }
            return true;
        }

        internal override bool RenderLocal(float prev, float cur)
        {
            if (TargetGone) return false;
            if (cur >= prev)
            {
                for (int i = 0; i < m_entries.Count && m_active; i++)
                {
                    Entry e = m_entries[i];
                    if (e.callback != null)
                    {
                        if (prev < e.start && e.start <= cur) e.callback();
                        continue;
                    }
                    float end = e.start + e.tween.FullDuration;
                    if (cur < e.start || (prev >= end && e.tween.m_complete)) continue;
                    if (!e.tween.Goto(Math.Min(cur, end) - e.start)) return false;
                }
            }
            else
            {
                for (int i = m_entries.Count - 1; i >= 0; i--)
                {
                    Entry e = m_entries[i];
                    if (e.tween == null || !e.tween.m_started) continue;
                    float end = e.start + e.tween.FullDuration;
                    if (prev < e.start || cur > end) continue;
                    if (!e.tween.Goto(Math.Max(cur - e.start, 0f))) return false;
                }
            }
            return true;
        }
    }

    static class Eases
    {
        /// <summary>
        /// 1.70158 is DOTween's default Back overshoot, but DOTween's InOutBack multiplies it by
        /// 1.525 and Evaluate does not, so InOutBack overshoots less here.
        /// </summary>
        const float c_back = 1.70158f;

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                default: return t * t * ((c_back + 1) * t - c_back);
            }
        }

        // Each family after Linear comes as In, Out, InOut.
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease <= Ease.Linear) return t;
            int index = ease - Ease.InSine, family = index / 3;
            switch (index % 3)
            {
                case 0: return In(family, t);
                case 1: return 1f - In(family, 1f - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1f - In(family, 2 - 2 * t) / 2;
            }
        }
    }
}
