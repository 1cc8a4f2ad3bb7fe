/*
 * Evaluates quadratic and cubic Bézier curves and their first derivatives from control points in
 * Bernstein form. Every method clamps t to [0,1] first, so a t outside that range returns the end
 * point or the end tangent.
 */
using UnityEngine;

public static class Bezier {
    
    public static Vector3 GetPoint (Vector3 p0, Vector3 p1, Vector3 p2, float t) {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            oneMinusT * oneMinusT * p0 +
            2f * oneMinusT * t * p1 +
            t * t * p2;
    }

    public static Vector3 GetPoint (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            oneMinusT * oneMinusT * oneMinusT * p0 +
            3f * oneMinusT * oneMinusT * t * p1 +
            3f * oneMinusT * t * t * p2 +
            t * t * t * p3;
    }

    /// <summary>
    /// This is the derivative of the quadratic form. At t=0 it equals 2(p1-p0) and at t=1 it equals
    /// 2(p2-p1), so p1 sets both end tangents.
    /// </summary>
    public static Vector3 GetFirstDerivative (
        Vector3 p0, Vector3 p1, Vector3 p2, float t
    ) {
        t = Mathf.Clamp01(t);
        return
            2f * (1f - t) * (p1 - p0) +
            2f * t * (p2 - p1);
    }
    
    public static Vector3 GetFirstDerivative (
        Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t
    ) {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            3f * oneMinusT * oneMinusT * (p1 - p0) +
            6f * oneMinusT * t * (p2 - p1) +
            3f * t * t * (p3 - p2);
    }
}
