/// <summary>
/// Launcher whose CreateObj spawns a BowlingBall at the launcher's position and rotation and
/// configures it with weaponData; Start only defers to the base class.
/// </summary>
public class Bowling : Launcher
{
    protected override void Start()
    {
        base.Start();
    }

    protected override void CreateObj()
    {
        var file = Spawner.Spawn(obj, transform.position, transform.rotation);
        var bullet = file.GetComponent<BowlingBall>();
        bullet.Config(weaponData);
    }
}
