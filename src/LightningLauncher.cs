/*
 * After the base delay, spawns lightPrefab at the player's position and rotation and configures
 * its Lightning component with the weapon data.
 */
using UnityEngine;

public class LightningLauncher : Launcher
{
    public GameObject lightPrefab;

    protected override void CreateObj()
    {
        Transform target = PlayerShoot.instance.gameObject.transform;
        GameObject obj = Spawner.Spawn(lightPrefab, target.position, target.rotation);

        Lightning objScript = obj.GetComponent<Lightning>();
        objScript.Config(weaponData);
    }
}
