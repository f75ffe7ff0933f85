// Stand-in for the Unity engine's object model, coroutines and scene loading: plain code that lets
// the game's behaviours run frame by frame in a console program. Not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, this class has no overloaded equality, so a reference to an object
    /// removed by a scene load does not compare equal to null.
    /// </summary>
    public class Object
    {
        public string name;

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            go.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeSelf)
                c.Awaken();
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Awake of components added while inactive runs here, as in Unity.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            // Only Awake is sent on activation here, while Unity also sends OnEnable, and
            // OnDisable when an object is deactivated.
            if (value)
                foreach (var c in components.ToList())
                    c.Awaken();
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeSelf);
        }

        /// <summary>
        /// When no behaviour has the method, this stub does nothing, while Unity's SendMessage by
        /// default logs an error for a message with no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                b.Message(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        bool awoken;

        internal void Awaken()
        {
            if (awoken)
                return;
            awoken = true;
            (this as MonoBehaviour)?.Message("Awake");
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Calls a Unity message (Awake, Start, Update, ...) by name, private ones too.</summary>
        internal void Message(string method, params object[] args)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, args.Select(a => a?.GetType() ?? typeof(object)).ToArray(), null);
            if (m != null)
                PlayerLoop.Safely(() => m.Invoke(this, args));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            PlayerLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        /// <summary>
        /// Unity's print logs through Debug.Log, while this one writes straight to the console.
        /// </summary>
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal bool done;
        internal float until;
        internal int frame;

        internal void Step()
        {
            frame = PlayerLoop.frameCount;
            PlayerLoop.Safely(() =>
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
                wait = routine.Current;
                if (wait is WaitForSeconds w)
                    until = PlayerLoop.time + w.seconds;
                else if (wait is IEnumerator nested)
                    wait = owner.StartCoroutine(nested);
            }, () => done = true);
        }

        internal bool Ready
        {
            get
            {
                if (frame == PlayerLoop.frameCount)
                    return false;
                switch (wait)
                {
                    case WaitForSeconds _: return PlayerLoop.time >= until;
                    case WWW www: return www.isDone;
                    case Coroutine c: return c.done;
                    default: return true;
                }
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            internal static string pending;

            /// <summary>Raised with the scene's name once the old scene is gone; the player builds the new one.</summary>
            public static event Action<string> sceneLoaded;

            public static void LoadScene(string sceneName)
            {
                pending = sceneName;
            }

            internal static void Load()
            {
                var scene = pending;
                pending = null;
                foreach (var go in GameObject.all.Where(g => !g.kept).ToList())
                {
                    GameObject.all.Remove(go);
                    foreach (var b in go.components.OfType<MonoBehaviour>())
                        b.Message("OnDestroy");
                    PlayerLoop.coroutines.RemoveAll(c => c.owner.gameObject == go);
                }
                // Unity's sceneLoaded passes a Scene and a LoadSceneMode, while this stub passes
                // only the scene's name.
                sceneLoaded?.Invoke(scene);
            }
        }
    }

    /// <summary>
    /// Runs one frame as the Unity player does: fixed game-time step, Start/Update/OnGUI of every
    /// active behaviour, coroutines, FairyGUI's update, then the pending scene load.
    /// </summary>
    public static class PlayerLoop
    {
        public const float Step = 0.05f;
        internal static float time;
        internal static int frameCount;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static List<Action> nextFrame = new List<Action>();
        internal static readonly List<Action> endOfFrame = new List<Action>();
        static readonly HashSet<KeyCode> keysQueued = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<string> clicksQueued = new HashSet<string>();
        internal static readonly HashSet<string> clicks = new HashSet<string>();

        /// <summary>IMGUI labels drawn in the last frame.</summary>
        public static readonly List<string> GUILabels = new List<string>();

        public static float GameTime { get { return time; } }

        public static void PressKey(KeyCode key)
        {
            keysQueued.Add(key);
        }

        public static void ClickGUI(string label)
        {
            clicksQueued.Add(label);
        }

        internal static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        /// <summary>True while a request, a queued answer, a scene load, a non-timed coroutine or a new behaviour's Start waits.</summary>
        public static bool Pending
        {
            get
            {
                return nextFrame.Count > 0 || Behaviours.Any(b => !b.started) || endOfFrame.Count > 0 || WWW.inFlight.Count > 0
                    || SceneManagement.SceneManager.pending != null
                    || coroutines.Any(c => !c.done && !(c.wait is WaitForSeconds));
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours
        {
            get { return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()); }
        }

        public static void RunFrame()
        {
            frameCount++;
            time += Step;
            Swap(keysQueued, keys);
            Swap(clicksQueued, clicks);
            WWW.AwaitInFlight();
            var actions = nextFrame;
            nextFrame = new List<Action>();
            actions.ForEach(a => Safely(a));

            var behaviours = Behaviours.ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Message("Start");
            }
            behaviours.ForEach(b => b.Message("Update"));
            GUILabels.Clear();
            behaviours.ForEach(b => b.Message("OnGUI"));

            foreach (var c in coroutines.ToList())
                if (!c.done && c.Ready)
                    c.Step();
            coroutines.RemoveAll(c => c.done);

            Safely(() => FairyGUI.GRoot.inst.Update());

            endOfFrame.ForEach(a => Safely(a));
            endOfFrame.Clear();
            if (SceneManagement.SceneManager.pending != null)
                Safely(SceneManagement.SceneManager.Load);
        }

        static void Swap<T>(HashSet<T> queued, HashSet<T> current)
        {
            current.Clear();
            current.UnionWith(queued);
            queued.Clear();
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        public static void Safely(Action action, Action onError = null)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                onError?.Invoke();
            }
        }
    }
}
