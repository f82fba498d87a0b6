// Stand-in for the Unity engine's player loop, scene loading, Resources, Time, Input, Screen,
// Application and Debug. Engine itself is not Unity's API: it is the host's side, which example/
// and the tests call to register scenes and Resources, load a scene and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static bool building;
        internal static int frame;

        static IEnumerable<MonoBehaviour> Behaviours =>
            objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());

        static IEnumerable<MonoBehaviour> Live =>
            Behaviours.Where(b => b && b.enabled && b.gameObject.activeInHierarchy);

        internal static GameObject Root(Object o)
        {
            Transform t = o is Component c ? c.transform : ((GameObject)o).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        // Destroys every object (kept ones too) and starts the clock again: a fresh start of the game.
        public static void Reset()
        {
            objects.ToList().ForEach(Kill);
            coroutines.Clear();
            doomed.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            Application.quitRequested = false;
        }

        public static void LoadLevel(int level)
        {
            objects.Where(g => !Root(g).kept).ToList().ForEach(Kill);
            Scenes[level]();
            Wake();
            foreach (MonoBehaviour b in Behaviours) b.Send("OnLevelWasLoaded", level);
        }

        // Unity calls Awake once an object is live and active: after loading, cloning or activating it.
        static void Wake()
        {
            foreach (MonoBehaviour b in Behaviours.Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                b.Send("Awake");
            }
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Wake();
            foreach (MonoBehaviour b in Live.Where(b => !b.started).ToList())
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in Live.Where(b => b.started)) b.Send("Update");
            foreach (Coroutine c in coroutines.ToList().Where(c => !c.done && c.Ready)) c.Step();
            coroutines.RemoveAll(c => c.done || !c.owner);
            foreach (MonoBehaviour b in Live.Where(b => b.started)) b.Send("LateUpdate");
            foreach (Object o in doomed.ToList()) Kill(o);
            doomed.Clear();
        }

        // Runs frames for a span of game time (of unscaled time while the game is frozen).
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / Step); i++) Frame();
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var g = (GameObject)o;
            foreach (Transform t in g.transform) Kill(t.gameObject);
            g.components.ForEach(x => x.destroyed = true);
            g.transform.parent = null;
            objects.Remove(g);
        }

        // Instantiate: each component made anew, its public and [SerializeField] fields copied,
        // references into the original pointed at the clone's own objects; then Awake.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            Wake();
            return clone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag };
            go.SetActive(original.activeSelf);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
                map[c] = go.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform)
                CloneTree(child.gameObject, map).transform.parent = go.transform;
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is System.Collections.IList list && value.GetType().IsGenericType)
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public static class Application
    {
        public static bool quitRequested;
        /// <summary>
        /// Unity closes the player here. This stub only sets quitRequested, which Program's read
        /// loop checks, and logs a line.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Unity opens the address in the system browser; this stub only logs it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void LoadLevel(int level) => Engine.LoadLevel(level);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // Host's call: what Load(path) gives, built once on first Load, outside every scene.
        public static void Register(string path, Func<Object> build) => builders[path] = build;

        /// <summary>
        /// Unity's Load gives null for a path with no asset. Here a path never registered throws
        /// from the dictionary lookup.
        /// </summary>
        public static Object Load(string path)
        {
            if (!loaded.ContainsKey(path))
            {
                Engine.building = true;
                try { loaded[path] = builders[path](); }
                finally { Engine.building = false; }
            }
            return loaded[path];
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Engine.Frame sets this to a fixed 0.02 s times timeScale, where Unity measures the real
        /// length of each frame.
        /// </summary>
        public static float deltaTime;
        public static float time;
    }

    public static class Input
    {
        /// <summary>
        /// A writable field that the host sets, where Unity's is a read-only property fed by the
        /// device.
        /// </summary>
        public static Vector3 mousePosition;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1000 by 500 here, where Unity reports the actual screen or window size.
        /// </summary>
        public static int width = 1000;
        public static int height = 500;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
