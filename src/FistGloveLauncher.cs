/*
 * Launches two gloves from this launcher's transform, each configured with the launcher's weapon
 * data.
 */
using System.Collections;
using UnityEngine;

public class FistGloveLauncher : Launcher
{
	private const int fistNum = 2;

	protected override void DelegateMethod()
	{
		StartCoroutine(CreateObj(delayTime));
	}

	private IEnumerator CreateObj(float delay)
	{
		// Every glove waits one delay first, so with delayTime 0.5 the gloves appear at 0.5 s and
		// 1.0 s.
		for (int i = 0; i < 2; i++)
		{
			yield return new WaitForSeconds(delay);
			SpawnerObj();
		}
	}

	private void SpawnerObj()
	{
		GameObject gameObject = Spawner.Spawn(obj, base.transform.position, base.transform.rotation);
		FistGlove component = gameObject.GetComponent<FistGlove>();
		component.Config(weaponData);
	}
}
