// Stand-in for the Unity engine (not the engine): the frame loop and coroutines that the host plays,
// time, input that the host sets, the platform and random numbers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The stand-in's own loop, not Unity's API: the host builds the scene, then plays it a frame at a time.
    public static class Engine
    {
        public const float frameLength = 0.02f;
        public static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frames;
        static double clock, fixedClock;

        public static void Reset()
        {
            scene.Clear();
            routines.Clear();
            frames = 0;
            clock = fixedClock = 0;
            Time.time = 0;
            Input.keysDown.Clear();
            Input.horizontal = 0;
            Input.touches = new Touch[0];
            Input.acceleration = Vector3.zero;
            Application.platform = Application.own;
            Physics.Reset();
        }

        // Plays one frame of the given length: Start once on each behaviour, then FixedUpdate for each physics step of
        // frameLength that falls in the frame (none, one or more), then Update of the behaviours on active objects,
        // then the coroutines that are due; a key goes down for this frame only.
        public static void Frame(float length = frameLength)
        {
            frames++;
            clock += length;
            Time.time = (float)clock;
            List<MonoBehaviour> behaviours = scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            for (Time.deltaTime = frameLength; fixedClock + frameLength <= clock + 0.0001; fixedClock += frameLength)
            {
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy)) Send(behaviour, "FixedUpdate");
            }
            Time.deltaTime = length;
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy)) Send(behaviour, "Update");
            foreach (Routine routine in routines.ToList())
            {
                // Coroutines here run on after their object is deactivated or destroyed, while
                // Unity stops them along with the object.
                if (routine.frame < frames && Time.time >= routine.wake - 0.0001f && !routine.Next()) routines.Remove(routine);
            }
            Input.keysDown.Clear();
        }

        // Calls the behaviour's method of that name, as Unity finds its messages; one that returns IEnumerator runs as a coroutine.
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            // Only public methods are found here; Unity also calls private message methods such as
            // a private Update or Start.
            MethodInfo method = behaviour.GetType().GetMethod(message);
            if (method == null || method.GetParameters().Length != args.Length) return;
            if (method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) Run(routine);
        }

        internal static void Run(IEnumerator enumerator)
        {
            Routine routine = new Routine { enumerator = enumerator, frame = frames };
            if (routine.Next()) routines.Add(routine);
        }

        class Routine
        {
            internal IEnumerator enumerator;
            internal int frame;
            internal float wake;

            // Goes on to the next yield: null waits for the next frame, WaitForSeconds for its seconds of game time.
            internal bool Next()
            {
                if (!enumerator.MoveNext()) return false;
                wake = Time.time + (enumerator.Current is WaitForSeconds wait ? wait.seconds : 0);
                return true;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { E, N, Q, S, U, W }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Set by the host.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static float horizontal;
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Any other axis name gives 0 here, where Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
    }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, WindowsPlayer, Android }

    public static class Application
    {
        internal static readonly RuntimePlatform own = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static RuntimePlatform platform = own;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        // From min up to max, max left out.
        public static int Range(int min, int max) => generator.Next(min, max);
    }
}
