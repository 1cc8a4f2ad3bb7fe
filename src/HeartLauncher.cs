/*
 * Spawns configured heart projectiles and plays a heart effect on the player. The effect is
 * spawned once and replayed after that.
 */
using UnityEngine;

public class HeartLauncher : Launcher
{
	private const string fxName = "fx_heart_attack";

	public GameObject heartAniFx;

	private GameObject player;

	protected override void Start()
	{
		player = PlayerShoot.instance.gameObject;
		base.Start();
	}

	protected override void CreateObj()
	{
		GameObject gameObject = Spawner.Spawn(obj, base.transform.position, base.transform.rotation);
		Heart component = gameObject.GetComponent<Heart>();
		component.Config(weaponData);
	}

	protected override void DelegateMethod()
	{
		Vector3 position = player.transform.position;
		// After the first call the same effect is replayed rather than spawned again.
		if (cloneFx != null)
		{
			cloneFx.GetComponent<ParticleSystem>().Play();
		}
		else
		{
			cloneFx = Spawner.Spawn("fx_heart_attack", position, player.transform.rotation);
		}
		// The effect is re-parented and moved to the player each time so it follows the current
		// position.
		cloneFx.transform.SetParent(player.transform);
		cloneFx.transform.position = position;
	}
}
