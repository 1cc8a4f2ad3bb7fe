using UnityEngine;

/// <summary>
/// Enemy missile: a bullet launched upward at speedY that gravity bends down, flying for its range,
/// and exploding on the player.
/// </summary>
public class SpawnerMissile : SpawnerVirtualBullet
{
    private float d_gravity;
    private float d_verticalSpeed;

    public void Config(WeaponData wd)
    {
        Config(new BulletData { speed = wd.speed, range = wd.range, damage = wd.damage });
        dist = wd.range;
        d_gravity = wd.gravity;
        d_verticalSpeed = wd.speedY;
        d_hitMessage = "OnExplode";
    }

    protected override void Update()
    {
        d_verticalSpeed -= d_gravity * Time.deltaTime;
        transform.Translate(0, d_verticalSpeed * Time.deltaTime, 0);
        base.Update();
    }
}
