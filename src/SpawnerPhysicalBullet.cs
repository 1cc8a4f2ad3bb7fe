using UnityEngine;

/// <summary>
/// Base of the skill projectiles. A launcher spawns one and calls Config with its weapon; the
/// subclass moves it and deals damage in UpdateBullet, once a frame. A kindled shot (the weapon is
/// enhanced) pierces: it hits each body once and does not burst.
/// </summary>
public class SpawnerPhysicalBullet : MonoBehaviour
{
    protected const float kBossDamageRage = 2f;

    public GameObject model;
    public LayerMask hitLayers;

    protected Transform _transform;
    protected Health LastBodyHealth;
    protected bool isKindled;
    protected string kExplosionPrefab;
    protected float d_damage;
    protected float d_speed;
    protected float d_range;
    protected float d_radius;
    protected float d_gravity;
    protected float d_verticalSpeed;
    protected float d_lifeTime;
    protected float d_usedTime;
    protected float d_spawnTime;

    void Awake()
    {
        _transform = transform;
    }

    public void Config(WeaponInfo weaponData)
    {
        WeaponData data = weaponData.GetBaseData();
        d_damage = weaponData.GetDamage();
        d_speed = data.speed;
        d_range = data.range;
        d_radius = data.radius;
        d_gravity = data.gravity;
        d_verticalSpeed = data.speedY;
        d_lifeTime = data.duration;
        d_usedTime = data.usedTime;
        kExplosionPrefab = weaponData.GetDamageEffect();
        isKindled = Arsenal.instance != null && Arsenal.instance.isWeaponEnhanced;
        d_spawnTime = Time.time;
    }

    void Update()
    {
        UpdateBullet();
    }

    protected virtual void UpdateBullet()
    {
    }

    protected void WorldTypeChange()
    {
        WorldTypeChange(null);
    }

    /// <summary>
    /// Skills only live in the shooting modes (shooter, factory, boss); once the world has turned
    /// into another mode the projectile and its effect are removed, as Launcher stops its skill.
    /// </summary>
    protected void WorldTypeChange(GameObject fx)
    {
        if (MapManager.Share.IsShooterMode() || MapManager.Share.IsFactoryMode() || MapManager.Share.IsBossMode())
        {
            return;
        }

        Spawner.Kill(fx);
        Destroy(gameObject);
    }
}
