/*
 * Launcher that, on each DelegateMethod call, shows a star effect under the player, spawning it
 * once and then reusing it by toggling it off and on. Its CreateObj drops a Star from 10 units
 * above and 20 units ahead of the player.
 */
using UnityEngine;

public class FallStarLaunch : Launcher
{
    private Transform _player;

    protected override void Start()
    {
        base.Start();
        // Player transform cached once, used to place both the effect and the Star.
        _player = PlayerShoot.instance.gameObject.transform;
    }

    protected override void DelegateMethod()
    {
        if (cloneFx != null)
        {
            cloneFx.SetActive(false);
            cloneFx.SetActive(true);
        }
        else
        {
            cloneFx = Spawner.Spawn("fx_skillattack_star", Vector3.zero, Quaternion.identity);
        }
        // SetParent with worldPositionStays false keeps the effect's local values, so a fresh
        // effect spawned at the origin sits at the player's pivot.
        cloneFx.transform.SetParent(_player.transform, false);
    }

    protected override void CreateObj()
    {
		// The spawn point is world-relative (+y and +z), independent of the player's facing.
		var missile = Spawner.Spawn(obj, _player.position + Vector3.up * 10 + Vector3.forward * 20, Quaternion.identity);
		var bullet = missile.GetComponent<Star>();
		bullet.Config(weaponData);
    }
}
