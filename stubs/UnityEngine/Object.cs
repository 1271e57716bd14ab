// Stand-in for UnityEngine.Object: identity, Unity's "fake null", Instantiate (hierarchy clone), Destroy, FindObjectOfType.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;

        /// <summary>
        /// Only the single-argument Instantiate exists; Unity's overloads taking a parent, position
        /// or rotation have no counterpart.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.QueueDestroy(obj); }
        /// <summary>
        /// Does nothing here, unlike Unity, which moves the root object out of the active scene so
        /// it survives loading another; Engine.Reset destroys it like any other object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => Engine.SceneObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => type.IsInstanceOfType(g) ? new Object[] { g } : g.comps.Where(type.IsInstanceOfType).Cast<Object>()).ToArray();

        // ---- cloning like Unity: new instances, serialized fields copied, references inside the hierarchy remapped
        static Object Clone(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Objects that are neither GameObjects nor components are copied with
                // MemberwiseClone, so every field is copied whether serialized or not, and arrays,
                // lists and nested objects stay shared with the original. Unity copies serialized
                // data into new instances instead.
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.hold++;
            try
            {
                root = CloneGo(src, map);
                foreach (var kv in map.ToList())
                    if (kv.Key is Component sc) Ser.CopyFields(sc, kv.Value, map, 0);
                root.name = src.name + "(Clone)";
            }
            finally { Engine.hold--; }
            Engine.Refresh(root);
            return map[original];
        }

        static GameObject CloneGo(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.activeSelfFlag = src.activeSelfFlag;
            var st = src.transform;
            var t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[src] = go; map[st] = t;
            foreach (var c in src.comps.Skip(1).ToList())
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                go.Attach(n);
                map[c] = n;
            }
            foreach (var child in st.children.ToList())
            {
                var cg = CloneGo(child.gameObject, map);
                cg.transform.m_parent = t;
                t.children.Add(cg.transform);
            }
            return go;
        }
    }

    // Unity's serialization rules, shared by Instantiate and JsonUtility.
    internal static class Ser
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Type[] stops = { typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        public static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var fs)) return fs;
                var types = new List<Type>();
                for (var x = type; x != null && !stops.Contains(x); x = x.BaseType) types.Insert(0, x);
                fs = types.SelectMany(x => x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                    .ToArray();
                return cache[type] = fs;
            }
        }

        public static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        public static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

        public static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t)) return IsSerializable(ElementType(t));
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System");
        }

        public static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        public static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
        }

        static object Copy(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(declared))
                return v is Object o && map.TryGetValue(o, out var m) ? m : v;
            if (v == null)
            {
                if (declared == typeof(string)) return "";
                if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
                if (depth > 7) return null;
                v = New(declared);
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var et = t.GetElementType();
                var n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), et, map, depth + 1), i);
                return n;
            }
            if (IsList(t))
            {
                var et = ElementType(t);
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) n.Add(Copy(e, et, map, depth + 1));
                return n;
            }
            var copy = t.IsValueType ? v : New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
