// Stand-in for the Unity engine (UnityEngine), the host that runs the game's scripts. Not the
// engine: only the members that the scripts and the start program call, on a clock of its own
// that the host moves forward frame by frame with EngineLoop.Frame. Nothing is drawn; what a
// screen would show is read from the objects' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// The first component of type T in the scene, in the order the objects were made.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.scene.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name_)
        {
            name = name_;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// There is no parent hierarchy here, so the world and the local position are one.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 position { get { return localPosition; } set { localPosition = value; } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        internal void Call(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }
    }

    /// <summary>
    /// Runs until its next yield at once, then, frame by frame, whenever what it waits for is over.
    /// </summary>
    public class Coroutine
    {
        readonly IEnumerator routine;
        internal float resumeTime;

        internal Coroutine(IEnumerator routine_)
        {
            routine = routine_;
        }

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                EngineLoop.coroutines.Remove(this);
                return;
            }
            var wait = routine.Current as WaitForSeconds;
            resumeTime = Time.timeSinceLevelLoad + (null != wait ? wait.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds_)
        {
            seconds = seconds_;
        }
    }

    /// <summary>
    /// The part of the engine that the host drives. A frame first wakes (Awake) what is new in the
    /// scene, starts (Start) what is enabled and not yet started, updates (Update) what is enabled,
    /// resumes the coroutines that are due, and then moves the clock on. What a callback adds in
    /// the middle of a frame joins from the next frame on.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void Frame(float deltaTime)
        {
            var behaviours = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (var behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.enabled))
            {
                behaviour.Call("Update");
            }
            foreach (var coroutine in coroutines.Where(c => c.resumeTime <= Time.timeSinceLevelLoad).ToList())
            {
                coroutine.Resume();
            }
            Time.timeSinceLevelLoad += deltaTime;
        }
    }

    public static class Time
    {
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// From 0 to 1, both included, as the engine gives.
        /// </summary>
        public static float value { get { return (float)random.NextDouble(); } }

        /// <summary>
        /// From min up to max, max left out.
        /// </summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("warning: " + message);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }

        /// <summary>
        /// Eases from one value to the other, slow at both ends (3t² − 2t³).
        /// </summary>
        public static float SmoothStep(float from, float to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return Lerp(from, to, t * t * (3 - 2 * t));
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x_, float y_, float z_)
        {
            x = x_;
            y = y_;
            z = z_;
        }

        public Vector3(float x_, float y_) : this(x_, y_, 0)
        {
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:0.#}, {y:0.#}, {z:0.#})");
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r_, float g_, float b_, float a_ = 1)
        {
            r = r_;
            g = g_;
            b = b_;
            a = a_;
        }

        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }

        public static Color operator +(Color c1, Color c2)
        {
            return new Color(c1.r + c2.r, c1.g + c2.g, c1.b + c2.b, c1.a + c2.a);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})");
        }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.ContainsKey(name))
            {
                ids.Add(name, ids.Count + 1);
            }
            return ids[name];
        }
    }

    /// <summary>
    /// Keeps the shader's floats and colours by property id; a property never set reads as zero.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public void SetFloat(string name_, float value)
        {
            SetFloat(Shader.PropertyToID(name_), value);
        }

        public float GetFloat(int nameID)
        {
            return floats.GetValueOrDefault(nameID);
        }

        public void SetColor(int nameID, Color value)
        {
            colors[nameID] = value;
        }

        public Color GetColor(int nameID)
        {
            return colors.GetValueOrDefault(nameID);
        }
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: a ScriptableObject from a JSON file of
    /// its serialized fields, any other asset from a file of that name, whatever its extension.
    /// Null where there is no such file.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                return File.Exists(file + ".json") ? JsonSerializer.Deserialize<T>(File.ReadAllText(file + ".json"), new JsonSerializerOptions { IncludeFields = true }) : null;
            }
            string folder = Path.GetDirectoryName(file);
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(file) + ".*").Length == 0)
            {
                return null;
            }
            return new T { name = Path.GetFileName(file) };
        }
    }

    /// <summary>
    /// Says on the console what it plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            Console.WriteLine("sound: " + clip?.name);
        }

        public void PlayOneShot(AudioClip clip_)
        {
            Console.WriteLine("sound: " + clip_?.name + " (once)");
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}
