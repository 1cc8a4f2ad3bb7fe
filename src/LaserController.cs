/*
 * Each frame sets the second vertex of every assigned LineRenderer to the world-space target,
 * converted into this transform's local space.
 */
using UnityEngine;

public class LaserController : MonoBehaviour
{
    Transform _transform;
    public Vector3 target { get; set; }
    public LineRenderer[] lineRenderers;

    void Start()
    {
        _transform = transform;
    }

    void Update()
    {
        foreach (LineRenderer lineRenderer in lineRenderers)
        {
            lineRenderer.SetPosition(1, _transform.InverseTransformPoint(target));
        }
    }
}
