using UnityEngine;

/// <summary>
/// Enemy missile: flies ahead at speed while gravity bends it down, for range / speed seconds, and
/// explodes on the player.
/// </summary>
public class SpawnerMissile : MonoBehaviour
{
    private float d_damage;
    private float d_speed;
    private float d_gravity;
    private float d_verticalSpeed;
    private float d_liveTime;
    private float d_spawnTime;

    public void Config(WeaponData wd)
    {
        d_damage = wd.damage;
        d_speed = wd.speed;
        d_gravity = wd.gravity;
        d_verticalSpeed = 0;
        d_liveTime = wd.range / wd.speed;
        d_spawnTime = Time.time;
    }

    void Update()
    {
        if (Time.time > d_spawnTime + d_liveTime)
        {
            Spawner.Kill(gameObject);
            return;
        }
        d_verticalSpeed -= d_gravity * Time.deltaTime;
        transform.Translate(0, d_verticalSpeed * Time.deltaTime, d_speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.SendMessage("OnExplode", d_damage, SendMessageOptions.DontRequireReceiver);
            Spawner.Kill(gameObject);
        }
    }
}
