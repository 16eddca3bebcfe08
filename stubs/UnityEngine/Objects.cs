// Stand-in for the Unity engine's object model (not Unity's code): just the members that the scripts
// under src/Assets call, and what example/ needs to build its scenes. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal Object Copy() => (Object)MemberwiseClone();

        // A deep copy of the hierarchy, placed under parent; component fields that point inside the original point to the copy.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.Clone(map);
            copy.name += "(Clone)";
            copy.transform.parent = parent;
            foreach (var component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object target && map.TryGetValue(target, out var mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            return copy;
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

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool shown = true;

        public Transform transform { get; }
        public bool activeSelf => shown;
        public bool activeInHierarchy => shown && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Roots.Add(this);
        }

        /// <summary>
        /// This only flips the flag; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => shown = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Adding a MonoBehaviour here calls no Awake. Unity calls Awake at once on a shown object,
        /// while this stub sends Awake only after a scene load.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { shown = shown };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var component in components)
            {
                var clone = (Component)component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in transform.ToList())
            {
                child.gameObject.Clone(map).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Transform : Component, IEnumerable<Transform>
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// This is a Vector2 here, where Unity's localPosition is a Vector3.
        /// </summary>
        public Vector2 localPosition { get; set; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                Engine.Roots.Remove(gameObject);
                parentTransform = value;
                if (value == null)
                {
                    Engine.Roots.Add(gameObject);
                }
                else
                {
                    value.children.Add(this);
                }
            }
        }

        /// <summary>
        /// This matches only a direct child's exact name; Unity's Find also follows paths split by
        /// slashes.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(child => child.gameObject.name == name);

        public IEnumerator<Transform> GetEnumerator() => children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Rect and pivot are ignored and only the texture's name is kept, where Unity uses them to
        /// cut and anchor the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
    }

    // Clips are set by the host; a clip runs only while its object is shown and, when it ends, calls its animation event
    // (a method by name) on the behaviours of its own GameObject.
    public class Animator : Component
    {
        readonly Dictionary<string, (float length, string animationEvent)> clips = new Dictionary<string, (float, string)>();
        string clip;
        float time;
        bool wasShown;

        // The clip played each time the object is shown, as an Animator's default state does.
        public string DefaultClip;

        public void AddClip(string name, float length, string animationEvent = null) => clips[name] = (length, animationEvent);

        public void Play(string stateName)
        {
            clip = stateName;
            time = 0;
        }

        internal void Advance(float deltaTime)
        {
            bool shown = gameObject.activeInHierarchy;
            if (shown && !wasShown && DefaultClip != null)
            {
                Play(DefaultClip);
            }
            wasShown = shown;
            if (!shown || clip == null)
            {
                return;
            }
            time += deltaTime;
            var (length, animationEvent) = clips[clip];
            if (time < length)
            {
                return;
            }
            clip = null;
            if (animationEvent != null)
            {
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.Send(behaviour, animationEvent);
                }
            }
        }
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// This prints the object's name instead of playing audio as Unity does.
        /// </summary>
        public void Play() => Console.WriteLine("Sound: " + gameObject.name);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
