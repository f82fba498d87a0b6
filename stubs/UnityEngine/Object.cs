// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour and coroutines): only what the game's scripts call. Engine.cs runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        /// <summary>
        /// Only the bool conversion reads this flag, so == null stays false for a destroyed object
        /// here, unlike Unity, whose == reports it as null.
        /// </summary>
        internal bool destroyed;

        // Unity's objects are false once destroyed.
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// An original that is not a GameObject throws an invalid cast here, unlike Unity, which
        /// also clones components.
        /// </summary>
        public static Object Instantiate(Object original) => Engine.Clone((GameObject)original);
        public static void Destroy(Object o) => Engine.doomed.Add(o);
        public static void DontDestroyOnLoad(Object o) => Engine.Root(o).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // A Resources object, built outside every scene, is in none.
            if (!Engine.building) Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform t in transform)
                if (found == null && t.gameObject.activeInHierarchy) found = t.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public sealed class Transform : Component, IEnumerable
    {
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        // A child keeps its local position when it moves to another parent.
        public Transform parent
        {
            get => mParent;
            set
            {
                // Unity's setter instead changes localPosition so that the world position stays
                // put.
                mParent?.children.Remove(this);
                mParent = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        /// <summary>
        /// Only a direct child's exact name matches here, while Unity also takes a slash-separated
        /// path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        // Awake, Start, Update, LateUpdate and OnLevelWasLoaded are found by name, as Unity does.
        internal void Send(string message, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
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
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal Coroutine waiter;
        internal bool done;
        internal int frame;
        internal float resumeAt;
        object current;

        // Ready after a frame for null, after scaled game time for WaitForSeconds; a coroutine
        // that waits on another one is resumed when that one ends.
        internal bool Ready => current is WaitForSeconds ? Time.time >= resumeAt - 1e-4f
            : !(current is Coroutine) && frame < Engine.frame;

        internal void Step()
        {
            frame = Engine.frame;
            bool more;
            // Only a destroyed owner stops the routine here, while Unity also stops it when the
            // object is deactivated.
            try { more = owner && routine.MoveNext(); }
            catch (Exception e) { Debug.Log(e); more = false; }
            if (!more)
            {
                done = true;
                waiter?.Step();
                return;
            }
            current = routine.Current;
            if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            if (current is Coroutine c)
            {
                if (c.done) Step();
                else c.waiter = this;
            }
        }
    }
}
