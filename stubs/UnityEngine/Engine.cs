// Stand-in for the Unity engine, which can't be had here: the host's frame loop and scene loading,
// in the order that the scripts in src/ rely on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        static int fixedSteps;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.time = frameCount / 60f;
            foreach (var behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            // Steps of 0.02 s while fixed time is behind the frame's: fixedSteps * 0.02 < frameCount / 60.
            while (fixedSteps * 6 < frameCount * 5)
            {
                fixedSteps++;
                foreach (var behaviour in Live()) behaviour.Send("FixedUpdate");
                Physics.Step();
            }
            foreach (var behaviour in Live()) behaviour.Send("Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && coroutine.Ready) coroutine.Step();
            }
            foreach (var behaviour in Live()) behaviour.Send("LateUpdate");
            DestroyPending();
            SceneManagement.SceneManager.LoadPending();
            Input.Release();
        }

        // Enabled behaviours of active objects, checked as each is reached.
        static IEnumerable<MonoBehaviour> Live() =>
            objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList().Where(b => b.enabled && b.gameObject.activeInHierarchy);

        internal static void DestroyPending()
        {
            while (destroying.Count > 0)
            {
                var obj = destroying[0];
                destroying.RemoveAt(0);
                Remove(obj);
            }
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToList()) Remove(child.gameObject);
                foreach (var component in gameObject.components.ToList()) Remove(component);
                gameObject.transform.SetParent(null);
                objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    coroutines.RemoveAll(c => ReferenceEquals(c.owner, behaviour));
                    behaviour.Send("OnDestroy");
                }
                component.gameObject.components.Remove(component);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builds = new Dictionary<string, Action>();
        static string active, pending;

        /// <summary>Host side: the code that builds the scene of that name.</summary>
        public static void Register(string name, Action build) => builds[name] = build;

        /// <summary>Runs at the end of the frame: every object goes, then the scene is built again.</summary>
        public static void LoadScene(string name) => pending = name;

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void LoadPending()
        {
            if (pending == null) return;
            Engine.destroying.AddRange(Engine.objects);
            Engine.DestroyPending();
            active = pending;
            pending = null;
            builds[active]();
        }
    }
}
