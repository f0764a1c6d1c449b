// Stand-in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour and
// Transform, with only the members that the game's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed;
            bool bNull = (object)b == null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Only a GameObject can be passed: a component throws InvalidCastException here. Unity's
        /// Instantiate copies the component's GameObject and returns the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = Host.Clone((GameObject)(Object)original);
            Host.Wake(copy);
            return (T)(Object)copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Host.Clone((GameObject)(Object)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Wake(copy);
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        /// <summary>
        /// A component as target throws here, while Unity keeps that component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target)._keep = true;
        }

        public static T FindObjectOfType<T>()
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public static T[] FindObjectsOfType<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in Host.Components())
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true;
        internal bool _keep;
        internal bool _prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform._gameObject = this;
            _components.Add(transform);
            Host.Roots.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in Host.Objects())
            {
                if (gameObject.name == name)
                {
                    return gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike Unity. Only Awake reaches components that
        /// become active for the first time.
        /// </summary>
        public void SetActive(bool value)
        {
            _active = value;
            Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component._gameObject = this;
            _components.Add(component);
            Host.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in _components)
            {
                if (component is T match)
                {
                    return match;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            if (!activeInHierarchy)
            {
                return null;
            }
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform._children.Count; i++)
            {
                found = transform._children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awake;
        internal bool _started;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return _gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time);
        }
    }

    // Positions are world positions: a child doesn't move with its parent.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            Detach();
            _parent = parent;
            parent._children.Add(this);
        }

        /// <summary>
        /// Only direct children whose name matches exactly are found. Unity's Transform.Find also
        /// takes a path such as parent/child to reach deeper descendants.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in _children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        internal void Detach()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                Host.Roots.Remove(gameObject);
            }
        }
    }

    public class RectTransform
    {
        public Vector2 sizeDelta;
    }
}
