/*
 * Enemy barrier that either patrols sideways or flies along a bezier curve, and fires one burst of
 * bullets the first time it is in front of the player. Start places a curve flier at the curve's
 * end. CustomIdle then moves it each frame, shows its health bar once it has been hit, and
 * switches it to the disposed state once it is no longer in front of the player. FireSerialBullet
 * runs as a coroutine that CustomDie stops by name.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Barrier/Armed Enemy")]
public class ArmedEnemy : Barrier
{
    public float m_speedSmoothing = 2.0f;

    #region Audio
    private AudioSource _enemyDead;
    #endregion
    public bool Transverse = false;
    public bool initiateRight = true;
    /// <summary>
    /// Set true only on the first frame the enemy is in front, and the next frame clears it, so the
    /// burst starts once.
    /// </summary>
    bool isFight;
    float d_forwardSpeed;
    bool isFirst = true;         //是否首次攻击
    /// <summary>
    /// Reaching 0 or barrierData.distance flips initiateRight, so the patrol bounces between the
    /// two ends.
    /// </summary>
    float moveDistance;			// 记录横向移动的距离
    float lossTime;

    void Awake()
    {
        // 计算曲线长度(斜向飞行模式才行会有曲线)
        if (!Transverse)
            calculateBezier = true;
    }
    protected void Start()
    {
        _enemyDead = this.gameObject.GetComponent<AudioSource>();
        InitBarrier();
        // Starting left puts the patrol at the far end, so its first moves run back toward 0.
        if (initiateRight) moveDistance = 0f;
        else moveDistance = barrierData.distance;
        if (!Transverse)
        {
            // Curve flight starts at the curve's end point, and p_lastVP is kept as the reference
            // for the first frame's move.
            p_runnedLength = bezierLength;
            Quaternion tmpRot;
            MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out p_lastVP, out tmpRot);
            _transform.rotation = tmpRot;        // 获取方向 曲线方向朝向EndPoint
            if (barrierData.speed < 0f)              // 反向
            {
                _transform.rotation *= Quaternion.AngleAxis(180f, _transform.up);
            }
        }
    }
    protected override void CustomDie()
    {
        if (_enemyDead != null)
        {
            _enemyDead.volume = GameDataMng.UserSetting.AudioVolume * 0.5f;
            _enemyDead.Play();
        }
        // Stopping by name works because the burst was started by name.
        StopCoroutine("FireSerialBullet");
        base.CustomDie();

    }
    protected override void CustomDisposed(Vector3 toward_barrier)
    {
        // Uses the magnitude of the last curve speed, because the rotation was already turned
        // around for negative speeds.
        if (d_forwardSpeed < 0f)		// 反向修正
            d_forwardSpeed = -d_forwardSpeed;
        this._transform.Translate(0f, 0f, d_forwardSpeed * Time.deltaTime);
    }
    protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
    {
        float orient = Vector3.Dot(player_forward, toward_barrier);
        if (orient > 0f)
        {
            if (null != gameObject.GetComponent<Health>())
            {
                Health health = gameObject.GetComponent<Health>();
                if (!health.IsFirstHit())
                {
                    DisplayHpBar(true);
                    UpdateHpBar();
                }
            }
            if (!isFight && isFirst)
            {
                isFight = true;
                lossTime = Time.time;
            }
            else
            {
                isFight = false;
            }
        }
        else
        {
            DisplayHpBar(false);
            d_state = BarrierState.Disposed;
            isFight = false;
        }

        if (Transverse)
        {
            // lossTime is reset after every step, so the patrol moves at most once per frame. For
            // example, with speed 2, delta 0.5 and distance 3, moveDistance goes 1, 2, 3, and then
            // the direction flips.
            if (Time.time > lossTime)
            {
                if (initiateRight)
                {
                    moveDistance += barrierData.speed * Time.deltaTime;
                    if (moveDistance >= barrierData.distance) initiateRight = false;
                    _transform.Translate(barrierData.speed * Time.deltaTime, 0, 0);
                }
                else
                {
                    moveDistance -= barrierData.speed * Time.deltaTime;
                    if (moveDistance <= 0) initiateRight = true;
                    _transform.Translate(-barrierData.speed * Time.deltaTime, 0, 0);
                }
                lossTime = Time.time;
            }
        }
        else
        {
            // 更改速度,采用插值(有slerp与lerp)
            d_forwardSpeed = Mathf.Lerp(d_forwardSpeed, barrierData.speed, m_speedSmoothing * Time.deltaTime);
            // 根据速度计算出已飞行的长度
            p_runnedLength += d_forwardSpeed * Time.deltaTime;

            // 获取曲线坐标,方向
            Vector3 newVP;
            Quaternion rot;
            // Only the change in curve position is applied below, so any offset the transform
            // already has is kept.
            MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out newVP, out rot);
            _transform.rotation = rot;
            if (barrierData.speed < 0f)              // 反向
            {
                _transform.rotation *= Quaternion.AngleAxis(180f, _transform.up);
            }
            // 计算出飞机要移位的距离(向量)
            Vector3 disV = newVP - p_lastVP;
            // 外一帧坐标
            p_lastVP = newVP;
            // 更改飞机坐标
            _transform.Translate(disV, Space.World);
        }


        // isFirst is cleared here, so isFight can never be set again.
        if (isFight)
        {
            isFirst = false;
            StartCoroutine("FireSerialBullet");
        }
    }

    IEnumerator FireSerialBullet()
    {
        // The burst ends after 100 shots, because i only drops when a shot is fired.
        int i = 100;
        float st = 0f;
        barrierAnimator.SetAttack();
        while (i > 0)
        {
            // The check runs every 0.3 s, so a shot fires on the first check after weaponCD has
            // passed. With weaponCD 1, shots come about 1.2 s apart. Because st starts at 0, the
            // first shot waits until Time.time exceeds weaponCD.
            if (Time.time > st + barrierData.weaponCD)
            {
                m_bulletEffect.SetActive(true);

                // 生成子弹(从子弹池中)
                GameObject bulletGo = Spawner.Spawn(bulletName, m_bulletMuzzle.position, m_bulletMuzzle.rotation);
                // 设置子弹的位置与角度
                SpawnerVirtualBullet bullet = bulletGo.GetComponent<SpawnerVirtualBullet>();
                // 为子弹配置属性
                BulletData bullectData = new BulletData
                {
                    speed = barrierData.weaponInfo,
                    range = barrierData.weaponDistance,
                    damage = barrierData.weaponDamage
                };
                bullet.dist = 1000;
                bullet.Config(bullectData);
                st = Time.time;
                i--;
            }
            yield return new WaitForSeconds(0.3f);
            // Each pass returns the animator to idle unless the enemy is dying, and hides the
            // muzzle effect.
            if (!barrierAnimator.IsDying())
            {
                barrierAnimator.SetIdle();
            }
            m_bulletEffect.SetActive(false);
        }
    }
}
