// Stand-in for the engine (see README.md): a scene object holding a transform and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keptOnLoad;
        bool activeSelfValue = true;

        /// <summary>
        /// Any string can be stored here, while Unity throws when a tag that is not defined in its
        /// tag list is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.BuildingAsset;
            components.Add(new Transform { gameObject = this });
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] componentTypes) : this(name)
        {
            foreach (Type t in componentTypes)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue) return false;
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Awake and OnEnable run for what becomes active; OnDisable runs, and coroutines stop, for what
        /// becomes inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive) Engine.OnBecameActive(this);
            else if (wasActive && !isActive) Engine.OnBecameInactive(this);
        }

        internal void SetActiveSilently(bool value)
        {
            activeSelfValue = value;
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform existing) return existing;
                RectTransform rt = new RectTransform();
                rt.TakeOver(transform);
                components[0] = rt;
                return rt;
            }
            // Only the first type named by each RequireComponent attribute gets added here, while
            // Unity also adds the second and third types the attribute can name.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            ObjectCopier.InitSerializedFields(c);
            components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject go in Engine.Descendants(this, includeInactive))
            {
                T c = go.GetComponent<T>();
                if (c != null && c is Component comp && comp) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Descendants(this, includeInactive))
            {
                found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c is Component comp && comp) return c;
            }
            return default(T);
        }

        // ---- Find ----

        /// <summary>An active object of the loaded scenes with this name, or a path of names.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform;
                bool matches = true;
                for (int i = parts.Length - 2; i >= 0 && matches; i--)
                {
                    t = t.parent;
                    matches = t != null && t.name == parts[i];
                }
                if (matches) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, and so null from
        /// FindGameObjectWithTag, while Unity throws for such a tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }
}
