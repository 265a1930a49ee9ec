// Stand-in for the Unity engine: only the members that src/ and the start call. No physics, renderer
// or devices; Engine.Frame runs the scripts as the engine does, and the start plays the host's part.
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public enum KeyCode { Escape }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion { public static Quaternion identity; }

    public class Object
    {
        public string name;

        // Copies the whole object with its components and their field values, under the parent.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var copy = new GameObject(source.name + "(Clone)");
            foreach (var component in source.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.localScale = source.transform.localScale;
            copy.transform.parent = parent;
            parent?.children.Add(copy.transform);
            copy.transform.position = position;
            return original == source ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf(original as Component)];
        }

        public static void Destroy(GameObject gameObject)
        {
            Engine.objects.Remove(gameObject);
            gameObject.transform.parent?.children.Remove(gameObject.transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Transform
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 forward => new Vector3(0, 0, 1);
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);
    }

    // No physics: the body only keeps the force pushed on it.
    public class Rigidbody : Component
    {
        public Vector3 force;
        public void AddForce(Vector3 force) => this.force += force;
    }

    public static class Time
    {
        public static float realtimeSinceStartup, deltaTime, timeScale = 1;
    }

    // Answers from what the start says is held in this frame: keys and buttons as 1, axes by value.
    public static class Input
    {
        public static readonly Dictionary<string, float> held = new Dictionary<string, float>();
        public static bool GetKey(string name) => held.ContainsKey(name);
        public static bool GetKey(KeyCode key) => GetKey(key.ToString());
        public static bool GetButtonDown(string name) => GetKey(name);
        public static float GetAxis(string name) => held.GetValueOrDefault(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool isQuitting;
        public static void Quit() => isQuitting = true;
    }

    public static class Engine
    {
        // The objects of the active scene, in the order they were made; prefabs are kept out.
        public static readonly List<GameObject> objects = new List<GameObject>();

        // One frame of one second of real time: Start once, then Update, on each active object's scripts.
        public static void Frame()
        {
            Time.realtimeSinceStartup++;
            Time.deltaTime = Time.timeScale;
            foreach (var script in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                if (!objects.Contains(script.gameObject) || !script.gameObject.activeSelf) continue;
                if (!script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
                Call(script, "Update");
            }
        }

        static void Call(MonoBehaviour script, string method) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static string active;

        public static Scene GetActiveScene() => new Scene { name = active };

        // Every object of the current scene goes, and the start builds the named scene's objects.
        public static void LoadScene(string name)
        {
            Engine.objects.Clear();
            active = name;
            Program.Build(name);
        }
    }
}
