/*
 * Static helpers that read and change the player record held in GameDataMng.UserInfo: currencies,
 * items, weapons, decoration fragments and slots, stage records, sign-in days, tutorial guides and
 * task counters. The methods change that shared object in place, and nothing reaches the server
 * until Save sends the whole serialized record. Reward and table ids enter through AddItem(id,
 * cnt), which sends a few special ids to the currency and energy helpers and stores the rest in
 * userItems. Several lookups hand back null or 0 when a key is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using Thrift;
using Sirius.Protocol;
using System;

//用户数据操作类
public class UserInfoUtil
{
	public UserInfoUtil ()
	{
	}

	/// <summary>
	/// 保存用户的信息
	/// </summary>
	public static void Save (Action success = null)
	{
		// Sends the serialized record as "UsrSavSet"; Ret 0 runs the optional callback, any other
		// Ret below 1000 (negatives included) shows the server message in a box, and Ret of 1000
		// or more is only logged.
		QueryManager.instance.Query ("UsrSavSet", 
                TSirius.SerializeObject(GameDataMng.UserInfo), (x) => {
			MyDebug.Log ("UsrSavSet return " + x.Err_msg);
			if(x.Ret == 0){
				if (success != null) {
					success ();
				}
			}else if(x.Ret < 1000){
				UIMessageBox.Create(x.Err_msg,true);
			}
		}, null);
	}

	//添加奖励
	public static void AddReward (BagReward reward)
	{
		// Each entry goes through AddItem(id, count), so special ids become currency and the rest
		// are shifted into userItems; a null reward adds nothing.
		if(reward != null){
			foreach(KeyValuePair<int,int> pair in reward.Items){
				UserInfoUtil.AddItem(pair.Key,pair.Value);
			}
		}
	}

	public static void AddGold (int gold)
	{
		GameDataMng.UserInfo.Gold += gold;
	}

	public static void UseGold (int gold)
	{
		// Overspending clamps to zero instead of failing: 50 gold less 80 leaves 0.
		GameDataMng.UserInfo.Gold -= gold;
		if (GameDataMng.UserInfo.Gold < 0) {
			GameDataMng.UserInfo.Gold = 0;
		}
	}

	public static void AddCrystalBall (int number)
	{
		GameDataMng.UserInfo.CrystalBall += number;
	}
	
	public static void UseCrystalBall (int number)
	{
		// Clamps at zero the same way as UseGold.
		GameDataMng.UserInfo.CrystalBall -= number;
		if (GameDataMng.UserInfo.CrystalBall < 0) {
			GameDataMng.UserInfo.CrystalBall = 0;
		}
	}

	public static void AddDiamond (int plus)
	{
		GameDataMng.UserInfo.Diamond += plus;
	}

	public static bool UseDiamond (int minus)
	{
		// When the balance is short nothing changes and false is returned; 100 diamonds less 100
		// succeeds and leaves 0.
		if (CheckDiamond (minus)) {
			GameDataMng.UserInfo.Diamond -= minus;
			if (GameDataMng.UserInfo.Diamond < 0) {
				GameDataMng.UserInfo.Diamond = 0;
			}
			return true;
		}
		return false;
	}
	
	public static bool CheckDiamond (int usedValue)
	{
		// An exact balance passes: 100 held covers a cost of 100.
		if (GameDataMng.UserInfo.Diamond < usedValue) {
			return false;
		}
		return true;
	}
	
	public static void AddEnergyInActivity (int cnt)
	{
		
	}
	
	/// <summary>
	/// 增加体力
	/// </summary>
	/// <param name="cnt">Count.体力值</param>
	public static void AddEnergy (int cnt)
	{
		EnergyHelper.AddEnergy (cnt);
	}
	
	/// <summary>
	/// 消耗体力
	/// </summary>
	public static void UseEnergy ()
	{
		// The use is counted in the activity record before EnergyHelper spends the energy.
		GameDataMng.UserInfo.activityRecordInfo.useEnergy++;
		EnergyHelper.UseEnergy ();
	}
	
	/// <summary>
	/// 获取体力充满的倒数时间
	/// </summary>
	/// <returns>The cool down time.</returns>
	public static int GetCoolDownTime ()
	{
		return EnergyHelper.GetCoolDownTime ();
	}
	
	/// <summary>
	/// 初始化武器信息
	/// </summary>
	public static void InitWeapon ()
	{
		// Weapon 0 comes first, then each configured weapon flagged isSkillUsed; AddWeapon skips
		// owned ids, so a second call adds nothing and leaves task 14 alone.
		AddWeapon (WeaponInfo.Create (0));
		foreach (WeaponData data in GameDataMng.GameInfo.weaponData) {
			if(data.isSkillUsed){
				UserInfoUtil.AddWeapon(WeaponInfo.Create(data.id));
			}
		}
	}
	
	/// <summary>
	/// 增加一把武器
	/// </summary>
	/// <param name="weaponInfo">Weapon info.</param>
	public static void AddWeapon (WeaponInfo weaponInfo)
	{
		// A duplicate ID returns early; only a new weapon raises task 14's amount, and only once
		// taskInfos is loaded.
		if (GameDataMng.UserInfo.userWeapons.ContainsKey (weaponInfo.ID))
		{
			return;
		}
		GameDataMng.UserInfo.userWeapons.Add(weaponInfo.ID, weaponInfo);
		if (GameDataMng.UserInfo.taskInfos != null) {
			GameDataMng.UserInfo.taskInfos [14].amount++;
		}
	}
	
	public static void RemoveWeapon (WeaponInfo weaponInfo)
	{
		if (GameDataMng.UserInfo.userWeapons.ContainsKey(weaponInfo.ID)) {
			GameDataMng.UserInfo.userWeapons.Remove(weaponInfo.ID);
		}
	}
	
	/// <summary>
	/// 根据武器ID获取武器信息
	/// </summary>
	/// <returns>武器数据信息</returns>
	/// <param name="weaponID">Weapon I.d.</param>
	public static WeaponInfo GetWeapon (int weaponID)
	{
		WeaponInfo info = null;
		// Returns null when the weapon is not owned.
		GameDataMng.UserInfo.userWeapons.TryGetValue (weaponID, out info);
		return info;
	}
	
	/// <summary>
	/// 获取当前使用的武器信息
	/// </summary>
	/// <returns>当前使用的武器信息</returns>
	public static WeaponInfo GetCurrentWeapon ()
	{
		return GetWeapon (GameDataMng.UserInfo.MainWeapon);
	}
	
	/// <summary>
	/// 使用指定的碎片并记录使用数量
	/// </summary>
	public static void UseFragment (int id, int num)
	{
		int pieces = 0;
		// An id absent from Fragment counts as 0 held; the deduction happens only when the held
		// count covers num, otherwise nothing changes.
		foreach (KeyValuePair<int,int> pair in GameDataMng.UserInfo.Fragment) {
			if (pair.Key == id) {
				pieces = pair.Value;
			}
 		}
		if (pieces >= num) {
			GameDataMng.UserInfo.Fragment [id] -= num;
		}
	}
	
	/// <summary>
	/// 增加碎片数量
	/// </summary>
	/// <param name="id">装饰ID</param>
	/// <param name="num">数量</param>
	public static int AddFragment (int id, int num)
	{
		#region 里程碑装饰通知客户端添加成果0，装饰碎片可合成1，装饰碎片可增加2，装饰碎片添加成功3，装饰碎片为0 
		//判断里程碑奖励的数量。
		if (GameDataMng.UserInfo.decorationInfos.Count > 0 && GameDataMng.UserInfo.decorationInfos.ContainsKey(id)) {
			// An already owned decoration just collects fragments and returns 0; no set is
			// completed.
			if (GameDataMng.UserInfo.Fragment.ContainsKey(id)) {
				GameDataMng.UserInfo.Fragment [id] += num;
			} else {
				GameDataMng.UserInfo.Fragment.Add (id, num);
			}
			return 0;
		}

		// With no fragments at all, a batch short of fragmentNum is added as it is; a full set is
		// built below like any other first batch.
		if (GameDataMng.UserInfo.Fragment.Count == 0 && num < GameDataMng.GameInfo.decorationConfig [id].fragmentNum) {
			GameDataMng.UserInfo.Fragment.Add (id, num);
			return 2;
		} else {
			// A held stack still below fragmentNum after adding returns 3; reaching it takes out
			// one set, grants the decoration and returns 1, e.g. fragmentNum 10, 7 held plus 5
			// leaves 2.
			if (GameDataMng.UserInfo.Fragment.ContainsKey (id)) {
				if (num + GameDataMng.UserInfo.Fragment [id] < GameDataMng.GameInfo.decorationConfig [id].fragmentNum) {
					GameDataMng.UserInfo.Fragment [id] += num;
					return 3;
				} else {
					GameDataMng.UserInfo.Fragment [id] += num;
					GameDataMng.UserInfo.Fragment [id] -= GameDataMng.GameInfo.decorationConfig [id].fragmentNum;
					AddDecoration (id);
					return 1;
				}

			} else {
				// First batch of this id while other ids exist: below fragmentNum returns 2,
				// otherwise one set is taken out at once and the decoration granted.
				if(num<GameDataMng.GameInfo.decorationConfig [id].fragmentNum) {
					GameDataMng.UserInfo.Fragment.Add (id, num);
					return 2;
				}else{
					GameDataMng.UserInfo.Fragment.Add (id, num);
					GameDataMng.UserInfo.Fragment [id] -= GameDataMng.GameInfo.decorationConfig [id].fragmentNum;
					AddDecoration (id);
					return 1;
				}
				
			}
		}
		#endregion
	}

	#region 增加装饰
	/// <summary>
	/// Adds the decoration only if absent, but task 15 is set on every call to the owned count
	/// minus 2: five owned makes it 3.
	/// </summary>
	public static void AddDecoration (int id)
	{
		if (!GameDataMng.UserInfo.decorationInfos.ContainsKey (id)) {
			DecorationInfo DI = DecorationInfo.Create (id);
			GameDataMng.UserInfo.decorationInfos.Add (id, DI);
		}

		if(GameDataMng.UserInfo.taskInfos != null){
			GameDataMng.UserInfo.taskInfos [15].SetAmount (GameDataMng.UserInfo.decorationInfos.Count - 2);
		}
	}
	#endregion

	#region 增加装饰孔
	/// <summary>
	/// Buys one slot for 4888 crystal balls: the new key is one above the highest existing key,
	/// e.g. keys 0, 1, 2 gain key 3 and lose key 0. Without enough balls, key is 0 and nothing
	/// changes.
	/// </summary>
	public static bool AddEquipTrough (out int key)
	{
		//判断玩家水晶球是否满足需求。
		if (GameDataMng.UserInfo.CrystalBall >= 4888) {
			//准备序号的辅助数组。
			List<int> count = new List<int> ();
			foreach (KeyValuePair<int,int> pair in GameDataMng.UserInfo.EquipTrough) {
				count.Add (pair.Key);
			}
			//把序号排列。
			count.Sort ();
			//装备装饰孔信息更新，增加、消除装饰孔信息。
			GameDataMng.UserInfo.EquipTrough.Add (count[count.Count - 1] + 1, 0);
			// Key 0 is dropped on every purchase.
			GameDataMng.UserInfo.EquipTrough.Remove (0);
			//消耗水晶球。
			UseCrystalBall (4888);
			// Read from the same sorted list, so it matches the key just added.
			key = count [count.Count - 1] + 1;
			return true;
		} else {
			//如果水晶球不满足需求则传入值为0，且没有任何数据修改。
			key = 0;
			return false;
		}
	}
	#endregion

	#region 装备装饰
	public static void EquipDecoration (int key, int ID)
	{
		// Key 0 is what a failed AddEquipTrough reports, so it is never written.
		if (key != 0) {
			GameDataMng.UserInfo.EquipTrough [key] = ID;
		}
	}
	#endregion

	#region 卸下装饰
	public static void DumpDecoration (int key)
	{
		// Writing 0 leaves the slot in the same state as a freshly bought one.
		if (key != 0) {
			GameDataMng.UserInfo.EquipTrough [key] = 0;
		}
	}
	#endregion

	#region 通用碎片系统
	//增加通用碎片
	public static bool AddCommonFragment (int num)
	{
		// Negative amounts are refused; zero is accepted and changes nothing.
		if (num >= 0) {		
			GameDataMng.UserInfo.CommonFragment += num;
			return true;
		} else
			return false;
	}

	//减少通用碎片
	public static bool UseCommonFragment (int num)
	{
		// Allowed only if the balance stays at or above zero: with 5 held, 5 succeeds and leaves
		// 0, 6 fails and leaves 5.
		if (GameDataMng.UserInfo.CommonFragment - num >=0) {
			GameDataMng.UserInfo.CommonFragment -= num;
			return true;
		} 
		return false;
	}
	#endregion

	#region 默认关卡设置
	public static StageMissionInfo GetStageMissionInfo (int ID)
	{
		StageMissionInfo result;
		// Returns null for an unknown stage ID.
		GameDataMng.UserInfo.StageMission.TryGetValue (ID, out result);
		return result;
	}

	//设置关卡的星级
	public static void SetStageStar (int ID,int StarNum)
	{
		StageMissionInfo missionInfo = GetStageMissionInfo (ID);
		// Stars only rise: a 2-star result after a 3-star record keeps 3.
		if (StarNum > missionInfo.star) {
			missionInfo.star = StarNum; }
	}

	//获取关卡的剩余游戏次数
	public static int StageMissionTimes (int ID)
	{
		StageMissionInfo missionInfo = GetStageMissionInfo (ID);
		// The daily reset to 5 plays happens only here, the first time the count is read on a new
		// server day, and LastTime is stamped so it runs once per day; a decrement made on a new
		// day before this read is overwritten.
		if (!ServerTime.IsToday (missionInfo.LastTime)) {
			missionInfo.Times = 5;
			missionInfo.LastTime = ServerTime.CurrentSecond;
		}
		return missionInfo.Times;
	}

	//设置关卡的游戏次数
	public static void SetStageMissionTimes (int ID)
	{
		StageMissionInfo missionInfo = GetStageMissionInfo (ID);
		// No lower bound is applied here, and no daily reset.
		missionInfo.Times--;
	}

	public static bool IsStageFirstRewarded (int id)
	{
		StageMissionInfo missionInfo = GetStageMissionInfo (id);
		// Only Flag 1 counts as already rewarded.
		return missionInfo.Flag == 1;
	}
	
	public static void SetStageFirstReward (int id)
	{
		StageMissionInfo missionInfo = GetStageMissionInfo (id);
		missionInfo.Flag = 1;
	}
	#endregion
	
	/// <summary>
	/// 是否最大的体力值
	/// </summary>
	/// <returns><c>true</c>, if max energy was ised, <c>false</c> otherwise.</returns>
	/// <param name="maxEnergy">Max energy.</param>
	public static bool IsMaxEnergy (int maxEnergy = 15)
	{
		return false;
	}
	
	/// <summary>
	/// 获取角色当前使用的主武器（当然角色很多这里不知道是哪个角色）
	/// </summary>
	/// <returns>The main weapon.</returns>
	public static WeaponInfo GetMainWeapon ()
	{
		return GetWeapon (GameDataMng.UserInfo.MainWeapon);
	}
	
	/// <summary>
	/// 获取当前出战角色使用的所有武器，因为有些武器为1V1，而有些武器是分别为角色主武器增幅的，所以注意区别对待。
	/// </summary>
	/// <returns>The main and other weapon.</returns>
	public static WeaponInfo[] GetMainAndOtherWeapon ()
	{
		// Returns one or two weapons: the main one, replaced in Infinite mode by a random weapon
		// when a Skill_StrongWeapon item can be spent, plus the selected costume's additional
		// weapon if that costume has a config entry.
		List<WeaponInfo> listWeapon = new List<WeaponInfo> ();
		

		if (GameDataMng.UserInfo.StageMode == StageModeType.Infinite) {
			//将 “狼牙大锤” 促销道具与角色叠加
			if (GetItemNum(SkillDB.SkillEnum.Skill_StrongWeapon) > 0) {
				// The item is spent, reported via OnUseItem, and the record is saved at once
				// below.
				UserInfoUtil.UseItem(SkillDB.SkillEnum.Skill_StrongWeapon);
				SkillDB.SkillData sd = Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.Skill_StrongWeapon);
				TalkingDataHelper.OnUseItem(sd.showName,1);
				//随机生成一把武器
				int randomIndex = 0;
			    randomIndex = GameDataMng.Random.Next(4,6);
				WeaponInfo info = WeaponInfo.Create(randomIndex);
				listWeapon.Add(info);
				UserInfoUtil.Save(null);
			}else{
				// Without the item the main weapon is used, which is null if MainWeapon is not
				// owned.
				listWeapon.Add (GetWeapon (GameDataMng.UserInfo.MainWeapon));
			}

		} else {
			listWeapon.Add (GetWeapon (GameDataMng.UserInfo.MainWeapon));
		}
		CostumeData cd;
		if(GameDataMng.GameInfo.CostumeConfigs.TryGetValue(GameDataMng.UserInfo.currentSelectCostume,out cd)){
			int AdditionalWeapon = cd.additionalSkillID;
			listWeapon.Add(WeaponInfo.Create(AdditionalWeapon));
		}

		return listWeapon.ToArray ();
	}
	
	/// <summary>
	/// 添加一个角色到武器库
	/// </summary>
	/// <param name="roleInfo">Role info.角色信息</param>
	public static void AddCharacter (RoleInfo roleInfo)
	{
		roleInfo.UnLock ();
		
	}
	
	/// <summary>
	/// 添加一个道具，这个道具会加到仓库里哦
	/// 统一通过SkillDB.SkillID来管理物品
	/// </summary>
	/// <param name="id">Item ID.</param>
	public static void AddItem (int id)
	{
		// Id 0 is ignored; unlike AddItem(id, cnt), the id is stored as given with no shift of 9.
		if (id != 0) {
			if (GameDataMng.UserInfo.userItems.ContainsKey (id)) {
				GameDataMng.UserInfo.userItems [id]++;
			} else {
					GameDataMng.UserInfo.userItems [id] = 1;
			}
		}
	}
	
	
	/// <summary>
	/// 添加多个物品.
	/// 插入的是数组才调用
	/// </summary>
	/// <param name="id">Item ID.</param>
	/// <param name="amount">Amount.</param>
	public static void AddBuyingItem (int id, int amount)
	{
		// Same as AddItem(id) but adds amount; the id is again not shifted.
		if (id != 0) {
			if (GameDataMng.UserInfo.userItems.ContainsKey (id)) {
				GameDataMng.UserInfo.userItems [id] += amount;
			} else {
				GameDataMng.UserInfo.userItems [id] = amount;
			} 
		}
	}
	

	public static void AddItem (string name)
	{
		SkillDB.SkillEnum id = Database.instance.skillDB.getSkillID (name);
		AddItem ((int)id);
	}
	
	/// <summary>
	/// 使用道具
	/// </summary>
	/// <param name="id">Item ID.道具ID</param>
	/// <returns>是否使用成功</returns>
	public static bool UseItem (int id)
	{
		int oldVal = 0;//旧的道具数据
		// A missing item or a count of 0 returns false with no change.
		if (GameDataMng.UserInfo.userItems.TryGetValue (id, out oldVal) && oldVal > 0) {
			GameDataMng.UserInfo.userItems [id]--;
			return true;
		} else {//该道具没有拥有
			return false;
		}
	}
	
	/// <summary>
	/// 使用道具
	/// </summary>
	/// <param name="id">Item ID.道具ID</param>
	/// <returns>是否使用成功</returns>
	public static bool UseItem (int id, int num)
	{
		int oldVal =0 ;//旧的道具数据
		// Needs at least num: 2 held and num 3 fails and leaves 2.
		if ( GameDataMng.UserInfo.userItems.TryGetValue (id, out oldVal) && oldVal >= num) {
			GameDataMng.UserInfo.userItems [id] -= num;
			return true;
		} else {//该道具没有拥有
			return false;
		}
	}
	
	public static bool UseItem (SkillDB.SkillEnum id)
	{
		return UseItem ((int)id);
	}
	
	public static bool UseItem (string name)
	{
		SkillDB.SkillEnum id = Database.instance.skillDB.getSkillID (name);		
		return UseItem (id);				
	}
	
	/// <summary>
	/// 获取道具的数量
	/// </summary>
	/// <returns>道具的数量</returns>
	/// <param name="id">Item ID.道具id</param>
	public static int GetItemNum (int id)
	{
		int result = 0;
		// 0 for an item never added.
		if (GameDataMng.UserInfo.userItems.ContainsKey (id)) {
			result = GameDataMng.UserInfo.userItems [id];
		}
		return result;
	}
	
	public static int GetItemNum (SkillDB.SkillEnum id)
	{
		return GetItemNum ((int)id);
	}
	public static int GetItemNum (string name)
	{
		SkillDB.SkillEnum id = Database.instance.skillDB.getSkillID(name);
		return GetItemNum (id);
	}
	
	/*
	 * 	选择当前角色
	 */
	public static void SelectRole (int id)
	{
		GameDataMng.UserInfo.RoleSelected = id;
	}
	
	/*	根据角色ID获取角色信息
	 * 
	 */
	public static PlayerData GetRoleInfo (int id)
	{
		RoleInfo roleInfo;
		// Returns the role's base data, or null when the role is not in userRoles.
		if (GameDataMng.UserInfo.userRoles.TryGetValue (id, out roleInfo)) {
			return roleInfo.baseData ();
		}
		return null;
	}
	
	/// <summary>
	/// Gets a role info.获取角色信息
	/// </summary>
	/// <returns>A role info.角色信息的引用</returns>
	/// <param name="id">Identifier.资源ID</param>
	public static RoleInfo GetOneRoleInfo (int id)
	{
		RoleInfo roleInfo;
		if (GameDataMng.UserInfo.userRoles.TryGetValue (id, out roleInfo)) {
			return roleInfo;
		}
		return null;
	}
	
	/// <summary>
	/// Gets the current role.获取当前角色信息
	/// </summary>
	/// <returns>The current role.角色配置引用</returns>
	public static RoleInfo GetCurrentRole ()
	{
		// Null when the selected role is not in userRoles.
		return GetOneRoleInfo (GameDataMng.UserInfo.RoleSelected);
	}
	
	/// <summary>
	/// Sets the one role info.设置角色信息
	/// </summary>
	/// <param name="ri">Ri.角色资源控制信息</param>
	public static void SetOneRoleInfo (RoleInfo ri)
	{
		// Adds or replaces the entry keyed by the role's own ID.
		GameDataMng.UserInfo.userRoles [ri.ID] = ri;
	}
	
	/// <summary>
	/// Gets the role selected.获取当前使用的角色（外观）的数据
	/// </summary>
	/// <returns>当前角色的数据</returns>
	public static PlayerData GetRoleSelected ()
	{
		// The role id comes from the costume id by integer division: costume 2005 gives 2005 /
		// 1000 - 1 = 1.
		return GetRoleInfo (GameDataMng.UserInfo.currentSelectCostume/1000 - 1);
	}
	
	/// <summary>
	/// 根据任务的ID获取任务的引用
	/// </summary>
	/// <returns>The mission info.任务参考</returns>
	/// <param name="id">Identifier.ID</param>
	public static MissionInfo GetMissionInfo (int id)
	{
		MissionInfo missionInfo;
		// Null for an unknown mission id.
		GameDataMng.UserInfo.userMissions.TryGetValue (id, out missionInfo);
		
		return missionInfo;
	}

	/// <summary>
	/// Clears the login infos.清除签到信息
	/// </summary>
	public static void ClearLoginInfos ()
	{
		GameDataMng.UserInfo.loginInfos.Clear();
		// Rebuilds seven entries keyed 1 to 7, each with its Day equal to its key.
		for (int i=1; i < 8; i++) {
			GameDataMng.UserInfo.loginInfos.Add(i,new LoginInfo{Day = i});}
	}
	
	/// <summary>
	/// 添加物品给用户
	/// 传入的是单个物品才调用本方法
	/// </summary>
	/// <param name="id">Identifier.唯一标识符</param>
	/// <param name="cnt">Count.数量</param>
	public static void AddItem (int id, int cnt)
	{
		// Ids 0, 1, 2, 3, 5 and -7 go to the currency and energy helpers; every other id is
		// shifted down by 9 into userItems, so table id 12 becomes item 3 and table id 9 becomes 0
		// and is dropped.
		switch (id) {//跟物品表一致
		case 1://金币
			AddGold (cnt);
			break;
		case 2://钻石
			AddDiamond (cnt);
			break;
		case 3:
			AddEnergy (cnt);
			break;
		case 0://水晶球
			AddCrystalBall (cnt);
			break;
		case -7://通用碎片
			AddCommonFragment(cnt);
			break;
		case 5:	//无线跑体力
			AddEnergyFinite(cnt);
			break;
		default:
			//用物品的ID表统一处理其它.
			id -= 9;
			if (id != 0) {
				if (GameDataMng.UserInfo.userItems.ContainsKey (id)) {
					GameDataMng.UserInfo.userItems [id] += cnt;
				} else {
					GameDataMng.UserInfo.userItems [id] = cnt;
				} 
			}
			break;
		}
	}
	
	/// <summary>
	/// 签到信息
	/// </summary>
	/// <param name="day">Day.最近一次签到日期</param>
	public static void SignIn (int day)
	{
		// SignInDays counts up and wraps to 0 on reaching the number of loginInfos; with seven
		// entries it runs 1 to 6 then 0. The day's entry, if present, gets GetFlag 1, and
		// LastLoginTime is stamped either way.
		GameDataMng.UserInfo.SignInDays ++;
		if (GameDataMng.UserInfo.SignInDays >= GameDataMng.UserInfo.loginInfos.Count) {
			GameDataMng.UserInfo.SignInDays = 0;
		}
		LoginInfo login ;
		if (GameDataMng.UserInfo.loginInfos.TryGetValue (day, out login) && null != login) {//能拿到并不为空
			login.GetFlag = 1;
		}
		GameDataMng.UserInfo.LastLoginTime = ServerTime.CurrentSecond;//保持签到时间为当前时间
	}

	/// <summary>
	/// 获取新手教学任务流程
	/// </summary>
	/// <returns>The guide info.</returns>
	public static System.Collections.Generic.List<Guide> GetGuideInfo ()
	{
		// Copies the guides into a new list in the dictionary's enumeration order; the Guide
		// objects themselves are shared.
		System.Collections.Generic.List<Guide> guidelist=new System.Collections.Generic.List<Guide>();
		foreach(KeyValuePair<int,Guide> value in GameDataMng.UserInfo.guideInfo)
		{			
			guidelist.Add(value.Value);
		}
		return guidelist ;
	}

	/// <summary>
	/// 添加新手指引信息
	/// </summary>
	public static void AddGuideInfo (Guide guideValue)
	{
		// An existing id is kept, so adding a guide twice does not replace it; UpdateGuideInfo
		// does that.
		if(!GameDataMng.UserInfo.guideInfo.ContainsKey(guideValue.id))
		{
		GameDataMng.UserInfo.guideInfo.Add(guideValue.id,guideValue);
		}
	}
	
	/// <summary>
	/// 更新新手指引信息
	/// </summary>
	public static void UpdateGuideInfo (Guide guideValue)
	{
		// Only replaces known ids, so a guide must be added with AddGuideInfo first or the update
		// is ignored.
		if(GameDataMng.UserInfo.guideInfo.ContainsKey(guideValue.id))
		{GameDataMng.UserInfo.guideInfo[guideValue.id]=guideValue;}
	}

	//检测新手指导引导是否完成
	public static bool CheckGuideFinish()
	{
		// True when no guide has success 0, which includes an empty guideInfo.
		foreach(KeyValuePair<int,Guide> value in GameDataMng.UserInfo.guideInfo)
		{
			if(value.Value.success == 0){return false;}
		}
		return true;
	}

	/// <summary>
	/// 当前滑板
	/// </summary>
	/// <returns>The current skate info.</returns>
	public static SkateInfo GetCurrentSkateInfo ()
	{
		return GameDataMng.UserInfo.SkateInfos[GameDataMng.UserInfo.currentSkate];
	}

	/// <summary>
	/// 指引状态
	/// </summary>
	/// <returns>The guide status.</returns>
	public static int GetGuideProcess()
	{
		// Counts guide entries whatever their success value.
		return GameDataMng.UserInfo.guideInfo.Count;
	}

 	//某个指引是否已经完成
	public static bool CheckGuideSuccess(int guideId)
	{
		// An unknown id counts as not finished; any nonzero success counts as finished.
		if(!GameDataMng.UserInfo.guideInfo.ContainsKey(guideId)) {return false;}
			return !(GameDataMng.UserInfo.guideInfo[guideId].success == 0);
	}
	
	/// <summary>
	/// 获取下一步指引信息
	/// </summary>
	/// <returns>The next guide.</returns>
	public static Guide GetNextGuide()
	{
		// First guide with success 0 in enumeration order, or null when none is left.
		foreach(KeyValuePair<int,Guide> value in GameDataMng.UserInfo.guideInfo)
		{
			if(value.Value.success == 0)
				return value.Value;
		}
		return null;
	}
	
	/// <summary>
	/// 跑酷模式的公里数
	/// </summary>
	/// <param name="miles">Miles.公里数</param>
	public static void SetMileages (int miles)
	{
		// Keeps the best distance only.
		if (miles > GameDataMng.UserInfo.Mileages) {
			GameDataMng.UserInfo.Mileages = miles;
		}
	}
	
	/// <summary>
	/// 关卡模式任务数据模块
	/// </summary>
	/// <returns>The stage finite mission config.</returns>
	/// <param name="stageId">Stage identifier.关卡ID</param>
	public static StageFiniteMissionConfig GetStageFiniteMissionConfig (int stageId)
	{
		return GameDataMng.GameInfo.StageFiniteMissionConfigs[stageId];
	}
	
	/// <summary>
	/// 为无线跑添加体力步骤
	/// </summary>
	/// <param name="number">Number.数值</param>
	public static void AddEnergyFinite (int number)
	{
		GameDataMng.UserInfo.energyFinite += number;
	}
	
	/// <summary>
	/// 使用无限跑体力
	/// </summary>
	public static void UseEnergyFinite (int number)
	{
		// Returns without change when the balance is already 0 or less; otherwise the full number
		// is subtracted, so 2 less 5 leaves -3.
		if(GameDataMng.UserInfo.energyFinite <= 0){
			return;
		}
		GameDataMng.UserInfo.energyFinite -= number;
	}
	
	/// <summary>
	/// 紧急任务-角色跑步
	/// </summary>
	public static void SetTaskRoleRun ()
	{
		int CurrentCostume = GameRuntimeData.currentCostume;
		int RoleId = CurrentCostume / 1000;
		// Task index is costume / 1000 + 7: costume 2005 gives role 2 and task 9.
		GameDataMng.UserInfo.taskInfos [RoleId + 7].amount ++;
	}
	
	/// <summary>
	/// 紧急任务-角色升级
	/// </summary>
	public static void SetTaskRoleUpgrade ()
	{
		int CurrentCostume = GameRuntimeData.currentCostume;
		int RoleId = CurrentCostume / 1000;
		// A task still at 0 is raised twice, to 2; otherwise by one, so 2 becomes 3. The index is
		// costume / 1000 + 1.
		if (GameDataMng.UserInfo.taskInfos [RoleId + 1].amount == 0) {
			GameDataMng.UserInfo.taskInfos [RoleId + 1].amount ++;
		}
		GameDataMng.UserInfo.taskInfos [RoleId + 1].amount ++;
	}	

}
