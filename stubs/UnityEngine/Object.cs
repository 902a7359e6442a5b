// Stand-in for the Unity engine (UnityEngine): Object (identity, null-equality of destroyed objects, Destroy, Find, Instantiate).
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
        internal static int NewId() { return ++nextId; }
        internal bool destroyed;
        string objName = "";

        public string name
        {
            get { return this is Component c ? c.go.name : objName; }
            set { if (this is Component c) c.go.name = value; else objName = value; }
        }

        internal static bool Alive(Object o) { return !(o is null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && !Alive(this); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { if (Alive(obj)) Engine.DestroyLater(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { if (Alive(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.go;
            if (go != null) go.transform.root.go.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

        static IEnumerable<Object> ActiveObjects()
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                yield return go;
                foreach (var c in go.components.ToArray()) yield return c;
            }
        }
        public static Object FindObjectOfType(Type type) { return ActiveObjects().FirstOrDefault(type.IsInstanceOfType); }
        public static T FindObjectOfType<T>() where T : Object { return ActiveObjects().OfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return ActiveObjects().OfType<T>().ToArray(); }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    // Unity's serializer: which fields it handles, the defaults it gives, and the copy Instantiate makes.
    static class Fields
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cloneCache = new Dictionary<Type, FieldInfo[]>(), ownCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> refStructs = new Dictionary<Type, bool>();

        internal static bool IsEngine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }
        static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && CanSerialize(t.GetElementType());
            if (IsList(t)) return CanSerialize(t.GetGenericArguments()[0]);
            if (t.IsValueType) return IsEngine(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
            return IsSerializableClass(t);
        }
        static bool IsBase(Type t) { return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour); }
        static bool SerializedByUser(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && CanSerialize(f.FieldType);
        }

        // Copied by Instantiate: every field of engine types, the serialized fields of the project's types.
        internal static FieldInfo[] ForClone(Type type)
        {
            if (cloneCache.TryGetValue(type, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && !IsBase(t); t = t.BaseType)
                l.AddRange(t.GetFields(Declared).Where(f => IsEngine(t) || SerializedByUser(f)));
            return cloneCache[type] = l.ToArray();
        }
        // The project's own public / [SerializeField] fields.
        static FieldInfo[] Own(Type type)
        {
            if (ownCache.TryGetValue(type, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && !IsBase(t); t = t.BaseType)
                if (!IsEngine(t)) l.AddRange(t.GetFields(Declared).Where(SerializedByUser));
            return ownCache[type] = l.ToArray();
        }
        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }
        internal static bool HasRefs(Type t)
        {
            if (!refStructs.TryGetValue(t, out var r))
                refStructs[t] = r = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsPrimitive && !f.FieldType.IsEnum);
            return r;
        }

        // Null [Serializable] objects, arrays and lists become empty ones, as the serializer leaves them.
        internal static void Defaults(object o, int depth = 0)
        {
            foreach (var f in Own(o.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t) || IsSerializableClass(t)) v = New(t);
                    else continue;
                    f.SetValue(o, v);
                }
                if (depth < 7 && IsSerializableClass(t) && !IsEngine(t)) Defaults(v, depth + 1);
            }
        }

        // Before the first Awake: unset engine-object fields get blank placeholders (child objects for GameObjects and components).
        internal static void Placeholders(MonoBehaviour b)
        {
            foreach (var f in Own(b.GetType()))
            {
                var t = f.FieldType;
                if (!IsEngine(t) || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract || !(f.GetValue(b) is null)) continue;
                Object v;
                // Unity leaves an unassigned engine-object field null; here each such GameObject
                // or component field becomes a new child GameObject named after the field,
                // parented without keeping world position and carrying the wanted component.
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    var g = new GameObject(f.Name);
                    g.tr.SetParent(b.go.tr, false);
                    v = t == typeof(GameObject) ? g : (Object)g.AddComponent(t);
                }
                else if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    v = (Object)Activator.CreateInstance(t, true);
                    v.name = f.Name;
                }
                else continue;
                f.SetValue(b, v);
            }
        }
    }

    sealed class Cloner
    {
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        readonly List<KeyValuePair<Component, Component>> comps = new List<KeyValuePair<Component, Component>>();

        internal static Object Clone(Object original)
        {
            var src = original as GameObject ?? (original as Component)?.go;
            if (src is null)
            {
                // Any other engine object is copied field by field shallowly here, so its
                // reference fields stay shared with the original, whereas Unity's Instantiate
                // copies such an object through its serializer.
                var o = (Object)memberwise.Invoke(original, null);
                o.id = Object.NewId();
                o.name = original.name + "(Clone)";
                return o;
            }
            var k = new Cloner();
            var root = k.Build(src, null);
            root.name = src.name + "(Clone)";
            foreach (var p in k.comps)
                foreach (var f in Fields.ForClone(p.Key.GetType())) f.SetValue(p.Value, k.Copy(f.GetValue(p.Key), 0));
            foreach (var p in k.comps) Engine.Added(p.Value);
            Engine.ActiveChanged(root, false);
            return (Object)k.map[original];
        }

        GameObject Build(GameObject s, Transform parent)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
            if (s.tr is RectTransform rt) { g.AddComponent<RectTransform>().CopyRect(rt); }
            g.tr.CopyFrom(s.tr);
            map[s] = g;
            map[s.tr] = g.tr;
            if (parent != null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                g.components.Add(n);
                map[c] = n;
                comps.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var ch in s.tr.children) Build(ch.go, g.tr);
            return g;
        }

        object Copy(object v, int depth)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Object || v is string) return v;
            if (v is Delegate d) return CopyDelegate(d);
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 10) return v;
            if (t.IsArray)
            {
                var a = (Array)v;
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), depth + 1), i);
                return n;
            }
            if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (var e in l) n.Add(Copy(e, depth + 1));
                return n;
            }
            if (t.IsValueType)
            {
                if (Fields.HasRefs(t)) foreach (var f in Fields.ForClone(t)) f.SetValue(v, Copy(f.GetValue(v), depth + 1));
                return v;
            }
            if (!Fields.IsSerializableClass(t)) return v;
            var o = Fields.New(t);
            // Recording the copy before filling it makes fields that share one serializable object
            // share its copy and lets cycles close, while Unity's serializer copies such plain
            // classes per field, so shared instances come out as separate copies there.
            map[v] = o;
            foreach (var f in Fields.ForClone(t)) f.SetValue(o, Copy(f.GetValue(v), depth + 1));
            return o;
        }

        // Listeners keep pointing into the copy: a target inside the hierarchy, or a closure holding such objects.
        Delegate CopyDelegate(Delegate d)
        {
            var list = d.GetInvocationList();
            if (list.Length > 1) return Delegate.Combine(list.Select(CopyDelegate).ToArray());
            var target = d.Target;
            if (target == null) return d;
            var nt = map.TryGetValue(target, out var m) ? m : target is Object ? target : CopyClosure(target);
            return ReferenceEquals(nt, target) ? d : Delegate.CreateDelegate(d.GetType(), nt, d.Method);
        }
        object CopyClosure(object c)
        {
            if (!c.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) return c;
            if (map.TryGetValue(c, out var done)) return done;
            var n = memberwise.Invoke(c, null);
            map[c] = n;
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var v = f.GetValue(c);
                if (v == null) continue;
                if (map.TryGetValue(v, out var m)) f.SetValue(n, m);
                else if (v.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) f.SetValue(n, CopyClosure(v));
            }
            return n;
        }
    }
}
