// Stand-in for UnityEngine.GameObject: a named object with a Transform and components, active flag,
// tag and layer. Objects that come from art (descriptions, placeholders) are "lenient": a missing child or
// component asked for is made blank (see Art). Objects made with new GameObject() are strict, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The component list always starts with the object's Transform, and lookups, SendMessage and
    /// destruction all walk that list and the tree that EngineHost keeps.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_lenient;
        internal bool m_dontDestroy;   // meaningful on roots
        internal bool m_asset;         // on the root of a loaded prefab: not in the scene, never awake
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool lenient, bool rect)
        {
            this.name = name;
            m_lenient = lenient;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_go = this;
            m_transform.m_awoken = true;
            m_components.Add(m_transform);
            EngineHost.AddRoot(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is stored and compared here, while Unity throws when a tag that is not
        /// defined in its tag list is set.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        public bool CompareTag(string tag) { return m_tag == tag; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = m_transform;
                for (; t.m_parent != null; t = t.m_parent)
                    if (!t.m_go.m_activeSelf) return false;
                return t.m_go.m_activeSelf && !t.m_go.m_asset && !m_destroyed;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object is silently ignored here; in Unity, touching a destroyed
            // GameObject throws a MissingReferenceException.
            if (m_activeSelf == value || m_destroyed) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            EngineHost.ActiveChanged(this, was);
        }

        // ---- components ----
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            if (m_lenient && typeof(Component).IsAssignableFrom(type)) return AddComponent(Art.ConcreteType(type));
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            foreach (GameObject go in EngineHost.Tree(this, true))
                foreach (Component c in go.m_components)
                    if (c is T t) return t;
            return GetComponent<T>();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = AttachComponent(type, true);
            if (c != null) EngineHost.Activate(c);
            return c;
        }

        // Adds a component without running its Awake/OnEnable (the caller activates it later).
        internal Component AttachComponent(Type type, bool fill)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) m_transform.BecomeRect();
                return m_transform;
            }
            if (type.IsAbstract)
            {
                Debug.LogError("Cannot add component of abstract type " + type.Name);
                return null;
            }
            if (Art.NeedsRect(type) && !(m_transform is RectTransform)) m_transform.BecomeRect();
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_go = this;
            m_components.Add(c);
            if (m_lenient && fill) Art.FillBlankFields(c);
            return c;
        }

        public void SendMessage(string methodName, object value)
        {
            object[] args = { value };
            bool found = false;
            foreach (Component c in m_components.ToArray())
                if (!c.m_destroyed && MessageTable.Find(c.GetType(), methodName, args) != null)
                {
                    found = true;
                    EngineHost.Guard(() => MessageTable.Call(c, methodName, args, null));
                }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                foreach (GameObject root in EngineHost.Roots())
                    if (root.m_activeSelf && root.name == path.Substring(0, slash))
                    {
                        Transform t = root.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject go in EngineHost.AllObjects(true))
                if (go.name == name) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined just gives an empty array in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineHost.AllObjects(true))
                if (go.m_tag == tag) list.Add(go);
            return list.ToArray();
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            bool wasActive = activeInHierarchy;
            List<GameObject> tree = EngineHost.Tree(this, true);
            if (wasActive) EngineHost.SendDisableTree(this);
            foreach (GameObject go in tree)
                foreach (Component c in go.m_components.ToArray())
                    if (c.m_awoken && !(c is Transform)) EngineHost.SendMessage(c, "OnDestroy");
            m_transform.Detach();
            EngineHost.RemoveRoot(this);
            foreach (GameObject go in tree)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                    EngineHost.ForgetBehaviour(c);
                }
            }
        }
    }
}
