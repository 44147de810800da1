// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent lists of listeners
// (AddListener, RemoveAllListeners, Invoke).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<System.Delegate> m_listeners = new List<System.Delegate>();

        public void RemoveAllListeners() { m_listeners.Clear(); }

        // Listeners added or removed while the event runs take effect on the next Invoke.
        internal System.Delegate[] Snapshot() { return m_listeners.ToArray(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void Invoke()
        {
            foreach (System.Delegate d in Snapshot()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (System.Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
