// Stand-in for the Unity engine's player loop: EngineLoop.Step runs one frame (Start, FixedUpdate,
// Update, coroutines, LateUpdate) for the host program; with Time, Application, coroutines,
// Debug and PlayerPrefs (kept in memory). Physics runs only through Physics.Simulate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        static float fixedTimeLeft;

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            for (fixedTimeLeft += deltaTime; fixedTimeLeft >= Time.fixedDeltaTime; fixedTimeLeft -= Time.fixedDeltaTime)
                SendAll("FixedUpdate");
            SendAll("Update");
            foreach (var coroutine in coroutines.ToList())
                if (coroutines.Contains(coroutine))
                    coroutine.Tick();
            SendAll("LateUpdate");
        }

        /// <summary>Forgets every object and saved value and sets the clock to 0, as a new run of the app.</summary>
        public static void Reset()
        {
            foreach (var gameObject in objects.Where(o => !o.transform.parent).ToList())
                gameObject.SetActive(false);
            objects.Clear();
            coroutines.Clear();
            PlayerPrefs.values.Clear();
            Time.time = 0;
            fixedTimeLeft = 0;
        }

        static List<MonoBehaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled).ToList();
        }

        static void SendAll(string message)
        {
            foreach (var behaviour in Running().Where(b => b.started))
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, message);
        }

        internal static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled)
                Send(behaviour, "OnEnable");
        }

        internal static void Deactivate(MonoBehaviour behaviour)
        {
            coroutines.RemoveAll(c => c.owner == behaviour);
            if (behaviour.enabled)
                Send(behaviour, "OnDisable");
        }

        /// <summary>Calls the behaviour's method of that name, private ones included; outside play
        /// mode only behaviours marked ExecuteInEditMode are called.</summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            var type = behaviour.GetType();
            if (!Application.isPlaying && !type.IsDefined(typeof(ExecuteInEditMode), true))
                return;
            for (; type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    // Any return value is dropped, so a Start or other message written as an
                    // IEnumerator does not run as a coroutine here, unlike in Unity.
                    method.Invoke(behaviour, null);
                    return;
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Application
    {
        public static bool isPlaying { get; set; } = true;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        object waitFor;
        float resumeTime;
        int lastFrame;

        internal void Tick()
        {
            if (lastFrame == EngineLoop.frame || (waitFor is WaitUntil until ? !until.predicate() : Time.time < resumeTime))
                return;
            Next();
        }

        internal void Next()
        {
            lastFrame = EngineLoop.frame;
            if (!routine.MoveNext())
            {
                EngineLoop.coroutines.Remove(this);
                return;
            }
            waitFor = routine.Current;
            // Only WaitForSeconds and WaitUntil make the routine wait; any other yielded value, a
            // Coroutine included, resumes it next frame, whereas Unity waits for a yielded
            // Coroutine to finish.
            resumeTime = waitFor is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
    }
}
