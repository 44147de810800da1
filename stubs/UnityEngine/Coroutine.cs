// Stand-in for Unity coroutines: Coroutine, YieldInstruction, WaitForSeconds(Realtime), WaitForEndOfFrame, and the
// scheduler that resumes them (yield null: next frame; WaitForSeconds: scaled time; WaitForSecondsRealtime: real
// time; WaitForEndOfFrame; WWW/AsyncOperation: when done; a nested IEnumerator or Coroutine: when it ends). Also Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    /// <summary>
    /// Derives from YieldInstruction in this stub, while Unity's WaitForSecondsRealtime is a
    /// CustomYieldInstruction, an IEnumerator whose keepWaiting the engine polls each frame.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSecondsRealtime(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> s_all = new List<Coroutine>();

        internal MonoBehaviour m_owner;
        internal string m_methodName;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        object m_wait;            // what the coroutine waits on
        float m_until;
        int m_frame;              // frame of the last step

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_owner = owner, m_methodName = methodName };
            c.m_stack.Push(routine);
            s_all.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_all.ToArray())
                if (c.m_owner == (object)owner && !c.m_done && which(c)) c.Finish();
        }

        void Finish()
        {
            m_done = true;
            s_all.Remove(this);
        }

        // Resumes what is ready: the normal pass after Update, or the end-of-frame pass.
        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine c in s_all.ToArray())
            {
                if (c.m_done) continue;
                if (c.m_owner.m_destroyed) { c.Finish(); continue; }
                if ((c.m_wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (c.Ready()) c.Step();
            }
        }

        bool Ready()
        {
            object w = m_wait;
            if (w is WaitForEndOfFrame) return true;
            if (m_frame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= m_until;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= m_until;
            if (w is Coroutine co) return co.m_done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        void Step()
        {
            m_wait = null;
            m_frame = Time.frameCount;
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (m_done) return;   // stopped from inside
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { m_stack.Push(nested); continue; }
                if (cur is WaitForSeconds ws) m_until = Time.time + ws.m_seconds;
                if (cur is WaitForSecondsRealtime wr) m_until = Time.realtimeSinceStartup + wr.m_seconds;
                m_wait = cur;
                return;
            }
        }
    }

    // Invoke / InvokeRepeating by method name on scaled time.
    internal sealed class InvokeItem
    {
        static readonly List<InvokeItem> s_all = new List<InvokeItem>();

        MonoBehaviour m_owner;
        string m_method;
        float m_due;
        float m_repeat;

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_all.Add(new InvokeItem { m_owner = owner, m_method = method, m_due = Time.time + time, m_repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            s_all.RemoveAll(i => i.m_owner == (object)owner && (method == null || i.m_method == method));
        }

        internal static void Tick()
        {
            foreach (InvokeItem i in s_all.ToArray())
            {
                if (!s_all.Contains(i) || i.m_due > Time.time) continue;
                if (i.m_owner.m_destroyed) { s_all.Remove(i); continue; }
                if (i.m_repeat > 0f) i.m_due += i.m_repeat;
                else s_all.Remove(i);
                EngineHost.Guard(() => MessageTable.Call(i.m_owner, i.m_method, null, null));
            }
        }
    }
}
