/*
 * Melee weapon. While fire is held and the game is not paused, it damages every Health whose
 * Rayhit-layer collider lies within the weapon's range of the player, once per frame. The damage
 * is scaled by frame time so the amount per second stays the same at any frame rate.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Weapon/Dagger")]
public class Dagger : Weapon 
{
	public GameObject effectBeam;
	public LayerMask hitLayers;
	
	protected override void Start ()
	{
		base.Start();
		// d_started lets OnEnable reset the fire state only after Start has run and hidden the
		// beam.
		d_started = true;
		effectBeam.SetActive(false);
	}
	
	void OnEnable()
	{
		InheritOnEnable(true);
		if(d_started)
		{
			d_fireSwitch = false;
			effectBeam.SetActive(false);
			if(_audio)
				_audio.Stop();
		}
	}
	
	void OnDisable()
	{
		InheritOnEnable(false);
	}

	// Update is called once per frame
	void Update ()
	{
	    // Stops strikes while paused.
	    if (Mathf.Abs(Time.timeScale) <= 0)
	    {
	        return;
	    }
		if(d_fireSwitch)
		{
        	wield();
		}
	}

	public override void OnStartFire ()
	{
        // Ignored while paused, so no strikes or audio start.
        if (Time.timeScale == 0)
        {
            return;
        }
        
        d_fireSwitch = true;
		if(_audio && !_audio.isPlaying) _audio.Play();
	}

	public override void OnStopFire ()
	{
		d_fireSwitch = false;
		effectBeam.SetActive(false);
		if(_audio) _audio.Stop();
	}

	void wield()
	{
	    int layerIndex = LayerMask.NameToLayer("Rayhit");
	    // Centred on the player's position, not the weapon's.
	    Collider[] hits = Physics.OverlapSphere(PlayerShoot.instance.transform.position, weaponData.GetBaseData().range, 1 << layerIndex);
	    // A Health with several overlapping colliders is damaged only once per frame, because
	    // HashSet.Add returns false for repeats.
	    var damaged = new HashSet<Health>();
	    foreach (Collider hit in hits)
	    {
	        var  health = hit.transform.parent.GetComponent<Health>();
	        if (health && damaged.Add(health))
	        {
                Barrier barrier = hit.transform.parent.GetComponent<Barrier>() ?? hit.transform.GetComponent<Barrier>();
                var damage = weaponData.GetDamage();
                if (barrier != null)
                {
                    damage *= Utility.HarmRate();
                }
                // Damage is per frame at the target frame rate, scaled by the frame time.
                damage *= Time.deltaTime * Application.targetFrameRate;
                // With GetDamage 2 and targetFrameRate 60, a 1/30-second frame deals 4 and a
                // 1/60-second frame deals 2, which is 120 per second either way.
                health.OnDamage(damage);
	        }
	    }
	}
}
