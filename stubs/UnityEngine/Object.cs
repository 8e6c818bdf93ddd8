// Stand-in for UnityEngine.Object: names, Unity's null for destroyed objects, Destroy at the end of the frame,
// DontDestroyOnLoad, and Instantiate cloning a hierarchy by constructor plus a copy of the serialised fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityHost;
#pragma warning disable SYSLIB0050 // [Serializable] and [NonSerialized] are what Unity's serialiser reads

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// A destroyed object is only equal to itself here, unlike Unity's Equals, which compares
        /// like the == operator, so a destroyed object equals null there.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj, float t = 0f) => Engine.DestroyLater(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            // The flag is set for an object anywhere in a hierarchy, unlike Unity, where
            // DontDestroyOnLoad only works on root GameObjects and components on them and only
            // warns otherwise.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Clone(original, parent, true, position, rotation);

        // ---- cloning ----

        static T Clone<T>(T original, Transform parent, bool placed, Vector3 pos, Quaternion rot) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject or a Component can be cloned here; any other Object throws this
            // exception, unlike Unity, which also instantiates ScriptableObjects and other assets.
            if (!src) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject/Component.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map)
            {
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            }
            if (parent != null) root.transform.SetParent(parent, false);
            if (placed)
            {
                root.transform.position = pos;
                root.transform.rotation = rot;
            }
            root.SetActive(src.activeSelf);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, s.transform is RectTransform);
            g.tag = s.tag;
            g.layer = s.layer;
            g.active = parent != null && s.activeSelf; // the root stays inactive until its fields are copied
            Transform st = s.transform, gt = g.transform;
            gt.localPosition = st.localPosition;
            gt.localRotation = st.localRotation;
            gt.localScale = st.localScale;
            if (st is RectTransform sr) ((RectTransform)gt).sizeDelta = sr.sizeDelta;
            if (parent != null)
            {
                gt.parentT = parent;
                parent.children.Add(gt);
            }
            map[s] = g;
            map[st] = gt;
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, gt, map);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> copyable = new Dictionary<Type, bool>();

        // Fields Unity serialises: public or [SerializeField], not static/readonly/const/[NonSerialized], of a kind it
        // can store. Plain (non-Object) classes of the engine stand-in keep their state in private fields: all are copied.
        static FieldInfo[] SerialisedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineData = !typeof(Object).IsAssignableFrom(t) && (t.Namespace ?? "").StartsWith("UnityEngine");
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || !Copyable(f.FieldType)) continue;
                    if (engineData || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) fields.Add(f);
                }
            }
            return fieldCache[type] = fields.ToArray();
        }

        static bool Copyable(Type t)
        {
            if (copyable.TryGetValue(t, out bool ok)) return ok;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)) ok = true;
            else if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) ok = false;
            else if (t.IsArray) ok = t.GetArrayRank() == 1 && Copyable(t.GetElementType());
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ok = Copyable(t.GetGenericArguments()[0]);
            else if ((t.Namespace ?? "").StartsWith("System")) ok = false;
            else ok = t.IsValueType || t.IsClass && !t.IsAbstract && ((t.Attributes & TypeAttributes.Serializable) != 0 || (t.Namespace ?? "").StartsWith("UnityEngine"));
            return copyable[t] = ok;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerialisedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map));
                    return nl;
            }
            Type t = v.GetType();
            if (Plain(t)) return v;
            object n = t.IsValueType ? v
                : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, map); // on a struct this writes into the box v itself, which is already a copy
            return n;
        }

        static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();

        // Primitives, enums and structs made only of them (Vector3, Color...) are copied whole by boxing.
        static bool Plain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum) return true;
            if (!t.IsValueType) return false;
            if (plain.TryGetValue(t, out bool ok)) return ok;
            plain[t] = false;
            ok = true;
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) ok &= Plain(f.FieldType);
            return plain[t] = ok;
        }
    }
}
