/*
 * Launcher that spawns a Tornado projectile and shows a cast effect on the player. DelegateMethod
 * spawns that effect only once, parented to the player with its local pose kept. On later casts it
 * toggles the existing instance off and on instead of spawning another.
 */
using UnityEngine;

public class TornadoLauncher : Launcher 
{
	GameObject player;

	protected override void Start () 
	{
		base.Start ();
		player = PlayerShoot.instance.gameObject;
	}

	protected override void DelegateMethod ()
	{
		if(cloneFx != null)
		{
			cloneFx.SetActive(false);
			cloneFx.SetActive(true);
		}
		else
		{
			cloneFx = Spawner.Spawn(animatorFx, animatorFx.transform.position,animatorFx.transform.rotation);
			cloneFx.transform.SetParent(player.transform,false);
		}
	}

	protected override void CreateObj ()
	{
		GameObject projectileObj= Spawner.Spawn(obj, transform.position, transform.rotation);
		Tornado projectile = projectileObj.GetComponent<Tornado>();
		projectile.Config(weaponData);
	}
}
