// Stand-in for the Unity engine: the engine's own loop, which the host (example/ or a test) drives.
// It keeps the scene, runs the lifecycle calls, Invoke and timed Destroy, and takes the input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool prefabMode;

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Starts a run: an empty scene, time at zero, PlayerPrefs read from their file.</summary>
        public static void Begin(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
        {
            foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            scene.Clear();
            invokes.Clear();
            destroys.Clear();
            Time.Reset();
            Input.Clear(true);
            QuitRequested = false;
            Application.platform = platform;
            PlayerPrefs.Load();
        }

        /// <summary>Ends a run as the player does: PlayerPrefs are written.</summary>
        public static void End()
        {
            PlayerPrefs.Save();
        }

        /// <summary>Builds objects outside the scene (no lifecycle, not found) and registers the result for Resources.Load.</summary>
        public static T Prefab<T>(string name, Func<T> build) where T : Object
        {
            prefabMode = true;
            try
            {
                T asset = build();
                Register(name, asset);
                return asset;
            }
            finally
            {
                prefabMode = false;
            }
        }

        public static void Register(string name, Object asset)
        {
            assets[name] = asset;
        }

        internal static Object Asset(string name)
        {
            Object asset;
            return assets.TryGetValue(name, out asset) ? asset : null;
        }

        public static void KeyDown(KeyCode key)
        {
            Input.keys.Add(key);
        }

        public static void MouseDown(float x, float y)
        {
            Input.mouseDown = true;
            Input.mousePosition = new Vector3(x, y, 0);
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        /// <summary>Runs frames of dt seconds until the given game seconds have passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        public static void Frame(float dt = 0.02f)
        {
            Time.Advance(dt);
            foreach (Component c in Behaviours().Where(c => !c.started).ToArray())
            {
                if (c.Dead || !c.Enabled || !c.gameObject.activeInHierarchy) continue;
                c.started = true;
                Call(c, "Start");
            }
            foreach (Component c in Behaviours().Where(c => c.started).ToArray())
            {
                if (!c.Dead && c.Enabled && c.gameObject.activeInHierarchy) Call(c, "Update");
            }
            foreach (Invocation i in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                if (i.repeat > 0) i.time += i.repeat;
                else invokes.Remove(i);
                if (i.target == null) invokes.Remove(i);
                else Call(i.target, i.method);
            }
            foreach (var d in destroys.ToArray())
            {
                if (d.Key > Time.time) continue;
                destroys.Remove(d);
                if (!d.Value.Dead) DestroyNow(d.Value);
            }
            Input.Clear(false);
        }

        internal static bool AddToScene(GameObject go)
        {
            if (prefabMode) return false;
            scene.Add(go);
            return true;
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            return scene.Where(g => !g.destroyed);
        }

        static IEnumerable<Component> Behaviours()
        {
            return LiveObjects().SelectMany(g => g.components).Where(c => c.awoken);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.SetActive(false);
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                scene.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c.awoken && c.Enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                // A Transform passed to Destroy ends up here and is only flagged as destroyed.
                // Unity refuses to destroy a Transform and logs an error.
                obj.destroyed = true;
            }
        }

        /// <summary>Runs Awake/OnEnable or OnDisable for the objects under go whose activeInHierarchy changed.</summary>
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!go.inScene || now == wasActive) return;
            foreach (Transform t in go.transform.children.ToArray())
            {
                if (t.gameObject.activeSelf && !now) ActivationChanged(t.gameObject, true);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (now) c.Activate();
                else if (c.awoken && c.Enabled) Call(c, "OnDisable");
            }
            foreach (Transform t in go.transform.children.ToArray())
            {
                if (t.gameObject.activeSelf && now) ActivationChanged(t.gameObject, false);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, time = Time.time + time, repeat = repeat });
        }

        /// <summary>Finds a method as Unity finds a script's messages: public or not, in the class or a base class.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            }
            return methods[key] = m;
        }

        internal static void Call(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMethod(c.GetType(), name);
            try
            {
                // A script's Start or other message that returns IEnumerator only builds the
                // iterator here and nothing of its body runs, while Unity runs such a Start as a
                // coroutine. Methods that take parameters are skipped without a message.
                if (m != null && m.GetParameters().Length == 0) m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + name + ": " + e.InnerException.Message);
            }
        }
    }
}
