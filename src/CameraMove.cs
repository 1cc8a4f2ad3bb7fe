/*
 * Blends the main camera's local position, rotation, field of view and, when doNeedPlane is set,
 * its clip planes from the values captured at Start to the public destination values over one
 * second. It then destroys its own game object after 1.2 seconds. The destination fields must be
 * filled before Start runs, because Start converts destinationRotation to a quaternion only once.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    // mode
    public float destinationFieldOfView;
    public Vector3 destinationPosition;
    public Vector3 destinationRotation;
    public float nearPlane;
    public float farPlane;

    
    bool isRotate;

    //original position
    Vector3 sourcePosition;
    Quaternion sourceRotation;
    // destination rotate
    Quaternion toQuaternion;
    float sourceNear;
    float sourceFar;
    float sourceFieldOfView;
    float countTime;
    public bool doNeedPlane;

    void Start()
    {
        isRotate = true;
        countTime = Time.time;
        sourcePosition = Camera.main.transform.localPosition;
        sourceRotation = Camera.main.transform.localRotation;
        sourceFieldOfView = Camera.main.fieldOfView;
        sourceNear = Camera.main.nearClipPlane;
        sourceFar = Camera.main.farClipPlane;
        toQuaternion = Quaternion.Euler(destinationRotation);
    }

    void Update()
    {
        if (isRotate)
        {
            if (Time.time > countTime+ 1.2f)
            {
                Destroy(gameObject);
                isRotate = false;
            }
            // The lerp factor is the seconds since Start, and Lerp clamps it to 1. So 0.5 s in
            // gives the midpoint, and from 1 s to 1.2 s the camera holds the destination values.
            Camera.main.transform.localPosition = Vector3.Lerp(sourcePosition, destinationPosition, Time.time - countTime);
            Camera.main.transform.localRotation = Quaternion.Lerp(sourceRotation, toQuaternion, Time.time - countTime);
            Camera.main.fieldOfView = Mathf.Lerp(sourceFieldOfView, destinationFieldOfView, Time.time - countTime);
            if (doNeedPlane)
            {
                Camera.main.nearClipPlane = Mathf.Lerp(sourceNear, nearPlane, Time.time - countTime);
                Camera.main.farClipPlane = Mathf.Lerp(sourceFar, farPlane, Time.time - countTime);
            }


        }
    }
}
