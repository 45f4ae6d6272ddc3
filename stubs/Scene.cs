// Stand-in for the engine's scene and frame: UnityEngine.Object, GameObject, Component, MonoBehaviour,
// Transform, Time, Input, Application, Debug and RequireComponent. Engine.Step runs one frame where the
// engine would; the host's part (example/, tests/) builds the scene and sends the physics messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Component c)
                return (T)(object)c.gameObject.Copy().components[c.gameObject.components.IndexOf(c)];
            return (T)(object)((GameObject)(object)original).Copy();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            var t = copy is GameObject g ? g.transform : ((Component)(object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj != null)
                Engine.doomed.Add((obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj) => obj?.Remove();
        internal virtual void Remove() { }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool isPrefab;

        /// <summary>
        /// Any string can be set here, while Unity throws when the tag is not defined in its tag
        /// manager.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject()
        {
            transform = new Transform();
            Attach(transform);
            all.Add(this);
        }

        /// <summary>A GameObject outside the scene: nothing finds it and its scripts get no messages.</summary>
        public static GameObject CreatePrefab() => new GameObject { isPrefab = true };

        internal bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? !isPrefab);
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// A script without the method is skipped silently, while Unity by default logs an error
        /// when no script receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
                script.Call(methodName, value);
        }

        Component Add(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType))
                    Add(required.type);
            // Awake runs here even on an inactive object, where Unity waits until the object is
            // activated.
            var component = Attach((Component)Activator.CreateInstance(type, true));
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Copy()
        {
            var copy = CopyTree(null);
            foreach (var script in copy.Tree().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                script.Call("Awake");
            return copy;
        }

        GameObject CopyTree(Transform parent)
        {
            var copy = new GameObject { tag = tag };
            copy.transform.parent = parent;
            // The root copy is always active, while Unity's clone keeps the original's activeSelf.
            if (parent != null)
                copy.activeSelf = activeSelf;
            foreach (var original in components)
            {
                var component = original is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(original.GetType(), true));
                // Only public fields that are not readonly are copied, while Unity also copies
                // private fields marked to be serialized.
                foreach (var field in original.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (!field.IsInitOnly)
                        field.SetValue(component, field.GetValue(original));
            }
            foreach (var child in transform.children)
                child.gameObject.CopyTree(copy.transform);
            return copy;
        }

        /// <summary>
        /// The objects leave the scene without any OnDestroy call, which Unity makes on each
        /// destroyed script.
        /// </summary>
        internal override void Remove()
        {
            foreach (var g in Tree().ToList())
                all.Remove(g);
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        internal override void Remove() => gameObject.components.Remove(this);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        internal void Call(string methodName, params object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }

    public class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.TransformVector(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformVector(value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        // In local space: about z, then x, then y, as the engine does.
        public void Rotate(Vector3 eulers) => localRotation = localRotation
            * Quaternion.AngleAxis(eulers.y, Vector3.up) * Quaternion.AngleAxis(eulers.x, new Vector3(1, 0, 0)) * Quaternion.AngleAxis(eulers.z, new Vector3(0, 0, 1));

        public Vector3 TransformVector(Vector3 v)
        {
            v = localRotation * new Vector3(v.x * localScale.x, v.y * localScale.y, v.z * localScale.z);
            return parent == null ? v : parent.TransformVector(v);
        }

        Vector3 InverseTransformVector(Vector3 v)
        {
            v = localRotation.inverse * (parent == null ? v : parent.InverseTransformVector(v));
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }
    }

    /// <summary>The engine's frame loop (stand-in only).</summary>
    public static class Engine
    {
        internal static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = Time.captureFramerate > 0 ? 1f / Time.captureFramerate : deltaTime;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            var scripts = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            // FixedUpdate runs exactly once per step with the frame's deltaTime, where Unity runs
            // it zero or more times per frame at a fixed timestep.
            foreach (var script in scripts)
                script.Call("FixedUpdate");
            foreach (var joint in Object.FindObjectsOfType<FixedJoint>())
                joint.Follow();
            foreach (var script in scripts)
                script.Call("Update");
            foreach (var due in doomed.Where(d => d.due <= Time.time).ToList())
            {
                doomed.Remove(due);
                due.obj.Remove();
            }
            Input.keys.Clear();
        }

        /// <summary>Empties the scene and the input, as loading a new scene would.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            doomed.Clear();
            Input.keys.Clear();
            Time.captureFramerate = 0;
            SteamVR_Controller.devices.Clear();
        }
    }

    public static class Time
    {
        internal static double time;

        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static int captureFramerate { get; set; }
    }

    public enum KeyCode { F1, F2, F3, F5, F12 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>The key counts as pressed down during the next frame (stand-in only).</summary>
        public static void Press(KeyCode key) => keys.Add(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
