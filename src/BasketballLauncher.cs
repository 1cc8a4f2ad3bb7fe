/*
 * Fires three Basketball projectiles in sequence from the launcher's position and rotation when
 * DelegateMethod is called, each configured from this launcher's weaponData.
 */
using System.Collections;
using UnityEngine;

public class BasketballLauncher : Launcher
{
    private const int ballNum = 3;

    protected override void DelegateMethod()
    {
        StartCoroutine(CreateObj(delayTime));
    }
    
    IEnumerator CreateObj(float delay)
    {
        for (int i = 0; i < ballNum; i++)
        {
            // The wait comes before each spawn, so with delayTime 0.2 the balls appear at 0.2, 0.4
            // and 0.6 seconds.
            yield return new WaitForSeconds(delay);
            SpawnerObj();
        }
    }

    private void SpawnerObj()
    {
        var missile = Spawner.Spawn(obj, transform.position, transform.rotation);
        var bullet = missile.GetComponent<Basketball>();
        bullet.Config(weaponData);
    }
}
