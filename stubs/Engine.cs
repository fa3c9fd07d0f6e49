// Stand-in for the Unity engine (UnityEngine): its objects, components and frame loop, plain and
// only as far as the game's scripts and the host call them. Not the engine: no rendering, no
// hierarchy (localPosition is position). The host fills Engine's tables and steps the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>A copy of a prefab GameObject, with copies of its components, put in the scene.</summary>
        public static Object Instantiate(Object original)
        {
            // Unity's Instantiate also takes a Component and clones its whole GameObject, but this
            // stub casts the original to GameObject, so anything else throws InvalidCastException.
            var prefab = (GameObject)original;
            var copy = new GameObject { name = prefab.name + "(Clone)", tag = prefab.tag, layer = prefab.layer };
            copy.components.Clear();
            foreach (var component in prefab.components)
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var behaviour in copy.components.OfType<MonoBehaviour>()) behaviour.Send("Awake");
            return copy;
        }

        /// <summary>The object leaves the scene at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroyed.Add((GameObject)obj);

        public static T[] FindObjectsOfType<T>() => Engine.Active.SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// The copy is shallow, so reference fields such as a PolygonCollider2D's points array stay
        /// shared with the prefab. Unity's Instantiate gives the clone its own copies of serialized
        /// fields.
        /// </summary>
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield now, then a step each frame after Update.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // The value a routine yields is never read, so every yield, a WaitForSeconds too,
            // waits exactly one frame. Unity honours the yield instruction and also returns a
            // Coroutine.
            if (routine.MoveNext()) Engine.Coroutines.Add((this, routine));
        }

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        public GameObject()
        {
            name = "New Game Object";
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes here. Unity also calls OnEnable or OnDisable on the object's
        /// enabled behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake, and OnEnable, at once when a behaviour is added to an active
            // object. This stub calls neither, so behaviours added while a scene builds get Awake
            // only afterwards from Load.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Only the whole name is compared, so a path with '/' finds nothing, unlike Unity.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws a UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active.Where(g => g.tag == tag).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get => position; set => position = value; }
        public Quaternion rotation { get; set; }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        /// <summary>
        /// The x and y angles are ignored, where Unity would turn about those axes too.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation *= Quaternion.AngleAxis(zAngle, Vector3.forward);
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Any enabled camera counts here. Unity's Camera.main also requires the MainCamera tag.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3(transform.position.x + (position.x / Screen.width * 2 - 1) * halfWidth,
                transform.position.y + (position.y / Screen.height * 2 - 1) * halfHeight, position.z);
        }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }

    public static class Resources
    {
        /// <summary>
        /// A path with no prefab throws KeyNotFoundException here, unlike Unity, which returns
        /// null.
        /// </summary>
        public static Object Load(string path) => Engine.Prefabs[path];
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out var value) && value is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            values.TryGetValue(key, out var value) && value is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;

        /// <summary>Writes one line a key: name, int or float, value.</summary>
        public static void Save() => File.WriteAllLines(file, values.Select(p =>
            $"{p.Key} {(p.Value is int ? "int" : "float")} {Convert.ToString(p.Value, CultureInfo.InvariantCulture)}"));

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var fields in File.ReadAllLines(path).Select(line => line.Split(' ')))
                values[fields[0]] = fields[1] == "int" ? (object)int.Parse(fields[2]) : float.Parse(fields[2], CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The host's side: what Unity's player does around the scripts. The host names the layers and
    /// registers prefabs and scene builders, then starts and steps the frame loop.
    /// </summary>
    public static class Engine
    {
        public static readonly string[] Layers = new string[32];
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> Destroyed = new HashSet<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> Coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static (string scene, AsyncOperation operation)? PendingLoad;
        internal static string ScenePath;

        internal static IEnumerable<GameObject> Active => Objects.Where(g => g.activeSelf);

        /// <summary>Takes the prefab out of the scene and serves it to Resources.Load by its name.</summary>
        public static GameObject AddPrefab(GameObject prefab)
        {
            Objects.Remove(prefab);
            return Prefabs[prefab.name] = prefab;
        }

        /// <summary>A new start: time, input and PlayerPrefs (read from that file), then the scene.</summary>
        public static void Start(string playerPrefsFile, string scene)
        {
            Layers[0] = "Default";
            Time.time = 0;
            Time.timeScale = 1;
            CrossPlatformInputManager.Clear();
            PlayerPrefs.Open(playerPrefsFile);
            Load(scene);
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / 0.02f); frames > 0; frames--) Frame();
        }

        /// <summary>One frame of 0.02 s of game time.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once a frame here. In Unity frame time varies, and
                // FixedUpdate runs as many times as fixed steps fit into it.
                Send("FixedUpdate");
                Physics2D.Step();
            }
            Send("Update");
            foreach (var coroutine in Coroutines.ToList())
                if (!coroutine.routine.MoveNext()) Coroutines.Remove(coroutine);
            foreach (var gameObject in Destroyed)
            {
                Objects.Remove(gameObject);
                Coroutines.RemoveAll(c => c.owner.gameObject == gameObject);
            }
            Destroyed.Clear();
            if (PendingLoad is var (scene, operation))
            {
                Load(scene);
                operation.isDone = true;
            }
        }

        static void Send(string message)
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started))
                if (behaviour.enabled && behaviour.gameObject.activeSelf) behaviour.Send(message);
        }

        /// <summary>All objects of the old scene go; a scene is found by its path or its name.</summary>
        static void Load(string scene)
        {
            PendingLoad = null;
            Objects.Clear();
            Destroyed.Clear();
            Coroutines.Clear();
            Physics2D.Touching.Clear();
            ScenePath = Scenes.Keys.First(path => path == scene || Path.GetFileName(path) == scene);
            Scenes[ScenePath]();
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>()) behaviour.Send("Awake");
        }
    }
}
