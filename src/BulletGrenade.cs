/*
 * Projectile that moves forward at the weapon's speed while its vertical speed drops 20 units per
 * second, which gives it an arc. It expires after range / speed seconds and sends OnDamage to
 * colliders tagged EnemyBodyBox, spawning the hit effect if one is set.
 */
using UnityEngine;

[AddComponentMenu("Props/Bullet Grenade")]
public class BulletGrenade : BulletBase {
    public GameObject m_hitEffect;

    private float d_speed;
    private float d_liveTime;
    private float d_damage;
    private bool d_oneHit;

    private Transform _transform;
    private float d_gravity = 20;
    /// <summary>
    /// getWeaponConfig never sets this, so it starts at 0; after 0.5 s it is -10 and the grenade is
    /// falling.
    /// </summary>
    private float d_verticalSpeed;

    void Awake()
    {
        _transform = transform;
    }

    void Update()
    {
        d_liveTime -= Time.deltaTime;
        if (d_liveTime <= 0)
        {
            Destroy(gameObject);
        }
        d_verticalSpeed -= Time.deltaTime * d_gravity;


        // Translate works in local space, so the drop follows the grenade's own up axis.
        _transform.Translate(0, d_verticalSpeed*Time.deltaTime, d_speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.CompareTo("EnemyBodyBox") == 0)
        {
            other.gameObject.SendMessage("OnDamage", d_damage, SendMessageOptions.DontRequireReceiver);
            if (m_hitEffect)
                Instantiate(m_hitEffect, _transform.position, Quaternion.identity);
            if (d_oneHit)
            {
                Destroy(gameObject);
                return;
            }
        }
    }
    public override void getWeaponConfig(WeaponData wd)
    {
        //根据采用武器攻击的距离和速度来指定子弹消失时间。
        d_liveTime = wd.range / wd.speed;
        //将武器配置信息中的子弹攻击者数据实际到子弹组件的相应属性中
        d_speed = wd.speed;
        d_damage = wd.damage;
        d_oneHit = false;
    }
}
