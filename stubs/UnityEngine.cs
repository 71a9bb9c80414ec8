// Stand-in for the Unity engine's core (UnityEngine), not Unity itself: objects and components,
// the messages Unity sends to scripts (Awake, Start, FixedUpdate, Update, triggers, collisions),
// coroutines, transforms, input, the camera, scenes, time and logging. The loop that drives them
// lives in StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj) { Host.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Host.Build(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Host.Build(original, position, rotation);
        }

        // As in Unity, a destroyed object compares equal to null.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal bool activeSelf = true, keep, asset;
        internal Func<GameObject> recipe;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.Created(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => required.type.IsInstanceOfType(c))) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        // As in Unity, a destroyed object throws when a script still reaches into it.
        public T GetComponent<T>()
        {
            if (destroyed) throw new MissingReferenceException("The GameObject " + name + " has been destroyed, but a script still reaches into it");
            return components.OfType<T>().FirstOrDefault();
        }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            return Host.Hierarchy(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        /// <summary>
        /// Parents are searched whether or not they are active, while Unity's default search skips
        /// inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components.OfType<T>()) return c;
            return default(T);
        }

        /// <summary>
        /// Deactivating sends no OnDisable here, which Unity would call on the object's enabled
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Host.Wake(this);
        }

        public static GameObject Find(string name) { return Host.Objects.FirstOrDefault(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined gives null here (and an empty array from the next method),
        /// unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Host.Objects.FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Objects.Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: switching it sends no OnEnable or OnDisable, which Unity would send.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine); }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    // Rotations are about the z axis only, all that a 2D game turns by.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentTransform; } }
        public Transform root { get { return parent == null ? this : parent.root; } }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public void Translate(Vector3 translation) { position += rotation * translation; }
    }

    public static class Time
    {
        /// <summary>
        /// Both read the same step, so FixedUpdate and Update see equal times; in Unity they
        /// differ.
        /// </summary>
        public static float deltaTime { get { return Host.StepTime; } }
        public static float fixedDeltaTime { get { return Host.StepTime; } }
    }

    public enum KeyCode { None, Space, E, Escape, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        /// <summary>
        /// Any name but Horizontal reads the vertical keys, and the value jumps straight to -1, 0
        /// or 1; Unity throws on an unknown axis and smooths keyboard input.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axisName == "Horizontal" ? Axis(KeyCode.LeftArrow, KeyCode.RightArrow) : Axis(KeyCode.DownArrow, KeyCode.UpArrow);
        }

        static float Axis(KeyCode negative, KeyCode positive) { return (GetKey(positive) ? 1f : 0f) - (GetKey(negative) ? 1f : 0f); }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Host.Objects.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        // A 1920x1080 screen over an orthographic view of size 5: 108 pixels a unit.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 960f) / 108f, centre.y + (position.y - 540f) / 108f, centre.z + position.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static void Quit() { Host.Quit = true; }
    }

    public static class Random
    {
        /// <summary>
        /// Starts from seed 0, so draws repeat from run to run unless the generator is replaced;
        /// Unity seeds its generator differently each run.
        /// </summary>
        internal static System.Random generator = new System.Random(0);
        public static int Range(int min, int max) { return generator.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * generator.Next(0, 1000001) / 1000000f; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0f; }
    }

    public class SpriteRenderer : Component
    {
        public bool flipX, flipY;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Stays true after Play until Stop is called, whereas in Unity it turns false when the
        /// clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Host.SceneName }; }
        public static void LoadScene(string sceneName) { Host.Load(sceneName, null); }
    }
}
