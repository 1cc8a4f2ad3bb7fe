/*
 * Base class for one-shot skill launchers. On the first Update after being enabled, it marks the
 * launch, makes the player invulnerable and resets the charged skill damage. It then invokes the
 * DelegateMethod override and, after the weapon's usedDelayTime, calls the CreateObj override.
 * StopSkillAnimation runs at the start of every Update. The fire callbacks are empty, so enabling
 * the object is what triggers a launch.
 */
using UnityEngine;
using System.Collections;
using System;

public class Launcher : Weapon
{
	public GameObject animatorFx;
    public GameObject obj;

    protected GameObject cloneFx;
    /// <summary>
    /// Bound to DelegateMethod in OnEnable and cleared in OnDisable; each launch calls the override
    /// through it.
    /// </summary>
    protected Action LauncherDelegate;
    protected float delayTime;
    /// <summary>
    /// False means a launch is pending; OnEnable resets it, so each enable launches once.
    /// </summary>
    protected bool isLauncher = false;

    protected override void Start()
    {
        delayTime = this.weaponData.GetBaseData().usedDelayTime;
        base.Start();
    }

    protected virtual void OnEnable()
    {
        PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(1.0f);
        if (isLauncher) isLauncher = false;
        if (LauncherDelegate == null)
        {
            LauncherDelegate = DelegateMethod;
        }

    }

    void Update()
    {
        StopSkillAnimation();

        if (!isLauncher)
        {
            isLauncher = true;

            PlayerShoot.instance.Invulnerable = true;
            PlayerSkill.Share.chargeDamage = 0;
            UpdateWeaponBlend(weaponData.GetWeaponType());

            LauncherDelegate();
            // This overload takes the delay and resolves to the coroutine, which then calls the
            // parameterless override.
            StartCoroutine(CreateObj(delayTime));
        }
    }

    IEnumerator CreateObj(float delay)
    {
        yield return new WaitForSeconds(delay);
        CreateObj();
    }

    protected virtual void StopSkillAnimation()
    {
        // The base version acts only outside shooter, factory and boss modes; there it stops every
        // coroutine on this component, kills cloneFx and restores the player's invulnerability and
        // animator weight.
        if (!MapManager.Share.IsShooterMode()
        && !MapManager.Share.IsFactoryMode()
        && !MapManager.Share.IsBossMode())
        {
            StopAllCoroutines();
            if (cloneFx != null)
            {
                Spawner.Kill(cloneFx);
                cloneFx = null;
            }
            PlayerShoot.instance.Invulnerable = false;
            PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(0);
        }
    }

    protected virtual void CreateObj()
    {
        Debug.Log("CreateBullet");
    }

    protected virtual void DelegateMethod()
    {
        Debug.Log("Delegate");
    }

    void OnDisable()
    {
        // Invulnerability is dropped on disable even if a launch is still in progress.
        PlayerShoot.instance.Invulnerable = false;
        LauncherDelegate = null;
    }

    public override void OnStartFire()
    {
    }
    public override void OnFire(Vector3 target)
    {
    }
    public override void OnStopFire()
    {
    }
}
