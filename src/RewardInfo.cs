/*
 * Fills one star-reward row: it shows the reward's sprite, name, amount and star target, counts
 * the stars earned in finite stages and sets the claim button to unavailable, claimable or
 * claimed. A click on a claimable button runs GetReward, which grants the reward according to its
 * id range and saves.
 */
using UnityEngine;
/// <summary>
/// 显示有关活动的信息
/// </summary>
public class RewardInfo : MonoBehaviour
{
	private UISprite picture;
	private UILabel rewardContent;
	private UILabel condition;
	private GameObject btnReward;
	private StarRewardInfo info;
	private int starNumberFinite;
	void Start ()
	{
		// Children are found by name, so the prefab must keep these child names.
		picture = GenericHelper.FindChildByName (gameObject, "Picture").GetComponent<UISprite> ();
		rewardContent = GenericHelper.FindChildByName (gameObject, "RewardContent").GetComponent<UILabel> ();
		condition = GenericHelper.FindChildByName (gameObject, "Condition").GetComponent<UILabel> ();
		btnReward = GenericHelper.FindChildByName (gameObject, "ButtonReward");

	}
	public void init (StarRewardInfo rewardInfo)
	{
		// Runs the lookups directly so init works even before Unity has called Start.
		Start ();
		info = rewardInfo;
		picture.spriteName = info.GetSpriteName ();
		rewardContent.text = string.Format ("{0}X{1}", info.GetName (), info.GetRewardAmount ().ToString ());
		condition.text = string.Format ("累计{0}个", info.GetTarget ().ToString ());
		//计算总共获得的星星数量
		int length = GameDataMng.GameInfo.StageFiniteConfigs.Count;
		// Sums stars stage by stage from stage 1 and stops at the first stage whose locked field
		// is 0.
		for (int i = 0; i < length; i++) {
			StageMissionInfo stageMissionInfo = UserInfoUtil.GetStageMissionInfo (i + 1);
			if (stageMissionInfo.locked == 0)
				break;
			else
				starNumberFinite += stageMissionInfo.star;
		}

		// Below the target the button is disabled; at or above it, drawReward decides between
		// claimable and claimed.
		if (starNumberFinite < info.GetTarget ()) {
			btnReward.GetComponent<UILabel> ().text = "未能领取";
			btnReward.GetComponent<BoxCollider> ().enabled = false;
		} else {
			if (!info.drawReward) {
				btnReward.GetComponent<UILabel> ().text = "领取";
				btnReward.GetComponent<BoxCollider> ().enabled = true;
				UIEventListener.Get (btnReward).onClick = delegate(GameObject go) {
					GetReward ();
				};
			} else {
				btnReward.GetComponent<UILabel> ().text = "已领取";
				btnReward.GetComponent<BoxCollider> ().enabled = false;
			}
		}
	}

	void GetReward ()
	{
		// Re-checks the star total before granting anything.
		if (starNumberFinite >= info.GetTarget ()) {
			info.Complete (true);
			int rewardType = info.rewardID;
			//发奖
			GameRuntimeData.starReward = info;
			// Ids below 1000 are stackable items; id 2 is also reported to TalkingData.
			if (rewardType < 1000) {//可堆叠奖励
				if (rewardType == 2) {
					// 钻石消耗统计（领取星星奖励）
					TalkingDataHelper.OnReward (info.GetRewardAmount (), "闯关星星奖励");
				}
				UserInfoUtil.AddItem (rewardType, info.GetRewardAmount ());
			}else if (rewardType >= 1000 && rewardType < 2000) {//角色
				
				// Example: id 1003 grants role 3 and sets costume key (3+1)*1000 = 4000.
				int num = rewardType % 1000;
				RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(num);
				UserInfoUtil.AddCharacter(roleInfo);
				roleInfo.AddOneLevel();
				GameDataMng.UserInfo.costumeList[(num+1)*1000] = true;
			}else if (rewardType>=3000&&rewardType<4000) {//滑冰鞋
				// Example: id 3002 unlocks SkateInfos[2] at level 1; ids 2000 to 2999 and 4000 or
				// more fall through to the weapon branch.
				int num = rewardType%1000;
				GameDataMng.UserInfo.SkateInfos[num].isUnlock = true;
				GameDataMng.UserInfo.SkateInfos[num].level = 1;
			}
			else {//武器
				int num = rewardType % 1000;
				UserInfoUtil.AddWeapon(WeaponInfo.Create(num));
			}
			// The draw-star state is entered from the save callback, while ShowCommon is called
			// right away without waiting for it.
			UserInfoUtil.Save(
			delegate {
				UIStateManager.share.ToStateDrawStar();
			});
			UIStateManager.share.ShowCommon (true);
		}		
	}
}
