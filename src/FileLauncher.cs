/*
 * Launcher that spawns a FileObjScr at its own position and rotation and configures it with
 * weaponData.
 */
using UnityEngine;

public class FileLauncher : Launcher
{
    protected override void CreateObj()
    {
		var file = Spawner.Spawn(obj, transform.position, transform.rotation);
		var bullet = file.GetComponent<FileObjScr>();
	    bullet.Config(weaponData);
    }
}
