/*
 * Spawns the projectile prefab at the launcher and configures its Thunder component with the
 * weapon data.
 */
using UnityEngine;

public class ThunderLauncher : Launcher 
{
	protected override void CreateObj ()
	{
		GameObject projectileObj= Spawner.Spawn(obj, transform.position, transform.rotation);
		Thunder projectile = projectileObj.GetComponent<Thunder>();
		projectile.Config(weaponData);
	}
}
