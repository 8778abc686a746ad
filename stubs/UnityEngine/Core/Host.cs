// Stand-in for Unity's player loop: object lists, messages by name, lifecycle, coroutines, Instantiate; plain, enough for the game's code to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Host
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour b, string m, double at)> Invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Object> Doomed = new List<Object>();
        internal static List<Component> Pending = new List<Component>();
        internal static int Defer, AssetDepth;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear()
        {
            foreach (var g in Objects)
            {
                g.dead = true;
                foreach (var c in g.comps) c.dead = true;
            }
            Objects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Doomed.Clear();
            Pending.Clear();
            Defer = AssetDepth = 0;
        }

        internal static bool InScene(GameObject g) => !g.dead && !g.isAsset && g.sd != null && g.sd.loaded && g.activeInHierarchy;

        internal static List<T> Live<T>()
        {
            var l = new List<T>();
            foreach (var g in Objects)
                if (InScene(g))
                    foreach (var c in g.comps)
                        if (!c.dead && c is T x) l.Add(x);
            return l;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != typeof(Behaviour) && t != null; t = t.BaseType)
                foreach (var x in t.GetMethods(All))
                    if (m == null && x.Name == name && x.GetParameters().Length <= 1) m = x;
            return methods[(type, name)] = m;
        }

        internal static object Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, b.GetType().Name + "." + name);
                return null;
            }
        }

        internal static void LogException(Exception e, string where)
        {
            string at = e.StackTrace?.Split('\n')[0].Trim();
            Console.WriteLine("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + " " + at);
        }

        internal static void Register(Component c)
        {
            if (c.go.isAsset) return;
            if (c is MonoBehaviour b) Behaviours.Add(b);
            if (Defer > 0) Pending.Add(c);
            else if (c.go.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || Object.IsNull(b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.en && !b.onEnabled && !Object.IsNull(b) && b.go.activeInHierarchy)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Flush()
        {
            while (Pending.Count > 0)
            {
                var list = Pending;
                Pending = new List<Component>();
                foreach (var c in list)
                    if (!Object.IsNull(c) && c.go.activeInHierarchy) Wake(c);
            }
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (g.isAsset || g.dead || was == now) return;
            if (now) Activate(g);
            else Deactivate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (Defer > 0) Pending.Add(c);
                else if (g.activeInHierarchy) Wake(c);
            foreach (var k in g.transform.kids.ToArray())
                if (k.go.self) Activate(k.go);
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour b) Disable(b);
            foreach (var k in g.transform.kids.ToArray())
                if (k.go.self) Deactivate(k.go);
        }

        static void Disable(MonoBehaviour b)
        {
            StopAll(b);
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Call(b, "OnDisable");
        }

        static void StopAll(MonoBehaviour b)
        {
            foreach (var c in Coroutines)
                if (c.owner == b) c.done = true;
        }

        internal static void MoveToScene(GameObject g, SceneData sd)
        {
            if (g.isAsset) return;
            g.sd = sd;
            foreach (var k in g.transform.kids) MoveToScene(k.go, sd);
        }

        internal static RectTransform Retransform(GameObject g)
        {
            var o = g.transform;
            var r = new RectTransform { go = g, lp = o.lp, lr = o.lr, ls = o.ls, p = o.p };
            if (o.p != null) o.p.kids[o.p.kids.IndexOf(o)] = r;
            foreach (var k in o.kids)
            {
                k.p = r;
                r.kids.Add(k);
            }
            g.comps[g.comps.IndexOf(o)] = r;
            g.transform = r;
            o.dead = true;
            return r;
        }

        internal static void Kill(Object o)
        {
            if (o.dead) return;
            if (o is GameObject g)
            {
                if (!g.isAsset && g.activeInHierarchy) Deactivate(g);
                KillTree(g);
                g.transform.p?.kids.Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && !c.go.isAsset)
                {
                    Disable(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.dead = true;
                c.go.comps.Remove(c);
            }
            else o.dead = true;
        }

        static void KillTree(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour b && b.awoken && !g.isAsset) Call(b, "OnDestroy");
            foreach (var k in g.transform.kids.ToArray()) KillTree(k.go);
            foreach (var c in g.comps) c.dead = true;
            g.dead = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (Object.IsNull(b) || b.go.isAsset || !b.go.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(b, routine);
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (c.frame >= Time.frames) return;
            if (c.wait is WaitForSeconds && Time.now < c.until - 1e-5) return;
            if (c.wait is Coroutine w && !w.done) return;
            if (c.wait is AsyncOperation op && !op.isDone) return;
            c.wait = null;
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e, c.owner.GetType().Name + " coroutine");
                    c.done = true;
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                c.frame = Time.frames;
                switch (top.Current)
                {
                    case IEnumerator e:
                        c.stack.Push(e);
                        continue;
                    case WaitForSeconds w:
                        c.wait = w;
                        c.until = Time.now + w.seconds;
                        return;
                    case Coroutine o when !o.done:
                        c.wait = o;
                        return;
                    case AsyncOperation op when !op.isDone:
                        c.wait = op;
                        return;
                    case Coroutine _:
                    case AsyncOperation _:
                        continue;
                    // Any other yielded value, null included, waits only until the next frame's
                    // coroutine pass after Update. Unity instead resumes WaitForEndOfFrame after
                    // rendering and WaitForFixedUpdate after the fixed step.
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Each call is one frame with exactly one FixedUpdate pass and one physics step of
        /// fixedDeltaTime. Unity runs as many fixed steps as the elapsed time needs, possibly none.
        /// OnGUI is also sent once here, while Unity sends it once per GUI event, at least for
        /// layout and repaint.
        /// </summary>
        internal static void Frame()
        {
            StartPhase();
            Each("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);
            Each("Update");
            foreach (var i in Invokes.ToArray())
            {
                if (Time.now < i.at - 1e-5) continue;
                Invokes.Remove(i);
                if (!Object.IsNull(i.b)) Call(i.b, i.m);
            }
            foreach (var c in Coroutines.ToArray())
                if (!c.done && !Object.IsNull(c.owner)) Resume(c);
            Coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            Each("OnGUI");
            while (Doomed.Count > 0)
            {
                var list = Doomed.ToArray();
                Doomed.Clear();
                foreach (var o in list) Kill(o);
            }
            Objects.RemoveAll(g => g.dead);
            Behaviours.RemoveAll(b => b.dead);
        }

        static bool Runs(MonoBehaviour b) => !b.dead && b.en && InScene(b.go);

        static void StartPhase()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var b in Behaviours.ToArray())
                {
                    if (b.started || !b.awoken || !Runs(b)) continue;
                    b.started = any = true;
                    if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            }
        }

        static void Each(string message)
        {
            foreach (var b in Behaviours.ToArray())
                if (b.started && Runs(b)) Call(b, message);
        }

        internal static T Clone<T>(T original, Transform parent, bool stays, Vector3? pos, Quaternion rot) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // An object outside any game object, such as a ScriptableObject, is copied member
                // by member, so its lists and nested objects stay shared with the original. Unity
                // instead copies their serialized data into new instances.
                var o = original.ShallowCopy();
                o.nm = original.name + "(Clone)";
                return (T)o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            Defer++;
            try
            {
                var g = CopyTree(src, map, pairs);
                g.nm = src.nm + "(Clone)";
                foreach (var (a, b) in pairs) CopyFields(a, b, map);
                if (parent != null) g.transform.SetParent(parent, stays);
                if (pos != null)
                {
                    g.transform.position = pos.Value;
                    g.transform.rotation = rot;
                }
            }
            finally
            {
                Defer--;
            }
            if (Defer == 0) Flush();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.nm) { tag = src.tag, layer = src.layer, isStatic = src.isStatic, self = src.self };
            map[src] = g;
            Transform st = src.transform, gt = st is RectTransform ? Retransform(g) : g.transform;
            gt.lp = st.lp;
            gt.lr = st.lr;
            gt.ls = st.ls;
            map[st] = gt;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.dead) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).en = b.en;
                g.comps.Add(n);
                map[c] = n;
                pairs.Add((c, n));
                Register(n);
            }
            foreach (var k in st.kids)
            {
                var kt = CopyTree(k.go, map, pairs).transform;
                kt.p = gt;
                gt.kids.Add(kt);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    var v = f.GetValue(src);
                    // Private fields without SerializeField, and dictionary fields, are copied too
                    // when their type passes Copied. Unity's Instantiate copies only serialized
                    // fields, so in a Unity clone such fields keep what the new instance's
                    // constructor gives them.
                    if (v == null || Copied(v.GetType())) f.SetValue(dst, Deep(v, map));
                }
        }

        internal static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))
                && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        internal static void Defaults(object o, int depth)
        {
            for (var t = o.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    var ft = f.FieldType;
                    if (!Serialized(f) || ft.IsValueType || f.GetValue(o) != null) continue;
                    object v = ft == typeof(string) ? ""
                        : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), new int[ft.GetArrayRank()])
                        : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(ft)
                        : depth < 7 && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && !(ft.Namespace ?? "").StartsWith("System")
                            && Copied(ft) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : null;
                    if (v == null) continue;
                    if (!(v is string || v is IList)) Defaults(v, depth + 1);
                    f.SetValue(o, v);
                }
        }

        static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();

        static bool Plain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum) return true;
            if (!t.IsValueType) return false;
            if (plain.TryGetValue(t, out var p)) return p;
            plain[t] = false;
            p = true;
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) p &= Plain(f.FieldType);
            return plain[t] = p;
        }

        static bool Copied(Type t)
        {
            return t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)
                || typeof(IList).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false)
                || (t.Namespace ?? "").StartsWith("UnityEngine") && !typeof(YieldInstruction).IsAssignableFrom(t);
        }

        static object Deep(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (Plain(t)) return v;
            if (!t.IsValueType && map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                map[v] = n;
                if (a.Rank == 1 && !Plain(t.GetElementType()))
                    for (int i = 0; i < n.Length; i++) n.SetValue(Deep(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (var e in l) n.Add(Deep(e, map));
                return n;
            }
            if (v is IDictionary d)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                map[v] = n;
                foreach (DictionaryEntry e in d) n[Deep(e.Key, map)] = Deep(e.Value, map);
                return n;
            }
            if (!Copied(t)) return v;
            var copy = Shallow(v);
            if (!t.IsValueType) map[v] = copy;
            for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                foreach (var f in b.GetFields(All))
                    if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) f.SetValue(copy, Deep(f.GetValue(v), map));
            return copy;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object Shallow(object v) => memberwise.Invoke(v, null);
    }
}
