// Stand-in for Unity's GameObject, Component and Behaviour: plain, enough for the game's code to run.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal SceneData sd;
        internal bool isAsset, self = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            nm = name;
            isAsset = Host.AssetDepth > 0;
            transform = new Transform { go = this };
            comps.Add(transform);
            if (isAsset) return;
            sd = SceneManager.Target();
            Host.Objects.Add(this);
        }

        public Transform transform { get; internal set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.p == null || transform.p.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            Host.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
                return transform as RectTransform ?? Host.Retransform(this);
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            Host.Defaults(c, 0);
            comps.Add(c);
            Host.Register(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps)
                if (!c.dead && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (!c.dead && c is T x) return x;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in comps)
                if (!c.dead && c is T x) l.Add(x);
            return l.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(this, l, includeInactive);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var a = GetComponentsInChildren<T>();
            return a.Length > 0 ? a[0] : default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.p)
            {
                if (!t.go.activeInHierarchy) continue;
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        static void Collect<T>(GameObject g, List<T> l, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (var c in g.comps)
                if (!c.dead && c is T x) l.Add(x);
            foreach (var k in g.transform.kids) Collect(k.go, l, inactive);
        }

        /// <summary>
        /// The options are ignored, and nothing checks whether this game object is active, whereas
        /// Unity sends no message to an inactive game object.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour b && !b.dead && b.enabled) Host.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag => go.tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool en = true;

        /// <summary>
        /// Unlike Unity's enabled, this has no setter, so game code cannot switch a behaviour off.
        /// The flag changes only through the internal field, as Instantiate does when it copies a
        /// behaviour.
        /// </summary>
        public bool enabled => en;
    }
}
