/**
    子弹脚本 继承BulletBase

*/
using UnityEngine;

[AddComponentMenu("Props/Bullet")]
public class Bullet : BulletBase {

    public GameObject m_hitEffect;

    /// <summary>
    /// Set to range / speed by getWeaponConfig; for example, range 30 and speed 15 give 2 s of
    /// flight.
    /// </summary>
    private float d_liveTime;//子弹生存时间
    private Transform _transform;

    //将武器数据设置到对应属性中
    private float d_speed = 0;
    private float d_damage = 0;
    private bool d_oneHit = false;

    void Awake()
    {
        _transform = transform;
    }
	void Update () 
    {
        d_liveTime -= Time.deltaTime;
        if (d_liveTime <= 0)
        {
            // Destroy takes effect at the end of the frame, so the move below still runs this
            // frame.
            Destroy(gameObject);
        }

        // Moves along local z, the bullet's own forward axis.
        _transform.Translate(0, 0, d_speed*Time.deltaTime);
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.CompareTo("EnemyBodyBox") == 0)
        {
            // Any receiver gets the damage value, and no error is raised if none exists.
            other.gameObject.SendMessage("OnDamage", d_damage, SendMessageOptions.DontRequireReceiver);
            if (m_hitEffect)
                Instantiate(m_hitEffect, _transform.position, Quaternion.identity);
            // getWeaponConfig sets this to false, so a configured bullet passes through and can
            // hit further targets.
            if (d_oneHit)
            {
                Destroy(gameObject);
                return;
            }
        }
    }
    /**
     负责接收WeaponData的武器数据
     
     */
    //获取武器对象中所包含的属性并赋值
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
