// Stands in for the Unity engine: the player loop that runs a scene. It keeps the scene's objects,
// calls the scripts' message methods, and runs their coroutines and Invoke calls in game time.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// One frame of game time, which is also Unity's fixed step, so FixedUpdate runs once a frame.
        /// </summary>
        public const double frameTime = 0.02;

        /// <summary>
        /// Every GameObject of the running scene, in the order they were made.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// The scene a script asked SceneManager to load. From then on the running scene gets no
        /// more frames, coroutines or Invoke calls.
        /// </summary>
        public static string loadedScene;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool quit;

        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Waiting> waiting = new List<Waiting>();
        static long frames;

        class Waiting
        {
            public MonoBehaviour script;
            public IEnumerator routine;
            public MethodInfo method;
            public double at;
        }

        /// <summary>
        /// Game time in seconds since the start, across scenes.
        /// </summary>
        public static double time
        {
            get { return frames * frameTime; }
        }

        public static bool running
        {
            get { return loadedScene == null && !quit; }
        }

        /// <summary>
        /// Drops the scene that ran, so that the host can build the next one.
        /// </summary>
        public static void NewScene()
        {
            objects.Clear();
            scripts.Clear();
            started.Clear();
            waiting.Clear();
            loadedScene = null;
            quit = false;
        }

        public static void Frame()
        {
            frames++;
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (running && started.Add(script))
                {
                    Call(script, FindMethod(script, "Start"));
                }
            }
            Send("FixedUpdate");
            Send("Update");
            foreach (Waiting wait in waiting.ToArray())
            {
                // The margin keeps float delays such as 0.1f from slipping a frame.
                if (running && wait.at <= time + 1e-5)
                {
                    waiting.Remove(wait);
                    if (wait.method != null)
                    {
                        Call(wait.script, wait.method);
                    }
                    else
                    {
                        Step(wait.script, wait.routine);
                    }
                }
            }
        }

        internal static void Add(MonoBehaviour script)
        {
            scripts.Add(script);
            Call(script, FindMethod(script, "Awake"));
        }

        /// <summary>
        /// Runs a coroutine to its next yield, and has it resume once its WaitForSeconds has passed.
        /// </summary>
        internal static void Step(MonoBehaviour script, IEnumerator routine)
        {
            if (routine.MoveNext() && running)
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                waiting.Add(new Waiting { script = script, routine = routine, at = time + (wait == null ? 0 : wait.seconds) });
            }
        }

        internal static void Invoke(MonoBehaviour script, string methodName, float delay)
        {
            MethodInfo method = FindMethod(script, methodName);
            if (method != null)
            {
                waiting.Add(new Waiting { script = script, method = method, at = time + delay });
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (running)
                {
                    Call(script, FindMethod(script, message));
                }
            }
        }

        static MethodInfo FindMethod(MonoBehaviour script, string name)
        {
            return script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
        }

        static void Call(MonoBehaviour script, MethodInfo method)
        {
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
