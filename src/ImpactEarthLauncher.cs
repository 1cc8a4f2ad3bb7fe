/*
 * Launches the ground-impact skill. After the base launcher's delay, it spawns the configured
 * object at this launcher and passes it the weapon data. A coroutine started on launch waits 0.8
 * seconds and runs the skill-animation stop. It then replays or spawns a particle effect parented
 * to the player at its origin. Outside shooter mode, stopping kills that effect and clears the
 * player's invulnerability and upper-body animator weight.
 */
using UnityEngine;
using System.Collections;

public class ImpactEarthLauncher : Launcher
{
    const string fxName = "fx_skill01_attack";
    GameObject player;
    protected override void Start()
    {
        player = PlayerShoot.instance.gameObject;
        base.Start();
    }

    protected override void CreateObj()
    {
        GameObject floorEffect = Spawner.Spawn(obj, transform.position, transform.rotation);

        ImpactEarth mImpactEarth = floorEffect.GetComponent<ImpactEarth>();
        mImpactEarth.Config(weaponData);
    }

    protected override void DelegateMethod()
    {
        StartCoroutine(PlayFx(0.8f));
    }

    IEnumerator PlayFx(float delay)
    {
        yield return new WaitForSeconds(delay);
        StopSkillAnimation();
        if (cloneFx != null)
        {
            cloneFx.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            // The first use spawns the effect, and later launches reuse cloneFx and only replay
            // its particle system, so cloneFx has to be set to null whenever it is killed.
            cloneFx = Spawner.Spawn(fxName, Vector3.zero, Quaternion.identity);
        }
        // SetParent with false keeps the spawned local values, so the next two lines zero the
        // world rotation and local position to place the effect on the player's origin.
        cloneFx.transform.SetParent(player.transform, false);
        cloneFx.transform.eulerAngles = Vector3.zero;
        cloneFx.transform.localPosition = Vector3.zero;

        if (cloneFx.GetComponent<AudioSource>())
        {
            cloneFx.GetComponent<AudioSource>().Play();
        }

    }

    protected override void StopSkillAnimation()
    {
        if (MapManager.Share.IsShooterMode())
        {
            return;
        }
        if (cloneFx != null)
        {
            Spawner.Kill(cloneFx);
            cloneFx = null;
        }
        PlayerShoot.instance.Invulnerable = false;
        PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(0);
    }
}
