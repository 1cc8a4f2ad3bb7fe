/// <summary>
/// Launcher that spawns a Cap at its own position and rotation and configures it from weaponData.
/// </summary>
public class CapThrowable : Launcher
{
    protected override void CreateObj()
    {
        var file = Spawner.Spawn(obj, transform.position, transform.rotation);
        var bullet = file.GetComponent<Cap>();
        bullet.Config(weaponData);
    }
}
