// Stand-in for UnityEngine.Object: the base of every engine object (game objects, components, assets).
// Destroy is deferred to the end of the frame; afterwards the object compares equal to null.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 0;
        internal int m_instanceId;
        internal bool m_destroyed;
        string m_name = "";

        public Object()
        {
            m_instanceId = NextId();
        }

        internal static int NextId() { return System.Threading.Interlocked.Decrement(ref s_nextId); }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value ?? ""; }
        }

        public int GetInstanceID() { return m_instanceId; }

        /// <summary>
        /// Uses the short type name, giving "Cube (GameObject)", whereas Unity prints the type with
        /// its namespace, as "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return m_instanceId; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- creation and destruction ----
        public static Object Instantiate(Object original) { return Art.Clone(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Art.Clone(original, (position, rotation)); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Art.Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Art.Clone(original, (position, rotation)); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_dontDestroy = true;
        }

        // Actually destroys (end of frame, or DestroyImmediate). Assets just become null.
        internal virtual void DestroyNow() { m_destroyed = true; }
    }
}
