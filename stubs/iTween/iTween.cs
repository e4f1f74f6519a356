// Stand-in for iTween's path helpers: a point on a Catmull-Rom curve through the path's points, and putting an object there.
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>The point at percent (0..1, clamped) of the curve; percent is spread evenly over the path's segments.</summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path.Length == 1)
        {
            return path[0];
        }
        int last = path.Length - 1;
        float position = Mathf.Clamp01(percent) * last;
        int segment = System.Math.Min((int)position, last - 1);
        float u = position - segment;

        Vector3 p1 = path[segment];
        Vector3 p2 = path[segment + 1];
        // Beyond the ends, mirror the neighbour so the curve leaves the first and reaches the last point along the path.
        Vector3 p0 = segment > 0 ? path[segment - 1] : p1 * 2f - p2;
        Vector3 p3 = segment + 2 <= last ? path[segment + 2] : p2 * 2f - p1;

        return 0.5f * (p1 * 2f
            + (p2 - p0) * u
            + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u)
            + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u));
    }

    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        target.transform.position = PointOnPath(path, percent);
    }
}
