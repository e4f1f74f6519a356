// Stand-in for the inside of Unity's player: the live objects, script messages (Awake, OnEnable, ...), destruction and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static GameObject ConstructingFor;
        internal static int AssetMode;
        internal static bool LoadingMode;
        internal static double Time;
        internal static int FrameCount;

        private static readonly List<MonoBehaviour> _pendingWake = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> _pendingDestroy = new List<KeyValuePair<Object, double>>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Clear()
        {
            foreach (GameObject go in Objects)
            {
                MarkDestroyed(go);
            }
            Objects.Clear();
            Components.Clear();
            _pendingWake.Clear();
            _pendingDestroy.Clear();
            _coroutines.Clear();
            AssetMode = 0;
            LoadingMode = false;
            Time = 0;
            FrameCount = 0;
        }

        #region Objects

        internal static Component CreateComponent(Type type, GameObject owner)
        {
            GameObject previous = ConstructingFor;
            ConstructingFor = owner;
            try
            {
                Component component = (Component)Activator.CreateInstance(type, true);
                component._gameObject = owner;
                return component;
            }
            finally
            {
                ConstructingFor = previous;
            }
        }

        /// <summary>Runs build in asset mode: the objects it makes are assets (never awake, not live).</summary>
        internal static GameObject AsAsset(Func<GameObject> build)
        {
            AssetMode++;
            try
            {
                return build();
            }
            finally
            {
                AssetMode--;
            }
        }

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
        }

        internal static void Register(Component component)
        {
            Components.Add(component);
        }

        /// <summary>Awake (once) then OnEnable, or later if a scene is being built.</summary>
        internal static void Wake(MonoBehaviour b)
        {
            if (LoadingMode)
            {
                if (!b._wakePending)
                {
                    b._wakePending = true;
                    _pendingWake.Add(b);
                }
                return;
            }
            if (!b._awoken)
            {
                b._awoken = true;
                Send(b, "Awake");
            }
            if (!b._destroyed && b._enabled && !b._onEnableCalled && b.gameObject.activeInHierarchy)
            {
                b._onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour b)
        {
            if (b._onEnableCalled)
            {
                b._onEnableCalled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void BeginLoading()
        {
            LoadingMode = true;
        }

        /// <summary>Leaves loading mode: Awake/OnEnable for the new components, in creation order.</summary>
        internal static void EndLoading()
        {
            LoadingMode = false;
            MonoBehaviour[] pending = _pendingWake.ToArray();
            _pendingWake.Clear();
            foreach (MonoBehaviour b in pending)
            {
                b._wakePending = false;
                if (!b._destroyed && b.gameObject.activeInHierarchy)
                {
                    Wake(b);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b._destroyed || b.gameObject == null || b.gameObject._isAsset || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b._enabled)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        /// <summary>go's activeInHierarchy has just changed: wake or put to sleep its scripts and those of its children.</summary>
        internal static void ActiveChanged(GameObject go)
        {
            if (go._isAsset || go._destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour b in Scripts(go))
            {
                if (active)
                {
                    Wake(b);
                }
                else
                {
                    Sleep(b);
                    StopCoroutines(b, co => true);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    ActiveChanged(child.gameObject);
                }
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            _pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time + delay));
        }

        /// <summary>End of frame: the Destroy calls that are due.</summary>
        internal static void DestroyDue()
        {
            for (int round = 0; round < 100 && _pendingDestroy.Exists(IsDue); round++)
            {
                List<KeyValuePair<Object, double>> due = _pendingDestroy.FindAll(IsDue);
                _pendingDestroy.RemoveAll(IsDue);
                foreach (KeyValuePair<Object, double> entry in due)
                {
                    if (!entry.Key._destroyed)
                    {
                        DestroyNow(entry.Key);
                    }
                }
            }
        }

        private static bool IsDue(KeyValuePair<Object, double> entry)
        {
            return entry.Value <= Time + 1e-6;
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (component != null)
            {
                Retire(new List<Component> { component });
                if (component.gameObject != null)
                {
                    component.gameObject._components.Remove(component);
                }
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            List<Component> components = new List<Component>();
            foreach (GameObject g in all)
            {
                components.AddRange(g._components);
            }
            go.transform.Attach(null);
            Retire(components);
            foreach (GameObject g in all)
            {
                g._destroyed = true;
            }
        }

        /// <summary>Drops destroyed objects from the live lists (they are skipped until then).</summary>
        internal static void Compact()
        {
            Objects.RemoveAll(go => go._destroyed);
            Components.RemoveAll(c => c._destroyed);
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform._children)
            {
                CollectTree(child.gameObject, all);
            }
        }

        // OnDisable, then OnDestroy (if awoken), then dead.
        private static void Retire(List<Component> components)
        {
            foreach (Component c in components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b._destroyed)
                {
                    StopCoroutines(b, co => true);
                    Sleep(b);
                }
            }
            foreach (Component c in components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b._destroyed && b._awoken)
                {
                    b._awoken = false;
                    Send(b, "OnDestroy");
                }
            }
            foreach (Component c in components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null)
                {
                    StopCoroutines(b, co => true);
                }
                c._destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._components)
            {
                c._destroyed = true;
            }
        }

        #endregion

        #region Script messages

        /// <summary>The instance method of that name and parameter count, of any visibility, declared by the script's class or a base class.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            (Type, string, int) key = (type, name, parameterCount);
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            _methods[key] = found;
            return found;
        }

        /// <summary>MonoBehaviour, Behaviour or Component: the engine's part of a script, where the search for its own members stops.</summary>
        internal static bool IsEngineBase(Type type)
        {
            return type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component);
        }

        /// <summary>go's scripts as they are now; each is given only if it is still alive when reached, since the calls in between run script code.</summary>
        internal static IEnumerable<MonoBehaviour> Scripts(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b._destroyed)
                {
                    yield return b;
                }
            }
        }

        internal static bool Has(Component c, string method, int parameterCount = 0)
        {
            return FindMethod(c.GetType(), method, parameterCount) != null;
        }

        /// <summary>Calls the script's method if it has one; an exception is logged, as Unity does, and the frame goes on.</summary>
        internal static object Send(Component c, string method, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), method, args.Length);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return null;
        }

        /// <summary>
        /// A script exception is written to standard output as one line prefixed with "Exception:
        /// ", whereas Unity reports it through Debug.LogException in its log.
        /// </summary>
        internal static void LogException(Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }

        /// <summary>Calls method on every started, enabled script of an active object (Update, LateUpdate, FixedUpdate).</summary>
        internal static void SendToRunning(Component[] components, string method)
        {
            foreach (Component c in components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b._destroyed && b._started && b._enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, method);
                }
            }
        }

        /// <summary>Start, once, for enabled scripts that have not started; IEnumerator Start runs as a coroutine.</summary>
        internal static void StartNew(Component[] components)
        {
            foreach (Component c in components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b._destroyed && b._awoken && !b._started && b._enabled && b.gameObject.activeInHierarchy)
                {
                    b._started = true;
                    IEnumerator routine = Send(b, "Start") as IEnumerator;
                    if (routine != null && !b._destroyed)
                    {
                        StartCoroutine(b, routine);
                    }
                }
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner._destroyed || owner.gameObject == null || owner.gameObject._isAsset || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        // runs the routine up to its next yield and notes what it waits for.
        private static void Advance(Coroutine co)
        {
            co._waitingFor = null;
            co._resumeTime = 0;
            bool more;
            try
            {
                more = co._routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || co._done)
            {
                co._done = true;
                // a coroutine waiting for this one goes on in the same frame, as in Unity.
                foreach (Coroutine waiting in _coroutines.ToArray())
                {
                    if (waiting._waitingFor == co && !waiting._done && FrameCount > waiting._yieldFrame)
                    {
                        Advance(waiting);
                    }
                }
                return;
            }
            co._yieldFrame = FrameCount;
            object yielded = co._routine.Current;
            WaitForSeconds wait = yielded as WaitForSeconds;
            IEnumerator nested = yielded as IEnumerator;
            if (wait != null)
            {
                co._resumeTime = Time + wait._seconds;
            }
            else if (yielded is Coroutine)
            {
                co._waitingFor = (Coroutine)yielded;
            }
            else if (nested != null)
            {
                co._child = StartCoroutine(co._owner, nested);
                co._waitingFor = co._child;
            }
        }

        /// <summary>Resumes every coroutine whose wait is over (at the earliest in the frame after its yield).</summary>
        internal static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (!co._done && FrameCount > co._yieldFrame && (co._waitingFor == null || co._waitingFor._done) && Time + 1e-6 >= co._resumeTime)
                {
                    Advance(co);
                }
            }
            _coroutines.RemoveAll(co => co._done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (co._owner == (object)owner && !co._done && match(co))
                {
                    Stop(co);
                }
            }
        }

        private static void Stop(Coroutine co)
        {
            co._done = true;
            if (co._child != null)
            {
                Stop(co._child);
            }
        }

        #endregion
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yield it to wait until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal bool _done;
        internal int _yieldFrame;
        internal double _resumeTime;
        internal Coroutine _waitingFor;
        internal Coroutine _child;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }
}
