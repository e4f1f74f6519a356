// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (scripts: enabled state, coroutines).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        protected Component()
        {
            _gameObject = Runtime.ConstructingFor;
        }

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }

        /// <summary>
        /// This is read-only in the stub, whereas Unity's Component.tag can also set the
        /// GameObject's tag.
        /// </summary>
        public string tag { get { return _gameObject.tag; } }

        internal override string GetName()
        {
            return _gameObject == null ? "" : _gameObject.name;
        }

        internal override void SetName(string value)
        {
            if (_gameObject != null)
            {
                _gameObject.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    if (this is MonoBehaviour)
                    {
                        Runtime.EnabledChanged((MonoBehaviour)this);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _onEnableCalled;
        internal bool _started;
        internal bool _wakePending;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Runtime.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Runtime.FindMethod(GetType(), methodName, 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            return Runtime.StartCoroutine(this, (IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Runtime.StopCoroutines(this, c => c._routine == routine);
        }

        public void StopAllCoroutines()
        {
            Runtime.StopCoroutines(this, c => true);
        }
    }
}
