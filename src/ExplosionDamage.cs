/*
 * Counts m_liveTime down, 0.5 s by default, then destroys the explosion object. Before that it
 * unparents child particle emitters so they can finish their particles on their own.
 */
using UnityEngine;

/**
    ExplosionDamage是抛出物碰撞后 
    爆炸对象管理
    默认存活时间0.5
*/
[AddComponentMenu("Props/Explosion Damage")]
public class ExplosionDamage : MonoBehaviour
{

    private Transform _transform;
    public float m_liveTime = 0.5f;
    void Start()
    {
        _transform = transform;
    }

    void Update()
    {
        m_liveTime -= Time.deltaTime;
        if (m_liveTime <= 0)
        {
            DetachEmitters();
            Destroy(gameObject);
        }
        
    }
	//将子节点(粒子特效)从父节点中分离，让其子节点独立显示完其动作是否，再销毁
    void DetachEmitters()
    {
        // Iterates backwards because unparenting a child removes it from the child list, and
        // forward indexing would skip the next child.
        for (int i = _transform.childCount - 1; i >= 0; i--)
        {
            Transform t = _transform.GetChild(i);
            ParticleEmitter ps = t.GetComponent<ParticleEmitter>();
            if (ps)
            {
                t.parent = null;
                // The emitter stops spawning, and autodestruct removes it once its remaining
                // particles die.
                ps.emit = false;
                
                // Automatically destory it when it's life time is over.
                t.GetComponent<ParticleAnimator>().autodestruct = true;
            }
        }
    }
}
