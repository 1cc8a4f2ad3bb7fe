/*
 * Camera rig root that snaps to the player's position and rotation in each LateUpdate. It then
 * applies two optional effects on child roots: a decaying random shake on rootRotate and a yaw
 * blend on rootLerp. Shake and Lerp share duration, runningTime and percentage, so starting one
 * restarts the other's timing, and both advance runningTime in frames where both run.
 */
using UnityEngine;

[AddComponentMenu("General/Player Center")]
public class FollowPlayer : MonoBehaviour
{
    public static FollowPlayer instance;
    public GameObject rootLerp;
    public GameObject rootRotate;

    float duration = 0;
    float percentage = 0;
    float runningTime = 0;

    Transform mTrans;
    GameObject main_camera;

    bool m_Shake = false;
    float delay = 0;

    float mLast = 0;

    bool m_Lerp = false;

    float range = 0;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        mTrans = transform;
    }

    void LateUpdate()
    {
        if (ShootManager.instance != null && ShootManager.instance.playerTransform != null)
        {
            mTrans.position = ShootManager.instance.playerTransform.position;
            mTrans.rotation = ShootManager.instance.playerTransform.rotation;

            UpdateShake();
            UpdateLerp();
        }    
    }

    public void Shake(float delay)
    {
        m_Shake = true;
        this.delay = delay;
        duration = 1f;
        runningTime = 0;
    }

    public void Lerp(float range)
    {
        m_Lerp = true;
        this.range = range;
        duration = 1f;
        runningTime = 0;
    }

   

    void UpdateShake()
    {
        if (!m_Shake)
            return;

        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }

        if (runningTime > duration)
        {
            m_Shake = false;
            percentage = 1;
        }
        else
        {
            percentage = runningTime / duration;
        }

        // Shake strength falls linearly to zero. At 0.25 s it is 0.75, so the X and Z angles fall
        // within ±0.375 degrees and Y within ±0.75. The final frame gives zero, which resets the
        // rotation.
        float shench = 1 - percentage;

        float shenchX = Random.Range(-0.5f * shench, 0.5f * shench);

        float shenchY = Random.Range(- 1.0f * shench, 1.0f * shench);

        float shenchZ = Random.Range(-0.5f * shench, 0.5f * shench);

        Quaternion q = Quaternion.Euler(shenchX, shenchY, shenchZ);
        rootRotate.transform.localRotation = q;

        runningTime += Time.deltaTime;
    }

    void UpdateLerp()
    {
        if (!m_Lerp)
            return;

        if (runningTime > duration)
        {
            m_Lerp = false;
            percentage = 1;
        }
        else
        {
            percentage = runningTime / duration;
        }

        // Eases mLast toward range. With mLast 0, range 30 and percentage 0.5 it becomes 15, and
        // it reaches range exactly once percentage is 1.
        mLast = Mathf.Lerp(mLast, range, percentage);

        Quaternion q = Quaternion.Euler(0, mLast, 0);
        rootLerp.transform.localRotation = q;
        runningTime += Time.deltaTime;
    }
}
