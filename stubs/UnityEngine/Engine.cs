// Stand-in for the Unity engine's player loop and scene loading (UnityEngine, UnityEngine.SceneManagement).
// Not an engine API: the example host registers its scene builders here and drives the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of unscaled game time in one frame.</summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> _Builders = new Dictionary<string, Action>();
        private static string _PendingScene;
        private static bool _Building;

        internal static string SceneName = "";

        /// <summary>The live objects, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> AllObjects => Objects.ToArray();

        /// <summary>The builder creates the objects of the named scene, as the engine would load them.</summary>
        public static void RegisterScene(string sceneName, Action builder) => _Builders[sceneName] = builder;

        public static void LoadFirstScene(string sceneName)
        {
            _PendingScene = sceneName;
            LoadPendingScene();
        }

        internal static void RequestLoad(string sceneName) => _PendingScene = sceneName;

        /// <summary>One frame: Start where due, FixedUpdate and physics unless time stands still, Update, then a requested scene load.</summary>
        public static void Frame()
        {
            var behaviours = Objects.ToArray().SelectMany(o => o._Components.OfType<Behaviour>().ToArray()).ToArray();
            foreach (var b in behaviours)
            {
                if (!b._Started && b.isActiveAndEnabled)
                {
                    b._Started = true;
                    Send(b, "Start");
                }
            }
            if (Time.timeScale != 0)
            {
                foreach (var b in behaviours)
                {
                    if (b._Started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
                }
                foreach (var o in Objects.ToArray())
                {
                    var body = o.GetComponent<Rigidbody2D>();
                    if (body != null && o.activeInHierarchy) body.Step(Time.deltaTime);
                }
            }
            foreach (var b in behaviours)
            {
                if (b._Started && b.isActiveAndEnabled) Send(b, "Update");
            }
            Input.JumpButtonDown = false;
            if (_PendingScene != null) LoadPendingScene();
        }

        /// <summary>Sends a message with its arguments to every active script, as the engine does for application events.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (var o in Objects.ToArray())
            {
                foreach (var b in o._Components.OfType<Behaviour>().ToArray())
                {
                    if (b.isActiveAndEnabled) Send(b, message, args);
                }
            }
        }

        /// <summary>Calls a message by name whatever its access; an exception is printed and the loop goes on.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + target.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        /// <summary>Awake (the first time) and OnEnable for the scripts of an object that has just become active.</summary>
        internal static void Activate(GameObject go)
        {
            if (_Building) return;
            foreach (var c in go._Components.ToArray())
            {
                if (go.activeInHierarchy) Awaken(c);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                var child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf) Activate(child);
            }
        }

        internal static void Awaken(Component c)
        {
            if (_Building || !(c is Behaviour b)) return;
            if (!b._Awoken)
            {
                b._Awoken = true;
                Send(b, "Awake");
            }
            Send(b, "OnEnable");
        }

        internal static void DestroyObject(GameObject go)
        {
            for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyObject(go.transform.GetChild(i).gameObject);
            go._Destroyed = true;
            foreach (var c in go._Components) c._Destroyed = true;
            Objects.Remove(go);
        }

        private static void LoadPendingScene()
        {
            string sceneName = _PendingScene;
            _PendingScene = null;
            foreach (var o in Objects.ToArray())
            {
                if (o.transform.parent == null && !o._Kept) DestroyObject(o);
            }
            SceneName = sceneName;
            Console.WriteLine("[scene] " + sceneName);
            if (!_Builders.TryGetValue(sceneName, out var build))
            {
                Console.WriteLine("[scene] \"" + sceneName + "\" has no builder here: it loads empty");
                return;
            }
            int first = Objects.Count;
            _Building = true;
            try
            {
                build();
            }
            finally
            {
                _Building = false;
            }
            foreach (var o in Objects.Skip(first).ToArray())
            {
                if (o.transform.parent == null && o.activeSelf) Activate(o);
            }
        }
    }
}
