// Stand-in for the Unity engine's GameObject, Component, Behaviour and MonoBehaviour: components, active state,
// the messages Unity sends (Awake, OnEnable, Start, Update, ...), coroutines and Invoke, on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Host;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum HideFlags { None, HideAndDontSave = 61 }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        /// <summary>Made by the placeholder rules: a scene or prefab object that isn't in the repo.</summary>
        internal bool placeholder;
        /// <summary>For rule 3: the owner type and field (and path below it) a placeholder stands for.</summary>
        internal (Type, string) origin;
        bool active = true;
        public int layer;
        public string tag = "Untagged";
        public HideFlags hideFlags;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Player.roots.Add(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf { get => active; internal set => active = value; }
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }
        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();
        public Collider collider => GetComponent<Collider>();

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            if (!value) { if (was) Player.Deactivate(this); active = false; }
            else { active = true; if (activeInHierarchy) Player.Activate(this); }
        }

        public bool CompareTag(string t) => tag == t;

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Player.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // On a placeholder object, a component that is missing is made on the spot through
            // Player.AddBlank. Unity gives null here.
            return placeholder && !destroyed ? Player.AddBlank(this, type) : null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (GameObject go in transform.Walk())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Walk().Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components) if (!c.destroyed && c is T found) return found;
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            return list.ToArray();
        }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) received |= Player.Send(c, method, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // Each object gets the message with DontRequireReceiver, and the options argument goes
            // unused, so no missing receiver is ever reported. Unity logs an error under
            // RequireReceiver when nothing in the hierarchy receives the message.
            foreach (GameObject go in transform.Walk().ToArray())
                if (go.activeInHierarchy) go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string method, SendMessageOptions options) => BroadcastMessage(method, null, options);
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here as well, so a message that no object up the
            // chain receives passes silently. Under RequireReceiver, Unity reports it.
            for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            // A leading slash is trimmed, so "/Name" is searched for at every depth here. In
            // Unity, a leading slash limits the match to root objects.
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject root in Player.AllObjects().Where(g => g.transform.parent == null))
            {
                if (path.Length > 1)
                {
                    if (root.name != path[0] || !root.activeInHierarchy) continue;
                    Transform t = root.transform.FindNoBlank(string.Join("/", path.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    GameObject go = root.transform.Walk().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
                    if (go != null) return go;
                }
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Player.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public partial class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; } }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();
        public Collider collider => GetComponent<Collider>();
        public bool CompareTag(string t) => owner.tag == t;
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public Component[] GetComponents(Type type) => owner.GetComponents(type);
        public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => owner.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => owner.SendMessage(method, value, o);
        public void SendMessage(string method, SendMessageOptions o) => owner.SendMessage(method, null, o);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => owner.BroadcastMessage(method, value, o);
        public void BroadcastMessage(string method, SendMessageOptions o) => owner.BroadcastMessage(method, null, o);
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => owner.SendMessageUpwards(method, value, o);

        /// <summary>What the host's <c>show</c> prints for this component (a widget's text, sprite, value); null for nothing.</summary>
        protected internal virtual string DumpInfo() => null;
    }

    public partial class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken)
                    Player.Send(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObject != null && gameObject.activeInHierarchy;
        internal bool awoken, started;
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal readonly List<Routine> routines = new List<Routine>();
        internal readonly List<Player.Timer> invokes = new List<Player.Timer>();
        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Routine(this, routine);
            routines.Add(r);
            r.Step(); // runs to its first yield at once, as Unity does
            return r.handle;
        }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            var r = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
            if (r != null) r.routine.methodName = methodName;
            return r;
        }
        public void StopCoroutine(string methodName) { foreach (Routine r in routines.Where(r => r.methodName == methodName).ToArray()) r.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (Routine r in routines.Where(r => r.Root == routine).ToArray()) r.Stop(); }
        public void StopCoroutine(Coroutine routine) => routine?.routine.Stop();
        public void StopAllCoroutines() { foreach (Routine r in routines.ToArray()) r.Stop(); }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add(new Player.Timer { method = methodName, due = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking(string methodName) => invokes.Any(i => i.method == methodName);
        public bool IsInvoking() => invokes.Count > 0;

        public static void print(object message) => Debug.Log(message);
    }
}
