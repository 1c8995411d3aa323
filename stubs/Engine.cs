// Stand-in for the Unity engine, not the engine: the player loop that the host (example/) steps,
// scene loading by registered builders, messages found by name, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<ScriptableObject> assetsToEnable = new List<ScriptableObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<string> loggedFaults = new HashSet<string>();
        static string sceneToLoad;
        static bool building;
        static int frameCount;

        public static string SceneName { get; private set; }

        // The active objects of the scene, in scene order.
        public static IEnumerable<GameObject> Objects => scene.Where(o => o.activeInHierarchy).ToList();

        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        // A prefab is kept out of the scene: it gets no messages and is not found.
        public static GameObject Prefab(string name) => new GameObject(name, true);

        public static void Frame()
        {
            // Every frame here is a fixed 0.02 seconds of game time and runs FixedUpdate once.
            // Unity measures deltaTime from real time and may run FixedUpdate zero or several
            // times in a frame.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            StartNew();
            if (Time.timeScale > 0)
                Live().ForEach(c => SendIfLive(c, "FixedUpdate"));
            Live().ForEach(c => SendIfLive(c, "Update"));
            foreach (var routine in routines.ToList())
            {
                if (!routines.Contains(routine)) continue;
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (frameCount >= routine.frame && Time.time >= routine.until) Advance(routine);
            }
            Input.NextFrame();
            frameCount++;
            if (sceneToLoad != null) LoadPendingScene();
        }

        // Start once before the first Update, also for what another Start creates.
        static void StartNew()
        {
            List<Component> toStart;
            while ((toStart = Live().Where(c => !c.started).ToList()).Count > 0)
                foreach (var component in toStart)
                {
                    component.started = true;
                    SendIfLive(component, "Start");
                }
        }

        internal static void LoadScene(string sceneName) => sceneToLoad = sceneName;

        static void LoadPendingScene()
        {
            var sceneName = sceneToLoad;
            sceneToLoad = null;
            if (!builders.TryGetValue(sceneName, out var build))
            {
                Console.Error.WriteLine($"Scene '{sceneName}' couldn't be loaded: no scene has that name.");
                return;
            }
            scene.ToList().ForEach(Destroy);
            routines.Clear();
            SceneName = sceneName;
            // Unity sets every serialized field of a scene before it sends Awake and OnEnable.
            building = true;
            try { build(); }
            finally { building = false; }
            assetsToEnable.ForEach(asset => Send(asset, "OnEnable"));
            assetsToEnable.Clear();
            scene.ToList().ForEach(o => o.components.ToList().ForEach(Wake));
            StartNew();
        }

        internal static List<Component> Live() =>
            scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components)
                .Where(c => !(c is Behaviour b) || b.enabled).ToList();

        static void SendIfLive(Component component, string message)
        {
            if (!component.destroyed && component.gameObject.activeInHierarchy && (!(component is Behaviour b) || b.enabled))
                Send(component, message);
        }

        internal static void Send(Object target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { LogFault(target, message, e.InnerException); }
        }

        // Like the console's collapse: a fault repeated by the same object in the same message shows once.
        static void LogFault(object target, string message, Exception fault)
        {
            if (loggedFaults.Add($"{System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(target)} {message} {fault.GetType()}"))
                Console.Error.WriteLine($"{fault.GetType().Name}: {fault.Message} ({target.GetType().Name}.{message})");
        }

        internal static void Wake(Component component)
        {
            if (component.awoken || building || !component.gameObject.activeInHierarchy) return;
            component.awoken = true;
            Send(component, "Awake");
            // OnEnable is sent only with the first Awake, since awoken stays set; Unity sends it
            // again each time the object or component is enabled.
            if (!(component is Behaviour b) || b.enabled) Send(component, "OnEnable");
        }

        internal static void WakeTree(GameObject gameObject)
        {
            gameObject.components.ToList().ForEach(Wake);
            gameObject.transform.children.ToList().ForEach(child => WakeTree(child.gameObject));
        }

        internal static void Enable(ScriptableObject asset)
        {
            if (building) assetsToEnable.Add(asset);
            else Send(asset, "OnEnable");
        }

        // Removes at once; afterwards the object compares equal to null.
        internal static void Destroy(Object obj)
        {
            // Unity delays the destruction until after the current update loop, whereas this stub
            // does it at once.
            if (obj == null) return;
            if (obj is GameObject gameObject)
            {
                gameObject.transform.children.ToList().ForEach(child => Destroy(child.gameObject));
                gameObject.transform.parent = null;
                gameObject.components.ForEach(c => c.destroyed = true);
                scene.Remove(gameObject);
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        internal static void StopCoroutine(IEnumerator body) => routines.RemoveAll(routine => routine.body == body);

        // Runs to the next yield: null waits a frame, WaitForSeconds waits scaled time.
        static void Advance(Routine routine)
        {
            bool more;
            try { more = routine.body.MoveNext(); }
            catch (Exception fault) { LogFault(routine.owner, "coroutine", fault); more = false; }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frameCount + 1;
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }
}
