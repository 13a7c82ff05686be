// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): Object, Component, GameObject and
// Transform. The scene is not written: Find makes every missing object on a path as an empty active child.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of every engine object; a destroyed object converts to false.</summary>
    public class Object
    {
        private string m_name = string.Empty;

        internal bool destroyed;

        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>Destroys a GameObject at once: it leaves its parent (or the root list) with all it carries.</summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null || go.destroyed) return;
            go.transform.DetachFromParent();
            go.MarkDestroyed();
        }

        /// <summary>False for null and for a destroyed object.</summary>
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }
    }

    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }

        public T GetComponent<T>()
        {
            return m_gameObject == null ? default(T) : m_gameObject.GetComponent<T>();
        }
    }

    /// <summary>An object of the scene: a name, an active flag, a Transform and components.</summary>
    public class GameObject : Object
    {
        /// <summary>The scene's root objects, in order of creation.</summary>
        internal static readonly List<GameObject> roots = new List<GameObject>();

        private readonly List<Component> components = new List<Component>();
        private readonly Transform m_transform;
        private bool m_activeSelf = true;

        /// <summary>Makes a new active root object.</summary>
        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            components.Add(m_transform);
            roots.Add(this);
        }

        public Transform transform { get { return m_transform; } }

        /// <summary>The object itself, as in Unity.</summary>
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        /// <summary>Active itself and every parent active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !m_activeSelf) return false;
                Transform p = m_transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            m_activeSelf = value;
        }

        /// <summary>Creates a component with its parameterless constructor, attaches it, and calls a behaviour's Awake.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// The component of type T or derived from it. Where there is none, an engine component is added (as the
        /// scene's widget would be); a project script is added only when the object carries no project script yet;
        /// otherwise null.
        /// </summary>
        public T GetComponent<T>()
        {
            T found = FindComponent<T>();
            if (found != null) return found;
            Type type = typeof(T);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return default(T);
            if (!IsEngineType(type))
            {
                foreach (Component c in components)
                {
                    if (!IsEngineType(c.GetType())) return default(T);
                }
            }
            return (T)(object)AddComponent(type);
        }

        /// <summary>
        /// GameObject.Find: the first name is a root object that exists (null if it does not); the rest of the path
        /// is made where missing, as Transform.Find does.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = SplitPath(path);
            if (parts.Length == 0) return null;
            GameObject root = FindRoot(parts[0]);
            if (root == null) return null;
            if (parts.Length == 1) return root;
            return root.transform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
        }

        /// <summary>For the host: the object at a path from a root, or null; makes nothing.</summary>
        public static GameObject FindExisting(string path)
        {
            string[] parts = SplitPath(path);
            if (parts.Length == 0) return null;
            GameObject go = FindRoot(parts[0]);
            for (int i = 1; i < parts.Length && go != null; i++)
            {
                Transform child = go.transform.FindChild(parts[i]);
                go = child == null ? null : child.gameObject;
            }
            return go;
        }

        internal static string[] SplitPath(string path)
        {
            if (path == null) return new string[0];
            return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static GameObject FindRoot(string name)
        {
            foreach (GameObject go in roots)
            {
                if (!go.destroyed && go.name == name) return go;
            }
            return null;
        }

        /// <summary>True for a type of the stand-in assembly (an engine component).</summary>
        private static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(GameObject).Assembly;
        }

        private Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Engine.Call(mb, "Awake");
            return c;
        }

        /// <summary>The component of type T (or derived), without adding one.</summary>
        internal T FindComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        /// <summary>A copy of the attached components, in order.</summary>
        internal Component[] GetComponentsSnapshot()
        {
            return components.ToArray();
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in m_transform.children) child.gameObject.MarkDestroyed();
        }
    }

    /// <summary>Place in the hierarchy: parent, ordered children, local position, scale and rotation.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform m_parent;

        internal Transform() { }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        /// <summary>World position: the local positions of the object and its parents added up.</summary>
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
        }

        /// <summary>Setting moves the object under the new parent (last child), or to the root list for null.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if (value == m_parent) return;
                for (Transform t = value; t != null; t = t.m_parent)
                {
                    if (t == this) throw new InvalidOperationException("A transform cannot be parented to itself or a child.");
                }
                DetachFromParent();
                m_parent = value;
                if (value == null) GameObject.roots.Add(gameObject);
                else value.children.Add(this);
            }
        }

        /// <summary>Turns by the given Euler angles (degrees); nothing is drawn, so the turn is not kept.</summary>
        public void Rotate(Vector3 eulers)
        {
        }

        /// <summary>
        /// The descendant at a path of child names; the scene is not written, so every missing object on the path
        /// is made as an empty active child.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in GameObject.SplitPath(path))
            {
                Transform child = t.FindChild(part);
                if (child == null)
                {
                    GameObject go = new GameObject(part);
                    go.transform.parent = t;
                    child = go.transform;
                }
                t = child;
            }
            return t;
        }

        /// <summary>The first direct child of that name, or null.</summary>
        internal Transform FindChild(string childName)
        {
            foreach (Transform child in children)
            {
                if (!child.destroyed && child.gameObject.name == childName) return child;
            }
            return null;
        }

        /// <summary>Takes the object out of its parent's children or out of the root list.</summary>
        internal void DetachFromParent()
        {
            if (m_parent != null) m_parent.children.Remove(this);
            else GameObject.roots.Remove(gameObject);
            m_parent = null;
        }
    }
}
