using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A Catmull-Rom spline through a list of points, interpolated segment by segment as a cubic Hermite curve.
/// </summary>
public class SplineBackend
{
    private List<Vector3> points = new List<Vector3>();
    private List<Vector3> tangents = new List<Vector3>();

    /// <summary>
    /// Gets the number of points the spline goes through.
    /// </summary>
    public int PointCount
    {
        get
        {
            return points.Count;
        }
    }

    /// <summary>
    /// Adds a point at the end of the spline. Call CalculateTangents after adding the points.
    /// </summary>
    public void AddPoint(Vector3 point)
    {
        points.Add(point);
    }

    /// <summary>
    /// Calculates the Catmull-Rom tangent of every point: half the vector between its neighbours, and the
    /// vector to the only neighbour at the two ends.
    /// </summary>
    public void CalculateTangents()
    {
        tangents.Clear();

        for (int i = 0; i < points.Count; i++)
        {
            Vector3 previous = points[Mathf.Max(i - 1, 0)];
            Vector3 next = points[Mathf.Min(i + 1, points.Count - 1)];
            float scale = (i == 0 || i == points.Count - 1) ? 1.0f : 0.5f;

            tangents.Add((next - previous) * scale);
        }
    }

    /// <summary>
    /// Gets the point at t (0 to 1) on the segment between point segment and point segment + 1.
    /// </summary>
    public Vector3 Interpolate(int segment, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;

        float h00 = 2 * t3 - 3 * t2 + 1;
        float h10 = t3 - 2 * t2 + t;
        float h01 = -2 * t3 + 3 * t2;
        float h11 = t3 - t2;

        return points[segment] * h00 + tangents[segment] * h10
                + points[segment + 1] * h01 + tangents[segment + 1] * h11;
    }
}
