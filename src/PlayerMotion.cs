/*
 * Declares a component type with no fields and only an empty constructor.
 */
using UnityEngine;

public class PlayerMotion : MonoBehaviour
{
    public PlayerMotion()
    {
    }
}
