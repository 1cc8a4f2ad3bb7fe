using UnityEngine;

/// <summary>
/// Enemy explosion effect: the player within radius of it takes the blast.
/// </summary>
public class SpawnerExplode : MonoBehaviour
{
    public void Explode(float damage, float radius)
    {
        Transform player = ShootManager.instance.playerTransform;
        if (Vector3.Distance(player.position, transform.position) <= radius)
        {
            player.gameObject.SendMessage("OnExplode", damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
