// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components, activation and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Models only components, activation and hierarchy walks; Unity's tag, layer, Find and
    /// SendMessage members have no counterpart here.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfFlag = true, assetFlag;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)comps[0];
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy);
        internal bool isAsset => assetFlag || (transform.m_parent != null && transform.m_parent.gameObject.isAsset);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b) Engine.Sync(b);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();

        internal List<GameObject> Walk(bool includeInactive = true)
        {
            var list = new List<GameObject>();
            if (!includeInactive && !activeInHierarchy) return list;
            list.Add(this);
            foreach (var ch in transform.children.ToList()) list.AddRange(ch.gameObject.Walk(includeInactive));
            return list;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go?.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true, awoken, started, onEnabled;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; Engine.Sync(this); }
        }
        public bool isActiveAndEnabled => onEnabled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        /// <summary>
        /// Only the Coroutine overload exists here, whereas Unity also accepts an IEnumerator or a
        /// method name.
        /// </summary>
        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.Finish(routine); }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }
}
