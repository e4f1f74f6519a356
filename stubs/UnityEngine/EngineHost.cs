// Stand-in for Unity's player loop (not a Unity API): what the player or a test calls to register scenes and prefabs, run frames and play the device's and the physics engine's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Time.deltaTime of every frame (simulated time).</summary>
        public const float FrameTime = 1f / 30f;

        private static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, Func<GameObject>> _prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly List<Message> _messages = new List<Message>();
        private static string _pendingLevel;

        private sealed class Message
        {
            public int Frame;
            public Action Action;
        }

        public static string LoadedLevelName { get; private set; }

        /// <summary>Forgets everything: objects (no OnDestroy), scenes, prefabs, messages, input, coroutines; time and frame count back to 0.</summary>
        public static void Reset()
        {
            Runtime.Clear();
            foreach (GameObject prefab in _prefabs.Values)
            {
                prefab._destroyed = true;
            }
            _scenes.Clear();
            _prefabBuilders.Clear();
            _prefabs.Clear();
            lock (_messages)
            {
                _messages.Clear();
            }
            _pendingLevel = null;
            LoadedLevelName = null;
            Input.Reset();
            Physics.HitCollider = null;
            Screen.sleepTimeout = 0;
            RenderSettings.skybox = null;
            Resources.Reset();
            Advertisements.Advertisement.Reset();
        }

        /// <summary>Adds a scene to the build; its index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            _scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>What Resources.Load(path) gives for a prefab; built on first use, as an asset (never awake, not found by FindObjectOfType).</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            _prefabBuilders[path] = build;
            _prefabs.Remove(path);
        }

        internal static GameObject Prefab(string path)
        {
            GameObject prefab;
            if (_prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            Func<GameObject> build;
            if (!_prefabBuilders.TryGetValue(path, out build))
            {
                return null;
            }
            prefab = Runtime.AsAsset(build);
            _prefabs[path] = prefab;
            return prefab;
        }

        /// <summary>Loads a scene now (the first scene: no OnLevelWasLoaded).</summary>
        public static void LoadLevel(int index)
        {
            Load(index, false);
        }

        internal static void RequestLevel(string name)
        {
            _pendingLevel = name;
        }

        // destroys what is not kept, builds the scene in loading mode (Awake/OnEnable when the builder returns), then OnLevelWasLoaded.
        private static void Load(int index, bool notify)
        {
            if (index < 0 || index >= _scenes.Count)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in Runtime.Objects.ToArray())
            {
                if (!go._destroyed && go.transform.parent == null && !go._keepOnLoad)
                {
                    Runtime.DestroyNow(go);
                }
            }
            Runtime.Compact();
            LoadedLevelName = _scenes[index].Key;
            Runtime.BeginLoading();
            try
            {
                _scenes[index].Value();
            }
            finally
            {
                Runtime.EndLoading();
            }
            if (notify)
            {
                foreach (Component c in Runtime.Components.ToArray())
                {
                    if (c is MonoBehaviour && !c._destroyed && c.gameObject.activeInHierarchy)
                    {
                        Runtime.Send(c, "OnLevelWasLoaded", index);
                    }
                }
            }
        }

        /// <summary>One frame: queued messages, Start, FixedUpdate, Update, coroutines, LateUpdate, then pending Destroy and LoadLevel.</summary>
        public static void Step()
        {
            Runtime.FrameCount++;
            Runtime.Time += FrameTime;
            DeliverMessages();
            // one list for the frame: what is created from here on neither starts nor updates before the next frame.
            Component[] components = Runtime.Components.ToArray();
            Runtime.StartNew(components);
            // FixedUpdate runs exactly once per frame here, before Update; in Unity it runs on its
            // own fixed timestep, so a frame can have none or several.
            Runtime.SendToRunning(components, "FixedUpdate");
            Runtime.SendToRunning(components, "Update");
            Runtime.RunCoroutines();
            Runtime.SendToRunning(components, "LateUpdate");
            Runtime.DestroyDue();
            Runtime.Compact();
            if (_pendingLevel != null)
            {
                string name = _pendingLevel;
                _pendingLevel = null;
                int index = _scenes.FindIndex(s => s.Key == name);
                if (index < 0)
                {
                    Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                }
                else
                {
                    Load(index, true);
                }
            }
            Input.EndFrame();
        }

        /// <summary>Steps until that much simulated time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = Runtime.Time + seconds - 1e-6;
            while (Runtime.Time < end)
            {
                Step();
            }
        }

        /// <summary>Steps until condition() holds or maxSeconds have passed; returns condition().</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double end = Runtime.Time + maxSeconds - 1e-6;
            while (!condition() && Runtime.Time < end)
            {
                Step();
            }
            return condition();
        }

        /// <summary>Unity's UnitySendMessage: delivered at the start of a later frame to the scripts of the active object of that name.</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string argument)
        {
            Later(() => Deliver(gameObjectName, methodName, argument));
        }

        /// <summary>Runs action at the start of the next frame (stand-ins' asynchronous answers).</summary>
        internal static void Later(Action action)
        {
            lock (_messages)
            {
                _messages.Add(new Message { Frame = Runtime.FrameCount, Action = action });
            }
        }

        private static void DeliverMessages()
        {
            List<Message> due;
            lock (_messages)
            {
                due = _messages.FindAll(m => m.Frame < Runtime.FrameCount);
                _messages.RemoveAll(m => m.Frame < Runtime.FrameCount);
            }
            foreach (Message m in due)
            {
                try
                {
                    m.Action();
                }
                catch (Exception e)
                {
                    Runtime.LogException(e);
                }
            }
        }

        // UnitySendMessage's delivery: the target is looked up now, not when the message was sent.
        private static void Deliver(string target, string method, string argument)
        {
            GameObject go = Runtime.Objects.Find(o => !o._destroyed && o.name == target && o.activeInHierarchy);
            if (go == null)
            {
                Debug.Log("SendMessage: object " + target + " not found!");
                return;
            }
            bool received = false;
            foreach (MonoBehaviour b in Runtime.Scripts(go))
            {
                if (Runtime.Has(b, method, 1))
                {
                    Runtime.Send(b, method, argument);
                    received = true;
                }
                else if (Runtime.Has(b, method, 0))
                {
                    Runtime.Send(b, method);
                    received = true;
                }
            }
            if (!received)
            {
                Debug.Log("SendMessage " + method + " has no receiver!");
            }
        }

        /// <summary>The device's accelerometer (Input.acceleration).</summary>
        public static void SetAcceleration(Vector3 acceleration)
        {
            Input.Acceleration = acceleration;
        }

        /// <summary>The fingers on the screen from the next frame on; Began/Moved become Stationary and Ended/Canceled go away after one frame.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.Touches = new List<Touch>(touches);
        }

        /// <summary>What Physics.Raycast hits from now on (null: nothing).</summary>
        public static void SetRayHit(Collider collider)
        {
            Physics.HitCollider = collider;
        }

        /// <summary>The physics engine's part: a trigger contact, OnTriggerEnter(other) on target's scripts.</summary>
        public static void SendTrigger(GameObject target, Collider other)
        {
            // Only target's scripts hear of the contact; in Unity, the scripts of both objects in
            // a trigger contact receive OnTriggerEnter.
            foreach (MonoBehaviour b in Runtime.Scripts(target))
            {
                // a script that deactivates the target ends the contact for the scripts after it.
                if (target.activeInHierarchy)
                {
                    Runtime.Send(b, "OnTriggerEnter", other);
                }
            }
        }
    }
}
