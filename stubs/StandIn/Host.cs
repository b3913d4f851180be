// Stand-in for the Unity player loop (the stand-in's own class, not Unity's): it holds the scenes by
// build index, loads one, sends the messages Unity sends and runs time forward in frames of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool playing;
        internal static int pendingScene = -1, frameCount;
        public static int loadedLevel;
        public static readonly List<string> errors = new List<string>();

        /// <summary>A builder stands in for the scene file of that build index.</summary>
        public static void Register(int buildIndex, Action build) { scenes[buildIndex] = build; }

        public static void Load(int buildIndex)
        {
            playing = false;
            foreach (var o in objects.ToList()) Doom(o);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            pendingScene = -1;
            loadedLevel = buildIndex;
            scenes[buildIndex]();
            playing = true;
            foreach (var o in Roots()) Wake(o);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        /// <summary>
        /// Each frame here advances real time by exactly 0.02 s and runs FixedUpdate at most once,
        /// and only while timeScale is above 0. In Unity the frame time varies, and FixedUpdate may
        /// run several times or not at all in one frame.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            foreach (var b in Live())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Time.real += 0.02;
            Time.deltaTime = FrameTime * Time.timeScale;
            if (Time.timeScale > 0f)
            {
                Time.now += 0.02 * Time.timeScale;
                Each("FixedUpdate");
            }
            Each("Update");
            foreach (var c in routines.ToList())
                if (!c.stopped && c.frame < frameCount && (c.realtime ? Time.real : Time.now) >= c.resumeAt - 1e-6) Step(c);
            Each("LateUpdate");
            // Each enabled camera's own enabled scripts get OnPreRender and then OnPostRender, but
            // unlike Unity nothing is drawn between the two.
            foreach (var cam in objects.Where(o => o.activeInHierarchy && o.GetComponent<Camera>() && o.GetComponent<Camera>().enabled).ToList())
            {
                var scripts = cam.GetComponents<MonoBehaviour>().Where(b => b.enabled).ToList();
                foreach (var b in scripts) Call(b, "OnPreRender");
                foreach (var b in scripts) Call(b, "OnPostRender");
            }
            // Objects destroyed during play go only here, after LateUpdate and the render
            // messages; Unity finishes a Destroy after the Update loop but before rendering.
            foreach (var o in doomed.ToList()) Doom(o);
            doomed.Clear();
            if (pendingScene >= 0) Load(pendingScene);
        }

        /// <summary>The object of that name, an active one first.</summary>
        public static GameObject Named(string name)
        {
            return objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
        }

        public static List<GameObject> Roots() { return objects.Where(o => o.transform.parent == null).ToList(); }

        static List<Behaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Behaviour>()).ToList();
        }

        static void Each(string message)
        {
            foreach (var b in Live())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
        }

        internal static void Wake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (var c in o.components.ToList()) WakeComponent(c);
            foreach (var child in o.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            var b = c as Behaviour;
            if (b != null && b.enabled) Call(b, "OnEnable");
        }

        // Called once an object is switched off: its scripts get OnDisable and its coroutines end.
        internal static void Sleep(GameObject o)
        {
            foreach (var b in o.GetComponentsInChildren<Behaviour>())
                if (b.enabled && b.awoken) Call(b, "OnDisable");
            StopCoroutines(c => !c.owner.gameObject.activeInHierarchy);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type type, string name, int args)
        {
            MethodInfo found;
            if (!methods.TryGetValue((type, name, args), out found)) methods[(type, name, args)] = found = Lookup(type, name, args);
            return found;
        }

        static MethodInfo Lookup(Type t, string name, int args)
        {
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ps = m.GetParameters();
                    if (m.Name == name && ps.Length >= args && ps.Skip(args).All(p => p.IsOptional)) return m;
                }
            return null;
        }

        // Unity logs an exception thrown by a script and goes on with the next one.
        internal static object Invoke(Component target, MethodInfo m, object value)
        {
            var ps = m.GetParameters();
            var args = ps.Select((p, i) => i == 0 && value != null ? Convert(value, p.ParameterType) : p.DefaultValue).ToArray();
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        static object Convert(object value, Type type)
        {
            if (type.IsInstanceOfType(value)) return value;
            var go = value as GameObject;
            if (go != null) return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        internal static void Call(Component c, string message)
        {
            var m = Method(c.GetType(), message, 0);
            if (m != null) Invoke(c, m, null);
        }

        /// <summary>SendMessage: every script of the object that has the method gets it, enabled or not.</summary>
        public static void Send(GameObject o, string message, object value)
        {
            bool received = false;
            foreach (var b in o.GetComponents<MonoBehaviour>())
            {
                var m = Method(b.GetType(), message, value == null ? 0 : 1);
                if (m == null) continue;
                received = true;
                Invoke(b, m, value);
            }
            if (!received) Debug.LogError("SendMessage " + message + " has no receiver!");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more || c.stopped)
            {
                StopCoroutines(r => r == c);
                return;
            }
            var wait = c.routine.Current;
            c.frame = frameCount;
            c.realtime = wait is WaitForSecondsRealtime;
            // Only WaitForSeconds and WaitForSecondsRealtime set a wait. Anything else yielded,
            // such as WaitForEndOfFrame, WaitUntil or another coroutine, gives resumeAt 0 and
            // resumes on the next frame, whereas Unity waits for the end of the frame, the
            // condition or the inner coroutine.
            c.resumeAt = wait is WaitForSeconds ? Time.now + ((WaitForSeconds)wait).seconds
                : c.realtime ? Time.real + ((WaitForSecondsRealtime)wait).seconds : 0;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var c in routines.Where(r => match(r))) c.stopped = true;
            routines.RemoveAll(match);
        }

        internal static void Destroy(Object obj)
        {
            if (playing) doomed.Add(obj); else Doom(obj);
        }

        static void Doom(Object obj)
        {
            var go = obj as GameObject;
            obj.destroyed = true;
            if (ReferenceEquals(go, null))
            {
                var c = (Component)obj;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children.ToList()) Doom(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
            StopCoroutines(c => c.owner.gameObject == go);
        }

        /// <summary>Instantiate: copies the object with its children and components; references inside the copy point into the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c) as Object;
                        // Only a field that holds an engine object directly is pointed into the
                        // copy; references inside arrays or lists still point at the original's
                        // objects, whereas Unity's Instantiate remaps those as well.
                        if (!ReferenceEquals(v, null) && map.ContainsKey(v)) f.SetValue(c, map[v]);
                    }
            if (playing) Wake(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)o.Copy();
            map[o] = copy;
            copy.components = o.components.Select(c =>
            {
                var cc = (Component)c.Copy();
                cc.gameObject = copy;
                cc.awoken = cc.started = false;
                map[c] = cc;
                return cc;
            }).ToList();
            copy.transform = (Transform)map[o.transform];
            copy.transform.Adopt(parent);
            objects.Add(copy);
            foreach (var child in o.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Unity's serializer: a new component's serialized fields hold empty strings, arrays, lists and events, never null.</summary>
        internal static void Fill(object target, int depth)
        {
            for (var t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(ft)) continue;
                    object v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                        : ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft) && depth < 7 && ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : null;
                    if (v == null) continue;
                    if (!(v is string) && !(v is Array)) Fill(v, depth + 1);
                    f.SetValue(target, v);
                }
        }
    }
}
