/*
 * A ramp built on Barrier. Entering the speed trigger turns off input, sets the map speed to the
 * barrier's speed and arms the jump trigger. Entering the jump trigger restores input, makes a
 * special jump with speedY and destroys the object. Leaving the speed trigger without jumping
 * restores speed and input and clears the jump trigger's handlers. A hit on a player who is not
 * charging damages the player; a charging player damages the barrier instead.
 */
using UnityEngine;

public class SpeedUpBeforeJump : Barrier
{
	public TriggerBox speedTrigger;
	public TriggerBox jumpTrigger;

	void Awake()
	{
		calculateBezier = true;
	}

	void Start()
	{
		InitBarrier();
		
		if(speedTrigger != null)
		{
			TriggerBox triggerBox = speedTrigger.GetComponent<TriggerBox>();
			if(triggerBox.triggerSignals == null)
				triggerBox.triggerSignals = OnEnterSpeedTrigger;
			else
				triggerBox.triggerSignals += OnEnterSpeedTrigger;
			
			if(triggerBox.ExitSignals == null)
				triggerBox.ExitSignals = OnExitSpeetTrigger;
			else
				triggerBox.ExitSignals += OnExitSpeetTrigger;
		}
	}

	protected override void CustomInactive(Vector3 toward_barrier)
	{
		// Shows the body with the HP bar hidden and applies any enemy action before going Idle.
		// CustomIdle is empty, so the ramp does nothing while idle.
		if (toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning())
		{
			DisplayHpBar(false);
			DisplayBody(true, true, true);
			UpdateHpBar();
			
			if(enemyAction != null)
			{
				enemyAction.Apply(this);
			}
			
			d_state = BarrierState.Idle;
		}
	}
	
	protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
	{
		
	}

	void OnEnterSpeedTrigger(string tagName, GameObject other) 
	{
		if(tagName.Equals("CollectBox") && other.CompareTag("Player"))
		{
			ShooterInput.Instance.AcceptInput = false;
			// The jump handler is added only here, so the jump cannot fire before the player
			// enters the speed trigger.
			MapLoop.instance.ItemSpeed = barrierData.speed;
			if(jumpTrigger != null)
			{	
				TriggerBox triggerBox = jumpTrigger.GetComponent<TriggerBox>();
				if(triggerBox.triggerSignals == null)
					triggerBox.triggerSignals = OnEnterJumpTrigger;
				else
					triggerBox.triggerSignals += OnEnterJumpTrigger;
			}
		}
	}
	
	void OnEnterJumpTrigger(string tagName, GameObject other)
	{
		if(tagName.Equals("CollectBox") && other.CompareTag("Player"))
		{
			// Speed goes back to 1 only in parkour or factory mode; other modes keep the ramp
			// speed.
			if(MapManager.Share.IsParkourMode() || MapManager.Share.IsFactoryMode())
			{
				MapLoop.instance.ItemSpeed = 1;
			}
			ShooterInput.Instance.AcceptInput = true;
			PlayerShoot.instance.hasSpecialJump = true;
			PlayerShoot.instance.OnJump(barrierData.speedY);
			Destroy(gameObject);
		}
	}

	void OnExitSpeetTrigger(string tagName, GameObject other) 
	{
		// Runs for any object that leaves, with no tag check, unlike the two enter handlers.
		if(MapManager.Share.IsParkourMode() || MapManager.Share.IsFactoryMode())
		{
			MapLoop.instance.ItemSpeed = 1;
		}

		if(jumpTrigger != null)
		{	
			TriggerBox triggerBox = jumpTrigger.GetComponent<TriggerBox>();
			// Setting null removes every handler on the jump trigger, not only OnEnterJumpTrigger.
			if(triggerBox.triggerSignals != null)
				triggerBox.triggerSignals = null;
		}
		ShooterInput.Instance.AcceptInput = true;
	}

	protected override void OnAttackTrigger(string tagName, GameObject other) 
	{
		
		if(tagName == "AttackBox")
		{
			if(other.tag == "Player")
			{
				// A player who is not charging takes weaponDamage and gets normal speed and input
				// back.
				if(!PlayerShoot.instance.isChargeStatus)
				{
					other.SendMessage("OnDamage",barrierData.weaponDamage,SendMessageOptions.DontRequireReceiver);
					MapLoop.instance.ItemSpeed = 1;
					ShooterInput.Instance.AcceptInput = true;
				}
				else
				{
					_health.OnDamage(PlayerSkill.Share.chargeDamage);
				}
				
				// A barrier the charge has just killed is not bumped away as well.
				if (d_state != BarrierState.Dead)
				{
					OnBump();
				}
			}
		}
	}
}
