// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that src/ calls,
// with the life cycle the scripts rely on (Awake, Start, Update, Invoke, OnGUI, Destroy at the end
// of the frame). Positions add up along the parents; rotation and scale are not applied to children.
// UnityHost.cs plays the player's side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objName;
        /// <summary>
        /// Nothing here overloads ==, so a destroyed object still differs from null in this stub,
        /// while Unity makes it compare equal to null.
        /// </summary>
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        /// <summary>
        /// Clones a GameObject with its whole hierarchy as a new scene root.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a GameObject can be passed here, and any other type fails the cast; Unity also
            // clones a component's whole object and returns the copied component.
            GameObject copy = UnityHost.Clone((GameObject)(Object)original, true);
            return (T)(Object)copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            UnityHost.destroyQueue.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        internal GameObject(string name, Transform nTransform)
        {
            this.name = name;
            Attach(nTransform);
        }

        public GameObject(string name, params Type[] components)
            : this(name, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            UnityHost.roots.Add(transform);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
            {
                UnityHost.AwakeTree(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component nComponent = (Component)Activator.CreateInstance(type, true);
            Attach(nComponent);
            UnityHost.Awake(nComponent);
            return nComponent;
        }

        internal void Attach(Component nComponent)
        {
            nComponent.go = this;
            components.Add(nComponent);
            if (nComponent is Transform)
            {
                transform = (Transform)nComponent;
            }
        }

        /// <summary>
        /// A scene root's name or an "A/B/C" path from a scene root; active objects only.
        /// </summary>
        public static GameObject Find(string name)
        {
            Transform found = UnityHost.Find(name, true);
            return found == null ? null : found.gameObject;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            UnityHost.invokes.Add(new UnityHost.Call(this, methodName, UnityHost.time + time));
        }
    }

    public class Transform : Component
    {
        internal Transform parentTry;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentTry; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            get { return parentTry == null ? localPosition : parentTry.position + localPosition; }
            set { localPosition = parentTry == null ? value : value - parentTry.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A child's name or a path of names; inactive children too.
        /// </summary>
        public Transform Find(string path)
        {
            return UnityHost.FindPath(children, path, false);
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform nParent)
        {
            Vector3 world = position;
            siblings.Remove(this);
            parentTry = nParent;
            siblings.Add(this);
            position = world;
        }

        /// <summary>
        /// The list that holds this transform: its parent's children, or the scene roots.
        /// </summary>
        internal List<Transform> siblings { get { return parentTry == null ? UnityHost.roots : parentTry.children; } }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return current + (target - current) * (maxDistanceDelta / distance);
        }

        public override string ToString()
        {
            // Prints up to two decimals with trailing zeros dropped, such as (1.5, 0, 2); Unity
            // prints a fixed count of decimals.
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }

        /// <summary>
        /// Channels must match exactly in this stub; Unity's Color equality allows a tiny
        /// difference.
        /// </summary>
        public static bool operator ==(Color lhs, Color rhs) { return lhs.Equals(rhs); }
        public static bool operator !=(Color lhs, Color rhs) { return !lhs.Equals(rhs); }
        public override bool Equals(object other) { return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        private bool ownMaterial;

        /// <summary>
        /// The renderer's own copy of its material, made at the first read.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            // The flag only turns on and no particles exist; in Unity a system that does not loop
            // stops playing after its duration.
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying;

        public void Play()
        {
            // Without a clip nothing plays, and a started clip never ends in this stub; in Unity a
            // clip that does not loop stops playing at its end.
            isPlaying = clip != null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            // Seeding swaps in a System.Random, so a seed gives other numbers here than in Unity,
            // which uses its own generator.
            random = new System.Random(seed);
        }

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            // System.Random throws when min is greater than max; Unity swaps the two instead.
            return random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        LinuxPlayer,
        Android,
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
    }

    public enum EventType
    {
        MouseDown,
        MouseUp,
        MouseDrag,
    }

    public class Event
    {
        public static Event current { get; internal set; }

        public EventType type;
        public Vector2 mousePosition;
    }

    /// <summary>
    /// Kept in a small text file in the working directory, written by Save and when the player quits.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string file = "PlayerPrefs.txt";
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = !File.Exists(file) ? new Dictionary<string, int>()
                        : File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The asset registered under that path, or null.
        /// </summary>
        public static Object Load(string path)
        {
            return UnityHost.assets.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        internal readonly List<UnityHost.Call> calls = new List<UnityHost.Call>();

        /// <summary>
        /// The inspector's wiring: a method of the target by name, with at most one argument.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            calls.Add(new UnityHost.Call(target, methodName, 0, argument));
        }

        public void Invoke()
        {
            foreach (UnityHost.Call call in calls.ToArray())
            {
                call.Send();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown,
        PointerExit,
    }

    /// <summary>
    /// Hands the pointer events to the handlers that the scene wires.
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        public class Entry
        {
            public EventTriggerType eventID;
            /// <summary>
            /// The callback takes no event data in this stub; in Unity it is invoked with the
            /// pointer's BaseEventData.
            /// </summary>
            public Events.UnityEvent callback = new Events.UnityEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}
