// Stand-in for the Unity engine (UnityEngine): objects, components, the scene and the player loop
// that steps frames. Unity cannot run here; this small engine only lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        private string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;
        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        /// <summary>The object goes at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            PlayerLoop.MainThreadOnly("Destroy");
            // Only game objects and components are queued. Destroying any other object, such as a
            // ScriptableObject copy, does nothing here, while Unity destroys it.
            if (obj is GameObject go) PlayerLoop.pendingDestroy.Add(go);
            else if (obj is Component c) PlayerLoop.pendingComponents.Add(c);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.persistent = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in PlayerLoop.all.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, persistent;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            PlayerLoop.all.Add(this);
        }
        public bool activeSelf => active;
        public GameObject gameObject => this;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform.
                t.TakeOver(transform);
                components[components.IndexOf(transform)] = t;
                transform = t;
                return t;
            }
            components.Add(c);
            if (activeInHierarchy && !PlayerLoop.building) PlayerLoop.Wake(c);
            return c;
        }
        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T);
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }
        public void SetActive(bool value)
        {
            PlayerLoop.MainThreadOnly("SetActive");
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) PlayerLoop.ActiveChanged(this, !was);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        /// <summary>Lets a stand-in give a copy its own inner state after Instantiate.</summary>
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awake, started;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (awake && gameObject.activeInHierarchy) PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A coroutine starts here even when its object is inactive; Unity refuses that and
            // logs an error.
            var c = new Coroutine { routine = routine };
            coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }
        internal override void OnCloned() => coroutines = new List<Coroutine>();
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal bool done;
        private object waitOn;
        private float resumeAt;
        private int frame;

        internal bool Ready => waitOn switch
        {
            AsyncOperation op => op.isDone,
            Coroutine c => c.done,
            WaitForSeconds _ => Time.time >= resumeAt - 0.0001f,
            _ => Time.frameCount > frame,
        };
        internal void Advance()
        {
            frame = Time.frameCount;
            if (!routine.MoveNext()) { done = true; return; }
            waitOn = routine.Current;
            if (waitOn is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            // A yielded IEnumerator runs from the loose list, apart from its owner, so
            // deactivating or destroying the owner leaves it running; Unity stops it with the
            // owner.
            if (waitOn is IEnumerator nested) { var inner = new Coroutine { routine = nested }; inner.Advance(); waitOn = inner; PlayerLoop.loose.Add(inner); }
        }
    }

    /// <summary>
    /// The host's side of the engine: steps frames (fixed step 0.02 s) and runs the callbacks in
    /// Unity's order. As in Unity, the main thread has a synchronization context whose posts run
    /// in the next frame, a task continued without it runs on the thread pool, and the engine's
    /// objects answer only on the main thread.
    /// </summary>
    public static class PlayerLoop
    {
        public const float frameTime = 0.02f;
        /// <summary>Tests set this so a script's exception fails them; the host only logs it.</summary>
        public static bool rethrow;
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static readonly List<Component> pendingComponents = new List<Component>();
        internal static readonly List<Coroutine> loose = new List<Coroutine>();
        internal static bool building;
        static readonly MainContext context = new MainContext();
        static Thread mainThread;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs host code (a click, an inspector change) as the engine runs a callback.</summary>
        public static void Run(Action action)
        {
            if (SynchronizationContext.Current == context) { action(); return; }
            var previous = SynchronizationContext.Current;
            mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(context);
            try { action(); } finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }
        internal static void MainThreadOnly(string what)
        {
            // Throws InvalidOperationException where Unity throws UnityException. Until the first
            // Run sets the main thread, no call is checked.
            if (mainThread != null && Thread.CurrentThread != mainThread) throw new InvalidOperationException(what + " can only be called from the main thread.");
        }
        /// <summary>
        /// Steps frames; input is delivered in the first one after the Start calls, where Unity's
        /// event system handles it.
        /// </summary>
        public static void Step(int frames = 1, Action input = null)
        {
            for (int i = 0; i < frames; i++) { var given = i == 0 ? input : null; Run(() => Frame(given)); }
        }
        public static void Wait(float seconds) => Step(Mathf.CeilToInt(seconds / frameTime - 0.001f));

        /// <summary>Builds objects as a scene file holds them: Awake and OnEnable come after.</summary>
        public static void Build(Action build)
        {
            var before = new HashSet<GameObject>(all);
            building = true;
            try { build(); } finally { building = false; }
            Run(() => { foreach (var go in all.ToArray()) if (!before.Contains(go) && go.activeInHierarchy) foreach (var c in go.components.ToArray()) Wake(c); });
        }

        /// <summary>Ends every object, kept ones too, and starts the clock again.</summary>
        public static void Reset()
        {
            foreach (var go in all.ToArray()) Kill(go);
            all.Clear(); pendingDestroy.Clear(); pendingComponents.Clear(); loose.Clear();
            Time.Reset(); Input.Reset();
            SceneManagement.SceneManager.Reset();
        }

        public static IEnumerable<GameObject> Objects => all.Where(g => !g.destroyed);

        static void Frame(Action input)
        {
            SceneManagement.SceneManager.Process();
            Time.Advance(frameTime);
            foreach (var b in Live())
                if (!b.started) { b.started = true; Call(b, "Start"); }
            Time.deltaTime = Time.fixedDeltaTime;
            // With frame and fixed step both 0.02 s, each frame runs exactly one FixedUpdate;
            // Unity runs as many as the elapsed time calls for, which may be none or several.
            foreach (var b in Live()) Call(b, "FixedUpdate");
            Physics2D.Simulate(Time.fixedDeltaTime);
            Time.deltaTime = frameTime;
            input?.Invoke();
            foreach (var b in Live()) Call(b, "Update");
            context.Drain();
            foreach (var c in loose.ToArray()) if (c.done) loose.Remove(c); else if (c.Ready) c.Advance();
            foreach (var b in Live())
                if (b is MonoBehaviour m)
                    foreach (var c in m.coroutines.ToArray())
                    {
                        if (!c.done && c.Ready && m.isActiveAndEnabled && !m.destroyed) Guard(m, c.Advance);
                        if (c.done) m.coroutines.Remove(c);
                    }
            foreach (var b in Live()) Call(b, "LateUpdate");
            Input.EndFrame();
            // A destroyed component gets OnDisable, even on an inactive object, but never
            // OnDestroy. Unity calls OnDisable only if the component was active and enabled, and
            // then calls OnDestroy.
            foreach (var c in pendingComponents.ToArray()) { c.gameObject.components.Remove(c); if (c is Behaviour b && b.enabled && b.awake) Call(b, "OnDisable"); c.destroyed = true; }
            pendingComponents.Clear();
            foreach (var go in pendingDestroy.ToArray()) Kill(go);
            pendingDestroy.Clear();
        }

        static IEnumerable<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            foreach (var go in all.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is Behaviour b && b.enabled && b.awake) list.Add(b);
            return list.Where(b => b.enabled && b.gameObject.activeInHierarchy && !b.destroyed);
        }

        internal static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
            if (go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b && b.awake && b.enabled) Call(b, "OnDisable");
            foreach (var c in go.components.ToArray()) { if (c is Behaviour b && b.awake) Call(b, "OnDestroy"); c.destroyed = true; if (c is MonoBehaviour m) m.StopAllCoroutines(); }
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            all.Remove(go);
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awake) { b.awake = true; Call(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building) return;
            foreach (var c in go.components.ToArray())
            {
                if (nowActive) Wake(c);
                else if (c is Behaviour b && b.awake)
                {
                    if (b.enabled) Call(b, "OnDisable");
                    if (b is MonoBehaviour m) m.StopAllCoroutines();
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.active) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void Call(Component c, string name, object[] args = null)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (args?.Length ?? 0));
                methods[(type, name)] = method;
            }
            if (method == null) return;
            Guard(c, () =>
            {
                var result = method.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour m) m.StartCoroutine(routine);
            });
        }

        static void Guard(Component c, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException t ? t.InnerException : e;
                if (rethrow) ExceptionDispatchInfo.Capture(inner).Throw();
                Debug.LogException(inner);
            }
        }

        sealed class MainContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue((d, state)); }
            internal void Drain()
            {
                while (true)
                {
                    (SendOrPostCallback d, object state) post;
                    lock (queue) { if (queue.Count == 0) return; post = queue.Dequeue(); }
                    post.d(post.state);
                }
            }
        }
    }

    /// <summary>Instantiate: a deep copy of a prefab whose inner references point into the copy.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            PlayerLoop.MainThreadOnly("Instantiate");
            // A ScriptableObject copy keeps the original's name and shares its array and list
            // fields. Unity adds (Clone) to the name and gives the copy its own serialized data.
            if (original is ScriptableObject so) return so.ShallowCopy();
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = PlayerLoop.building;
            PlayerLoop.building = true;
            var copy = Copy(source, map);
            foreach (var pair in map.ToArray()) if (pair.Value is Component c) Remap(c, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = source.transform.position;
            if (parent != null) copy.transform.SetParent(parent, false);
            PlayerLoop.building = wasBuilding;
            if (!wasBuilding && copy.activeInHierarchy) foreach (var go in Tree(copy)) if (go.activeInHierarchy) foreach (var c in go.components.ToArray()) PlayerLoop.Wake(c);
            return map[original];
        }

        static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.SelectMany(t => Tree(t.gameObject)));

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
            go.components.Clear();
            map[source] = go;
            foreach (var c in source.components)
            {
                // The memberwise copy also carries private fields that Unity does not serialize;
                // in Unity, a copy's non-serialized fields start from their initial values.
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                if (copy is Behaviour b) { b.awake = false; b.started = false; }
                go.components.Add(copy);
                map[c] = copy;
                if (copy is Transform t) { go.transform = t; t.ResetLinks(); }
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = Copy(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType) continue;
                    var value = f.GetValue(c);
                    // Every UnityEvent field of a copy becomes a new empty event, so listeners set
                    // in the inspector are lost. Unity copies those persistent listeners and drops
                    // only the ones added by code.
                    if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (value is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(value.GetType()));
                    else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        // Only arrays of engine objects get a new array. An int[] or string[]
                        // field, like any other reference that is not a generic list, stays shared
                        // with the original, while a Unity copy has its own.
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list && f.FieldType.IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var m) ? m : e);
                        f.SetValue(c, copy);
                    }
                }
            c.OnCloned();
        }
    }
}
