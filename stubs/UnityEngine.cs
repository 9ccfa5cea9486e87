// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's scripts and the
// console host in play/ call, doing plainly what the game relies on. The host runs the frames on its own clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        // clones the original's GameObject, with a copy of each of its components, and no parent
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = (original as Component).gameObject;
            GameObject clone = new GameObject(source.name) { tag = source.tag };
            clone.SetActive(source.activeSelf);
            // Unlike Unity, which copies the whole hierarchy and the transform's position, the
            // clone here has no children and a zero position, and passing a GameObject as original
            // throws NullReferenceException where Unity would clone it.
            foreach (Component component in source.components.Skip(1))
            {
                clone.Attach((Component)component.MemberwiseClone());
            }
            return (T)(Object)clone.components[source.components.IndexOf(original as Component)];
        }

        /// <summary>
        /// Unlike Unity, which removes the object at the end of the frame, this only unparents it,
        /// so it drops out of the frames but lives on; passing a component throws
        /// InvalidCastException, where Unity destroys the component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).transform.parent = null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.routines = new List<(IEnumerator, double)>();
                behaviour.started = false;
                behaviour.Call("Awake");
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    // enumerates its children in order
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        // without worldPositionStays the object takes the parent's position, as a layout would place it
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (p != null && !worldPositionStays)
            {
                position = p.position;
            }
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class MonoBehaviour : Component
    {
        internal List<(IEnumerator routine, double due)> routines;
        internal bool started;

        // runs the routine up to its first yield; the frames resume it once its wait has passed
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, Frames.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal void Call(string method)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                MethodInfo found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (found != null)
                {
                    found.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal void RunFrame()
        {
            var due = routines.Where(r => r.due <= Frames.time).ToList();
            if (!started)
            {
                started = true;
                Call("Start");
            }
            Call("Update");
            foreach (var r in due)
            {
                routines.Remove(r);
                StartCoroutine(r.routine);
            }
        }
    }

    // The frames that Unity's player loop runs, here called by the host, on the host's clock: nothing sleeps.
    public static class Frames
    {
        public static double time;

        public static void Run(float deltaTime, params GameObject[] roots)
        {
            time += deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour behaviour in Behaviours(roots).ToList())
            {
                behaviour.RunFrame();
            }
        }

        public static bool Pending(params GameObject[] roots)
        {
            return Behaviours(roots).Any(b => b.routines.Count > 0);
        }

        // the MonoBehaviours on the active objects under the roots
        private static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> roots)
        {
            return roots.Where(r => r.activeSelf).SelectMany(r => r.components.OfType<MonoBehaviour>()
                .Concat(Behaviours(r.transform.Cast<Transform>().Select(t => t.gameObject))));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        // moves at most maxDistanceDelta, landing exactly on the target
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y;
            float distance = MathF.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta)
            {
                return target;
            }
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        /// <summary>
        /// An exact comparison, unlike Unity's ==, which counts vectors closer than about 1e-5 as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 v && this == v; }

        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();

        // the host's key press, seen by GetKeyDown in the next frame only
        public static void Press(KeyCode key) { pressed.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    // the window size, set by the host
    public static class Screen
    {
        public static int width, height;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() { quitting?.Invoke(); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { Console.Error.WriteLine("sound: " + clip.name); }
    }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }
}
