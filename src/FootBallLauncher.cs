/*
 * Spawns one football from the launcher's transform with a 0.5 s delay and configures it with the
 * launcher's weapon data.
 */
using UnityEngine;

public class FootBallLauncher : Launcher
{
	protected override void Start()
	{
		delayTime = 0.5f;
		base.Start();
	}

	protected override void CreateObj()
	{
		GameObject gameObject = Spawner.Spawn(obj, base.transform.position, base.transform.rotation);
		FootBall component = gameObject.GetComponent<FootBall>();
		component.Config(weaponData);
	}
}
