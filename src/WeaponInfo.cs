/*
 * Describes one player weapon whose ID and Level are the fields marked for serialization, while
 * stats, prices and assets come from game config looked up by ID. The upgrade config and base
 * WeaponData are fetched on first use and cached, and so is the next upgrade stage, which a Level
 * change clears. Damage, ammo and rate grow in equal steps from the base value at BaseLevel toward
 * the configured maximum at MaxLevel.
 */
using UnityEngine;
using Thrift.Protocol;

public class WeaponInfo
{
	public WeaponInfo ()
	{
	}
	
	[TDataMember(1)]
	public int ID;
	
	int mLevel;
	[TDataMember(2)]
	public int Level {
		get { return mLevel; }
		// Any Level change clears the cached next stage so GetNextStage rebuilds it; Create writes
		// mLevel directly while that cache is still empty.
		set {
			mNextStage = null;
			mLevel = value;
		}
	}
	
	public static WeaponInfo Create (int id)
	{
		var weaponInfo = new WeaponInfo{ ID = id };
		// Starts at the configured base level, or 0 when the weapon has no upgrade config.
		weaponInfo.mLevel = weaponInfo.GetBaseLevel();
		return weaponInfo;
	}
	
	// 伤害部分增量
	private float damageGroth { get {
			// Step per level is (max - base) / (MaxLevel - BaseLevel): damage 10, damageMax 30,
			// levels 1 to 5 give 5.
			return (GetBaseData ().damageMax - GetBaseData ().damage) / (GetMaxLevel () - GetBaseLevel ());
		} }
	
	// 速度部分增程
	private float rateGroth { get {
			return (GetBaseData ().frequencyMax - GetBaseData ().frequency) / (GetMaxLevel () - GetBaseLevel ());
		} }
	
	// 弹药量增量
	private float volumeGroth { get {
			return (GetBaseData ().ammoMax - GetBaseData ().ammo) / (GetMaxLevel () - GetBaseLevel ());
		} }
	
	private WeaponUpgradeConfig mUpgradeConfig;
	// 获取配置 WeaponUpgradeConfig
	WeaponUpgradeConfig GetUpgradeConfig ()
	{
		// Fetched once and cached; a missing config stays null and is looked up again on each
		// call.
		if (mUpgradeConfig == null) {
			GameDataMng.GameInfo.WeaponUpgradeConfigs.TryGetValue (ID, out mUpgradeConfig);
		}
		return mUpgradeConfig;
	}
	
	// 获取基本配置 WeaponData
	private WeaponData mBaseData;
	public WeaponData GetBaseData ()
	{
		// First weaponData entry with a matching id, cached after the first hit; null if none
		// matches.
		if (mBaseData == null) {
			var meapons = GameDataMng.GameInfo.weaponData;
			for (int i = 0; i < meapons.Count; i++) {
				if (meapons [i].id == ID) {
					mBaseData = meapons [i];
					break; 
				}
			}
		}
		return mBaseData;
	}
	
	// 获取下一等级的价格
	// true 为有效,可购买.
	public bool GetUpgradePrice (out int item,out int price)
	{
		if (GetUpgradeConfig () != null) {
			// Asks for the price of Level + 1; without a config it returns false with item -1 and
			// price 0.
			return GetUpgradeConfig ().GetPrice (Level + 1,out item,out price);
		} else {
			item = -1;
			price = 0;
			return false;
		}
	}
	
	// 获取下一等级的配置
	WeaponUpgradeStage mNextStage;
	public WeaponUpgradeStage GetNextStage ()
	{
		// Cached stage for Level + 1, kept until the Level setter clears it.
		return mNextStage ?? (mNextStage = GetUpgradeConfig ().GetCurStage (Level + 1));
	}
	
	// 获取基本配置--等级
	public int GetBaseLevel ()
	{
		if (GetUpgradeConfig () != null) {
			return GetUpgradeConfig ().BaseLevel;
		}
		return 0;
	}
	
	// 获取基本配置--最高等级
	public int GetMaxLevel ()
	{
		if (GetUpgradeConfig () != null) {
			return GetUpgradeConfig ().MaxLevel;
		}
		return 0;
	}
	
	// 当前等级是不是最高
	public bool IsMaxLevel ()
	{
		// With no upgrade config MaxLevel is 0, so any level of 0 or more counts as maximum.
		return Level >= GetMaxLevel ();
	}
	
	// 获取升满级的花费
	public int GetCostMax ()
	{
		if (GetUpgradeConfig () != null) {
			return GetUpgradeConfig ().MaxCost;
		}
		return 0;
	}
	
	//获取武器解锁条件
	public int GetUnlockConditon ()
	{
		return GetBaseData ().unlockCondition;
	}
	
	// 获取伤害数据
	public float GetDamage ()
	{
		return GetDamage (Level);
	}
	
	// 获取弹药量数据
	public float GetVolume ()
	{
		return GetVolume (Level);
	}
	
	// 获取战速数据
	public float GetRate ()
	{
		return GetRate (Level);
	}

	// 获取指定等级的伤害[单下标数组]
	public float GetDamage (int level)
	{
		if (level <= GetBaseLevel ()) {
			return GetBaseData ().damage;
		} else {
			// Above base, the value is base + step × (level - BaseLevel): with the numbers above,
			// level 3 gives 10 + 5 × 2 = 20.
			return GetBaseData ().damage + (float)damageGroth * (level - GetBaseLevel ());
		}
	}

	// 获取指定等级的弹药量[单下标数组]
	public float GetVolume (int level)
	{
		if (level <= GetBaseLevel ()) {
			return GetBaseData ().ammo;
		} else {
			return GetBaseData ().ammo + (float)volumeGroth * (level - GetBaseLevel ());
		}
	}
	
	// 获取指定等级的射速[单下标数组]
	public float GetRate (int level)
	{
		if (level <= GetBaseLevel ()) {
			return GetBaseData ().frequency;
		} else {
			return GetBaseData ().frequency + (float)rateGroth * (level - GetBaseLevel ());
		}
	}
	
	// 获取武器详细资料-最大伤害
	public float GetMaxDamage ()
	{
		return GetBaseData ().damageMax;
	}
	
	// 获取武器详细资料-最大弹药量
	public float GetMaxVolume ()
	{
		return GetBaseData ().ammoMax;
	}
	
	// 获取武器详细资料-最大弹药量
	public float GetMaxAmmo ()
	{
		return GetBaseData ().ammoMax;
	}
	
	// 获取武器详细资料-最大战速
	public float GetmaxRate ()
	{
		return GetBaseData ().frequencyMax;
	}
	
	// 获取武器详细资料-图片
	public string GetImage ()
	{
		return GetBaseData ().picture;
	}
	
	public int GetBuyItem () //获取兑换道具
	{
		return GetBaseData ().itemId;
	}
	
	// 武器打折后的售价
	public int GetBuyPrice (int actionType)
	{
		// A positive discount price for the action type wins; otherwise the base price.
		if (isDiscount (actionType)) {
			return GetActionPrice (actionType);
		}
		return GetBaseData ().price;
	}
	/// <summary>
	/// 武器增加一个级
	/// </summary>
	public void AddOneLevel ()
	{
		Level += 1;
	}
	
	/// <summary>
	/// 武器增加到满级
	/// </summary>
	public void ToMaxLevel ()
	{
		Level = GetMaxLevel ();
	}
	/// <summary>
	/// 获取武器配置
	/// </summary>
	public string GetPrefab ()
	{
		return GetBaseData ().prefab;
	}
	
	public int GetActionPrice (int actionType)
	{
		// Types 1 to 4 pick discount1 to discount4; any other type gives 0, which isDiscount reads
		// as no discount.
		int result = 0;
		switch (actionType) {
		case 1:
			result = GetBaseData ().discount1;
			break;
		case 2:
			result = GetBaseData ().discount2;
			break;
		case 3:
			result = GetBaseData ().discount3;
			break;
		case 4:
			result = GetBaseData ().discount4;
			break;
		default:
			break;
		}
		return result;
	}
	public bool isDiscount (int actionType)
	{
		return GetActionPrice (actionType) > 0;
	}

	public bool Islocked ()
	{
		// A weapon counts as locked until its ID is in userWeapons.
		return !GameDataMng.UserInfo.userWeapons.ContainsKey (ID);
	}
//是否一开始就解锁
	public bool IsLockedAwesome ()
	{
		return GetBaseData ().locked;
	}
	
	public int GetWeaponType ()
	{
		return GetBaseData ().typeId;
	}
	
	//特技
	public int GetSpecialEffectType ()
	{
		return GetBaseData ().specialAdditionType;
	}
	
	public float GetSpecialEffectStrength ()
	{
		return GetBaseData ().specialAdditionStrength;
	}

	public float GetScoreAddition(){
		// Level 1 gets the base bonus and each level above adds scoreAddPreLv: base 0.1, step
		// 0.02, level 4 gives 0.16.
		return GetBaseData().scoreAddtion + (Level-1)*GetBaseData().scoreAddPreLv;
	}
	
	//能量冲击
	public float GetEnhanceDamage ()
	{
		return GetBaseData ().enhancedDamageBonus;
	}

	//能量持续时间
	public float GetEnhanceTime ()
	{
		return GetBaseData ().enhancedTime;
	}
	
	public float GetEnhanceRange ()
	{
		return GetBaseData ().enhancedRange;
	}
	
	public string GetDamageEffect ()
	{
		return GetBaseData ().damageEffect;
	}
}
