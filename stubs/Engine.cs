// Stand-in for the Unity engine: the frame loop that runs the scripts' messages and coroutines, time, input and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: the host calls Frame once for each frame of Step seconds.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<Object, float> destroys = new Dictionary<Object, float>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public Component owner;
            public IEnumerator steps;
            public int frame;
            public float wake;
        }

        /// <summary>One frame in Unity's order: Awake/OnEnable, Start, FixedUpdate, physics, Update, what is due, LateUpdate, destroys, a scene load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Input.NextFrame();
            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
            // Awake and OnEnable run only at the start of the next Frame after an object is added
            // or instantiated. Unity calls them at once, inside AddComponent or Instantiate.
            foreach (MonoBehaviour b in live.Where(b => !b.awoken))
                Wake(b);
            foreach (MonoBehaviour b in live.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate and the physics step run exactly once per frame, and deltaTime is always
            // Step. Unity may run FixedUpdate zero or several times per frame, and its deltaTime
            // varies.
            Send("FixedUpdate");
            Physics2D.Step();
            Send("Update");
            foreach (Routine r in routines.ToList())
                if (r.frame < Time.frameCount && Due(r.wake) && routines.Remove(r) && r.owner)
                    Run(r);
            Send("LateUpdate");
            foreach (var due in destroys.Where(d => Due(d.Value)).ToList())
            {
                destroys.Remove(due.Key);
                Remove(due.Key);
            }
            SceneManagement.SceneManager.Apply();
        }

        static bool Due(float at) => Time.time >= at - 1e-4f;

        /// <summary>Awake the first time only, then OnEnable.</summary>
        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            Call(b, "OnEnable");
        }

        static void Send(string message)
        {
            foreach (GameObject g in scene.ToList())
                Send(g, message);
        }

        internal static void Send(GameObject g, string message, params object[] args)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (b.started && b.enabled && g.activeInHierarchy)
                    Call(b, message, args);
        }

        /// <summary>Calls a method by name, private or public; as in Unity, an exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (on)
                    Wake(b);
                else if (b.awoken)
                {
                    Call(b, "OnDisable");
                    routines.RemoveAll(r => r.owner == b);
                }
            }
            foreach (Transform child in g.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject, on);
        }

        /// <summary>Runs a coroutine up to its first yield; null waits a frame, WaitForSeconds its seconds.</summary>
        internal static void Start(Component owner, IEnumerator steps) => Run(new Routine { owner = owner, steps = steps });

        static void Run(Routine r)
        {
            if (!r.steps.MoveNext())
                return;
            r.frame = Time.frameCount;
            // Any yield other than WaitForSeconds waits one frame here. In Unity, yielding a
            // nested coroutine waits until that coroutine finishes.
            r.wake = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }

        internal static IEnumerator Later(float seconds, Action act)
        {
            yield return new WaitForSeconds(seconds);
            act();
        }

        /// <summary>The earliest time asked for wins.</summary>
        internal static void Destroy(Object obj, float t)
        {
            float at = Time.time + t;
            if (!destroys.TryGetValue(obj, out float old) || at < old)
                destroys[obj] = at;
        }

        static void Remove(Object obj)
        {
            if (obj is Component c)
                c.gameObject.components.Remove(c);
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                    Remove(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                g.components.ForEach(k => k.destroyed = true);
                scene.Remove(g);
            }
            obj.destroyed = true;
        }

        /// <summary>Destroys every object, as a scene load does.</summary>
        internal static void Clear()
        {
            foreach (GameObject g in scene.ToList())
                Remove(g);
            routines.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float deltaTime => Engine.Step;
        public static float time => frameCount * Engine.Step;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random numbers = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => numbers.Next(minInclusive, maxExclusive);
    }

    public enum KeyCode { None, C, F, G, LeftShift, LeftControl }

    /// <summary>Down and Up are true only in the frame the held state changed.</summary>
    public static class Input
    {
        /// <summary>Stand-in only: the host sets what is held (key and button names), the axes and the mouse in pixels.</summary>
        public static HashSet<string> held = new HashSet<string>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();

        internal static void NextFrame()
        {
            before = now;
            now = new HashSet<string>(held);
        }

        /// <summary>
        /// The host's value is returned as it stands. Unity's GetAxis applies the input manager's
        /// smoothing to keys and buttons.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => now.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => now.Contains(buttonName) && !before.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !now.Contains(buttonName) && before.Contains(buttonName);
        public static bool GetKey(KeyCode key) => GetButton(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool GetKeyUp(KeyCode key) => GetButtonUp(key.ToString());
    }

    public class TextAreaAttribute : Attribute { }
}
