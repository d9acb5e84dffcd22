// Stand-in for the Unity engine's player loop, time, input, scenes and logging. Engine is what the
// host calls to reset the world and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
                Kill(o);
            doomed.Clear();
            coroutines.Clear();
            Time.timeScale = 1;
            Input.Reset();
            Application.quitRequested = false;
            SceneManagement.SceneManager.Reset();
        }

        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;

            // Start goes to each enabled behaviour on an active object before its first Update,
            // repeating while new ones appear; unlike Unity, this loop sends no Awake, OnEnable or
            // LateUpdate.
            for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0; )
            {
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                    Send(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (c.frame != Time.frameCount && (c.wait -= Time.deltaTime) <= 0 && !c.Advance())
                    coroutines.Remove(c);
            }
            foreach (AudioSource source in Live<AudioSource>())
                source.Advance(seconds);
            Physics.Simulate(Time.deltaTime);

            Input.EndFrame();
            Flush();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void Flush()
        {
            doomed.ForEach(Kill);
            doomed.Clear();
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static IEnumerable<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => b.enabled);

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (GameObject x in g.Tree().ToList())
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                    objects.Remove(x);
                }
                g.transform.parent = null;
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<int> pressed = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>
        /// An axis never set reads 0, unlike Unity, which throws an ArgumentException for an axis
        /// not set up in the Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static void PressMouseButton(int button) => pressed.Add(button);

        public static bool GetMouseButtonDown(int button) => pressed.Contains(button);

        internal static void EndFrame() => pressed.Clear();

        internal static void Reset()
        {
            axes.Clear();
            pressed.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Only raises a flag for the host to read, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);

        /// <summary>
        /// Draws nothing here; Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int active = -1;
        internal static int? pending;

        // The host adds each scene in build order, as code that builds it.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => new Scene { name = active < 0 ? null : scenes[active].name };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            active = pending.Value;
            pending = null;
            Engine.doomed.AddRange(Engine.objects.Where(o => !o.transform.root.gameObject.kept));
            Engine.Flush();
            scenes[active].build();
        }

        internal static void Reset()
        {
            scenes.Clear();
            active = -1;
            pending = null;
        }
    }
}
