// Stand-in for the Unity engine (UnityEngine): plain objects, components and a transform tree,
// an in-memory PlayerPrefs, and the few engine services the game calls. Nothing is rendered;
// the example program does the engine's part of building the scene and running frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// In this stub, SetActive only sets the flag, unlike Unity, which also calls OnEnable or
        /// OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// In this stub, nothing is called on the new component, unlike Unity, which runs Awake at
        /// once on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }

        /// <summary>Works for interfaces too, such as IManager; null when there is none.</summary>
        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        /// <summary>This object and its descendants; inactive ones and their subtrees only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(includeInactive, result);
            return result.ToArray();
        }

        private void Collect<T>(bool includeInactive, List<T> result)
        {
            if (!activeSelf && !includeInactive)
                return;
            result.AddRange(_components.OfType<T>());
            foreach (Transform child in transform)
                child.gameObject.Collect(includeInactive, result);
        }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>The direct child with that name, or null.</summary>
        public Transform FindChild(string name)
        {
            // In this stub, only an exact direct child name matches, unlike Unity, which reads a
            // name containing "/" as a path.
            return _children.FirstOrDefault(c => c.name == name);
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent._children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent._children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToList().GetEnumerator();
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 800;
        public static int height { get; private set; } = 600;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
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

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static bool operator ==(Color left, Color right)
        {
            // In this stub, colours must be exactly equal, unlike Unity, whose == allows a tiny
            // difference.
            return left.Equals(right);
        }

        public static bool operator !=(Color left, Color right)
        {
            return !left.Equals(right);
        }

        public override bool Equals(object other)
        {
            return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        public override string ToString()
        {
            // In this stub, the result is hex without alpha, such as "#FFFFFF", unlike Unity's
            // "RGBA(1.000, 1.000, 1.000, 1.000)".
            return string.Format("#{0:X2}{1:X2}{2:X2}", (int)(r * 255), (int)(g * 255), (int)(b * 255));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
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

    public static class Debug
    {
        /// <summary>Writes the message as a line to standard output.</summary>
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        WP8Player
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isWebPlayer { get { return false; } }

        /// <summary>Raised by Quit; the example ends its run on it, a test process never does.</summary>
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Debug.Log("Open URL: " + url);
        }

        /// <summary>
        /// In this stub, Quit only logs and raises quitting, and the process keeps running, unlike
        /// Unity, which closes the application.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Quit");
            if (quitting != null)
                quitting();
        }
    }

    /// <summary>
    /// A key-value store kept in memory for the run, one a subclass: PlayerPrefs and the
    /// obscured prefs each have their own. A value read under another type gives the default.
    /// </summary>
    public abstract class PrefsStore<TStore>
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        protected static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        protected static void Set(string key, object value) { Values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        /// <summary>
        /// In this stub, Save writes nothing and values last only for the run, unlike Unity's
        /// PlayerPrefs, which persist.
        /// </summary>
        public static void Save() { }
    }

    public sealed class PlayerPrefs : PrefsStore<PlayerPrefs>
    {
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public class ButtonClickedEvent
        {
            private readonly List<Action> _listeners = new List<Action>();

            public void AddListener(Action listener) { _listeners.Add(listener); }
            public void RemoveAllListeners() { _listeners.Clear(); }
            public void Invoke() { foreach (var listener in _listeners.ToList()) listener(); }
        }
    }
}
