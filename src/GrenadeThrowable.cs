/*
 * Grenade that stays in place until ThrowAway plays its animation and sets the throwing flag. From
 * then on it moves forward at m_throwSpeed each frame while gravity reduces m_verticalSpeed,
 * tracing an arc. Touching a Map or Enemy tag spawns m_pfExplosion and destroys the grenade.
 * pbTransform exposes the transform cached in Start.
 */
using UnityEngine;

[AddComponentMenu("Props/Grenade Throwable")]
public class GrenadeThrowable : MonoBehaviour {

    public GameObject m_pfExplosion;//爆炸对象
    
    public float m_gravity = 20;
    public float m_throwSpeed = 20;
    public float m_verticalSpeed = 2;
    private bool d_throwing = false;

    private Transform _transform;
    private Animation _animation;
    void Start()
    {
        _transform = transform;
        _animation = animation;

    }
    void Update()
    {
        if (d_throwing)
        {
            // Example: with a vertical speed of 2 and gravity of 20, upward motion stops after 0.1
            // s, and the grenade falls after that.
            m_verticalSpeed -= m_gravity * Time.deltaTime;
            Vector3 motion = m_throwSpeed * Vector3.forward + Vector3.up * m_verticalSpeed;
            // The motion is built on world axes and converted to local ones because Translate
            // defaults to Space.Self, so the net movement follows the world axes.
            motion = _transform.InverseTransformDirection(motion);
            
			//这个就是控制让手榴弹丢出去的关键代码
            _transform.Translate(motion * Time.deltaTime);
        }
    }

    private void Explosion()
    {
        if (m_pfExplosion)
            Instantiate(m_pfExplosion, _transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public Transform pbTransform
    {
        get
        {
            return _transform;
        }
    }
    public void ThrowAway()
    {
        _animation.Play();
        d_throwing = true;
    }
    void OnTriggerEnter(Collider other)
    {
        // A Map or Enemy contact explodes the grenade whether or not it has been thrown.
        switch (other.tag)
        {
            case "Map":
            case "Enemy":
                Explosion();
                break;
            default: break;
        }
    }
}
