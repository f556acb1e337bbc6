// A stand-in for Unity's engine: time, input, logging, saved values, scenes, and the frames that run the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    // The host sets the axes held and the buttons pressed for a frame.
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttonsDown = new HashSet<string>();

        /// <summary>
        /// An axis that was never set gives 0 here, and GetButtonDown gives false for an unknown
        /// name. Unity throws an ArgumentException for an axis or button not set up in its Input
        /// Manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, unlike Unity, which
        /// saves them between runs.
        /// </summary>
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets Engine.quit, which the host's loops check. Unity closes the running player
        /// instead.
        /// </summary>
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    // The host's side: the scenes by build index, and the frame step.
    public static class Engine
    {
        public static List<Action> scenes = new List<Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static int scene;
        public static bool quit;
        internal static int pending = -1;
        static List<(Collider2D body, Collider2D other)> overlaps = new List<(Collider2D, Collider2D)>();
        /// <summary>
        /// Coroutines are not tied to their MonoBehaviour here. Deactivating the object does not
        /// stop them, as it does in Unity; only a scene load clears them.
        /// </summary>
        static List<(IEnumerator routine, float resumeAt)> coroutines = new List<(IEnumerator, float)>();

        public static void Load(int index)
        {
            objects.Clear();
            overlaps.Clear();
            coroutines.Clear();
            pending = -1;
            scene = index;
            scenes[index]();
        }

        public static void Step(float deltaTime)
        {
            if (pending >= 0)
                Load(pending);
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
            {
                if (o.activeInHierarchy)
                    scripts.AddRange(o.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            Triggers();
            foreach (MonoBehaviour script in scripts)
                Call(script, "Update");
            foreach (var coroutine in coroutines.ToArray())
            {
                if (Time.time >= coroutine.resumeAt && coroutines.Remove(coroutine))
                    StartCoroutine(coroutine.routine);
            }
            Input.buttonsDown.Clear();
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // A collider on an object with a Rigidbody2D meets every other active collider but those below its own object.
        static void Triggers()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject o in objects)
            {
                if (o.activeInHierarchy && o.GetComponent<Collider2D>() != null)
                    colliders.Add(o.GetComponent<Collider2D>());
            }
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (colliders[i].GetComponent<Rigidbody2D>() == null)
                    continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider2D body = colliders[i], other = colliders[j];
                    bool below = false;
                    for (Transform t = other.transform; t != null; t = t.parent)
                        below |= t == body.transform;
                    Vector3 d = other.transform.position - body.transform.position;
                    if (!below && (j > i || other.GetComponent<Rigidbody2D>() == null)
                        && Math.Sqrt(d.x * d.x + d.y * d.y) < body.radius + other.radius)
                        now.Add((body, other));
                }
            }
            foreach (var pair in overlaps)
            {
                if (!now.Contains(pair))
                    Send(pair, "OnTriggerExit2D");
            }
            foreach (var pair in now)
            {
                if (!overlaps.Contains(pair))
                    Send(pair, "OnTriggerEnter2D");
            }
            overlaps = now;
        }

        static void Send((Collider2D body, Collider2D other) pair, string message)
        {
            foreach (Component c in pair.body.gameObject.components.ToArray())
                Call(c, message, pair.other);
            foreach (Component c in pair.other.gameObject.components.ToArray())
                Call(c, message, pair.body);
        }

        // Calls a script's method by name, as Unity does; an exception is printed and the frame goes on.
        static void Call(Component script, string method, params object[] args)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + script.GetType().Name + "." + method + ")");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is replaced when the next frame begins.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pending = sceneBuildIndex;
        }
    }
}
