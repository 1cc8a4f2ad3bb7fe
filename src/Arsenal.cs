/*
 * Keeps the player's list of Weapon components and an index to the one in hand, and shows only
 * that weapon by toggling GameObjects active. InitWeapon fills the list from WeaponInfo prefabs.
 * SwitchWeapon, GetWeapon, RestoreMainWeapon and RestoreWeapon move the index and then call
 * switchDelegate so listeners can refresh. Update polls two public flags each frame.
 * d_WeaponEnhanced starts a coroutine timer. d_WeaponExchanged appends a temporary weapon, makes
 * it current, and destroys it once weaponExchangedTime has elapsed. One static instance is set in
 * Awake and cleared in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arsenal : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed; if several Arsenals exist, the last one to wake is the one kept here.
    /// </summary>
    public static Arsenal instance;

    // 左手道具点
    public Transform offHand;

    /// <summary>
    /// Index into d_weapons of the weapon in hand, the only one kept active; RestoreMainWeapon and
    /// SwitchWeapon treat index 0 as the main weapon.
    /// </summary>
    private int d_curWeapon = 0;
    /// <summary>
    /// Recorded by GetWeapon on a successful match and by ChangeWeapon, so that RestoreWeapon can
    /// return to it.
    /// </summary>
    private int d_preWeapon = 0;
    /// <summary>
    /// Slots may be null; SwitchWeapon and SetAudioVolume skip null slots, while the other
    /// accessors index the list directly.
    /// </summary>
    private List<Weapon>d_weapons = new List<Weapon>();

    /// <summary>
    /// Request flag consumed by SetWeaponEnhanced within a frame; it sets isWeaponEnhanced, which
    /// WeaponEnhanceTime clears after weaponEnhancedTime seconds.
    /// </summary>
    [HideInInspector]
    public bool d_WeaponEnhanced = false;
    [HideInInspector]
    public bool isWeaponEnhanced = false;
    [HideInInspector]
    public float weaponEnhancedTime = 0;

    [HideInInspector] 
    public bool d_WeaponExchanged = false;

    [HideInInspector]
    public int weaponExchangedID = 0;
    
    [HideInInspector]
    public float weaponExchangedTime = 0;

    [HideInInspector] 
    public WeaponExchangeStatus weaponExchangeStatus = WeaponExchangeStatus.noExchanged;

    /// <summary>
    /// Seconds elapsed in the current exchange, compared with weaponExchangedTime.
    /// </summary>
    private float exchangeCounter = 0;

    /// <summary>
    /// Lets ChangeWeapon run once per exchange instead of every frame; reset when the exchange ends
    /// or restarts.
    /// </summary>
    private bool canExchangeWeapon = true;

    /// <summary>
    /// Tells ChangeWeapon whether the weapon in hand is the temporary exchanged one, which it
    /// destroys, or a normal one, which it only hides.
    /// </summary>
    private bool alreadyExchangedWeapon = false;

    /// <summary>
    /// Index made current when an exchange ends; ChangeWeapon also stores it as d_preWeapon.
    /// </summary>
    private int originWeapon = 0;

    #region derived data

    /// <summary>
    /// Throws if d_curWeapon is outside the list, for example before InitWeapon has added any
    /// weapon.
    /// </summary>
    public Weapon equipedWeapon 
    {
        get {
            return d_weapons[d_curWeapon];
        }
    }

    /// <summary>
    /// Always slot 1, so the list needs at least two entries; SwitchWeapon reads this weapon's
    /// battery volume to gate leaving the main weapon.
    /// </summary>
    public Weapon ExtraWeapon {
        get {
            return d_weapons[1];
        }
    }

    public int d_CurWeapon
    {
        get
        {
            return d_curWeapon;
        }
    }

    #endregion

    /// <summary>
    /// Called after switches made by SwitchWeapon, GetWeapon, RestoreMainWeapon and RestoreWeapon;
    /// the exchange path does not call it.
    /// </summary>
    public Action switchDelegate { set; get; }

    public void SetAudioVolume(float volume)
    {
        foreach (Weapon weapon in d_weapons)
        {
            if (weapon != null)
            {
                weapon.SetAudioVolume(volume);
            }
        }
    }
    
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Start reads d_weapons, so InitWeapon must have added the current weapon before this
        // component's first frame.
        weaponEnhancedTime = d_weapons[d_curWeapon].weaponData.GetEnhanceTime();
        if (GameScore.isContainsKey(1019))
        {
            float addTime = GameScore.GetDecorationValue(1019);
            weaponEnhancedTime += addTime;
        }

        weaponExchangeStatus = WeaponExchangeStatus.noExchanged;
    }

    void OnDestroy()
    {
        instance = null;
    }
    
    // Update is called once per frame
    void Update () {
        // Enhancement requests are handled before exchange requests within each frame.
        SetWeaponEnhanced();
        SetWeaponExchange();
    }

    //初始化武器
    public void InitWeapon(int index, WeaponInfo wd)
    {
        // The prefab path comes from the WeaponInfo. A ShurikenGun clone is parented under the
        // Model object at a fixed offset; every other weapon goes under the weaponScale child with
        // its local pose kept.
        GameObject prefab = Instantiate(Resources.Load<GameObject>(wd.GetPrefab())) as GameObject;
        if (null != prefab)
        {
            if (prefab.name.Contains("ShurikenGun"))
            {
                prefab.transform.SetParent(GenericHelper.GetParentByName(this.gameObject, "Model").transform, false);
	            prefab.transform.localPosition = new Vector3(0.25f, 0.8f, 0);
            }
            else
            {
                prefab.transform.SetParent(GenericHelper.FindChildByName(this.gameObject, "weaponScale", true).transform, false);
            }

            // The weapon is appended, so the later d_weapons[index] lookups reach it only when
            // index equals the list length before this call.
            d_weapons.Add(prefab.GetComponent<Weapon>());
        }

        // Cleared first, so a weapon that has no component, or whose child prefab fails to load,
        // ends up with componentWeapon null.
        d_weapons[index].componentWeapon = null;
        
        //初始化副武器
        if (wd.GetBaseData().hasComponent != 0)
        {
            //找到子配件武器
            WeaponInfo child = UserInfoUtil.GetWeapon(wd.GetBaseData().hasComponent);
            // The child weapon sits under the main weapon's componentTF with a zeroed local pose.
            // It gets its own WeaponInfo and is flagged isComponent, and the main weapon keeps it
            // as componentWeapon.
            GameObject childWeaponPrefab = Resources.Load<GameObject>(child.GetBaseData().prefab);
            if (childWeaponPrefab)
            {
                var go = Instantiate(childWeaponPrefab) as GameObject;
                go.transform.parent = d_weapons[index].componentTF;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                d_weapons[index].componentWeapon = go.GetComponent<Weapon>();
                d_weapons[index].componentWeapon.weaponData = child;
                d_weapons[index].componentWeapon.isComponent = true;
            }
            else
            {
                Debug.Log("Can't find weapon prefab");
            }
        }

        d_weapons[index].weaponData = wd;
        d_weapons[index].isComponent = false;
        d_weapons[index].InitFrontSight();
        // Every weapon starts hidden; EquipWeapon or a switch shows it.
        d_weapons[index].gameObject.SetActive(false);
    }
 
    public void EquipWeapon()
    {
        // Shows the current weapon without changing the index; DischargeWeapon below hides it the
        // same way.
        d_weapons[d_curWeapon].gameObject.SetActive(true);
    }

    public void DischargeWeapon()
    {
        d_weapons[d_curWeapon].gameObject.SetActive(false);
    }

    //切换武器
    public void SwitchWeapon()
    {
        // Without a weapon in slot 1 there is nothing to switch to.
        if (null == ExtraWeapon)
        {
            return;
        }
        
        // Leaving the main weapon (index 0) requires slot 1 to be fully charged; switching from
        // any other slot is not gated by charge.
        if (ExtraWeapon.weaponData.GetVolume() < ExtraWeapon.weaponData.GetMaxVolume() && d_curWeapon == 0)
        {
            //电池量没满不能切武器
            return;
        }

        d_weapons[d_curWeapon].gameObject.SetActive(false);
        // Steps to the next non-null slot and wraps around. For example, with 3 slots, slot 2 null
        // and d_curWeapon 1, the loop tries 2, skips it, and lands on 0.
        do 
        {
            d_curWeapon = (d_curWeapon + 1) % d_weapons.Count;
        } while (d_weapons[d_curWeapon] == null);//跳过代替武器
        d_weapons[d_curWeapon].gameObject.SetActive(true);
        
        if (switchDelegate != null) switchDelegate();
    }

    //获取武器
    public void GetWeapon(string weaponName)
    {
        // Keeps the text after the first underscore, or the whole name when there is none, since
        // IndexOf returns -1 and Substring(0) is the full string. For example, "pickup_Cap"
        // matches the first slot whose object name starts with "Cap", ignoring case.
        string s = weaponName.Substring(weaponName.IndexOf('_') + 1);
        for (int i = 0; i < d_weapons.Count; i++)
        {
            if (d_weapons[i].gameObject.name.StartsWith(s, StringComparison.OrdinalIgnoreCase))
            {
                // d_preWeapon changes only on a match, so RestoreWeapon returns to the weapon held
                // before the last successful pickup.
                d_preWeapon = d_curWeapon;
                d_curWeapon = i;
                break;
            }
        }

        // The previous weapon is hidden before the current one is shown, so picking up the weapon
        // already in hand, or a name that matches none, leaves the weapon in hand visible.
        d_weapons[d_preWeapon].gameObject.SetActive(false);
        d_weapons[d_curWeapon].gameObject.SetActive(true);
        
        if (switchDelegate != null) switchDelegate();

        // After the pickup's usedTime seconds, RestoreMainWeapon goes back to slot 0; a repeated
        // pickup cancels the pending call and so restarts the timer.
        var usedTime = GetCurrentWeaponData().usedTime;
        CancelInvoke("RestoreMainWeapon");
        Invoke("RestoreMainWeapon", usedTime);
    }

    public WeaponData GetCurrentWeaponData()
    {
        // Fetches the Weapon component from the current GameObject again and returns the base data
        // of its WeaponInfo.
        return d_weapons[d_curWeapon].gameObject.GetComponent<Weapon>().weaponData.GetBaseData();
    }

    public GameObject GetCurrentWeapon()
    {
        return d_weapons[d_curWeapon].gameObject;
    }
    
    //切换武器回来
    public void RestoreMainWeapon()
    {
        d_weapons[d_curWeapon].gameObject.SetActive(false);
        // The index is reset before the mode check, so in landscape or parkour mode the main
        // weapon becomes current but stays hidden and switchDelegate is not called.
        d_curWeapon = 0;

        if (MapManager.Share.IsLandscape() || MapManager.Share.IsParkourMode())
        {
            return;
        }
        
        if (PlayerShoot.instance.HasVehicle)
        {
            // 在边跨然也恢复不出来因为weight被设置为0了
            d_weapons[d_curWeapon].gameObject.SetActive(false);
        }
        else
        {
            // On foot the main weapon is shown and the player's upper-body animation weight is set
            // to 0.
            d_weapons[d_curWeapon].gameObject.SetActive(true);
            PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(0);
        }
        
        if (switchDelegate != null) switchDelegate();
    }
    
    public void RestoreWeapon()
    {
        // Hides before showing, so when d_preWeapon equals d_curWeapon the weapon ends up visible.
        d_weapons[d_curWeapon].gameObject.SetActive(false);
        d_weapons[d_preWeapon].gameObject.SetActive(true);

        d_curWeapon = d_preWeapon;
        if (switchDelegate != null) switchDelegate();
    }
    
    private void SetWeaponEnhanced()
    {
        // StopAllCoroutines restarts the timer on a repeated request, so the enhancement lasts
        // weaponEnhancedTime from the most recent request; it also stops any other coroutine on
        // this component.
        if (d_WeaponEnhanced)
        {
            d_WeaponEnhanced = false;
            isWeaponEnhanced = true;
            // Requires GSPanelMain.instance to exist; the guard icon is shown for the enhancement
            // duration and the grid is re-laid out.
            GSPanelMain.instance.OnShowGuard(weaponEnhancedTime);
            GSPanelMain.instance.grid.GetComponent<UIGrid>().Reposition();
            StopAllCoroutines();
            StartCoroutine(WeaponEnhanceTime());
        }
    }
    
    private IEnumerator WeaponEnhanceTime()
    {
        yield return new WaitForSeconds(weaponEnhancedTime);
        isWeaponEnhanced = false;
    }

    /// <summary>
    /// Runs once per frame while d_WeaponExchanged is set. The first frame not blocked by the
    /// special-weapon check spawns the exchanged weapon. Every frame adds deltaTime to
    /// exchangeCounter until it reaches weaponExchangedTime, which at 5 seconds and 60 fps takes
    /// about 300 frames.
    /// </summary>
    private void SetWeaponExchange()
    {
        if (d_WeaponExchanged)
        {
            if (d_CurWeapon == weaponExchangedID)
            {
                d_WeaponExchanged = false;
                exchangeCounter = 0;
                return;
            }
            
            if (weaponExchangeStatus == WeaponExchangeStatus.hasExchanged)
            {
                weaponExchangeStatus = WeaponExchangeStatus.noExchanged;
                if (alreadyExchangedWeapon == true)
                {
                    exchangeCounter = 0;
                    canExchangeWeapon = true;
                    ChangeWeapon();
                }
            }
            
            // The counter advances before the special-weapon check, so time spent aiming still
            // counts against the exchange; the expiry check below is skipped during those frames.
            exchangeCounter += Time.deltaTime;

            //开镜不换枪
            if (PlayerShoot.instance.GetSpecialWeapon())
            {
                return;
            }

            if (canExchangeWeapon)
            {
                canExchangeWeapon = false;
                ChangeWeapon();
                alreadyExchangedWeapon = true;
            }

            if (exchangeCounter >= weaponExchangedTime)
            {
                // Destroys and removes the temporary weapon, then returns to originWeapon;
                // removing it shifts any later slots down by one.
                Destroy(d_weapons[d_CurWeapon].gameObject);
                d_weapons.Remove(d_weapons[d_CurWeapon]);
                d_curWeapon = originWeapon;
                // While a special weapon is active, the restored weapon stays hidden.
                if (!PlayerShoot.instance.GetSpecialWeapon())
                {
                    d_weapons[d_CurWeapon].gameObject.SetActive(true);
                }
                d_WeaponExchanged = false;
                canExchangeWeapon = true;
                alreadyExchangedWeapon = false;
                exchangeCounter = 0;
            }
        }
    }

    private void ChangeWeapon()
    {
        // A normal weapon is only hidden so it can come back later; a previous exchanged weapon is
        // destroyed and removed instead.
        if (alreadyExchangedWeapon == false)
        {
            d_weapons[d_CurWeapon].gameObject.SetActive(false);
        }
        else
        {
            Destroy(d_weapons[d_CurWeapon].gameObject);
            d_weapons.Remove(d_weapons[d_CurWeapon]);
        }

        // The exchanged weapon is built from weaponExchangedID, appended, and made current, so
        // d_curWeapon always points at the last slot afterwards.
        WeaponInfo wd = WeaponInfo.Create(weaponExchangedID);
        GameObject prefab = Instantiate(Resources.Load<GameObject>(wd.GetPrefab())) as GameObject;
        prefab.SetActive(false);
        if (null != prefab)
        {
            prefab.transform.SetParent(GenericHelper.FindChildByName(this.gameObject, "weaponScale", true).transform, false);
            d_weapons.Add(prefab.GetComponent<Weapon>());
        }

        // RestoreWeapon would return to originWeapon rather than to the weapon hidden above.
        d_preWeapon = originWeapon;
        d_curWeapon = d_weapons.Count - 1;
        
        // weaponData is assigned before the weapon is shown.
        d_weapons[d_CurWeapon].weaponData = wd;
        d_weapons[d_CurWeapon].gameObject.SetActive(true);
    }

    public WeaponInfo GetWeaponData()
    {
        return d_weapons[d_CurWeapon].weaponData;
    }
    
    public delegate void OutsideDelegate();
}
