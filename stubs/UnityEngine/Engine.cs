// Stand-in for the Unity engine: the player loop, life cycle, Instantiate/Destroy, coroutines, Time, Input and EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>What the host and the tests drive the engine with.</summary>
    public static class EngineHost
    {
        public static void StartScene() => Engine.StartScene();
        public static void Frame() => Engine.Frame();

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Frame();
        }

        public static void SetKey(KeyCode key, bool held) => Input.Set(key, held);
        public static void ClickGui(string label) => GUILayout.click = label;

        public static void AddAsset(string path, Object asset)
        {
            Resources.assets[path] = asset;
            if (asset is GameObject g) Engine.MarkAsset(g);
        }

        public static IEnumerable<GameObject> SceneObjects => Engine.objects.ToList();
        public static void Reset() => Engine.Reset();
    }

    static class Engine
    {
        internal static readonly List<Object> all = new List<Object>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour b, string m, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(Object o, double at)> timed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double time;
        static double acc;
        static bool running;

        internal static void Reset()
        {
            foreach (var o in all) o.destroyed = true;
            all.Clear();
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            doomed.Clear();
            timed.Clear();
            Resources.assets.Clear();
            running = false;
            time = acc = 0;
            Time.Reset();
            Input.Reset();
            GUILayout.click = null;
            EventSystems.Pointer.Reset();
            Physics2D.Reset();
            PlayerPrefs.Reset();
            Random.Reset();
            Application.Reset();
            RenderTexture.active = null;
            Screen.sleepTimeout = -2;
        }

        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
            {
                for (var b = t; b != null && m == null; b = b.BaseType)
                {
                    m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                }
                methods[(t, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message method by name if the class has it; an exception is logged, as Unity does.</summary>
        internal static void Call(Object target, string name, params object[] args)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(target, args);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && !b.disabled && b.go.activeInHierarchy;
        static List<T> All<T>() => objects.SelectMany(g => g.comps.OfType<T>()).ToList();

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static void AwakeObject(GameObject g)
        {
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToList())
            {
                if (!b.destroyed && g.activeInHierarchy) Awake(b);
            }
        }

        static void AwakeTree(GameObject g)
        {
            if (!running || g.asset || g.destroyed || !g.activeInHierarchy) return;
            AwakeObject(g);
            foreach (var c in g.transform.children.ToList()) AwakeTree(c.go);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            // Only Awake is sent when an object becomes active, and only its coroutines are
            // stopped when it becomes inactive. Unity also sends OnEnable and OnDisable at these
            // points.
            if (!was && now) AwakeTree(g);
            if (was && !now) Stop(c => !c.owner.go.activeInHierarchy);
        }

        internal static void MarkAsset(GameObject g)
        {
            g.asset = true;
            objects.Remove(g);
            foreach (var c in g.transform.children) MarkAsset(c.go);
        }

        static Component NewComponent(GameObject g, Type t)
        {
            var k = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var c = (Component)(k != null ? k.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t));
            if (k == null) all.Add(c);
            c.go = g;
            g.comps.Add(c);
            return c;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>What Unity's serializer gives a new component: a List or a plain [Serializable] class.</summary>
        static bool AutoNew(Type t) => IsList(t) || t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
            && t.GetConstructor(Type.EmptyTypes) != null;

        internal static Component AddComponent(GameObject g, Type t)
        {
            var c = NewComponent(g, t);
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) == null && AutoNew(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            if (c is MonoBehaviour b && running && !g.asset && g.activeInHierarchy) Awake(b);
            return c;
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original is Component oc ? oc.go : original as GameObject;
            if (src is null)
            {
                var o = original.Copy();
                all.Add(o);
                return (T)o;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CopyTree(src, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            root.name = src.name + "(Clone)";
            var rt = root.transform;
            if (parent is null)
            {
                rt.localPosition = src.transform.position;
                rt.localRotation = src.transform.rotation;
            }
            else
            {
                rt.m_Parent = parent;
                parent.children.Add(rt);
                if (parent.go.asset) MarkAsset(root);
            }
            AwakeTree(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            Transform st = s.transform;
            var g = new GameObject(s.name, st is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = s.tag, self = s.self };
            var gt = g.transform;
            map[s] = g;
            map[st] = gt;
            gt.localPosition = st.localPosition;
            gt.localRotation = st.localRotation;
            gt.localScale = st.localScale;
            if (st is RectTransform sr && gt is RectTransform gr)
            {
                gr.offsetMin = sr.offsetMin;
                gr.offsetMax = sr.offsetMax;
            }
            foreach (var c in s.comps.Where(c => !(c is Transform)))
            {
                var d = NewComponent(g, c.GetType());
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var ch in st.children)
            {
                var ct = CopyTree(ch.go, map, pairs).transform;
                ct.m_Parent = gt;
                gt.children.Add(ct);
            }
            return g;
        }

        /// <summary>Engine types: every field but run-time state; game types: public and [SerializeField] fields, as Unity's serializer.</summary>
        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            for (var t = s.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    bool kept = !f.IsDefined(typeof(NonSerializedAttribute), false);
                    if (engine ? kept : kept && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(ft) && !ft.IsInterface && (!ft.IsGenericType || IsList(ft)))
                    {
                        f.SetValue(d, Remap(f.GetValue(s), map));
                    }
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o:
                    return map.TryGetValue(o, out var c) ? c : o;
                case UnityEvent e:
                    var n = (UnityEvent)Activator.CreateInstance(e.GetType());
                    foreach (var a in e.persistent)
                    {
                        n.persistent.Add(a.Target is Object t && map.TryGetValue(t, out var nt) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), nt, a.Method) : a);
                    }
                    return n;
                case IList l when IsList(v.GetType()):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(Remap(x, map));
                    return nl;
            }
            return v;
        }

        internal static void Destroy(Object o, float t)
        {
            if (o is null) return;
            if (t > 0) timed.Add((o, time + t));
            else doomed.Add(o);
        }

        /// <summary>
        /// Kill sends no OnDisable or OnDestroy message to the destroyed behaviours, unlike Unity.
        /// It marks them destroyed, stops their coroutines and drops their pending Invoke calls.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                g.transform.m_Parent?.children.Remove(g.transform);
                KillTree(g);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently skipped here. Unity logs an error and keeps
                // the Transform.
                if (c is Transform) return;
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
            Stop(k => k.owner.destroyed);
            invokes.RemoveAll(i => i.b.destroyed);
        }

        static void KillTree(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.comps) c.destroyed = true;
            foreach (var t in g.transform.children) KillTree(t.go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string method)
        {
            if (!b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            try
            {
                if (c.routine.MoveNext())
                {
                    c.until = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void Stop(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        internal static void StartScene()
        {
            running = true;
            foreach (var g in objects.ToList())
            {
                if (!g.destroyed && g.activeInHierarchy) AwakeObject(g);
            }
        }

        static bool Started(MonoBehaviour b)
        {
            if (!b.started)
            {
                b.started = true;
                Call(b, "Start");
            }
            return Live(b);
        }

        static void StartPass()
        {
            foreach (var b in All<MonoBehaviour>())
            {
                if (Live(b)) Started(b);
            }
        }

        static void Pass(string message)
        {
            foreach (var b in All<MonoBehaviour>())
            {
                if (Live(b) && Started(b)) Call(b, message);
            }
        }

        /// <summary>One frame of 1/60 s in Unity's order.</summary>
        internal static void Frame()
        {
            if (!running) StartScene();
            Time.frameCount++;
            time += 1 / 60.0;
            StartPass();
            // Frames are always 1/60 s and fixed steps 0.02 s, unlike Unity, whose deltaTime
            // follows real frame time. The accumulator goes 1/60 (no step), 2/60 (one step,
            // leaving 1/75), and so on, so six frames run FixedUpdate five times.
            for (acc += 1 / 60.0; acc >= 0.02 - 1e-9; acc -= 0.02)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Pass("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = 1 / 60f;
            StartPass();
            // Only FixedUpdate, Update and OnGUI passes are sent each frame, so LateUpdate is
            // never called. Unity calls LateUpdate after Update, coroutines and animation.
            Pass("Update");
            foreach (var c in coroutines.ToList())
            {
                if (!c.done && c.frame < Time.frameCount && time >= c.until - 1e-9 && !(c.routine.Current is Coroutine k && !k.done)) Step(c);
            }
            foreach (var i in invokes.Where(i => time >= i.at - 1e-9).ToList())
            {
                invokes.Remove(i);
                if (!i.b.destroyed) Call(i.b, i.m);
            }
            foreach (var a in All<Animator>())
            {
                if (!a.destroyed && a.enabled && a.go.activeInHierarchy) a.Evaluate();
            }
            GUILayout.inPass = true;
            // OnGUI runs once per frame here, and a Button whose label matches the queued click
            // returns true in that one call. Unity calls OnGUI several times a frame, once per GUI
            // event.
            Pass("OnGUI");
            GUILayout.inPass = false;
            GUILayout.click = null;
            foreach (var d in timed.Where(d => time >= d.at - 1e-9).ToList())
            {
                timed.Remove(d);
                doomed.Add(d.o);
            }
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1 / 60f;
        /// <summary>
        /// Fixed at Unity's default of 0.02 and read-only here, whereas Unity lets fixedDeltaTime
        /// be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = 1 / 60f;
        }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();

        internal static void Set(KeyCode key, bool on)
        {
            if (!on) held.Remove(key);
            else if (!held.ContainsKey(key)) held[key] = Time.frameCount + 1;
        }

        internal static void Reset() => held.Clear();
        public static bool GetKey(KeyCode key) => held.ContainsKey(key);
        /// <summary>
        /// A key set as held between frames reads as pressed down only during the next Frame. For
        /// example, Set at frameCount 5 stores 6, which Frame reaches when it increments frameCount
        /// at its start.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => held.TryGetValue(key, out int f) && f == Time.frameCount;
    }

    public static class GUILayout
    {
        internal static string click;
        internal static bool inPass;
        public static bool Button(string text) => inPass && text == click;
    }
}
