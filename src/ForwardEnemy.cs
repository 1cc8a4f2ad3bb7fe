/*
 * An enemy that advances along the bezier path, eased toward barrierData.speed, while rocking
 * sideways within ±rockRange along the path normal. It plays its attack animation, effect and
 * sound when within attackAnimate range. Start sets up the kill and death audio and picks the rock
 * range at random. Once the enemy is no longer ahead of the player it becomes Disposed and keeps
 * moving forward.
 */
using UnityEngine;

[AddComponentMenu ("Barrier/Forward Enemy")]
public class ForwardEnemy : Barrier
{
    protected float d_forwardSpeed = 0f;

    public GameObject attackEffect;
    public int rockLevel = 3;
    private readonly float[] rangeList = new float[] { 0, 2, RANGE_MAX };
    private float speed = 3f;
    private float rockRange;
    private float lastRange;
    private const float RANGE_MAX = 4.5f;
	public float m_speedSmoothing = 2f;
	protected AudioSource _enemyKill;
	protected AudioSource _enemyDead;
	void Awake()
    {
        calculateBezier = true;
    }

    void Start()
    {
		_enemyKill = GetComponent<AudioSource>();
		// _enemyKill is whatever AudioSource already exists and may be null; a second source is
		// added for the death clip, which switches to the cavalry clip when the kill clip is
		// Cavalry_Attack_2.
		_enemyDead = gameObject.AddComponent<AudioSource>();
		AudioClip aniDie=Resources.Load("Audios/FrSold_2_Dide") as AudioClip;
		if(_enemyKill!=null){
			_enemyKill.playOnAwake=false;
			if(_enemyKill.clip.name=="Cavalry_Attack_2")
			  aniDie=Resources.Load("Audios/Cavalry_Died") as AudioClip;
		}
		_enemyDead.clip =aniDie;
		_enemyDead.playOnAwake=false;
		InitBarrier ();

        // rand is an integer in [0, rockLevel). The default of 3 picks a range of 0, 2 or 4.5. Any
        // rand of 3 or more leaves rockRange at 0, and that value makes MoveX return at once.
        int rand = Random.Range(0, rockLevel);
        if (rand < rangeList.Length)
        {
            rockRange = rangeList[rand];
        }
        // The initial sideways speed is random in [-3, 3]; MoveX flips its sign at each bound.
        speed = Random.Range(-3f, 3f);
        rockRange = Mathf.Min(rockRange, RANGE_MAX);


        p_runnedLength = bezierLength;
        Quaternion rotation;
        MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out p_lastVP, out rotation);
        float angle = Mathf.Atan(speed / barrierData.speed);
        rotation *= Quaternion.AngleAxis(angle, _transform.up);
		_transform.rotation =rotation;
		if(barrierData.speed<0)
			_transform.rotation *= Quaternion.AngleAxis (180.0f, _transform.up);
    }

	protected override void CustomDisposed(Vector3 toward_barrier)
    {
        if (d_forwardSpeed < 0)
        {
            d_forwardSpeed = -d_forwardSpeed;
        }
		_transform.Translate(0, 0, d_forwardSpeed * Time.deltaTime);
    }

	protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
    {
        float d = Vector3.Dot(player_forward, toward_barrier);
        if (d>0)
        {
			if(null!=this.gameObject.GetComponent<Health>())
			{
				Health health= this.gameObject.GetComponent<Health>();
				if(!health.IsFirstHit())
				{
				DisplayHpBar(true);
				UpdateHpBar();
				}
			}
        }
        else
        {
			
			DisplayHpBar(false);
            d_state = BarrierState.Disposed;
        }

		d_forwardSpeed = Mathf.Lerp(d_forwardSpeed, barrierData.speed, m_speedSmoothing * Time.deltaTime);
		
		p_runnedLength += d_forwardSpeed * Time.deltaTime;
		
		Vector3 position;
		Quaternion rotation;
		MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out position, out rotation);
		_transform.rotation = rotation;
		if(barrierData.speed<0)
			_transform.rotation *= Quaternion.AngleAxis (180.0f, _transform.up);
		Vector3 direction = position - p_lastVP;
		p_lastVP = position;
		_transform.Translate(direction, Space.World);

		MoveX(position);

		// Attacks only when in range and not already attacking. The effect is turned off and on
		// again to restart it, and the kill sound plays at half the user volume.
		if (toward_barrier.magnitude < barrierData.attackAnimate)
		{
			if (barrierAnimator  != null && !barrierAnimator.IsAttacking()) {

				if (attackEffect != null){
					if(_enemyKill!=null){
					  _enemyKill.volume=GameDataMng.UserSetting.AudioVolume*0.5f;
						_enemyKill.Play();
					}
					attackEffect.SetActive(false);
                    attackEffect.SetActive(true);
				}
                barrierAnimator.SetAttack();
            }
		}

    }

    protected void MoveX(Vector3 center)
    {
        // A range of zero means no rocking.
        if (Mathf.Approximately(rockRange, 0))
        {
            return;
        }
        Vector3 normal = MapLoop.instance.GetNormal(bezierScript, p_runnedLength);
        Vector3 position1 = transform.position - center;
        // r is the current sideways offset along the normal, measured by its x component.
        float r = position1.x / normal.x;
        float dr = speed * Time.deltaTime;
        float newR = r + dr;
        Vector3 newPosition;
        // Clamps at the bound and reverses: with rockRange 2, r = 1.9, speed 3 and a 0.05 s frame,
        // newR = 2.05, so the position is set to 2 and the speed becomes -3.
        if (newR > rockRange)
        {
        newPosition = normal * rockRange + center;
        speed *= -1f;
        }
       else if (newR < -rockRange)
        {
        newPosition = -normal * rockRange + center;
        speed *= -1f;
        }
        else
        {
         newPosition = normal * newR + center;
        }
        // 57.3 converts radians to degrees. The yaw is applied on top of the path rotation set in
        // CustomIdle that frame.
        float angle = Mathf.Atan(speed / barrierData.speed) * 57.3f;
        transform.rotation *= Quaternion.AngleAxis(angle, _transform.up);
        transform.position = newPosition;
    }

    protected override void CustomDie()
    {
		// The death sound plays at half the user volume before the base death logic runs.
		_enemyDead.volume=GameDataMng.UserSetting.AudioVolume*0.5f;
		_enemyDead.Play ();
        base.CustomDie();

		
    }
	
}
