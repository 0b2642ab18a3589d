// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Messages, copies, deferred destruction and scenes run in Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal bool destroyed;

        // A destroyed object compares equal to null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>
        /// Compares references only, so a destroyed object is not Equals(null) here even though ==
        /// says it is; in Unity, Equals follows the same null rules as ==.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // Only a GameObject can be copied here: passing a component as original fails this
            // cast, whereas Unity copies the component's whole object and returns the matching
            // component.
            GameObject copy = Engine.copy((GameObject)(Object)original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.refresh(copy);
            return (T)(Object)copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Components are ignored, so Destroy on a component does nothing here, unlike Unity,
            // which removes it.
            if (obj is GameObject gameObject && !obj.destroyed)
            {
                Engine.toDestroy.Add(gameObject);
            }
        }

        /// <summary>
        /// Marks the root of whatever hierarchy the object sits in, whereas Unity applies this only
        /// to root objects (or their components) and warns otherwise; a component passed as target
        /// fails the cast.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).transform.root.gameObject.persistent = true;
        }

        /// <summary>
        /// The components of type T on active objects of the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            var found = new List<T>();
            foreach (Component c in Engine.components)
            {
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        // The root of a prefab: kept outside the scene until it is copied.
        internal bool isPrefab;
        // Kept across scene loads (DontDestroyOnLoad).
        internal bool persistent;
        internal bool active = true;

        public int layer;

        /// <summary>
        /// The default name differs from Unity's "New Game Object".
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent is null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Engine.attach(this, type);
            Engine.refresh(this);
            return component;
        }

        public T GetComponent<T>()
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object " + name + " has been destroyed.");
            }
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        internal List<T> GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found;
        }

        /// <summary>
        /// Looks at this object first, then its children depth first; active objects only.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (!activeInHierarchy)
            {
                return default;
            }
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// An active object by name, or by a path such as "Mailbox/Sprite".
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == path[0] && go.activeInHierarchy)
                {
                    GameObject found = go;
                    for (int i = 1; i < path.Length && found != null; i++)
                    {
                        found = found.transform.children.Find(t => t.name == path[i] && t.gameObject.activeInHierarchy)?.gameObject;
                    }
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public new string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Engine.refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        // OnEnable was called and OnDisable not since: active and enabled.
        internal bool live;
        internal bool started;
    }

    /// <summary>
    /// Children follow their parent: a child's world position is the parent's plus its local
    /// position times the parent's scale. Rotation is kept but moves nothing.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform root => parentTransform is null ? this : parentTransform.root;

        /// <summary>
        /// Setting it keeps the local position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            // Unlike Unity, whose parent setter keeps the world position, this keeps
            // localPosition, so the object moves with its new parent.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(localScale, parentTransform.lossyScale);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(localPosition, parentTransform.lossyScale);
            set
            {
                if (parentTransform is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parentTransform.position;
                Vector3 scale = parentTransform.lossyScale;
                localPosition = new Vector3(divide(offset.x, scale.x), divide(offset.y, scale.y), divide(offset.z, scale.z));
            }
        }

        static float divide(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 axis, float angle)
        {
            // Adds axis times angle to the Euler angles instead of composing a rotation about the
            // axis as Unity does, so an oblique or non-unit axis gives other angles than Unity.
            rotation.eulerAngles = rotation.eulerAngles + axis * angle;
        }
    }
}
