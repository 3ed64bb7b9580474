// Stands in for the Unity engine, the host that these scripts run in and that this machine lacks:
// a plain replacement with only the members that the project and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Deep-copies a GameObject with its components and children; only the copy's root is
        /// renamed, as Unity does.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)(original as GameObject).copy(original.name + "(Clone)", null);
        }

        /// <summary>
        /// This stub only detaches the object from its parent and works only on GameObjects. Unity
        /// destroys the object itself.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject).transform.SetParent(null);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // New objects here get a RectTransform, whereas Unity gives them a plain Transform.
            AddComponent<RectTransform>();
        }

        GameObject()
        {
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Awake runs at once on an active object, else when the object is activated.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                component.awake();
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy)
            {
                components.ToList().ForEach(component => component.awake());
            }
        }

        /// <summary>
        /// Calls the named method, private too, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // Components without the method are skipped silently here. Unity logs an error when
            // nothing receives the message.
            components.ToList().ForEach(component => component.call(methodName));
        }

        internal GameObject copy(string name, Transform parent)
        {
            GameObject clone = new GameObject();
            clone.name = name;
            clone.active = active;
            foreach (Component component in components)
            {
                clone.components.Add(component.copy(clone));
            }
            clone.transform.children = new List<Transform>();
            clone.transform.SetParent(parent);
            foreach (Transform child in transform.children)
            {
                child.gameObject.copy(child.name, clone.transform);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            IEnumerable<T> children = transform.children.Where(child => child.gameObject.activeSelf).SelectMany(child => child.GetComponentsInChildren<T>());
            return gameObject.components.OfType<T>().Concat(children).ToArray();
        }

        internal void awake()
        {
            if (!awoken)
            {
                awoken = true;
                call("Awake");
            }
        }

        internal void call(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        internal Component copy(GameObject owner)
        {
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            clone.awoken = false;
            return clone;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        /// <summary>
        /// Positions here only add up offsets. Unity also applies each parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Keeps the local position, so callers place the child after parenting it.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position instead.
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string childName)
        {
            // Only direct children are matched, by exact name. Unity's Find also takes
            // slash-separated paths.
            return children.Find(child => child.name == childName);
        }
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

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class ColorUtility
    {
        /// <summary>
        /// Reads "#RRGGBB" or "#RRGGBBAA".
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color();
            // Named colours such as "green" and short "#RGB" forms fail here, though Unity accepts
            // them.
            if (htmlString == null || !htmlString.StartsWith("#") || (htmlString.Length != 7 && htmlString.Length != 9)
                || !uint.TryParse(htmlString.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out uint value))
            {
                return false;
            }
            value = htmlString.Length == 7 ? value << 8 | 0xFF : value;
            color = new Color((value >> 24) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// The screen size, set by the host.
    /// </summary>
    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        Tab = 9
    }

    /// <summary>
    /// Answers from the keys that the host holds down for this frame.
    /// </summary>
    public static class Input
    {
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }
}
