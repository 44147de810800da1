// Stand-in for Unity physics: colliders are boxes in their object's space (BoxCollider center/size,
// CapsuleCollider as its bounding box) scaled by the transform; Physics.Raycast hits the nearest box;
// OnTriggerEnter goes to both objects when two enabled colliders begin to overlap (checked each
// FixedUpdate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The box in the object's local space.
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        // World centre and the three half-edge vectors of the box.
        internal void WorldBox(out Vector3 c, out Vector3[] axes)
        {
            Transform t = transform;
            Vector3 lc = LocalCenter, half = LocalSize / 2f;
            c = t.TransformPoint(lc);
            axes = new[]
            {
                t.TransformPoint(lc + new Vector3(half.x, 0f, 0f)) - c,
                t.TransformPoint(lc + new Vector3(0f, half.y, 0f)) - c,
                t.TransformPoint(lc + new Vector3(0f, 0f, half.z)) - c,
            };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;   // 0 X, 1 Y, 2 Z

        internal override Vector3 LocalCenter { get { return center; } }

        internal override Vector3 LocalSize
        {
            get
            {
                // The capsule is treated as a box: the height, but never less than the diameter,
                // along the chosen axis, and the diameter on the other two axes. Its rounded ends
                // therefore act as solid corners, unlike Unity's true capsule shape.
                float d = 2f * radius, h = Math.Max(height, d);
                return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
            }
        }
    }

    public struct Ray
    {
        Vector3 m_direction;

        internal Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            m_direction = direction.normalized;
        }

        internal Vector3 origin { get; }
        internal Vector3 direction { get { return m_direction; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<long> s_touching = new HashSet<long>();

        internal static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in EngineHost.AllObjects(true))
                foreach (Component c in go.m_components)
                    if (c is Collider col && col.enabled) list.Add(col);
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider col in ActiveColliders())
            {
                // into the box's local space, where it is axis aligned
                Transform t = col.transform;
                Vector3 o = t.InverseTransformPoint(ray.origin);
                Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
                Vector3 min = col.LocalCenter - col.LocalSize / 2f, max = col.LocalCenter + col.LocalSize / 2f;
                // Because t0 starts at 0, a ray whose origin is inside a box hits it at distance
                // 0, whereas Unity's raycast does not detect a collider that contains the ray
                // origin.
                float t0 = 0f, t1 = float.MaxValue;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(di) < 1e-9f) { miss = oi < lo || oi > hi; continue; }
                    float a = (lo - oi) / di, b = (hi - oi) / di;
                    if (a > b) { float s = a; a = b; b = s; }
                    t0 = Math.Max(t0, a);
                    t1 = Math.Min(t1, b);
                    miss = t0 > t1;
                }
                if (miss || t0 >= best) continue;
                best = t0;
                hitInfo = new RaycastHit { collider = col };
            }
            return best < float.MaxValue;
        }

        // One fixed step: OnTriggerEnter for pairs that began to overlap.
        internal static void Step()
        {
            List<Collider> cols = ActiveColliders();
            int n = cols.Count;
            Vector3[] centers = new Vector3[n];
            Vector3[][] axes = new Vector3[n][];
            for (int i = 0; i < n; i++) cols[i].WorldBox(out centers[i], out axes[i]);
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> begun = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    // Any two enabled colliders on different objects can trigger, with no trigger
                    // flag or rigidbody needed, unlike Unity, which requires one of them to be a
                    // trigger and a rigidbody to be involved.
                    if (cols[i].m_go == cols[j].m_go || !Overlap(centers[i], axes[i], centers[j], axes[j])) continue;
                    long key = ((long)cols[i].GetInstanceID() << 32) ^ (uint)cols[j].GetInstanceID();
                    now.Add(key);
                    if (!s_touching.Contains(key)) begun.Add(new KeyValuePair<Collider, Collider>(cols[i], cols[j]));
                }
            // Only entering is reported: pairs that stop overlapping are just dropped, with no
            // OnTriggerExit or OnTriggerStay as Unity sends.
            s_touching = now;
            foreach (KeyValuePair<Collider, Collider> p in begun)
            {
                SendTrigger(p.Key, p.Value);
                SendTrigger(p.Value, p.Key);
            }
        }

        static void SendTrigger(Collider self, Collider other)
        {
            if (self.m_destroyed || other.m_destroyed) return;
            foreach (Component c in self.m_go.m_components.ToArray())
                if (!c.m_destroyed) EngineHost.SendMessage(c, "OnTriggerEnter", other);
        }

        // Separating-axis test of two oriented boxes given by centre and half-edge vectors.
        static bool Overlap(Vector3 ca, Vector3[] a, Vector3 cb, Vector3[] b)
        {
            List<Vector3> tests = new List<Vector3>(15);
            tests.AddRange(a);
            tests.AddRange(b);
            foreach (Vector3 u in a)
                foreach (Vector3 v in b)
                    tests.Add(Vector3.Cross(u, v));
            Vector3 d = cb - ca;
            foreach (Vector3 axis in tests)
            {
                if (axis.sqrMagnitude < 1e-12f) continue;
                float ra = 0f, rb = 0f;
                foreach (Vector3 u in a) ra += Math.Abs(Vector3.Dot(u, axis));
                foreach (Vector3 v in b) rb += Math.Abs(Vector3.Dot(v, axis));
                if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb) return false;
            }
            return true;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        const float nearClipPlane = 0.3f;

        // The enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in EngineHost.AllObjects(true))
                    foreach (Component c in go.m_components)
                        if (c is Camera cam && cam.enabled)
                        {
                            if (go.CompareTag("MainCamera")) return cam;
                            if (first == null) first = cam;
                        }
                // Falling back to the first enabled camera differs from Unity, whose Camera.main
                // gives null when no enabled camera is tagged MainCamera.
                return first;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }
        static float Aspect { get { return (float)Screen.width / Screen.height; } }

        // Screen pixels (origin bottom-left) -> a ray from the near plane through that point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (2f * position.x / Screen.width - 1f) * TanHalf * Aspect;
            float y = (2f * position.y / Screen.height - 1f) * TanHalf;
            Vector3 dir = new Vector3(x, y, 1f);
            Quaternion rot = transform.rotation;
            return new Ray(transform.position + rot * (dir * nearClipPlane), rot * dir);
        }

        // World -> screen pixels; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(v.z) < 1e-6f) v.z = 1e-6f;
            float x = (v.x / (v.z * TanHalf * Aspect) + 1f) * Screen.width / 2f;
            float y = (v.y / (v.z * TanHalf) + 1f) * Screen.height / 2f;
            return new Vector3(x, y, v.z);
        }
    }
}
