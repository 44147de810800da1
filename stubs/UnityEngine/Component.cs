// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: components on a GameObject, their
// lifecycle state, coroutines and Invoke by method name (the messages themselves are sent by EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awoken;      // Awake has run
        internal bool m_onEnabled;   // OnEnable delivered, OnDisable not yet
        internal bool m_started;     // Start has run (or is queued to run)

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }

        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
        public bool CompareTag(string tag) { return m_go.CompareTag(tag); }
        public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }

        // Whether the component takes part in the lifecycle (Behaviour: its enabled flag).
        internal virtual bool IsEnabled { get { return true; } }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (this is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            EngineHost.SendDisable(this);
            if (m_awoken) EngineHost.SendMessage(this, "OnDestroy");
            m_go.m_components.Remove(this);
            base.DestroyNow();
            EngineHost.ForgetBehaviour(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_destroyed || m_go == null || !m_awoken || !m_go.activeInHierarchy) return;
                if (value) EngineHost.SendEnable(this);
                else EngineHost.SendDisable(this);
            }
        }

        internal override bool IsEnabled { get { return m_enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // Coroutines run only while the object is active; the first step runs at once, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object[] args = value == null ? null : new object[] { value };
            IEnumerator routine = MessageTable.Call(this, methodName, args, typeof(IEnumerator)) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.m_methodName == methodName); }

        // Invoke by method name (private methods too, most derived class first).
        public void Invoke(string methodName, float time) { InvokeItem.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { InvokeItem.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { InvokeItem.Cancel(this, methodName); }
    }
}
