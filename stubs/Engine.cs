// Stand-in for the Unity engine's player loop: the frame (1/60 s of game time), script
// messages sent by reflection, coroutines, Invoke timers, deferred Destroy, Instantiate as a
// deep copy, and scenes loaded at the end of the frame through the builders that the host
// registers. Also Time, SceneManager, Application, Screen, QualitySettings and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Timer { public Object owner; public float at; public Action action; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> errors = new List<string>();
        internal static event Action afterUpdate;
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static int frame;
        internal static int assetMode;
        static int suspended;
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Drops every object, script, timer and tween: a fresh engine for the next run.</summary>
        internal static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); timers.Clear(); pendingDestroy.Clear();
            errors.Clear(); scenes.Clear();
            activeScene = ""; pendingScene = null; frame = 0; Time.time = 0; suspended = 0; assetMode = 0;
            Input.Clear();
            Resources.Clear();
            Animator.all.Clear();
            Camera.all.Clear();
            EventSystems.EventSystem.Clear();
            Application.Clear();
            DG.Tweening.Tween.active.Clear();
            AudioSource.played.Clear();
            Social.reported.Clear();
        }

        /// <summary>Builds what the action creates as assets (prefabs): outside every scene, never updated.</summary>
        internal static T Asset<T>(Func<T> build)
        {
            assetMode++;
            try { return build(); } finally { assetMode--; }
        }

        internal static void Safe(Action action, string what)
        {
            try { action(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                errors.Add(what + ": " + inner);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methodCache.TryGetValue((type, name, args), out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            return methodCache[(type, name, args)] = found;
        }

        internal static object Send(MonoBehaviour mb, string message)
        {
            var m = FindMethod(mb.GetType(), message, 0);
            object result = null;
            if (m != null) Safe(() => result = m.Invoke(mb, null), mb.GetType().Name + "." + message);
            return result;
        }

        /// <summary>Sends an animation event to every script on the object, as Unity does.</summary>
        internal static void SendMessage(GameObject go, string method, object arg)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                var m = FindMethod(mb.GetType(), method, arg == null ? 0 : 1) ?? FindMethod(mb.GetType(), method, 0);
                if (m == null) continue;
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert.ChangeType(arg, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                Safe(() => m.Invoke(mb, args), mb.GetType().Name + "." + method);
            }
        }

        /// <summary>Brings the scripts of an object (and its children) in line with its active state.</summary>
        internal static void Refresh(GameObject go, bool recurse = true)
        {
            if (suspended > 0 || go.isAsset || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (active && !mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                bool shouldLive = active && mb.enabled && !mb.destroyed;
                if (shouldLive && !mb.live)
                {
                    mb.live = true;
                    Send(mb, "OnEnable");
                }
                else if (!shouldLive && mb.live)
                {
                    mb.live = false;
                    Send(mb, "OnDisable");
                }
                if (!active) StopCoroutines(mb);
            }
            if (recurse)
                foreach (var child in go.transform.children.ToArray())
                    Refresh(child.gameObject);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)mb) co.done = true;
        }

        internal static void Step(Coroutine co)
        {
            if (co.done) return;
            co.lastFrame = frame;
            bool more = false;
            Safe(() => more = co.routine.MoveNext(), co.owner.GetType().Name + " coroutine");
            if (!more) { co.done = true; return; }
            // Only a WaitForSeconds sets a wake time. Any other yielded value resumes the routine
            // on the next frame, including a nested IEnumerator, a Coroutine or WaitForEndOfFrame.
            // Unity instead waits for a yielded coroutine to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        /// <summary>A new empty child in the same world (asset or scene) as its parent-to-be.</summary>
        internal static GameObject NewChildLike(GameObject parent, string name)
        {
            if (parent.isAsset) return Asset(() => new GameObject(name));
            var go = new GameObject(name);
            return go;
        }

        /// <summary>The engine component to add when a script asks for one that the object lacks.</summary>
        internal static Type LazyComponentType(Type t)
        {
            if (t.Assembly != typeof(Engine).Assembly || !typeof(Component).IsAssignableFrom(t)) return null;
            if (typeof(Transform).IsAssignableFrom(t) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            if (t == typeof(UI.Graphic)) return typeof(UI.Image);
            if (t == typeof(UI.Selectable)) return typeof(UI.Button);
            if (t == typeof(Collider2D)) return typeof(BoxCollider2D);
            if (t == typeof(Renderer)) return typeof(SpriteRenderer);
            return t.IsAbstract ? null : t;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            if (t <= 0f) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); }
            else timers.Add(new Timer { owner = null, at = Time.time + t, action = () => Destroy(obj, 0f) });
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                if (c is MonoBehaviour mb2) Send(mb2, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            go.transform._parent?.children.Remove(go.transform);
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
            var map = new Dictionary<object, object>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CloneTree(sourceGo, map);
                foreach (var pair in map)
                    if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
                copy.name = sourceGo.name + "(Clone)";
                copy.activeSelfField = sourceGo.activeSelfField;
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { suspended--; }
            Refresh(copy);
            return original is GameObject ? (T)(object)copy : (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeSelfField = src.activeSelfField };
            map[src] = go;
            map[src.transform] = go.transform;
            for (int i = 1; i < src.components.Count; i++)
            {
                var c = (Component)Activator.CreateInstance(src.components[i].GetType(), true);
                go.Attach(c);
                map[src.components[i]] = c;
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(MonoBehaviour) || f.Name == "children" || f.Name == "_parent") continue;
                    // Every instance field is copied, private and unserialized ones included.
                    // Unity's Instantiate carries over only serialized fields and leaves the
                    // others as a new instance has them.
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Array arr && value.GetType().GetElementType() is Type et && (typeof(Object).IsAssignableFrom(et)))
            {
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is Events.UnityEventBase ev) return ev.Copy();
            if (value is IList list && !(value is Array))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = Remap(e.Value, map);
                return copy;
            }
            // Any other reference comes back as the same object, so original and clone share it,
            // for example an instance of a plain serializable class. Unity's Instantiate gives the
            // clone its own copy of such an object.
            return value;
        }

        /// <summary>Registers a scene builder under its name.</summary>
        internal static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Builds the named scene now, as the first scene or at the end of a frame.</summary>
        internal static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Safe(() => throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not one of the game's scenes."), "LoadScene");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform._parent == null && !go.dontDestroy) DestroyObject(go);
            Purge();
            activeScene = name;
            Build(build);
        }

        /// <summary>Builds objects as a scene file holds them: their scripts wake once all is placed.</summary>
        internal static void Build(Action build)
        {
            suspended++;
            try { build(); }
            finally { suspended--; }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform._parent == null) Refresh(go);
        }

        static void Purge()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            timers.RemoveAll(t => t.owner != null && t.owner.destroyed);
        }

        /// <summary>One frame: Start, Update, coroutines and timers, tweens and clips, then end-of-frame work.</summary>
        internal static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.started || !mb.live) continue;
                mb.started = true;
                var result = Send(mb, "Start");
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.live && mb.started) Send(mb, "Update");
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || co.lastFrame == frame || Time.time < co.resumeAt) continue;
                Step(co);
            }
            foreach (var timer in timers.ToArray())
            {
                if (timer.at > Time.time + 1e-4f) continue;
                timers.Remove(timer);
                if (timer.owner is null || !timer.owner.destroyed) Safe(timer.action, "Invoke");
            }
            afterUpdate?.Invoke();
            Animator.TickAll();
            EndOfFrame();
            Input.NextFrame();
        }

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var obj in list) DestroyNow(obj);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
            Purge();
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 1/60 s, so each Frame advances Time.time by exactly that much. Unity
        /// measures the real length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        internal static float time;
    }

    public static class Debug
    {
        /// <summary>
        /// These write to standard output with a text prefix and no stack trace. Unity writes to
        /// its console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34
    }

    public static class Application
    {
        internal static SystemLanguage language = SystemLanguage.English;
        internal static bool online = true;
        internal static bool quitRequested;
        internal static readonly List<string> openedUrls = new List<string>();

        /// <summary>
        /// This is always Android, whatever device runs the code. Unity reports the platform it is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => language;
        public static NetworkReachability internetReachability => online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        /// <summary>
        /// This stub only stores the value, while Unity paces its frames by it.
        /// </summary>
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// The URL is only added to openedUrls and nothing opens. Unity hands it to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url) => openedUrls.Add(url);
        /// <summary>
        /// This only raises quitRequested and the program keeps running, whereas a Unity player
        /// closes.
        /// </summary>
        public static void Quit() => quitRequested = true;

        internal static void Clear() { language = SystemLanguage.English; online = true; quitRequested = false; openedUrls.Clear(); }
    }

    /// <summary>
    /// The value is stored only and no vertical sync is applied, unlike Unity.
    /// </summary>
    public static class QualitySettings { public static int vSyncCount { get; set; } }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed portrait 1080 by 1920 at 441 dpi unless code in this assembly sets
        /// these fields. Unity reports the device's real screen.
        /// </summary>
        internal static int w = 1080, h = 1920;
        internal static float density = 441f;
        public static int width => w;
        public static int height => h;
        public static float dpi => density;
        /// <summary>
        /// The value is only stored and the device's sleep behaviour is not touched, unlike Unity.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;
        public string name => sceneName;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { sceneName = Engine.activeScene };
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
