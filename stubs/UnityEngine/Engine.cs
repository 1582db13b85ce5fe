// Stand-in for the game engine's player loop: it keeps the live objects, calls the lifecycle
// messages by name (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnTriggerEnter2D), runs
// coroutines, Invoke and delayed Destroy, clones objects for Instantiate, and loads scenes through
// builders that the start registers. Not the engine: no rendering, physics beyond 2D trigger
// circles, or editor; exceptions in callbacks are logged and kept, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator first;
        internal object waitingOn;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;

        internal bool Started(IEnumerator routine) { return first == routine; }
    }

    public static class Engine
    {
        class Scheduled
        {
            public MonoBehaviour owner;
            public Action action;
            public float at;
            public Object target;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Scheduled> invokes = new List<Scheduled>();
        static readonly List<Scheduled> destroys = new List<Scheduled>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static int pendingScene = -1;
        static AsyncOperation pendingLoad;
        static bool inEndOfFrame;
        static bool awaitingStart;

        /// <summary>Every exception a callback threw, in order; the frame went on after each.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>The objects of the loaded scenes (and those kept across loads), in creation order.</summary>
        public static IReadOnlyList<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed).ToList(); } }

        public static Scene ActiveScene { get; private set; }

        // ---------------------------------------------------------------- scenes

        /// <summary>Registers a scene by name; its build index is the order of registration.</summary>
        public static void RegisterScene(string name, Action builder) { scenes.Add((name, builder)); }

        public static void ClearScenes() { scenes.Clear(); }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
            return index;
        }

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("No scene at build index " + index);
            pendingScene = index;
        }

        internal static AsyncOperation PendingLoad() { return pendingLoad ?? (pendingLoad = new AsyncOperation()); }

        /// <summary>Loads a scene at once: the objects not kept across loads are destroyed, then its builder runs.</summary>
        public static void LoadSceneNow(int index)
        {
            pendingScene = -1;
            if (pendingLoad != null) pendingLoad.isDone = true;
            pendingLoad = null;
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            ActiveScene = new Scene(scenes[index].name, index, ActiveScene.handle + 1);
            Build(scenes[index].build);
        }

        /// <summary>Runs code that creates objects the way a scene file would: no Awake or OnEnable
        /// until it has set every field, then all of them, in creation order.</summary>
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building == 0)
                foreach (GameObject go in objects.ToList()) Activate(go, false);
        }

        // ---------------------------------------------------------------- frames

        public static float FrameLength { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

        public static void Frame()
        {
            // Every frame advances game time by the same step: one over targetFrameRate, or a
            // thirtieth of a second when no rate is set. Nothing waits for real time. In the
            // engine, a frame's deltaTime is measured and varies. Example: at a rate of 60, each
            // frame adds about 0.0167 seconds to unscaledTime, and that times timeScale to time.
            float dt = FrameLength;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            List<Action> queued = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action a in queued) Guard(a);

            StartPending();
            // Update is the only per-frame message this loop sends. Unlike the engine, it never
            // calls FixedUpdate or LateUpdate, so code placed in those never runs here.
            foreach (MonoBehaviour b in LiveBehaviours()) if (b.live && b.started) Send(b, "Update");
            Physics();
            StartPending();
            ResumeCoroutines(false);
            foreach (Scheduled s in invokes.Where(s => s.at <= Time.time).ToList())
            {
                invokes.Remove(s);
                if (s.owner) Guard(s.action);
            }
            inEndOfFrame = true;
            ResumeCoroutines(true);
            inEndOfFrame = false;
            foreach (Scheduled d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            objects.RemoveAll(o => o.destroyed);
            Input.EndFrame();
            if (pendingScene >= 0) LoadSceneNow(pendingScene);
        }

        /// <summary>Runs frames until the given game time (unscaled seconds) has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameLength - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Calls an action at the start of the next frame (used by the stand-ins of outside services).</summary>
        public static void NextFrame(Action action) { nextFrame.Add(action); }

        /// <summary>Destroys every object and forgets all pending work, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            nextFrame.Clear();
            overlaps.Clear();
            Exceptions.Clear();
            pendingScene = -1;
            awaitingStart = false;
            Time.ResetClock();
            Input.EndFrame();
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour m && m.live) list.Add(m);
            return list;
        }

        static void StartPending()
        {
            // Only a behaviour that went live since the last pass can be waiting for its Start.
            while (awaitingStart)
            {
                awaitingStart = false;
                foreach (MonoBehaviour b in LiveBehaviours().Where(b => !b.started).ToList())
                {
                    if (b.started || !b.live) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        // ---------------------------------------------------------------- lifecycle

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Unregister(GameObject go) { objects.Remove(go); }

        internal static void ComponentAdded(Component c)
        {
            if (building == 0 && !c.go.IsPrefab && c.go.activeInHierarchy) Wake(c);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.IsPrefab || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive && building == 0) Activate(go, true);
            else if (!now && wasActive) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go.IsPrefab || building > 0 || !b.go.activeInHierarchy) return;
            if (b.enabledFlag) Wake(b);
            else if (b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
        }

        static void Activate(GameObject go, bool withChildren)
        {
            if (go.destroyed || go.IsPrefab || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Wake(c);
            if (withChildren) foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject, true);
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            Behaviour b = c as Behaviour;
            if (b == null) { c.EngineEnable(); return; }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledFlag && !b.live && !b.destroyed && b.go.activeInHierarchy)
            {
                b.live = true;
                awaitingStart |= b is MonoBehaviour && !b.started;
                b.EngineEnable();
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b && b.live)
                {
                    b.live = false;
                    if (b is MonoBehaviour m) StopCoroutines(m, r => true);
                    Send(b, "OnDisable");
                }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            destroys.Add(new Scheduled { target = obj, at = Time.time + delay });
        }

        static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.SetParentRaw(null);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.live)
                {
                    b.live = false;
                    if (b is MonoBehaviour m) StopCoroutines(m, r => true);
                    Send(b, "OnDisable");
                }
                if (c is Behaviour ab && ab.awoken) Send(ab, "OnDestroy");
                c.destroyed = true;
                c.go.RemoveComponent(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                if (c is MonoBehaviour m) StopCoroutines(m, r => true);
                c.destroyed = true;
            }
            invokes.RemoveAll(s => s.owner != null && s.owner.go == go);
            go.destroyed = true;
        }

        // ---------------------------------------------------------------- messages

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }

        static void Send(Behaviour b, string message, object argument = null)
        {
            if (!(b is MonoBehaviour)) return;
            MethodInfo m = FindMessage(b.GetType(), message);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 1 ? new[] { argument } : null;
            Guard(() => m.Invoke(b, args));
        }

        /// <summary>Runs a callback as the engine does: an exception is logged and kept, and play goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        internal static void Report(Exception e) { Exceptions.Add(e); }

        // ---------------------------------------------------------------- physics 2D

        static void Physics()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeInHierarchy)
                    colliders.AddRange(go.components.OfType<Collider2D>().Where(c => c.enabledFlag));
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Only circles on the x-y plane are tested. A pair meets even with no
                    // Rigidbody2D on either object, whereas the engine sends trigger messages only
                    // when at least one of the two has one.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    bool touching = Vector3.Distance(a.Center, b.Center) <= a.radius + b.radius;
                    // Only OnTriggerEnter2D is sent. Separating just clears the pair, with no
                    // OnTriggerStay2D or OnTriggerExit2D as the engine sends. Example: two circles
                    // of radius 1, one a trigger, 1.5 apart touch (1.5 <= 2) and each object gets
                    // Enter once. At 3 apart the pair is cleared, so a later touch sends Enter
                    // again.
                    if (touching && overlaps.Add((a, b)))
                    {
                        foreach (Component c in a.go.components.ToList()) if (c is MonoBehaviour m && m.live) Send(m, "OnTriggerEnter2D", b);
                        foreach (Component c in b.go.components.ToList()) if (c is MonoBehaviour m && m.live) Send(m, "OnTriggerEnter2D", a);
                    }
                    else if (!touching) overlaps.Remove((a, b));
                }
        }

        // ---------------------------------------------------------------- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName, first = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Guard(() => throw e);
                    Finish(c);
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                c.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
                if (y is WaitForSecondsRealtime wr) c.resumeAt = Time.unscaledTime + wr.seconds;
                if (y is WaitForEndOfFrame) c.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame && c.resumeFrame <= Time.frameCount;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            if (w is WaitForSecondsRealtime) return Time.unscaledTime >= c.resumeAt;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            return c.resumeFrame <= Time.frameCount;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !Ready(c, endOfFrame)) continue;
                if (!c.owner || !c.owner.go.activeInHierarchy) { Finish(c); continue; }
                Step(c);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            MethodInfo m = FindMessage(owner.GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add(new Scheduled { owner = owner, at = Time.time + delay, action = () => m.Invoke(owner, null) });
        }

        // ---------------------------------------------------------------- Instantiate

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally { building--; }
            if (building == 0 && !clone.IsPrefab) Activate(clone, true);
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            copy.tag = source.tag;
            copy.activeSelfFlag = source.activeSelfFlag;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            ((RectTransform)ct).sizeDelta = ((RectTransform)st).sizeDelta;
            map[st] = ct;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = copy.GetComponent(c.GetType()) is Component existing && existing.GetType() == c.GetType() && !map.ContainsValue(existing)
                    ? existing : copy.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentRaw(ct);
            }
            return copy;
        }

        static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && !coreTypes.Contains(t); t = t.BaseType)
            {
                bool builtIn = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Any public field that is not NonSerialized is copied whatever its type,
                    // including readonly fields and dictionaries. The engine copies only fields
                    // its serializer supports, so on a real clone such a field keeps what its
                    // initializer gives rather than the source's value.
                    bool serialized = builtIn || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is IDictionary dict)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = e.Value;
                return copy;
            }
            if (value is Events.UnityEventBase ev) return ev.CloneFor(map);
            // Any other reference, including an instance of a plain serializable class, is shared
            // between the source and the clone. The engine's serializer gives the clone its own
            // copy of such an object, but here a change made through one shows in the other.
            return value;
        }

        internal static object MapTarget(object target, Dictionary<Object, Object> map)
        {
            return target is Object o && map.TryGetValue(o, out Object mapped) ? mapped : target;
        }
    }
}
