/*
 * Holds three local-space control points and samples the quadratic curve in world space through
 * this object's transform.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour {
	
	public Vector3[] points;

	public void Reset () {
        points = new Vector3[] {
            new Vector3(1f, 0f, 0f),
            new Vector3(2f, 0f, 0f),
            new Vector3(3f, 0f, 0f)
        };
	}
	
	public Vector3 GetPoint (float t) {
		return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], t));
	}
	
	public Vector3 GetVelocity (float t) {
		// Subtracting transform.position removes the translation, so the derivative receives only
		// rotation and scale.
		return transform.TransformPoint(
			Bezier.GetFirstDerivative(points[0], points[1], points[2], t)) -
            transform.position;
	}
	
	public Vector3 GetDirection (float t) {
		return GetVelocity(t).normalized;
	}
}
