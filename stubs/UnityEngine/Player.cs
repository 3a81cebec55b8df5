// Stand-in for the Unity player loop (no Unity type of its own): it keeps the objects, sends the messages, runs
// frames on a simulated clock, loads the scenes the host describes and fills in the placeholders that stand for
// what scenes and prefabs would hold. The host (host/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine.Host
{
    public static class Player
    {
        public const float FrameTime = 1f / 30f;
        /// <summary>Where the stand-ins print (java calls, scene loads, exceptions).</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Scene name → the builder of its root objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Placeholder rule 3: owner type and field name → project components the placeholder carries.</summary>
        public static readonly Dictionary<(Type, string), Type[]> Extras = new Dictionary<(Type, string), Type[]>();
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Timer> timers = new List<Timer>();
        static string pendingLevel;

        internal class Timer { public string method; public float due, repeat; public Action action; }

        public static void Print(string line) { Out.WriteLine(line); Out.Flush(); }

        /// <summary>Drops every object and setting of an earlier run (the tests start each job afresh).</summary>
        public static void Reset()
        {
            DestroyNow(roots.ToArray<Object>(), false);
            roots.Clear(); pendingDestroy.Clear(); timers.Clear(); pendingLevel = null;
            Scenes.Clear(); Extras.Clear();
            Time.Reset(); Input.EndFrame(); (Physics.gazeTarget, Physics.gazePoint) = (null, Vector3.zero);
            QuitRequested = false; Application.loadedLevelName = ""; Application.loadedLevel = 0;
            PlayerPrefs.Load();
            Screen.Load();
        }

        public static IEnumerable<GameObject> AllObjects() =>
            roots.ToArray().Where(r => !r.destroyed).SelectMany(r => r.transform.Walk()).Where(g => !g.destroyed);

        internal static void After(float t, Action a) => timers.Add(new Timer { due = Time.time + t, action = a });

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name on the most-derived class that declares it; an exception is printed and the frame goes on.</summary>
        internal static bool Send(Component c, string name, object arg)
        {
            if (!(c is MonoBehaviour)) return false;
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message declared to return IEnumerator is started as a coroutine here. Unity
                // allows that only for some messages, Start among them, and logs an error for an
                // Update that returns IEnumerator instead of running it.
                if (result is IEnumerator e && (name == "Start" || m.ReturnType == typeof(IEnumerator))) ((MonoBehaviour)c).StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Report(c, name, ex.InnerException); }
            catch (ArgumentException ex) { Report(c, name, ex); }
            return true;
        }

        internal static void Report(object where, string what, Exception ex) =>
            Print("exception in " + where?.GetType().Name + "." + what + ": " + ex.GetType().Name + ": " + ex.Message
                  + Environment.NewLine + ex.StackTrace);

        internal static void Wake(Component c)
        {
            if (c is Behaviour b)
            {
                if (!b.awoken) { b.awoken = true; Send(c, "Awake", null); }
                if (b.enabledFlag && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in go.transform.Walk().ToArray())
                if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) if (!c.destroyed) Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in go.transform.Walk().ToArray())
            {
                if (!g.activeSelf) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Behaviour b && b.awoken && b.enabledFlag) Send(c, "OnDisable", null);
                    if (c is MonoBehaviour mb) foreach (Routine r in mb.routines.ToArray()) r.Stop();
                }
            }
        }

        /// <summary>A message Unity sends every active object, such as OnApplicationPause(true) when the app goes to the background.</summary>
        public static void SendAll(string name, object arg)
        {
            foreach (GameObject g in AllObjects().ToArray())
                if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Send(c, name, arg);
        }

        // ---- destruction ----
        internal static void DestroyNow(IList<Object> objs, bool send = true)
        {
            var comps = new List<Component>();
            var gos = new List<GameObject>();
            foreach (Object o in objs)
            {
                if (o is GameObject g) foreach (GameObject x in g.transform.Walk()) { gos.Add(x); comps.AddRange(x.components); }
                else if (o is Component c) comps.Add(c);
            }
            comps = comps.Where(c => !c.destroyed).Distinct().ToList();
            if (send)
            {
                foreach (Component c in comps)
                    if (c is Behaviour b && b.awoken && b.enabledFlag && c.gameObject.activeInHierarchy) Send(c, "OnDisable", null);
                foreach (Component c in comps)
                    if (c is Behaviour b && b.awoken) Send(c, "OnDestroy", null);
            }
            foreach (Component c in comps)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { mb.routines.Clear(); mb.invokes.Clear(); }
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            foreach (GameObject g in gos) g.destroyed = true;
            foreach (Object o in objs)
                if (o is GameObject g)
                {
                    if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                    roots.Remove(g);
                }
        }

        // ---- frames ----
        /// <summary>One frame: Start, Update, coroutines, Invoke, LateUpdate, then end-of-frame destruction and level loads.</summary>
        public static void Frame()
        {
            Time.Advance();
            var live = AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.awoken && Alive(b)) { b.started = true; Send(b, "Start", null); }
            foreach (MonoBehaviour b in live) if (b.started && Alive(b)) Send(b, "Update", null);
            foreach (MonoBehaviour b in live)
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    foreach (Routine r in b.routines.ToArray()) if (r.Ready()) r.Step();
            // Invokes go on while their object is inactive or the script disabled; only coroutines stop.
            foreach (MonoBehaviour b in AllObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed) continue;
                foreach (Timer t in b.invokes.ToArray())
                {
                    if (t.due > Time.time + 1e-4f || !b.invokes.Contains(t)) continue;
                    if (t.repeat > 0) t.due += t.repeat; else b.invokes.Remove(t);
                    Send(b, t.method, null);
                }
            }
            foreach (Timer t in timers.ToArray())
                if (t.due <= Time.time + 1e-4f) { timers.Remove(t); t.action(); }
            foreach (MonoBehaviour b in live) if (b.started && Alive(b)) Send(b, "LateUpdate", null);
            // OnGUI is sent once a frame here, after LateUpdate. Unity calls it for each GUI
            // event, with at least a layout and a repaint pass every frame, so a script sees fewer
            // OnGUI calls here.
            foreach (MonoBehaviour b in live) if (b.started && Alive(b)) Send(b, "OnGUI", null);
            EndFrame();
        }
        static bool Alive(Behaviour b) => !b.destroyed && b.enabledFlag && b.gameObject.activeInHierarchy;

        static void EndFrame()
        {
            Input.EndFrame();
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                DestroyNow(list);
            }
            if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadNow(level); }
        }

        /// <summary>Runs frames for that much simulated time (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        // ---- scenes ----
        internal static void RequestLevel(string name) => pendingLevel = name;

        /// <summary>Destroys what isn't kept and has the host build the named scene, then sends OnLevelWasLoaded.</summary>
        public static void LoadNow(string name)
        {
            DestroyNow(roots.Where(r => !r.persistent).ToArray<Object>());
            bool first = Application.loadedLevelName == "";
            Print("scene: " + name);
            Application.loadedLevelName = name;
            // The index is the scene's place in the order the host added it to Scenes, or -1 when
            // the name was never added. Unity's loadedLevel is the scene's index in the build
            // settings.
            Application.loadedLevel = Scenes.Keys.ToList().IndexOf(name);
            // By this point the objects that aren't kept are already destroyed and the name is
            // recorded, so an unknown name leaves an empty scene. Unity instead logs an error and
            // leaves the current scene loaded.
            if (!Scenes.TryGetValue(name, out Action build)) { Print("scene " + name + ": not built"); return; }
            build();
            if (!first) SendAll("OnLevelWasLoaded", Application.loadedLevel); // not for the scene the player starts with
        }

        /// <summary>Builds a scene's root object carrying the component T, its serialized references filled with placeholders (rule 1).</summary>
        public static T AddRoot<T>(string name, params Type[] extra) where T : Component => (T)AddRoot(name, typeof(T), extra)[0];
        public static Component[] AddRoot(string name, Type type, params Type[] extra) => Add(name, null, null, type, extra);

        /// <summary>
        /// Builds a scene object under parent (a root when null); wire first sets the references the scene gives it to
        /// other scene objects, then the rest are filled with placeholders, then it wakes.
        /// </summary>
        public static T Add<T>(string name, Transform parent, Action<T> wire = null) where T : Component =>
            (T)Add(name, parent, wire == null ? null : c => wire((T)c), typeof(T))[0];

        static Component[] Add(string name, Transform parent, Action<Component> wire, Type type, params Type[] extra)
        {
            var go = new GameObject(name) { placeholder = true };
            go.activeSelf = false;
            go.transform.SetParent(parent, false);
            var made = new List<Component>();
            foreach (Type t in new[] { type }.Concat(extra))
            {
                var c = (Component)Activator.CreateInstance(t, true);
                c.gameObject = go;
                go.components.Add(c);
                if (made.Count == 0) wire?.Invoke(c);
                Fill(c, 0);
                made.Add(c);
            }
            go.SetActive(true);
            return made.ToArray();
        }

        static Component Attach(GameObject go, Type type, int depth)
        {
            Component c = go.GetComponent(type);
            if (c == null || c.GetType() != type && !type.IsAbstract)
            {
                c = (Component)Activator.CreateInstance(type, true);
                c.gameObject = go;
                go.components.Add(c);
            }
            Fill(c, depth);
            return c;
        }

        /// <summary>Placeholder rule 1: each null serialized reference to a GameObject, Transform or component gets a child named after the field.</summary>
        static void Fill(Component owner, int depth)
        {
            if (depth >= 4) return;
            for (Type t = owner.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!IsSerialized(f) || f.GetValue(owner) is Object o && o) continue;
                    if (f.GetValue(owner) == null && (ft.IsArray || ft == typeof(string) || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                    {   // the engine gives a scene object's serialized strings, arrays and lists empty, never null
                        f.SetValue(owner, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : ft == typeof(string) ? "" : Activator.CreateInstance(ft));
                        continue;
                    }
                    if (!(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
                    if (ft.IsAssignableFrom(f.DeclaringType)) continue;
                    Type make = ft == typeof(GameObject) || ft == typeof(Transform) ? null : Concrete(ft);
                    if (make == null && ft != typeof(GameObject) && ft != typeof(Transform)) continue;
                    var child = new GameObject(f.Name) { placeholder = true, origin = (f.DeclaringType, f.Name) };
                    child.transform.SetParent(owner.transform, false);
                    Component made = make == null ? null : Attach(child, make, depth + 1);
                    AttachExtras(child, depth + 1);
                    f.SetValue(owner, ft == typeof(GameObject) ? child : ft == typeof(Transform) ? child.transform : (object)made);
                }
        }

        /// <summary>Rule 3: the project components the table gives this placeholder, by owner type and field name (a path below it for a child).</summary>
        internal static void AttachExtras(GameObject go, int depth)
        {
            if (go.origin.Item1 != null && Extras.TryGetValue(go.origin, out Type[] more))
                foreach (Type e in more) Attach(go, e, depth);
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
            && !f.IsDefined(typeof(HideInInspector));

        static Type Concrete(Type t)
        {
            if (!t.IsAbstract) return t;
            if (t == typeof(Collider)) return typeof(BoxCollider);
            if (t == typeof(Renderer)) return typeof(MeshRenderer);
            return null;
        }

        /// <summary>Placeholder rule 2: an engine or NGUI component that a placeholder lacks is added blank when asked for.</summary>
        internal static Component AddBlank(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.Assembly != typeof(Object).Assembly || type == typeof(Component)
                || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
            Type make = Concrete(type);
            return make == null ? null : go.AddComponent(make);
        }

        // ---- the text dump ----
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (GameObject r in roots.ToArray()) if (!r.destroyed && r.activeInHierarchy) Dump(r, 0, sb);
            return sb.ToString();
        }
        static void Dump(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.components)
            {
                string info = c is Behaviour b && !b.enabled ? null : c.DumpInfo();
                if (info != null) sb.Append("  [").Append(c.GetType().Name).Append(' ').Append(info).Append(']');
            }
            sb.AppendLine();
            foreach (Transform c in go.transform.children.ToArray())
                if (c.gameObject.activeSelf && !c.destroyed) Dump(c.gameObject, depth + 1, sb);
        }
    }

    /// <summary>A running coroutine: steps its enumerator, waiting on what it yields.</summary>
    class Routine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitOn;
        float waitUntil;
        public string methodName;
        public readonly Coroutine handle;
        public bool done;
        int lastFrame = -1;

        public Routine(MonoBehaviour owner, IEnumerator e) { this.owner = owner; stack.Push(e); handle = new Coroutine { routine = this }; }
        public IEnumerator Root => stack.LastOrDefault();

        public void Stop() { done = true; owner.routines.Remove(this); }

        public bool Ready()
        {
            if (done || lastFrame == Time.frameCount) return false;
            switch (waitOn)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= waitUntil;
                case Coroutine c: return c.routine.done;
                case WWW w: w.Wait(); return true;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        public void Step()
        {
            lastFrame = Time.frameCount;
            while (!done && stack.Count > 0)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Player.Report(owner, "coroutine", ex); Stop(); return; }
                if (!more) { stack.Pop(); continue; }
                waitOn = e.Current;
                if (waitOn is IEnumerator nested && !(waitOn is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (waitOn is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
            if (stack.Count == 0) Stop();
        }
    }
}
