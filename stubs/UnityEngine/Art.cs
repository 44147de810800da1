// Stand-in for Unity's serialized art: object descriptions (scenes, prefabs; the plain-text format
// that Descriptions reads), the leniency of art objects (a missing child or component asked for is made blank), and
// Instantiate's deep copy of an object tree with references inside the tree remapped to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Art
    {
        // ---- leniency ----

        // The concrete type GetComponent<T>() adds on an art object when T is abstract.
        internal static Type ConcreteType(Type t)
        {
            // Unity's GetComponent never adds a component and gives null when none is there; on
            // art objects this stub adds one instead, and for an abstract T it adds the concrete
            // type picked below, or T itself when no concrete type is named.
            if (!t.IsAbstract) return t;
            string name = t.Name == "Collider" ? "UnityEngine.BoxCollider"
                : t.Name == "Graphic" || t.Name == "MaskableGraphic" ? "UnityEngine.UI.Image"
                : t.Name == "Renderer" ? "UnityEngine.SpriteRenderer"
                : t.Name == "BaseInputModule" ? "UnityEngine.EventSystems.StandaloneInputModule" : null;
            return name == null ? t : typeof(Object).Assembly.GetType(name) ?? t;
        }

        // uGUI components live on RectTransforms.
        internal static bool NeedsRect(Type t) { return t.Namespace == "UnityEngine.UI" || t.Name == "Canvas"; }

        internal static Transform BlankChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name, true, true);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        // The serialized fields Unity would fill from the art: public or [SerializeField], not static.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
                        yield return f;
        }

        // On an art object: each serialized GameObject/Component field of a game component that is still
        // null gets a blank child named after the field (with that component).
        static int s_fillDepth;

        /// <summary>
        /// Unity leaves an unassigned serialized GameObject or Component field null; this stub
        /// instead fills it from the child found under the field's name, taking that child's
        /// GameObject or its component of the field's type.
        /// </summary>
        internal static void FillBlankFields(Component c)
        {
            if (s_fillDepth > 3) return;   // a class holding a field of its own type
            s_fillDepth++;
            try
            {
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    Type ft = f.FieldType;
                    if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                    if (f.GetValue(c) is Object o && o) continue;
                    Transform child = c.transform.Find(f.Name);
                    f.SetValue(c, ft == typeof(GameObject) ? child.gameObject : (object)child.gameObject.GetComponent(ft));
                }
            }
            finally { s_fillDepth--; }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, (Vector3, Quaternion)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // A shallow copy: Unity instantiates a non-GameObject object, such as a
                // ScriptableObject, by copying its serialized data, so the copy does not share
                // nested serializable classes, arrays or lists with the original, while here it
                // does.
                Object copy = (Object)MemberwiseCopy(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            EngineHost.Suspend(true);
            GameObject root;
            try
            {
                root = CopyTree(src, null, map);
                root.name = src.name + "(Clone)";
                if (pose.HasValue)
                {
                    root.transform.position = pose.Value.Item1;
                    root.transform.rotation = pose.Value.Item2;
                }
                foreach (KeyValuePair<Object, Object> p in map.ToList())
                    if (p.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)p.Value, map);
            }
            finally { EngineHost.Suspend(false); }
            if (root.activeInHierarchy) EngineHost.WakeTree(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.m_lenient, src.m_transform is RectTransform);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            Transform st = src.m_transform, t = go.m_transform;
            if (parent != null) t.SetParent(parent, false);
            // the copy's root takes the original's world position and rotation, and its local scale
            t.m_localPosition = parent == null ? st.position : st.m_localPosition;
            t.m_localRotation = parent == null ? st.rotation : st.m_localRotation;
            t.m_localScale = st.m_localScale;
            if (st is RectTransform sr && t is RectTransform r)
            {
                r.m_anchorMin = sr.m_anchorMin;
                r.m_anchorMax = sr.m_anchorMax;
                r.m_pivot = sr.m_pivot;
                r.m_sizeDelta = sr.m_sizeDelta;
            }
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.m_components)
                if (!(c is Transform) && !c.m_destroyed)
                {
                    Component copy = go.AttachComponent(c.GetType(), false);
                    if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                    map[c] = copy;
                }
            foreach (Transform child in st.m_children.ToArray()) CopyTree(child.m_go, t, map);
            return go;
        }

        // Game components: their serialized fields; the engine's own components: all their fields.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            IEnumerable<FieldInfo> fields = SerializedFields(from.GetType());
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.Assembly == typeof(Object).Assembly)
                    fields = fields.Concat(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            foreach (FieldInfo f in fields)
            {
                object v;
                if (TryCopyValue(f.GetValue(from), f.FieldType, map, 0, out v)) f.SetValue(to, v);
            }
        }

        // Values Unity serializes: primitives, strings, enums, structs, engine objects (remapped into the
        // copy), arrays and lists of those, [Serializable] classes. Anything else keeps the copy's own value.
        static bool TryCopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (typeof(Delegate).IsAssignableFrom(type) || depth > 7) return false;
            if (v == null) return !type.IsValueType;
            if (v is Object o)
            {
                Object m;
                if (map.TryGetValue(o, out m)) result = m;
                return true;
            }
            if (type.IsValueType || v is string) return true;
            if (v is Array arr)
            {
                Type et = arr.GetType().GetElementType();
                Array copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e;
                    if (!TryCopyValue(arr.GetValue(i), et, map, depth + 1, out e)) return false;
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v)
                {
                    object e;
                    if (!TryCopyValue(item, et, map, depth + 1, out e)) return false;
                    copy.Add(e);
                }
                result = copy;
                return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !(vt.Namespace ?? "").StartsWith("System"))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(vt);
                ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null) ctor.Invoke(copy, null);
                foreach (FieldInfo f in SerializedFields(vt))
                {
                    object e;
                    if (TryCopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out e)) f.SetValue(copy, e);
                }
                result = copy;
                return true;
            }
            return false;
        }

        static object MemberwiseCopy(Object o)
        {
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            Object copy = (Object)mc.Invoke(o, null);
            copy.m_instanceId = Object.NextId();
            return copy;
        }
    }
}
