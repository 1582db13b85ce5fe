// Stand-in for the Bezier curve asset: a curve of anchor points, each with optional handles that
// bend the segment (a segment with no handles is straight). Not the asset: no editor drawing or
// arc-length tables.
using UnityEngine;

public class BezierPoint : MonoBehaviour
{
    /// <summary>Offsets from the anchor: handle1 bends the segment that ends here, handle2 the one that starts here.</summary>
    public Vector3 handle1;
    public Vector3 handle2;

    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
}

public class BezierCurve : MonoBehaviour
{
    public BezierPoint[] points;

    public BezierPoint[] GetAnchorPoints()
    {
        return points;
    }

    /// <summary>The point at t (0..1) of the segment from p1 to p2.</summary>
    public static Vector3 GetPoint(BezierPoint p1, BezierPoint p2, float t)
    {
        Vector3 a = p1.position, d = p2.position;
        Vector3 b = a + p1.handle2, c = d + p2.handle1;
        float u = 1 - t;
        return a * (u * u * u) + b * (3 * u * u * t) + c * (3 * u * t * t) + d * (t * t * t);
    }
}
