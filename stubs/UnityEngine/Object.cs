// Stand-in for Unity's UnityEngine.Object: the base of every engine object; "== null" once destroyed, Destroy, Instantiate, Find.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return _name;
        }

        internal virtual void SetName(string value)
        {
            _name = value;
        }

        internal Object CloneMembers()
        {
            Object copy = (Object)MemberwiseClone();
            copy._destroyed = false;
            return copy;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>The game object itself, or the component's game object; null for any other object.</summary>
        internal static GameObject GameObjectOf(Object o)
        {
            return o is Component ? ((Component)o).gameObject : o as GameObject;
        }

        internal static bool IsAlive(Object o)
        {
            return (object)o != null && !o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a);
            bool bAlive = IsAlive(b);
            if (!aAlive || !bAlive)
            {
                return !aAlive && !bAlive;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        /// <summary>Destroys obj at the end of the frame (or t seconds later).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsAlive(obj))
            {
                Runtime.DestroyLater(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj))
            {
                Runtime.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = GameObjectOf(target);
            if (go != null)
            {
                go.transform.root.gameObject._keepOnLoad = true;
            }
        }

        /// <summary>The first live component of that type on an active game object (not assets).</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Runtime.Components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
                {
                    return c;
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>Every live component of that type on an active game object (not assets).</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Runtime.Components.FindAll(c => !c._destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ConvertAll(c => (Object)c).ToArray();
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, position, rotation);
        }
    }
}
