using UnityEngine;

public class CurseLauncher : Launcher
{
    protected override void Start()
    {
        base.Start();
    }

    protected override void CreateObj()
    {
        var file = Spawner.Spawn(obj, transform.position, transform.rotation);
        var bullet = file.GetComponent<Curse>();
        bullet.Config(weaponData);
    }
}
