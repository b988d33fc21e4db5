// Stand-in for the Unity engine's Object (UnityEngine): base of scene objects and assets, with destroyed-equals-null, Destroy, Instantiate and the Find calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Compares references only, so a destroyed object's Equals(null) is false here,
            // whereas Unity's Equals uses the same null-aware test as ==, so there it gives true.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// At the end of the frame (of the next Host.Frame when called between frames); a
        /// GameObject takes its children along.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Host.pendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Host.DestroyNow(obj);
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }

        /// <summary>
        /// The GameObjects and components of that type on active objects, in creation order, in an
        /// array of that element type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Host.objects)
            {
                if (go.activeInHierarchy)
                {
                    found.Add(go);
                    found.AddRange(go.components);
                }
            }
            found.RemoveAll(o => !type.IsInstanceOfType(o));
            Array result = Array.CreateInstance(type, found.Count);
            Array.Copy(found.ToArray(), result, found.Count);
            return (Object[])result;
        }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        /// <summary>
        /// Clones a GameObject (or a component's) with its children and components, named
        /// "name(Clone)", at its local pose under parent; then Awake/OnEnable run. Fields are copied
        /// shallowly (arrays, lists and dictionaries get their own copy, delegates are left out) and
        /// references into the original's hierarchy point at the clone's objects.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent = null)
        {
            // Only GameObjects and components can be cloned here: any other Object, such as a
            // Material, fails this cast with an InvalidCastException, whereas Unity's Instantiate
            // copies such objects as well.
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform)
                {
                    continue;
                }
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                        {
                            // Every instance field is copied, private and non-serialized ones
                            // included, and nested class instances stay shared. Unity copies only
                            // serialized fields, deep-copying serializable classes, and leaves the
                            // other fields at their initial values.
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            Host.Activate(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component copy = go.Attach(c.GetType());
                    map[c] = copy;
                    if (c is Behaviour)
                    {
                        ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
                    }
                }
            }
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = CloneTree(child.gameObject, map).transform;
                childCopy.parentT = go.transform;
                go.transform.children.Add(childCopy);
            }
            return go;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object)
            {
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (value is Array && ((Array)value).Rank == 1)
            {
                Array copy = (Array)((Array)value).Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value is IDictionary && value.GetType().IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    copy[entry.Key] = entry.Value;
                }
                return copy;
            }
            return value;
        }
    }
}
