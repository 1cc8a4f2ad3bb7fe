/*
 * An enemy that travels along the map's bezier path and explodes on death or bump. In Idle it
 * eases its speed toward barrierData.speed, advances p_runnedLength, samples MapLoop for the new
 * point and translates by the difference from p_lastVP, the previous sample seeded in Start. Once
 * it is no longer ahead of the player it becomes Disposed, keeps moving forward and is destroyed.
 * Death, a bump and a holy-shield bump all add a kill, explode, damage nearby Health components
 * and apply a drop.
 */
using UnityEngine;

[AddComponentMenu ("Barrier/Explode Enemy")]
public class ExplodeEnemy : Barrier
{
	protected float d_forwardSpeed = 0f;
	public float m_speedSmoothing = 2f;

	private bool isOnlyAnimation = false;

	void Awake()
    {
        calculateBezier = true;
    }

    void Start()
    {
		InitBarrier ();
       
        p_runnedLength = bezierLength;
        Quaternion rotation;
        MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out p_lastVP, out rotation);
		_transform.rotation = rotation;
		// A negative barrierData.speed means it travels backward along the path, so the model is
		// turned 180 degrees about its up axis.
		if(barrierData.speed<0)
			_transform.rotation *= Quaternion.AngleAxis (180.0f, _transform.up);
	}

    protected override void CustomInactive(Vector3 toward_barrier)
    {
		if(toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning())
        {
			DisplayHpBar(false);
			d_state = BarrierState.Idle;
			DisplayBody(true,true,true);
		}
    }

    protected override void CustomDisposed(Vector3 toward_barrier)
    {
        // While Disposed, the speed is made positive so the enemy keeps moving along its own +z.
        // Destroy(…, 2) is requested on every Disposed call.
        if (d_forwardSpeed < 0)
        {
            d_forwardSpeed = -d_forwardSpeed;
		}
		_transform.Translate(0, 0, d_forwardSpeed * Time.deltaTime);
		Destroy (this.gameObject, 2.0f);
    }

    protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
    {
		float d = Vector3.Dot(player_forward, toward_barrier);
		if (d>0)
        {
			if (PlayerShoot.instance.isDeadOrEnd())
				return;
			// isOnlyAnimation starts the run animation just once, the first time the player is
			// behind it and no animation is playing.
			if(barrierAnimation!=null&&!barrierAnimation.isPlaying&&!isOnlyAnimation){
				isOnlyAnimation=true;
				barrierAnimation.OnRun();
			}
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

		// Eases the speed toward the target speed. Starting from 0 with a target of 10, smoothing
		// 2 and a 0.02 s frame: 0 + (10 − 0) × 0.04 = 0.4.
		d_forwardSpeed = Mathf.Lerp(d_forwardSpeed, barrierData.speed, m_speedSmoothing * Time.deltaTime);
		
		p_runnedLength += d_forwardSpeed * Time.deltaTime;
		
		Vector3 position;
		Quaternion rotation;
		MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out position, out rotation);
		_transform.rotation = rotation;
		if(barrierData.speed<0)
			_transform.rotation *= Quaternion.AngleAxis (180.0f, _transform.up);
		// Moves by the difference between this sample and the last one, then stores the new sample
		// for the next frame's difference.
		Vector3 direction = position - p_lastVP;
		p_lastVP = position;
		_transform.Translate(direction, Space.World);
    }

    protected override void CustomDie()
    {
		GameScore.Kills ++;
		Explode();

		ApplyDrop ();
		// Death destroys the object at once; the bump path below only sets Dead and leaves
		// destruction to other code.
		Destroy(this.gameObject);
		d_state = BarrierState.Dead;

    }

    protected override void CustomBump()
    {
		GameScore.Kills ++;
		Explode();
		
		ApplyDrop ();
		d_state = BarrierState.Dead;
    }

	protected override void OnAttackTrigger(string tagName,GameObject other)
	{
		if(GameRuntimeData.holyShieldTimes > 0)
		{
			GameRuntimeData.holyShieldTimes--;
			PlayerSkill.Share.SapHolyShied();
			OnBump();
			return;
		}
		else
		{
			base.OnAttackTrigger(tagName, other);
		}
	}

	protected void Explode()
	{
		GameObject kExplosion = Spawner.Spawn(kExplosionPrefab, explosionPosition.position, explosionPosition.rotation);
		SpawnerExplode exploder = kExplosion.GetComponent<SpawnerExplode>();
		// Damage radius is barrierData.weaponInfo; each hit Health gets weaponDamage, and
		// colliders named with HeadBox are skipped.
		exploder.Explode(barrierData.weaponDamage, barrierData.weaponInfo);
		
		Collider[] colliders = Physics.OverlapSphere(transform.position, barrierData.weaponInfo,LayerMask.GetMask("Rayhit"));
		foreach (Collider collider in colliders)
		{
			if (collider.gameObject.name != null && !collider.gameObject.name.Contains("HeadBox"))
			{
				Health victim = collider.transform.parent.GetComponent<Health>();
				if (victim)
				{
					victim.OnDamage(barrierData.weaponDamage, true);
				}
			}
		}
	}
}
