// A plain stand-in for Unity's engine: objects, components and the frame loop that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).FirstOrDefault();
        }

        /// <summary>
        /// The rotation is ignored, and no child objects are cloned. Components are copied
        /// shallowly with MemberwiseClone. They wake at the next Begin, whereas Unity calls Awake
        /// on an active clone inside Instantiate.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
            clone.transform.position = position;
            foreach (var c in original.components.Skip(1))
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                copy.awoken = copy.started = false;
                clone.components.Add(copy);
            }
            return clone;
        }

        /// <summary>
        /// Only a GameObject is handled, and it is removed at once. A component passed in is
        /// ignored, while Unity destroys it, and Unity destroys objects after the current Update
        /// loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject o)
            {
                o.destroyed = true;
                Host.objects.Remove(o);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        /// <summary>
        /// False when this object, or any object above it, is inactive or destroyed.
        /// </summary>
        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is called here.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Calls the method of that name, public or private, on every component of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // If no component has the method, nothing happens. Unity by default logs an error for
            // a message with no receiver.
            foreach (var c in components.ToList())
            {
                c.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Call(string methodName, object value = null)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position and parent only; a child keeps its offset from its parent and moves with it.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 _local;
        private Transform _parent;

        public Vector3 position
        {
            get => _parent == null ? _local : _parent.position + _local;
            set => _local = _parent == null ? value : value - _parent.position;
        }

        public Transform parent
        {
            get => _parent;
            set
            {
                var p = position;
                _parent = value;
                position = p;
            }
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Host.Frame only adds velocity times deltaTime to the position. There is no gravity or
        /// collision, unlike Unity's Rigidbody2D.
        /// </summary>
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    public class TrailRenderer : Component
    {
        public Color startColor;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    /// <summary>
    /// The frame loop that Unity runs; the example and the tests drive it.
    /// </summary>
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The host's builder of scene i.</summary>
        public static Action<int> buildScene;
        public static int scene;
        public static bool quit;
        internal static int? pendingScene;
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>
        /// Drops every object, builds scene i, then wakes and starts its components.
        /// </summary>
        public static void Load(int i)
        {
            objects.Clear();
            scene = i;
            buildScene(i);
            Begin();
        }

        public static void Frame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
            var step = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;
            Time.realtimeSinceStartup += step;
            Time.deltaTime = step * Time.timeScale;
            Begin();
            foreach (var o in objects.Where(o => o.activeInHierarchy))
            {
                var body = o.GetComponent<Rigidbody2D>();
                if (body != null)
                {
                    o.transform.position += body.velocity * Time.deltaTime;
                }
            }
            foreach (var c in Live())
            {
                c.Call("Update");
            }
            foreach (var c in Live())
            {
                c.Call("OnGUI");
            }
            if (pendingScene is int next)
            {
                pendingScene = null;
                Load(next);
            }
        }

        private static void Begin()
        {
            foreach (var c in Live().Where(c => !c.awoken))
            {
                c.awoken = true;
                c.Call("Awake");
            }
            foreach (var c in Live().Where(c => !c.started))
            {
                c.started = true;
                c.Call("Start");
            }
        }

        /// <summary>
        /// The components of objects active in the hierarchy, each checked just before it is used.
        /// </summary>
        private static IEnumerable<Component> Live()
        {
            return objects.ToList().SelectMany(o => o.components.ToList()).Where(c => c.gameObject.activeInHierarchy);
        }
    }
}
