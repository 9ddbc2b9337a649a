// Stand-in for the Unity player's loop: life cycle messages, coroutines, Invoke timers, tweens,
// delayed Destroy, Instantiate and scene switches, frame by frame. Host is the small surface the
// start (example/) and the tests drive it with; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Registers a scene of the build list; build creates its objects when it loads.</summary>
        public static void AddScene(int index, string name, Action build) { Engine.scenes.Add(new Engine.Scene { index = index, name = name, build = build }); }

        /// <summary>Destroys every object and clears time, input and timers; PlayerPrefs are read again from their file.</summary>
        public static void Reset() { Engine.Reset(); }

        public static void LoadScene(int index) { SceneManagement.SceneManager.LoadScene(index); Engine.EndOfFrame(); }
        public static void LoadScene(string name) { SceneManagement.SceneManager.LoadScene(name); Engine.EndOfFrame(); }

        public static void Step() { Engine.Step(); }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds * 60) && !QuitRequested; i++) Engine.Step();
        }

        /// <summary>Keeps a built object out of the scene: no callbacks, the Find functions don't see it.</summary>
        public static GameObject Prefab(GameObject go) { Engine.SetInScene(go, false); return go; }

        public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }

        public static void Touch(TouchPhase phase, float x, float y)
        {
            Input.pendingTouches.Add(new Touch { phase = phase, position = new Vector2(x, y) });
        }

        /// <summary>The physics engine's part: other starts (or stops) touching obj.</summary>
        public static void Contact(GameObject obj, GameObject other, bool begin)
        {
            Collider collider = other.GetComponent<Collider>() ?? other.AddComponent<Collider>();
            var collision = new Collision { gameObject = other, collider = collider };
            foreach (MonoBehaviour mb in obj.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(mb, begin ? "OnTriggerEnter" : "OnTriggerExit", collider);
                Engine.Send(mb, begin ? "OnCollisionEnter" : "OnCollisionExit", collision);
            }
        }

        public static void ApplicationPause(bool paused) { Engine.SendAll("OnApplicationPause", paused); }

        /// <summary>The active objects of the loaded scene (and those kept across loads) that have no parent.</summary>
        public static GameObject[] Roots() { return Engine.LiveObjects().Where(g => g.transform.parent is null).ToArray(); }

        public static bool QuitRequested { get { return Engine.quit; } }
        public static List<string> Errors { get { return Engine.errors; } }
        public static List<string> OpenedURLs { get { return Engine.urls; } }
    }

    static class Engine
    {
        internal class Scene { public int index; public string name; public Action build; }
        class Timer { public Object owner; public double at; public Action action; }

        internal static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Func<float, bool>> tweens = new List<Func<float, bool>>();
        internal static readonly List<string> errors = new List<string>(), urls = new List<string>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static Scene current, pending;
        internal static AsyncOperation pendingOperation;
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static bool loading, quit;
        internal static double time, sinceLoad;
        internal static int frame;

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.ToList().Where(g => g.inScene && !g.destroyed && g.activeInHierarchy);
        }

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToList()) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); coroutines.Clear(); tweens.Clear(); timers.Clear(); doomed.Clear(); operations.Clear();
            errors.Clear(); urls.Clear();
            current = pending = null; pendingOperation = null;
            loading = quit = false;
            time = sinceLoad = 0; frame = 0;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.Load();
        }

        internal static void Log(string text) { Console.Error.WriteLine(text); }

        internal static void Error(Exception e)
        {
            errors.Add(e.ToString());
            Log("error: " + e);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc = -1)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (argc < 0 || m.GetParameters().Length == argc));
            return methods[key] = found;
        }

        /// <summary>Calls a message on a component, as Unity does: a missing method is no error, an exception is logged.</summary>
        internal static object Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Error(e.InnerException); }
            return null;
        }

        internal static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours()) Send(mb, message, args);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void SetInScene(GameObject g, bool inScene)
        {
            g.inScene = inScene;
            foreach (Transform child in g.transform.children) SetInScene(child.gameObject, inScene);
        }

        /// <summary>Fires Awake, OnEnable and OnDisable wherever an object's activity changed.</summary>
        internal static void Refresh(GameObject g)
        {
            bool now = g.inScene && !g.destroyed && !loading && g.activeInHierarchy;
            if (now != g.wasActive)
            {
                g.wasActive = now;
                List<Behaviour> list = g.components.OfType<Behaviour>().ToList();
                if (now)
                {
                    foreach (Behaviour b in list.Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
                    foreach (Behaviour b in list.Where(b => b.enabled && g.wasActive)) Send(b, "OnEnable");
                }
                else
                {
                    StopCoroutines(g);
                    foreach (Behaviour b in list.Where(b => b.enabled && b.awoken)) Send(b, "OnDisable");
                }
            }
            foreach (Transform child in g.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Added(Component c)
        {
            GameObject g = c.gameObject;
            if (!g.wasActive) { Refresh(g); return; }
            if (c is Behaviour b)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.enabled) Send(b, "OnEnable");
            }
        }

        // ---- Instantiate ----

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An object that is neither a GameObject nor a Component, such as a Material, comes
            // back as the same instance in this stub, unlike Unity, which returns a new copy.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            SetInScene(copy, true);
            Refresh(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            var st = (RectTransform)source.transform;
            var ct = (RectTransform)copy.transform;
            ct.position = st.position; ct.rotation = st.rotation; ct.localScale = st.localScale;
            ct.rect = st.rect; ct.offsetMin = st.offsetMin; ct.offsetMax = st.offsetMax;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.owner = copy;
                copy.components.Add(clone);
                map[c] = clone;
                pairs.Add((c, clone));
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field declared below Object, Component, Behaviour and MonoBehaviour
            // is copied, private and non-serialized ones included, unlike Unity, which copies only
            // serialized data. Behaviour's own enabled flag is not among them, so a disabled
            // behaviour comes out enabled here, while Unity keeps its enabled state.
            for (Type t = from.GetType(); !engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Events.UnityEvent e) return e.Copy();
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (!obj) return;
            if (delay > 0) Schedule(null, delay, () => doomed.Add(obj));
            else doomed.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.wasActive) Send(b, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb) coroutines.ForEach(co => { if (co.owner == (object)mb) co.done = true; });
                return;
            }
            var g = (GameObject)obj;
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            if (g.wasActive)
            {
                StopCoroutines(g);
                foreach (Behaviour b in g.components.OfType<Behaviour>().Where(b => b.enabled && b.awoken).ToList()) Send(b, "OnDisable");
            }
            g.wasActive = false;
            g.destroyed = true;
            g.components.ForEach(x => x.destroyed = true);
            g.transform.parentT?.children.Remove(g.transform);
            objects.Remove(g);
        }

        // ---- Coroutines and timers ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(co => co.owner == (object)owner)) co.done = true;
        }

        static void StopCoroutines(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) StopCoroutines(mb);
        }

        static void Advance(Coroutine co)
        {
            co.frame = frame;
            co.wait = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Error(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                if (co.wait is WaitForSeconds w) co.until = time + w.seconds - 1e-6;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            // Any yielded value not listed below resumes on the next frame here, as a yield of
            // null does. Unity instead resumes WaitForEndOfFrame at the end of the same frame and
            // WaitForFixedUpdate after the physics step.
            switch (co.wait)
            {
                case WaitForSeconds _: return time >= co.until;
                case Coroutine other: return other.done;
                case WWW www: return www.isDone;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Schedule(Object owner, float delay, Action action)
        {
            timers.Add(new Timer { owner = owner, at = time + delay - 1e-6, action = action });
        }

        // ---- Scenes ----

        internal static void RequestScene(Func<Scene, bool> match, string what, AsyncOperation op = null)
        {
            Scene scene = scenes.FirstOrDefault(match);
            if (scene == null) { Error(new ArgumentException("Scene '" + what + "' is not in the build list")); return; }
            if (op == null) pending = scene;
            else { op.scene = scene; operations.Add(op); }
        }

        static void Load(Scene scene)
        {
            foreach (GameObject g in objects.ToList().Where(g => g.inScene && g.transform.parentT is null && !g.keep)) DestroyNow(g);
            current = scene;
            sinceLoad = 0;
            loading = true;
            try { scene.build(); }
            catch (Exception e) { Error(e); }
            finally { loading = false; }
            foreach (GameObject g in objects.ToList().Where(g => g.transform.parentT is null)) Refresh(g);
        }

        // ---- The frame ----

        internal static void Step()
        {
            frame++;
            float dt = Time.deltaTime;
            time += dt;
            sinceLoad += dt;
            Input.NextFrame();

            foreach (MonoBehaviour mb in Behaviours().Where(mb => !mb.started && mb.enabled && mb.awoken))
            {
                if (!mb || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
            // Each step runs FixedUpdate once, right after Update, unlike Unity, which runs
            // FixedUpdate on a fixed timestep before Update, zero or more times per frame.
            foreach (string message in new[] { "Update", "FixedUpdate" })
                foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.started))
                    if (mb && mb.isActiveAndEnabled) Send(mb, message);
            foreach (GameObject g in LiveObjects())
                foreach (ITicking t in g.components.OfType<ITicking>().ToList()) t.Tick(dt);

            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.frame == frame) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(co => co.done);

            foreach (Timer t in timers.Where(t => time >= t.at).ToList())
            {
                timers.Remove(t);
                if (t.owner is null || t.owner) t.action();
            }
            foreach (Func<float, bool> tween in tweens.ToList())
                if (tween(1f / 60)) tweens.Remove(tween);

            foreach (AsyncOperation op in operations.ToList())
            {
                // Progress here rises by a fixed 0.3 per frame instead of following real loading:
                // 0.3, 0.6, then 0.9 on the third step. With allowSceneActivation set, that step
                // loads the scene at its end and sets isDone. Otherwise progress holds at 0.9, as
                // in Unity.
                op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    operations.Remove(op);
                    pending = op.scene;
                    pendingOperation = op;
                }
            }
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            foreach (Object o in doomed.ToList()) DestroyNow(o);
            doomed.Clear();
            if (pending == null) return;
            Scene scene = pending;
            pending = null;
            Load(scene);
            if (pendingOperation != null) { pendingOperation.progress = 1; pendingOperation.isDone = true; pendingOperation = null; }
        }
    }

    interface ITicking { void Tick(float dt); }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Engine.Scene scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }
}
