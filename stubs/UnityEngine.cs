// Stand-in for UnityEngine, the Unity engine, which can't run here.
// It holds a scene of GameObjects and their components, with only the members that the scripts call.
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

        // Clones a GameObject with its children and components; references inside the clone point at the clone's own parts
        public static Object Instantiate(Object original)
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            MapClones(((GameObject)original).transform, clones);
            foreach (Object clone in clones.Values)
            {
                for (Type type = clone.GetType(); type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(clone, Remap(field.GetValue(clone), clones));
                    }
                }
            }
            GameObject root = (GameObject)clones[original];
            root.transform.m_parent = null;
            GameObject.s_roots.Add(root);
            return root;
        }

        // Takes a GameObject out of the scene and off its parent
        public static void Destroy(Object obj)
        {
            // Unity delays destruction to the end of the frame and then destroys the object; this
            // stub only detaches it at once and drops it from the roots.
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null, false);
            GameObject.s_roots.Remove(go);
        }

        private static void MapClones(Transform transform, Dictionary<Object, Object> clones)
        {
            // The clone keeps the original's name, whereas Unity appends "(Clone)" to it.
            clones[transform.gameObject] = (Object)transform.gameObject.MemberwiseClone();
            foreach (Component component in transform.gameObject.m_components)
            {
                clones[component] = (Object)component.MemberwiseClone();
            }
            foreach (Transform child in transform.m_children)
            {
                MapClones(child, clones);
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> clones)
        {
            if (value is Object obj && clones.ContainsKey(obj))
            {
                return clones[obj];
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, clones));
                }
                return copy;
            }
            return value;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_roots = new List<GameObject>();
        internal List<Component> m_components = new List<Component>();
        private bool m_active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            s_roots.Add(this);
        }

        // "/Name" is a root by name; the newest scene's comes first
        public static GameObject Find(string path)
        {
            // Unity's Find skips inactive objects and follows deeper paths; this stub matches root
            // names only and ignores the active flag.
            return s_roots.FindLast(root => "/" + root.name == path);
        }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.m_gameObject = this;
            if (component is Transform)
            {
                // a RectTransform takes the Transform's place
                m_components.Remove(transform);
            }
            m_components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // Unity also changes the object's active state in the hierarchy and calls OnEnable or
            // OnDisable; this stub only stores the flag.
            m_active = value;
        }

        // Calls that method, private too, on the object's MonoBehaviours
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // When no behaviour has the method, Unity reports an error by default; this stub
                // skips it silently.
                method?.Invoke(behaviour, null);
            }
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        // Appends it as the parent's last child; a null parent makes it a root
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored and localPosition never changes, which is what Unity
            // does only when the argument is false.
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                GameObject.s_roots.Remove(gameObject);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
            }
            else
            {
                GameObject.s_roots.Add(gameObject);
            }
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

        public static Vector3 zero
        {
            get { return new Vector3(); }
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

        public static Color red
        {
            get { return new Color(1, 0, 0, 1); }
        }

        public static Color blue
        {
            get { return new Color(0, 0, 1, 1); }
        }
    }

    public static class Screen
    {
        public static int width
        {
            // This value is fixed here, while Unity returns the current screen width in pixels.
            get { return 1280; }
        }
    }

    public static class Mathf
    {
        public static int Abs(int value)
        {
            return Math.Abs(value);
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
