/*
 * Trigger that sends OnLevelFinal to whatever enters it, without requiring a receiver.
 */
using UnityEngine;

[AddComponentMenu("Shoot/Shoot Final")]
public class ShootFinal : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {

        other.gameObject.SendMessage("OnLevelFinal", SendMessageOptions.DontRequireReceiver);


    }

}
