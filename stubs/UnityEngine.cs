// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which no registry here serves: a
// plain scene of objects and components with no renderer, holding only the members that the game's
// code, the example and the tests call. Engine, the stand-in's own, plays Unity's player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Copies a game object with its components and children under parent, keeping their local
        /// values. Only game objects are copied here.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)((GameObject)(Object)original).Clone(parent);
        }

        /// <summary>
        /// Takes a game object and its children out of the scene and marks them destroyed.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.destroyed = true;
            Engine.objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            go.transform.parent = null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// A RectTransform among components takes the place of the plain Transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            this.transform = (Transform)this.Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                this.AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return !this.destroyed && this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return this.components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component of type and calls its Awake.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = this.Attach((Component)Activator.CreateInstance(type, true));
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(this.name + "(Clone)");
            copy.activeSelf = this.activeSelf;
            copy.components.Clear();
            foreach (Component component in this.components)
            {
                copy.Attach(component.Copy());
            }
            copy.transform = (Transform)copy.components[0];
            copy.transform.parent = parent;
            foreach (Transform child in this.transform.children.ToArray())
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)this.MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Calls one of the messages that Unity sends (Awake, Start, Update), where the script has it.
        /// </summary>
        internal void Call(string message)
        {
            this.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    /// <summary>
    /// A place in the hierarchy. The world position is the parent's plus the local one: the stand-in
    /// neither rotates nor scales what a transform holds.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        /// <summary>
        /// Setting it keeps the local values.
        /// </summary>
        public Transform parent
        {
            get { return this.parentTransform; }
            set
            {
                this.parentTransform?.children.Remove(this);
                this.parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        public Vector3 position
        {
            get { return this.parent == null ? this.localPosition : this.parent.position + this.localPosition; }
            set { this.localPosition = this.parent == null ? value : value - this.parent.position; }
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        public Transform Find(string name)
        {
            return this.children.FirstOrDefault(child => child.gameObject.name == name);
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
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

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    /// <summary>
    /// A rotation, held here as its Euler angles, each kept within 0 to 360, not as a quaternion.
    /// </summary>
    public struct Quaternion
    {
        private Vector3 angles;

        public Vector3 eulerAngles
        {
            get { return this.angles; }
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { angles = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)) };
        }

        private static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }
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

    /// <summary>
    /// A blank placeholder: there is no art here, only the name.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// A blank placeholder: there is no sound here, only the name.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Says on the console which clip it plays: there is no audio device.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            Console.WriteLine($"[audio] plays {this.clip.name}{(this.loop ? ", looped" : string.Empty)}");
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Gives a blank placeholder named path.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            return new T { name = path };
        }
    }

    public enum SystemLanguage
    {
        English,
        Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Read from the process's UI culture (LANG); every language but English is Unknown here.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown; }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// Both ends included, as in Unity.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (random.Next(int.MaxValue) / (float)(int.MaxValue - 1));
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The stand-in's own calls in the place of Unity's player loop: the objects of the scene, one
    /// frame, and an empty scene.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Runs one frame of seconds: each behaviour whose object is active in the hierarchy gets
        /// Start once, before its first Update, then Update.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.unscaledDeltaTime = seconds;
            foreach (GameObject go in objects.ToArray())
            {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!go.activeInHierarchy)
                    {
                        break;
                    }
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Call("Start");
                    }
                    behaviour.Call("Update");
                }
            }
        }

        /// <summary>
        /// Destroys every object, as loading a new scene does.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToArray())
            {
                Object.Destroy(go);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public bool raycastTarget = true;

        /// <summary>
        /// Does nothing: there is no renderer to size the image from its sprite.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
    }
}
