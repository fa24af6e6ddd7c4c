using UnityEngine;

namespace Planet.Tools
{
    /// <summary>
    /// Points along a quadratic Bezier curve.
    /// </summary>
    public static class BezierCurve
    {
        /// <summary>
        /// Fills the points with the curve from start to end bent toward the control point, evenly
        /// spaced in the curve's parameter: the first point is start and the last is end.
        /// </summary>
        public static void GetCurve(Vector3 start, Vector3 control, Vector3 end, ref Vector3[] points)
        {
            int last = points.Length - 1;
            for (int i = 0; i <= last; i++)
            {
                float t = last > 0 ? (float) i / last : 0f;
                float u = 1f - t;
                points[i] = start * (u * u) + control * (2f * u * t) + end * (t * t);
            }
        }
    }
}
