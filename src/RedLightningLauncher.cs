/*
 * Launcher whose CreateObj spawns the prefab at the launcher's position and rotation and passes
 * the weapon data to its RedLightning component.
 */
using UnityEngine;

public class RedLightningLauncher : Launcher 
{
	protected override void CreateObj ()
	{
		GameObject projectileObj = Spawner.Spawn(obj, transform.position, transform.rotation);
		RedLightning projectile = projectileObj.GetComponent<RedLightning>();
		projectile.Config(weaponData);
	}
}
