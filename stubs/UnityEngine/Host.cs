// Stand-in for the Unity player, which has no API of its own in Unity: it holds the scenes, runs
// frames, sends the messages by name and delivers clicks, button presses and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double resumeAt;
        }

        private class Call
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        private const BindingFlags ANY_INSTANCE = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static double Now;
        internal static int ActiveScene = -1;

        private static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<Call> _calls = new List<Call>();
        private static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();
        private static int _pendingScene = -1;
        private static bool _building;
        private static int _frame;
        private static KeyCode _nextKey;

        #region Player

        /// <summary>
        /// The order of the calls gives the build index.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            _scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void Step(float seconds = 0.02f)
        {
            if (_pendingScene >= 0)
            {
                foreach (GameObject root in Roots.ToArray())
                {
                    if (!root._keep)
                    {
                        Destroy(root);
                    }
                }
                ActiveScene = _pendingScene;
                _pendingScene = -1;
                _building = true;
                _scenes[ActiveScene].Value();
                _building = false;
                foreach (GameObject root in Roots.ToArray())
                {
                    Wake(root);
                }
            }

            _frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Now += Time.deltaTime;
            Input.Down = _nextKey;
            _nextKey = KeyCode.None;

            // Components that a Start creates start in the same frame.
            bool starting = true;
            while (starting)
            {
                starting = false;
                foreach (Component component in Components())
                {
                    if (!component._started && component)
                    {
                        component._started = true;
                        starting = true;
                        Send(component, "Start");
                    }
                }
            }

            foreach (Component component in Components())
            {
                if (component && component.gameObject.activeInHierarchy)
                {
                    Send(component, "Update");
                }
            }

            foreach (Routine routine in _routines.ToArray())
            {
                // A routine is dropped only once its owner is destroyed. Unity also stops a
                // MonoBehaviour's coroutines when its GameObject is deactivated, but here a
                // routine whose owner is inactive keeps advancing.
                if (!routine.owner)
                {
                    _routines.Remove(routine);
                }
                else if (routine.frame < _frame && Now >= routine.resumeAt)
                {
                    Advance(routine);
                }
            }

            foreach (Call call in _calls.ToArray())
            {
                if (Now >= call.due)
                {
                    _calls.Remove(call);
                    if (call.owner)
                    {
                        Send(call.owner, call.method);
                    }
                }
            }

            Input.Down = KeyCode.None;
        }

        public static void Run(float seconds)
        {
            for (float run = 0; run < seconds; run += 0.02f)
            {
                Step();
            }
        }

        /// <summary>
        /// Sends OnMouseDown to the nearest object within half a unit that handles it.
        /// </summary>
        public static bool Click(Vector2 worldPoint)
        {
            Component nearest = null;
            float nearestDistance = 0.5f;
            foreach (Component component in Components())
            {
                float distance = Vector3.Distance(worldPoint, component.transform.position);
                // A component can be hit when its class has a parameterless OnMouseDown and its
                // transform lies within half a unit of the point. Unity instead sends OnMouseDown
                // to the collider that a ray from the camera meets under the pointer. No collider
                // or camera plays a part here.
                if (distance <= nearestDistance && Message(component.GetType(), "OnMouseDown") != null)
                {
                    nearest = component;
                    nearestDistance = distance;
                }
            }
            if (nearest == null)
            {
                return false;
            }
            Send(nearest, "OnMouseDown");
            return true;
        }

        public static bool Press(string name)
        {
            foreach (Button button in Object.FindObjectsOfType<Button>())
            {
                if (button.name == name && button.interactable)
                {
                    button.onClick.Invoke();
                    return true;
                }
            }
            return false;
        }

        public static void PressKey(KeyCode key)
        {
            _nextKey = key;
        }

        /// <summary>
        /// An object outside every scene: never found or updated, only cloned.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            Roots.Remove(prefab);
            prefab._prefab = true;
            return prefab;
        }

        /// <summary>
        /// Sets a field as loading a scene sets a serialized one, private fields of base classes too.
        /// </summary>
        public static void SetField(object target, string fieldName, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(fieldName, ANY_INSTANCE);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }

        public static void Reset()
        {
            foreach (GameObject root in Roots.ToArray())
            {
                Destroy(root);
            }
            _scenes.Clear();
            _routines.Clear();
            _calls.Clear();
            _pendingScene = -1;
            ActiveScene = -1;
            _nextKey = KeyCode.None;
            Time.timeScale = 1;
            Now = 0;
        }

        #endregion

        #region Engine

        internal static void Load(int buildIndex)
        {
            _pendingScene = buildIndex;
        }

        internal static int SceneIndex(string name)
        {
            return _scenes.FindIndex(scene => scene.Key == name);
        }

        internal static string SceneName()
        {
            return ActiveScene >= 0 ? _scenes[ActiveScene].Key : null;
        }

        /// <summary>
        /// Active objects of the scene, parents before their children.
        /// </summary>
        internal static List<GameObject> Objects()
        {
            List<GameObject> objects = new List<GameObject>();
            foreach (GameObject root in Roots)
            {
                Collect(root, objects);
            }
            return objects;
        }

        internal static List<Component> Components()
        {
            List<Component> components = new List<Component>();
            foreach (GameObject gameObject in Objects())
            {
                components.AddRange(gameObject._components);
            }
            return components;
        }

        /// <summary>
        /// Sends Awake to the components that haven't had it, once their object is active in the scene.
        /// </summary>
        internal static void Wake(GameObject gameObject)
        {
            Transform root = gameObject.transform;
            while (root._parent != null)
            {
                root = root._parent;
            }
            if (_building || root.gameObject._prefab || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject._components.ToArray())
            {
                if (!component._awake)
                {
                    component._awake = true;
                    Send(component, "Awake");
                    if (!gameObject)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in gameObject.transform._children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        /// <summary>
        /// The object counts as destroyed at once, and no OnDestroy or OnDisable is sent. In Unity,
        /// Destroy is carried out only after the current Update loop, so until then the object
        /// still compares unequal to null, and OnDestroy is called.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject && gameObject)
            {
                gameObject.transform.Detach();
                Kill(gameObject);
            }
            else if (obj is Component component && component)
            {
                component._destroyed = true;
                component.gameObject._components.Remove(component);
            }
        }

        /// <summary>
        /// Copies the object with its children and components. Serialized fields are copied; those
        /// that point into the copied hierarchy point at the copy's counterparts.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject copy = Copy(original, copies, sources);
            foreach (Component source in sources)
            {
                for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(ANY_INSTANCE))
                    {
                        if ((field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute))) || field.IsDefined(typeof(SerializeField)))
                        {
                            field.SetValue(copies[source], CopyOf(field.GetValue(source), copies));
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            _routines.Add(routine);
            Advance(routine);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            _calls.Add(new Call { owner = owner, method = method, due = Now + time });
        }

        #endregion

        #region Implementation

        private static void Collect(GameObject gameObject, List<GameObject> objects)
        {
            if (gameObject._active)
            {
                objects.Add(gameObject);
                foreach (Transform child in gameObject.transform._children)
                {
                    Collect(child.gameObject, objects);
                }
            }
        }

        private static void Kill(GameObject gameObject)
        {
            gameObject._destroyed = true;
            foreach (Component component in gameObject._components)
            {
                component._destroyed = true;
            }
            foreach (Transform child in gameObject.transform._children)
            {
                Kill(child.gameObject);
            }
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> copies, List<Component> sources)
        {
            GameObject copy = new GameObject(original.name);
            copy._active = original._active;
            copies[original] = copy;
            foreach (Component component in original._components)
            {
                Component target = copy.transform;
                if (!(component is Transform))
                {
                    target = (Component)Activator.CreateInstance(component.GetType(), true);
                    target._gameObject = copy;
                    copy._components.Add(target);
                }
                copies[component] = target;
                sources.Add(component);
            }
            foreach (Transform child in original.transform._children)
            {
                Copy(child.gameObject, copies, sources).transform.SetParent(copy.transform);
            }
            return copy;
        }

        private static object CopyOf(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object[] array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyOf(array[i], copies), i);
                }
                return copy;
            }
            // Values that are neither Objects nor Object arrays are shared with the original, so a
            // public list or a serializable class instance is the same instance in both. Unity's
            // Instantiate gives the clone its own copy of such serialized data.
            return value is Object obj && copies.TryGetValue(obj, out Object counterpart) ? counterpart : value;
        }

        private static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                _routines.Remove(routine);
                return;
            }
            routine.frame = _frame;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = wait != null ? Now + wait._seconds : 0;
        }

        private static MethodInfo Message(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!_messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type owner = type; method == null && owner != null; owner = owner.BaseType)
                {
                    method = owner.GetMethod(name, ANY_INSTANCE, null, Type.EmptyTypes, null);
                }
                _messages[key] = method;
            }
            return method;
        }

        private static void Send(Component component, string name)
        {
            MethodInfo method = Message(component.GetType(), name);
            if (method != null)
            {
                // DoNotWrapExceptions lets an exception from a message leave Step directly, which
                // stops the rest of the frame. Unity logs an exception thrown by a script callback
                // and goes on calling the others.
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        #endregion
    }
}
