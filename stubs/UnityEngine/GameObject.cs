// Stand-in for UnityEngine.GameObject: its components (a Transform first), active state, tag, layer and the
// GetComponent* searches.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, dontDestroy, dying;

        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in its
        /// tag manager is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; internal set; }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !dying && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            active = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) ReplaceTransform();
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b) Engine.RefreshBehaviour(b);
            return c;
        }

        // AddComponent<RectTransform> turns the plain Transform into a RectTransform in place, as in Unity.
        void ReplaceTransform()
        {
            Transform old = transform;
            var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.gameObject = this;
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (Transform c in rt.children) c.parentT = rt;
            components[components.IndexOf(old)] = rt;
            old.destroyed = true;
            transform = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // Self first, then depth first; without includeInactive, objects not active in the hierarchy are skipped.
        internal void Tree(List<GameObject> into, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            into.Add(this);
            foreach (Transform c in transform.children) c.gameObject.Tree(into, includeInactive);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<GameObject>();
            Tree(list, includeInactive);
            foreach (GameObject g in list)
            {
                T t = g.GetComponent<T>();
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var tree = new List<GameObject>();
            Tree(tree, includeInactive);
            var list = new List<T>();
            foreach (GameObject g in tree) list.AddRange(g.GetComponents<T>());
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            if (!activeInHierarchy) return default;
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }
}
