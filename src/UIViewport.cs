using UnityEngine;

/// <summary>
/// Add this script to any camera with transparent elements and it will be possible to enlarge that 
/// transparent camera's viewport, and set the source camera whose viewport the transparent camera's
/// will mimic.
/// Since cameras that output to a texture don't use their viewport rectangle, it means that if you
/// set that texture on a 3D object, you will be able to have transparent multiple windows while still
/// performing just one draw call.
/// </summary>
[RequireComponent(typeof(UnityEngine.Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen y grows upward, so bottomRight gives the lower edge. Example: on a 1000x500
            // screen, a=(100,400) and b=(300,100) give the rect (0.1, 0.2, 0.2, 0.6).
            Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height, (b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);
            // Orthographic size follows the viewport height, scaled by fullSize.
            float aspect = rect.height * fullSize;

            // Writes only on change, so the camera is not reassigned every frame.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != aspect) mCam.orthographicSize = aspect;
        }
    }
}
