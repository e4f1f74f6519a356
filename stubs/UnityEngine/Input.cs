// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase, Physics and RaycastHit: the device and the physics engine, set by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 Acceleration;
        internal static List<Touch> Touches = new List<Touch>();

        public static Vector3 acceleration { get { return Acceleration; } }
        public static Touch[] touches { get { return Touches.ToArray(); } }
        public static int touchCount { get { return Touches.Count; } }

        // no mouse on the device: it never moves nor clicks.
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        // a touch begins or moves for one frame, then rests; an ended touch goes away.
        internal static void EndFrame()
        {
            List<Touch> next = new List<Touch>();
            foreach (Touch t in Touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    continue;
                }
                Touch rest = t;
                rest.phase = TouchPhase.Stationary;
                rest.deltaPosition = Vector2.zero;
                next.Add(rest);
            }
            Touches = next;
        }

        internal static void Reset()
        {
            Acceleration = Vector3.zero;
            Touches = new List<Touch>();
        }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider hit)
        {
            collider = hit;
        }

        public Collider collider { get; private set; }
    }

    /// <summary>Not simulated: a ray hits what the host set with EngineHost.SetRayHit.</summary>
    public static class Physics
    {
        internal static Collider HitCollider;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            if (HitCollider == null || !HitCollider.gameObject.activeInHierarchy)
            {
                return false;
            }
            hitInfo = new RaycastHit(HitCollider);
            return true;
        }
    }
}
