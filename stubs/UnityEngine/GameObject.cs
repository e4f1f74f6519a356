// Stand-in for Unity's UnityEngine.GameObject: name, tag, layer, active state through the hierarchy, components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _keepOnLoad;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        // register = false: the cloner makes the object live itself once the whole copy is built.
        internal GameObject(string name, bool register)
        {
            this.name = name;
            _isAsset = Runtime.AssetMode > 0;
            _transform = (Transform)Runtime.CreateComponent(typeof(Transform), this);
            _components.Add(_transform);
            if (register && !_isAsset)
            {
                Runtime.Register(this);
            }
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted here, whereas Unity throws a UnityException for a tag that is not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _transform.parent;
                return _activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            _activeSelf = value;
            if (before != activeInHierarchy)
            {
                Runtime.ActiveChanged(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // RequireComponent is the only attribute honoured here, so a DisallowMultipleComponent
            // type or a second Transform is added again, whereas Unity refuses both.
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required._type) == null)
                {
                    AddComponent(required._type);
                }
            }
            Component component = Runtime.CreateComponent(componentType, this);
            _components.Add(component);
            if (!_isAsset)
            {
                Runtime.Register(component);
                if (activeInHierarchy && component is MonoBehaviour)
                {
                    Runtime.Wake((MonoBehaviour)component);
                }
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The component whose class has that name.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            Collect(type, false, found);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(typeof(T), includeInactive, found);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        // depth first, this object first; inactive objects are skipped unless asked for.
        private void Collect(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    found.Add(c);
                }
            }
            foreach (Transform child in _transform._children)
            {
                child.gameObject.Collect(type, includeInactive, found);
            }
        }
    }
}
