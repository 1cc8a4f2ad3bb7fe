/*
 * Creates one VehicleManager ScriptableObject the first time Instance is read and returns that
 * same object on later reads; it holds no other state.
 */
using UnityEngine;

[AddComponentMenu("GS/Vehicle Manager")]
public class VehicleManager : ScriptableObject
{
    private static VehicleManager instance;
    public static VehicleManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ScriptableObject.CreateInstance<VehicleManager>();
            }
            return instance;
        }
    }
}
