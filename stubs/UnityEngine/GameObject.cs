// Stand-in for the Unity engine's GameObject (UnityEngine): a named, layered, activatable holder of components in a hierarchy; not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get
            {
                return this;
            }
        }

        public bool activeSelf
        {
            get
            {
                return active;
            }
        }

        /// <summary>
        /// Active itself and under active parents; a registered resource (prefab) never is.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                return active && (transform.parentT is null ? !isAsset : transform.parentT.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Runs Awake/OnEnable or OnDisable where the state changes; deactivation stops coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Host.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the RequireComponent types first. Null public List/array fields get an empty value
        /// and null public strings "" (as Unity's serializer leaves them). Awake and OnEnable run at
        /// once on an active object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            if (type == typeof(Transform))
            {
                return transform;
            }
            Component c = Attach(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.IsInitOnly || f.GetValue(c) != null)
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (t.IsArray && t.GetArrayRank() == 1 && !IsList(t.GetElementType()))
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (IsList(t) && !t.IsArray && !IsList(t.GetGenericArguments()[0]))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
            Host.Wake(c);
            return c;
        }

        private static bool IsList(Type t)
        {
            return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// This object's components first, then its descendants' depth first; inactive objects are
        /// skipped unless includeInactive.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Tree())
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parentT)
            {
                T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default(T);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the method of that name (with no parameter, or one the value fits) on every
        /// MonoBehaviour of this object, enabled or not; an inactive object gets no message.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour && !c.destroyed)
                    {
                        Host.Send((MonoBehaviour)c, methodName, value, true);
                    }
                }
            }
        }

        internal List<GameObject> Tree()
        {
            List<GameObject> list = new List<GameObject>();
            list.Add(this);
            foreach (Transform child in transform.children)
            {
                list.AddRange(child.gameObject.Tree());
            }
            return list;
        }
    }
}
