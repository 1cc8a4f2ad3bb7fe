/*
 * Death and bump run the same steps: explode, hide the HP bar and body, apply a drop, set Dead.
 * Explode spawns kExplosionPrefab at explosionPosition, then damages the Health on the parent of
 * every Rayhit-layer collider within the barrierData.weaponInfo radius, skipping HeadBox
 * colliders.
 */
using UnityEngine;

public class ExplosiveEnemy : Barrier 
{
  
    protected override void CustomDie()
    {
		Explode();
		DisplayHpBar(false);
        DisplayBody(false, true, true);
		ApplyDrop ();
		d_state = BarrierState.Dead;
    }
    protected override void CustomBump()
    {
		Explode();
		DisplayHpBar(false);
        DisplayBody(false, true, true);
		ApplyDrop ();
		d_state = BarrierState.Dead;
    }

	private void Explode()
	{
	
		GameObject kExplosion = Spawner.Spawn(kExplosionPrefab, explosionPosition.position, explosionPosition.rotation);
		SpawnerExplode exploder = kExplosion.GetComponent<SpawnerExplode>();
		exploder.Explode(barrierData.weaponDamage, barrierData.weaponInfo);
		
		Collider[] colliders = Physics.OverlapSphere(transform.position, barrierData.weaponInfo,LayerMask.GetMask("Rayhit"));
		foreach (Collider collider in colliders)
		{
			if (collider.gameObject.name != null && !collider.gameObject.name.Contains("HeadBox"))
			{
				Health victim = collider.transform.parent.GetComponent<Health>();
				if (victim)
				{
					victim.OnDamage(barrierData, true);
				}
			}
			
		}
	}
}
