using UnityEngine;

/// <summary>
/// The path a map is run along: a Catmull-Rom curve through points (relative to offset). The time
/// t runs from 0 to 1 over the whole path, each segment taking an equal share; lengths come from a
/// table sampled along the curve.
/// </summary>
public class CatmullRomSpline : MonoBehaviour
{
    private const int kSamples = 20;

    public Vector3[] points;
    public Vector3 offset;

    private float[] d_lengths;

    public float totalLength
    {
        get
        {
            float[] table = GetLengths();
            return table[table.Length - 1];
        }
    }

    public Vector3 GetPoint(float t)
    {
        Vector3 p0, p1, p2, p3;
        float u = Locate(t, out p0, out p1, out p2, out p3);
        return offset + 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u * u
                                + (3f * p1 - p0 - 3f * p2 + p3) * u * u * u);
    }

    public Vector3 GetDirection(float t)
    {
        Vector3 p0, p1, p2, p3;
        float u = Locate(t, out p0, out p1, out p2, out p3);
        Vector3 d = 0.5f * ((p2 - p0) + 2f * (2f * p0 - 5f * p1 + 4f * p2 - p3) * u
                            + 3f * (3f * p1 - p0 - 3f * p2 + p3) * u * u);
        return d.normalized;
    }

    public float GetLengthByTime(float t)
    {
        float[] table = GetLengths();
        float f = Mathf.Clamp01(t) * (table.Length - 1);
        int i = Mathf.Min((int)f, table.Length - 2);
        return Mathf.Lerp(table[i], table[i + 1], f - i);
    }

    public float GetTimeByLength(float l)
    {
        float[] table = GetLengths();
        int i = 1;
        while (i < table.Length - 1 && table[i] < l)
        {
            i++;
        }
        float span = table[i] - table[i - 1];
        float f = span > 0f ? (l - table[i - 1]) / span : 0f;
        return Mathf.Clamp01((i - 1 + f) / (table.Length - 1));
    }

    /// <summary>
    /// The four control points of the segment that holds the path time t, and the time u within it.
    /// </summary>
    private float Locate(float t, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
    {
        int segments = points.Length - 1;
        float f = Mathf.Clamp01(t) * segments;
        int i = Mathf.Min((int)f, segments - 1);
        p0 = points[Mathf.Max(i - 1, 0)];
        p1 = points[i];
        p2 = points[i + 1];
        p3 = points[Mathf.Min(i + 2, segments)];
        return f - i;
    }

    /// <summary>
    /// Length from the start at evenly spaced times, built once (offset does not change lengths).
    /// </summary>
    private float[] GetLengths()
    {
        if (d_lengths == null)
        {
            int n = (points.Length - 1) * kSamples;
            d_lengths = new float[n + 1];
            Vector3 last = GetPoint(0f);
            for (int k = 1; k <= n; k++)
            {
                Vector3 p = GetPoint((float)k / n);
                d_lengths[k] = d_lengths[k - 1] + (p - last).magnitude;
                last = p;
            }
        }
        return d_lengths;
    }
}
