using UnityEngine;

/// <summary>
/// Visible bullet of a gun whose hit is decided by a ray: it flies straight ahead and is removed
/// once it has covered dist (where the ray hit) or its shown range, whichever is shorter. A bullet
/// that reaches the player hurts the player.
/// </summary>
public class SpawnerVirtualBullet : MonoBehaviour
{
    public float dist;
    public bool isBossBullet;

    private float d_speed;
    private float d_range;
    private float d_damage;
    private float d_travelled;
    protected string d_hitMessage = "OnDamage";

    public void Config(BulletData data)
    {
        d_speed = data.speed;
        d_range = data.range;
        d_damage = data.damage;
        d_travelled = 0;
    }

    protected virtual void Update()
    {
        float step = d_speed * Time.deltaTime;
        // A boss's bullets fly back towards the player (the boss fires them with no turn of their own).
        transform.Translate(0, 0, isBossBullet ? -step : step);
        d_travelled += step;
        if (d_travelled >= Mathf.Min(dist, d_range))
        {
            Spawner.Kill(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.SendMessage(d_hitMessage, d_damage, SendMessageOptions.DontRequireReceiver);
            Spawner.Kill(gameObject);
        }
    }
}
