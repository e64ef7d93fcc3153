// Stand-in for the Unity player loop: scene roots, MonoBehaviour messages, coroutines, Invoke, Destroy, Instantiate.
//
// Host API (what the console player calls):
//   EngineLoop.RunFrame()      runs one frame: Start on new behaviours, FixedUpdate, Update, Invoke, coroutines,
//                              LateUpdate, OnGUI, end-of-frame coroutines, then pending Destroy calls.
//   EngineLoop.QuitRequested   set by Application.Quit(); the host stops calling RunFrame and calls Shutdown().
//   EngineLoop.Shutdown()      closes the app: OnApplicationQuit on every live behaviour, then destroys every scene
//                              object (OnDisable, OnDestroy).
//   EngineLoop.Roots           the scene's root GameObjects (for printing the screen).
//   EngineLoop.Log             where Debug.Log* writes (default standard error; set TextWriter.Null to silence).
//   Input.mousePosition = p; Input.SetMouseButton(0, true/false); Input.SetKey(KeyCode, bool)
//                              feed the pointer and keys (GetMouseButtonDown/Up report the change for one frame).
//   Resources.RootFolder       the Resources folder (else RESOURCES_DIR, else found upward from the working folder).
// Time runs from the clock; set Time.captureFramerate > 0 for a fixed step of 1/captureFramerate per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool QuitRequested { get; internal set; }
        public static IList<GameObject> Roots => roots.AsReadOnly();
        public static TextWriter Log { get; set; } = Console.Error;

        public static void RunFrame()
        {
            Time.Advance();
            for (bool any = true; any;)
            {
                any = false;
                foreach (var m in live.ToArray())
                {
                    if (m.started || !m.isActiveAndEnabled || m.destroyed) continue;
                    m.started = any = true;
                    var r = Invoke(m, "Start", null);
                    if (r is IEnumerator e) m.StartCoroutine(e);
                }
            }
            AndroidJavaObject.DeliverSent();
            // FixedUpdate runs exactly once per frame here, with no fixed time step. Unity runs it
            // zero or more times per frame on its fixed step.
            Each("FixedUpdate");
            Each("Update");
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.due) continue;
                if (i.rate >= 0) i.due += Math.Max(i.rate, 0.0001f); else invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method, null, false);
            }
            StepCoroutines(false);
            Each("LateUpdate");
            Each("OnGUI");
            StepCoroutines(true);
            foreach (var d in toDestroy.ToArray())
            {
                if (d.Value > Time.time) continue;
                toDestroy.Remove(d);
                if (d.Key) DestroyNow(d.Key);
            }
            Input.EndFrame();
        }

        public static void Shutdown()
        {
            foreach (var m in live.ToArray()) if (m) Call(m, "OnApplicationQuit", null, false);
            foreach (var g in roots.ToArray()) if (g) DestroyNow(g);
        }

        static void Each(string message)
        {
            foreach (var m in live.ToArray())
            {
                if (m.started && !m.destroyed && m.isActiveAndEnabled) Call(m, message, null, false);
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        static object Invoke(MonoBehaviour m, string name, object arg)
        {
            var mi = FindMethod(m.GetType(), name);
            if (mi == null) return null;
            try
            {
                var ps = mi.GetParameters();
                return mi.Invoke(m, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Calls a method by name as Unity's messages do; true when the behaviour has one.</summary>
        internal static bool Call(MonoBehaviour m, string name, object arg, bool coroutineToo)
        {
            if (FindMethod(m.GetType(), name) == null) return false;
            var r = Invoke(m, name, arg);
            if (coroutineToo && r is IEnumerator e) m.StartCoroutine(e);
            return true;
        }

        // ---- active state and lifecycle ----

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour m && !m.awoken && !m.destroyed)
            {
                m.awoken = true;
                live.Add(m);
                Call(m, "Awake", null, false);
            }
            if (c is MonoBehaviour e && e.enabled && !e.onEnabled && !e.destroyed && e.gameObject.activeInHierarchy)
            {
                e.onEnabled = true;
                Call(e, "OnEnable", null, false);
            }
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.isAsset || g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (now && !was) Activate(g);
            else if (was && !now) Deactivate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (!g.activeInHierarchy) return;
                Awaken(c);
            }
            foreach (var ch in g.transform.children.ToArray())
            {
                if (ch.gameObject.selfActive && g.activeInHierarchy) Activate(ch.gameObject);
            }
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c is MonoBehaviour m)
                {
                    StopCoroutines(m, x => true);
                    if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable", null, false); }
                }
            }
            foreach (var ch in g.transform.children.ToArray())
            {
                if (ch.gameObject.selfActive) Deactivate(ch.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || m.go == null || m.go.isAsset || !m.go.activeInHierarchy || m.destroyed) return;
            if (m.enabled) Awaken(m);
            else if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable", null, false); }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object o, float t) => toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                if (g.activeInHierarchy && !g.isAsset) Deactivate(g);
                DestroyTree(g);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                roots.Remove(g);
            }
            else if (o is Component c && c.go != null)
            {
                // Destroying a Transform removes its whole GameObject here. Unity refuses this
                // with an error and keeps the object.
                if (c is Transform) { DestroyNow(c.go); return; }
                if (c is MonoBehaviour m)
                {
                    StopCoroutines(m, x => true);
                    if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable", null, false); }
                    Finish(m);
                }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var ch in g.transform.children.ToArray()) DestroyTree(ch.gameObject);
            foreach (var c in g.comps.ToArray())
            {
                if (c is MonoBehaviour m) Finish(m);
                c.destroyed = true;
            }
            g.destroyed = true;
        }

        static void Finish(MonoBehaviour m)
        {
            invokes.RemoveAll(i => i.owner == m);
            foreach (var co in coroutines) if (co.owner == m) co.done = true;
            if (m.awoken && !m.destroyed) Call(m, "OnDestroy", null, false);
            live.Remove(m);
        }

        // ---- Invoke ----

        internal sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        internal static void AddInvoke(MonoBehaviour m, string name, float time, float rate) =>
            invokes.Add(new InvokeEntry { owner = m, method = name, due = Time.time + time, rate = rate });

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.owner == owner && which(c)) { c.done = true; coroutines.Remove(c); }
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) { coroutines.Remove(c); continue; }
                if ((c.wait is WaitForEndOfFrame) != endOfFrame || !Ready(c)) continue;
                Step(c);
                if (c.done) coroutines.Remove(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case null: return Time.frameCount > c.frame;
                case WaitForSeconds s: return Time.time >= c.until;
                case WaitForEndOfFrame _: return true;
                case Coroutine other: return other.done;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                default: return Time.frameCount > c.frame;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds s) c.until = Time.time + s.seconds;
                return;
            }
        }

        // ---- Instantiate ----

        internal static void Started(GameObject clone)
        {
            if (clone.activeInHierarchy) Activate(clone);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Resumes on the next frame (there is one fixed step per frame).</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        /// <summary>
        /// Progress is only ever 0 or 1 here, whereas Unity reports fractional progress while an
        /// operation loads.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    /// <summary>Instantiate: deep copy of a GameObject tree with its components and their serialized fields.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)CloneMember(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CopyTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, sc.GetType(), map);
            }
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            EngineLoop.Started(clone);
            return original is Component c ? (Object)map[c] : clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
            g.selfActive = src.selfActive;
            map[src] = g;
            var st = src.transform;
            g.transform.localPosition = st.localPosition;
            g.transform.localRotation = st.localRotation;
            g.transform.localScale = st.localScale;
            map[st] = g.transform;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                Component.NewOwner = g;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).SetEnabledSilently(b.enabled);
                g.comps.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in st.children.ToArray())
            {
                if (ch.destroyed) continue;
                var cg = CopyTree(ch.gameObject, map);
                EngineLoop.roots.Remove(cg);
                cg.transform.SetParentRaw(g.transform);
            }
            return g;
        }

        /// <summary>
        /// Any struct field passes this check here, because Serializable accepts every value type.
        /// Unity copies custom struct fields only when the struct is marked Serializable.
        /// </summary>
        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map));
                }
            }
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.FullName.StartsWith("System."));

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) nl.Add(Copy(x, map));
                return nl;
            }
            if (!v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
            var t = v.GetType();
            var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, v.GetType(), map);
            return n;
        }

        static object CloneMember(Object o) => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
    }
}
