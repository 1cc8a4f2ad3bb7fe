/*
 * Defines the world types and a drop that switches the game into one when the player reaches it.
 * Once within display distance, the drop shows itself and enters Idle. The first Idle frame with
 * toward_drop pointing along +z runs WorldTypeChange. That call starts a camera blend, records the
 * new type on MapManager, applies the drop's jump and gravity values, sets input and runs the
 * per-type setup. Each per-type method takes a flag that is true when the map was already in this
 * type; the flag decides whether an active charge is hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum WorldType
{
    ShooterMode,
    ParkourMode,
    LandscapeScroll,
    FactoryMode,
    BonusMode,
    BossMode
}

public class WorldMode : Drop
{
    // world mode setting
    public WorldType worldType;
    /// <summary>
    /// Camera targets handed to CameraMove; targetNearPlane and targetFarPlane apply only when
    /// needPlane is set.
    /// </summary>
    public float destinationFieldOfView;
    public Vector3 destinationPosition;
    public Vector3 destinationRotation;
    public float targetNearPlane;
    public float targetFarPlane;
    public bool needPlane;

    bool m_start = true;

    void Start()
    {
        InitDrop();
    }

    protected override void CustomInactive(Vector3 toward_drop)
    {
        // Until the player is within dropData.displayDistance the drop stays hidden. A bonus drop
        // also passes its z position to BonusManager.Prepare at this point.
        if (toward_drop.magnitude < dropData.displayDistance)
        {
            m_collectBox.SetActive(true);

            if (m_model != null)
                m_model.SetActive(true);

            if (worldType == WorldType.BonusMode)
                BonusManager.Instance.Prepare(gameObject.transform.position.z);

            d_state = DropState.Idle;
        }
    }

    protected override void CustomIdle(Vector3 toward_drop)
    {
        // m_start makes the switch happen only once. After it, any frame where toward_drop no
        // longer points along +z schedules this object's destruction in five seconds.
        if (toward_drop.normalized.z > 0)
        {
            if (m_start)
            {
                m_start = false;
                WorldTypeChange();

            }
        }
        else
        {
            if (!m_start)
            {
                Destroy(gameObject, 5);
            }
        }
    }

   

    void SetInput()
    {
        // Outside Infinite stages input is always on. Inside them, shooter, landscape and parkour
        // maps enable input only when the matching guide reports success 1, and disable it
        // otherwise; with no guide record the setting is left as it was. An active parkour charge
        // turns input off last, overriding every branch.
        if (GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
        {
            if (MapManager.Share.IsShooterMode())
            {
                Guide guideShoot = GuideManager.Share.GetServerGuide((int)GuideManager.GuideType.FirstUseHeavyWeapon);
                if (guideShoot != null)
                {
                    if (guideShoot.success == 1)
                    {
                        //开启操作
                        ShooterInput.Instance.AcceptInput = true;
                    }
                    else
                    {
                        //关闭操作
                        ShooterInput.Instance.AcceptInput = false;
                    }
                }
            }
            else if (MapManager.Share.IsLandscape())
            {
                Guide guideMove = GuideManager.Share.GetServerGuide((int)GuideManager.GuideType.MovingSlideInBalcony);
                if (guideMove != null)
                {
                    if (guideMove.success == 1)
                    {
                        //开启操作
                        ShooterInput.Instance.AcceptInput = true;
                    }
                    else
                    {
                        //关闭操作
                        ShooterInput.Instance.AcceptInput = false;
                    }
                }
            }
            else if (MapManager.Share.IsParkourMode())
            {
                Guide guideMove = GuideManager.Share.GetServerGuide((int)GuideManager.GuideType.MovingSlideInSkating);
                if (guideMove != null)
                {
                    if (guideMove.success == 1)
                    {
                        //开启操作
                        ShooterInput.Instance.AcceptInput = true;
                    }
                    else
                    {
                        //关闭操作
                        ShooterInput.Instance.AcceptInput = false;
                    }
                }
            }
            else if (MapManager.Share.IsFactoryMode())
            {
                ShooterInput.Instance.AcceptInput = true;
            }
            else
            {
                ShooterInput.Instance.AcceptInput = true;
            }

            if (GameRuntimeData.isParkourCharge)
                ShooterInput.Instance.AcceptInput = false;
        }
        else
            ShooterInput.Instance.AcceptInput = true;
    }

    void WorldTypeChange()
    {
        // CameraMove is added to this object, so its Start captures the current camera and blends
        // toward these targets over a second. It destroys this object after 1.2 s.
        CameraMove cm = this.gameObject.AddComponent<CameraMove>();
        cm.destinationFieldOfView = destinationFieldOfView;
        cm.destinationPosition = destinationPosition;
        cm.destinationRotation = destinationRotation;
        cm.nearPlane = targetNearPlane;
        cm.farPlane = targetFarPlane;
        cm.doNeedPlane = needPlane;

        bool bLastChargeState = false;

        // bLastChargeState is true when the map is already in this type; only then do the mode
        // methods skip HideCharging during a charge.
        if (MapManager.Share.MapWorldType == worldType)
            bLastChargeState = true;
        else
        {
            // modify for charge
            bool bShoot2Parkour = false;
            // This reads the map's type before it is overwritten below, so it is true when the map
            // is leaving parkour.
            if (MapManager.Share.IsParkourMode())
                bShoot2Parkour = true;

            if (bShoot2Parkour)
                PlayerShoot.instance.SetShootModeState();

            // modify for charge
            MapManager.Share.MapWorldType = worldType;
        }

        MapManager.Share.MapWorldType = worldType;
        // The drop's data carries the mode's values: duration becomes the jump multiple, info the
        // gravity multiple, and, in the mode methods, buff the world speed.
        PlayerShoot.instance.m_jumpMultiple = dropData.duration;
        PlayerShoot.instance.modeGravityMultiple = dropData.info;

        // SetInput runs before the mode methods, so it sees isParkourCharge as it was before
        // ParkourMode can set it.
        SetInput();

        PlayerSkill.Share.ShowSkill();

        //ShooterMode
        if (worldType == WorldType.ShooterMode)
            ShooterMode(bLastChargeState);
        //FactoryMode
        else if (worldType == WorldType.FactoryMode)
            FactoryMode(bLastChargeState);
        //ParkourMode
        else if (worldType == WorldType.ParkourMode)
            ParkourMode(bLastChargeState);
        //Balcony
        else if (worldType == WorldType.LandscapeScroll)
            BalconyMode(bLastChargeState);
        //Bonus Mode
        else if (worldType == WorldType.BonusMode)
            BonusMode(bLastChargeState);
        //Boss Mode
        else if (worldType == WorldType.BossMode)
            BossMode(bLastChargeState);
    }

    void ShooterMode(bool flag)
    {
        // Clears the parkour-only effects that ParkourMode's skate advances can turn on.
        if (PlayerShoot.instance.Invulnerable)
            PlayerShoot.instance.Invulnerable = false;

        if (GameRuntimeData.isParkourModeDouble)
            GameRuntimeData.isParkourModeDouble = false;

        if (GameRuntimeData.parkourMagnetOverTime != 0)
            GameRuntimeData.parkourMagnetOverTime = 0;

        if(GameRuntimeData.isParkourDeathCharge)
            GameRuntimeData.isParkourDeathCharge=false;

        PlayerShoot.instance.ToModeShooter();
        PlayerShoot.instance.GetPlayerAnimator().SetRunType();
        PlayerShoot.instance.FromModeParkour();

        // World speed changes only when no charge is active. During a charge, isChangeWorldType
        // records whether the type actually changed, and a new type hides the charge.
        if (!PlayerShoot.instance.isChargeStatus)
        {
            MapLoop.instance.WorldSpeed = dropData.buff;
            MapManager.Share.SpeedMultiple = dropData.buff; // speed change
        }
        else
        {
            // modify for charge
            PlayerSkill.Share.isChangeWorldType = !flag;

            if (!flag)
                PlayerSkill.Share.HideCharging();
            // modify for charge
        }
    }

    void FactoryMode(bool flag)
    {
        // Same shooter setup as ShooterMode, but the parkour skate effects are left in place.
        PlayerShoot.instance.ToModeShooter();
        PlayerShoot.instance.GetPlayerAnimator().SetRunType();
        PlayerShoot.instance.FromModeParkour();

        if (!PlayerShoot.instance.isChargeStatus)
        {
            MapLoop.instance.WorldSpeed = dropData.buff;
            MapManager.Share.SpeedMultiple = dropData.buff; // speed change
        }
        else
        {
            // modify for charge
            PlayerSkill.Share.isChangeWorldType = !flag;

            if (!flag)
                PlayerSkill.Share.HideCharging();
            // modify for charge
        }
    }

    void ParkourMode(bool flag)
    {
        if (0 == Arsenal.instance.d_CurWeapon)
            PlayerShoot.instance.FromModeShooter();

        PlayerShoot.instance.ToModeParkour();

        if (PlayerShoot.instance.isChargeStatus)
        {
            // modify for charge
            PlayerSkill.Share.isChangeWorldType = !flag;

            if (!flag)
                PlayerSkill.Share.HideCharging();
            // modify for charge
        }

        // An active parkour charge keeps the current world speed; SpeedMultiple follows WorldSpeed
        // either way.
        if (!GameRuntimeData.isParkourCharge)
        {
            MapLoop.instance.WorldSpeed = dropData.buff;
        }
            
        MapManager.Share.SpeedMultiple = MapLoop.instance.WorldSpeed; // speed change

        int curAdvanceId = 0;
        // Keeps the last effect id above 1002 in the skate's list, so later ids override earlier
        // ones; 0 means no advance applies.
        foreach (int id in SkateInfo.GetSkateEffectIDs(GameDataMng.UserInfo.currentSkate))
        {
            if (id > 1002)
            {
                curAdvanceId = id;
            }
        }
        
        if (curAdvanceId != 0)
        {
            SkateInfo skateInfo = UserInfoUtil.GetCurrentSkateInfo();
            // dict maps an advance id to its value at the skate's level. It must hold
            // curAdvanceId, or the lookup throws KeyNotFoundException.
            Dictionary<int, int> dict = skateInfo.GetUpgradeAdvance(skateInfo.level);

            // rand runs from 0 to 99, so a value of 30 gives a 30 percent chance in the random
            // branches.
            int rand = UnityEngine.Random.Range(0, 100);

            if (curAdvanceId == 1007)
            {
                if(rand < dict[curAdvanceId])
                     PlayerShoot.instance.Invulnerable = true;
            }
            else if (curAdvanceId == 1003)
            {
                // Spends one remaining parkour charge to start a charge and a magnet with the
                // advance value, then marks the charge active.
                if (GameRuntimeData.parkourChargeTime > 0)
                {
                    PlayerSkill.Share.ParkourCharge(dict[curAdvanceId]);
                    PlayerSkill.Share.OnSkillMagnet(dict[curAdvanceId]);
                    GameRuntimeData.parkourChargeTime--;
                    GameRuntimeData.isParkourCharge = true;
                }
            }
            else if (curAdvanceId == 1004)
            {
                // 1004 and 1008 only set state: the death-charge flag, and the magnet time taken
                // from dict.
                GameRuntimeData.isParkourDeathCharge = true;
            }
            else if (curAdvanceId == 1008)
            {
                GameRuntimeData.parkourMagnetOverTime = dict[curAdvanceId];
            }
            else if (curAdvanceId == 1009)
            {

                if (rand < dict[curAdvanceId])
                    GameRuntimeData.isParkourModeDouble = true;
            }
                        
        }
    }

    void BalconyMode(bool flag)
    {
        if (0 == Arsenal.instance.d_CurWeapon)
            PlayerShoot.instance.FromModeShooter();

        PlayerShoot.instance.GetPlayerAnimator().SetRunType();

        PlayerShoot.instance.ToModeBalcony();
        PlayerShoot.instance.FromModeParkour();

        if (PlayerShoot.instance.isChargeStatus)
        {
            PlayerSkill.Share.isChangeWorldType = !flag;

            if (!flag)
                PlayerSkill.Share.HideCharging();
        }

        // Unlike the other modes, balcony sets world speed even during a charge.
        MapLoop.instance.WorldSpeed = dropData.buff;
        MapManager.Share.SpeedMultiple = MapLoop.instance.WorldSpeed; // speed change
    }

    void BonusMode(bool flag)
    {
        if (0 == Arsenal.instance.d_CurWeapon)
            PlayerShoot.instance.FromModeShooter();

        PlayerShoot.instance.ToModeParkour();

        if (!PlayerShoot.instance.isChargeStatus)
        {
            MapLoop.instance.WorldSpeed = dropData.buff;
            MapManager.Share.SpeedMultiple = MapLoop.instance.WorldSpeed; // speed change
        }
        else
        {
            // modify for charge
            PlayerSkill.Share.isChangeWorldType = !flag;

            if (!flag)
                PlayerSkill.Share.HideCharging();
            // modify for charge
        }

        // BonusManager was prepared in CustomInactive when the drop came into range; Enter runs
        // once the controls and speed are set.
        BonusManager.Instance.Enter();
    }

    void BossMode(bool flag)
    {
        // Resets the same parkour effects as ShooterMode before switching to shooter controls.
        if (PlayerShoot.instance.Invulnerable)
            PlayerShoot.instance.Invulnerable = false;

        if (GameRuntimeData.isParkourModeDouble)
            GameRuntimeData.isParkourModeDouble = false;

        if (GameRuntimeData.parkourMagnetOverTime != 0)
            GameRuntimeData.parkourMagnetOverTime = 0;

        if (GameRuntimeData.isParkourDeathCharge)
            GameRuntimeData.isParkourDeathCharge = false;

        PlayerShoot.instance.ToModeShooter();
        PlayerShoot.instance.GetPlayerAnimator().SetRunType();
        PlayerShoot.instance.FromModeParkour();

        if (!PlayerShoot.instance.isChargeStatus)
        {
            MapLoop.instance.WorldSpeed = dropData.buff;
            MapManager.Share.SpeedMultiple = dropData.buff; // speed change
        }
        else
        {
            // modify for charge
            PlayerSkill.Share.isChangeWorldType = !flag;

            if (!flag)
                PlayerSkill.Share.HideCharging();
            // modify for charge
        }
    }
}
