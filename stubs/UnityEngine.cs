// Stand-in for the Unity engine: only the members the game's scripts call, doing plain work with
// no rendering. PlayerLoop plays the engine's frame loop and scene loading for the example.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HideInInspectorAttribute : Attribute { }

    public enum KeyCode { Escape }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static readonly Vector2 zero = new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static readonly Vector3 one = new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.extents = new Vector3(size.x / 2, size.y / 2, size.z / 2); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Unlike Unity, where Screen.width and height are read-only, these are plain fields that
        /// the example sets.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("Debug.Log: " + message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void Quit()
        {
            Console.WriteLine("Quit");
            // Unity would end the player; here Quit only prints and sets the flag that stops the
            // example's input loop.
            PlayerLoop.quit = true;
        }
    }

    /// <summary>
    /// A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj) => PlayerLoop.destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return PlayerLoop.gameObjects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && this == null;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            this.transform = this.AddComponent<Transform>();
            PlayerLoop.gameObjects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity would also call OnEnable or OnDisable on the object's
        /// scripts, and this stub never does.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>
        /// Awake runs at once, or after every object of a loading scene has its fields filled.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (PlayerLoop.loadingScene) PlayerLoop.awakeQueue.Add(component);
            else PlayerLoop.invoke(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        private GameObject owner;
        public GameObject gameObject { get => owner; internal set { owner = value; name = value.name; } }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary>
    /// Position is the parent's position plus the local one; parents neither scale nor turn.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                // The local position is kept, so the world position shifts by the new parent's
                // position. Unity's parent setter keeps the world position instead.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);

        /// <summary>
        /// Moves along world axes; Unity's default moves along the object's own axes, which gives
        /// the same result only while it is not rotated.
        /// </summary>
        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
    }

    public class Sprite : Object
    {
        public Vector2 size;
        public Sprite(string name, float width, float height) { this.name = name; this.size = new Vector2(width, height); }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.localScale;
                Vector2 size = sprite == null ? Vector2.zero : sprite.size;
                return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, 0));
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => PlayerLoop.gameObjects.Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((screen.x - Screen.width / 2f) * unitsPerPixel,
                (screen.y - Screen.height / 2f) * unitsPerPixel, 0);
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal bool overlapPoint(Vector2 point)
        {
            Vector3 center = transform.position + offset;
            Vector3 scale = transform.localScale;
            return Math.Abs(point.x - center.x) <= size.x * scale.x / 2 && Math.Abs(point.y - center.y) <= size.y * scale.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// With a zero direction, the hit is an enabled collider of an active object that holds
        /// the point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D
            {
                collider = PlayerLoop.gameObjects.Where(g => g.activeInHierarchy)
                    .Select(g => g.GetComponent<BoxCollider2D>())
                    .FirstOrDefault(c => c != null && c.enabled && c.overlapPoint(origin))
            };
        }
    }

    /// <summary>
    /// Plays one clip from the first frame; its end calls clipEndEvent by name on the object's
    /// scripts, as an animation event does.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>
        /// Every clip lasts this long, 1 s unless set, rather than the length of a real animation,
        /// and it plays once only.
        /// </summary>
        public float clipLength = 1f;
        public string clipEndEvent;
        private float time;
        private readonly HashSet<string> triggers = new HashSet<string>();

        /// <summary>
        /// Triggers are stored and never read: unlike Unity, a trigger here starts no transition.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);

        private void Update()
        {
            if (time < clipLength && (time += Time.deltaTime) >= clipLength && clipEndEvent != null)
            {
                foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    PlayerLoop.invoke(script, clipEndEvent);
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private float time = float.MaxValue;

        public bool isPlaying => clip != null && (loop ? time != float.MaxValue : time < clip.length);
        public void Play() => time = 0;
        public void Stop() => time = float.MaxValue;

        private void Update()
        {
            if (time != float.MaxValue) time += Time.deltaTime;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>
    /// Loads files under the Resources folder beside the program by their path without extension:
    /// .txt gives a TextAsset, .png a Sprite of its pixel size at 100 pixels a unit, .wav an
    /// AudioClip of its length, and other files an object of the asked type named after the file.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string file = Directory.Exists(Path.GetDirectoryName(full))
                ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string name = Path.GetFileName(full);
            byte[] bytes = File.ReadAllBytes(file);
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".txt":
                    asset = new TextAsset { text = System.Text.Encoding.UTF8.GetString(bytes) };
                    break;
                case ".prefab":
                    // Creates a live object in the current scene, whereas Unity's Resources.Load
                    // returns the prefab asset without placing it.
                    asset = new GameObject(name);
                    break;
                case ".png":
                    asset = new Sprite(name, readBigEndian(bytes, 16) / 100f, readBigEndian(bytes, 20) / 100f);
                    break;
                case ".wav":
                    asset = new AudioClip { length = (bytes.Length - 44f) / BitConverter.ToInt32(bytes, 28) };
                    break;
                default:
                    asset = (Object)Activator.CreateInstance(typeof(T));
                    break;
            }
            asset.name = name;
            return asset as T;
        }

        private static int readBigEndian(byte[] bytes, int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
    }

    /// <summary>
    /// Kept in the PlayerPrefs.txt file of the working folder, one key and value a line; Save
    /// writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FILE = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> store
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FILE)
                        ? File.ReadAllLines(FILE).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void reload() => values = null;

        public static int GetInt(string key, int defaultValue = 0) => store.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => store[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => store.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => store[key] = value;
        public static void DeleteAll() => store.Clear();
        /// <summary>
        /// Nothing reaches the file until Save, while Unity also writes PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(FILE, store.Select(p => p.Key + "\t" + p.Value));
    }

    /// <summary>
    /// Key and touch state that the example sets for the next frame.
    /// </summary>
    public static class Input
    {
        private static bool held, down, up;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void setTouch(bool pressed, Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            down |= pressed && !held;
            up |= !pressed && held;
            held = pressed;
        }

        public static void pressKey(KeyCode key) => keysDown.Add(key);

        internal static void endFrame()
        {
            down = up = false;
            keysDown.Clear();
        }

        internal static void reset()
        {
            endFrame();
            held = false;
        }
    }

    /// <summary>
    /// The engine's player loop: scene loading by index through registered builders, and frames
    /// of Start, Update and LateUpdate on enabled scripts of active objects.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Component> awakeQueue = new List<Component>();
        internal static bool loadingScene;
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static int? sceneToLoad;

        public static bool quit { get; internal set; }
        public static int scene { get; private set; }
        public static IEnumerable<GameObject> objects => gameObjects.Where(g => !g.destroyed);

        public static void registerScene(int index, Action build) => scenes[index] = build;

        /// <summary>
        /// Destroys every object and forgets the loaded PlayerPrefs, as a new start of the program.
        /// </summary>
        public static void reset()
        {
            foreach (GameObject gameObject in gameObjects) destroyNow(gameObject);
            gameObjects.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            sceneToLoad = null;
            quit = false;
            Input.reset();
            PlayerPrefs.reload();
        }

        internal static void requestLoad(int index) => sceneToLoad = index;

        public static void loadScene(int index)
        {
            foreach (GameObject gameObject in gameObjects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
            {
                destroyNow(gameObject);
            }
            gameObjects.RemoveAll(g => g.destroyed);
            scene = index;
            if (!scenes.TryGetValue(index, out Action build))
            {
                Console.WriteLine("no scene " + index + " in this build: left empty");
                return;
            }
            loadingScene = true;
            build();
            loadingScene = false;
            foreach (Component component in awakeQueue.ToList()) invoke(component, "Awake");
            awakeQueue.Clear();
        }

        public static void runFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour script in running().OfType<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                invoke(script, "Start");
            }
            foreach (Behaviour behaviour in running()) invoke(behaviour, "Update");
            foreach (Behaviour behaviour in running()) invoke(behaviour, "LateUpdate");
            foreach (Object obj in destroyQueue.ToList()) destroyNow(obj);
            destroyQueue.Clear();
            gameObjects.RemoveAll(g => g.destroyed);
            Input.endFrame();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                loadScene(index);
            }
        }

        private static List<Behaviour> running()
        {
            return gameObjects.Where(g => g.activeInHierarchy && !g.destroyed).SelectMany(g => g.components)
                .OfType<Behaviour>().Where(b => b.enabled && !b.destroyed).ToList();
        }

        private static void destroyNow(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                gameObject.components.ForEach(c => c.destroyed = true);
                gameObject.transform.children.ForEach(c => destroyNow(c.gameObject));
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>
        /// Calls a method by name, private or public, declared on the class or a base class.
        /// </summary>
        internal static void invoke(Component component, string method)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                {
                    info.Invoke(component, null);
                    return;
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Console.WriteLine("LoadScene " + sceneBuildIndex);
            PlayerLoop.requestLoad(sceneBuildIndex);
        }
    }
}
