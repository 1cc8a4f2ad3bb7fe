/*
 * Keeps a local ranked list for each leaderboard, saved to and loaded from the rankinfo file.
 * Create restores the saved lists or starts empty. It then fills every empty board from
 * Leaderboard.Office up to index 3 with 50 generated entries. RefreshLeaderboard replaces a board
 * when the server's reply carries a non-empty list. GetLeaderboard merges the current user's
 * record into a board, updates the user's stored rank and calls UserInfoUtil.Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Thrift;
using Thrift.Protocol;
using Sirius.Protocol;

public class ServerInfo
{
	private Dictionary<Leaderboard, List<SRankItem>> AllLeaderboard;

	public void Save()
	{
		GameSaveLoadMng.saveBytesToFile(TSirius.SerializeObject(AllLeaderboard), "rankinfo");
	}

	public List<SRankItem> GetLeaderboard(Leaderboard t)
	{
		// Throws if no list exists for t; Create adds lists only from Leaderboard.Office upward.
		List<SRankItem> rankItemList = AllLeaderboard[t];
		// Index into UserInfo.rankInfos, one below the enum value.
		int rankType = (int)t - 1;

		if (GameDataMng.UserInfo != null)
		{
			SRankItem uitem = GameDataMng.UserInfo.GetRank(t);
			int uindex = rankItemList.FindIndex(x => x.Uid == uitem.Uid);
			if (uindex >= 0)
			{
				// An equal or higher stored score leaves the list as it is and skips the save.
				if (rankItemList[uindex].Score >= uitem.Score)
				{
					return rankItemList; //the user record is better than the current one
				}
				else
				{
					rankItemList.RemoveAt(uindex); //remove the old record
				}
			}
			//find the insert position
			uindex = rankItemList.FindIndex(x => x.Score < uitem.Score);
			if (uindex < 0)
			{
				// Below every entry, the user is appended with Rank equal to its index, but the
				// stored rank is set to 10000.
				uitem.Rank = rankItemList.Count;
				GameDataMng.UserInfo.rankInfos[rankType].Rank = 10000;
				rankItemList.Add(uitem);
			}
			else
			{
				rankItemList.Insert(uindex, uitem);
				GameDataMng.UserInfo.rankInfos[rankType].Rank = uindex;
				//reset the rank number
				for (int i = uindex; i < rankItemList.Count; ++i)
				{
					rankItemList[i].Rank = i;
				}
			}

			UserInfoUtil.Save(null);
		}
		return rankItemList;
	}

	public void RefreshLeaderboard(Leaderboard t)
	{
		CommDictParam param = new CommDictParam();
		param.AddParam("uid", GameDataMng.UserInfo == null ? "null" : GameDataMng.UserInfo.SUserId);
		param.AddParam("st", 0);
		param.AddParam("end", 50);
		param.AddParam("tbl", (int)t);
		// The callback runs when the reply arrives; a missing or empty list leaves the cached
		// board unchanged.
		QueryManager.instance.Query("RankGetRange", param, (x) =>
			{
				Debug.Log("rank get return " + x.Err_msg + " || " + TSirius.ToString(x.Ret_obj));
				if (x.Ret_obj != null)
				{
					var rankItemList = x.Ret_obj as List<SRankItem>;
					if (rankItemList != null && rankItemList.Count > 0)
					{
						AllLeaderboard[t] = rankItemList;
					}
				}
			}, typeof(List<SRankItem>));
	}

	public void RefreshAllLeaderboard()
	{
		for (Leaderboard i = (Leaderboard)0; (int)i < 4; ++i)
		{
			RefreshLeaderboard(i);
		}
	}

	public void CommitFakedData()
	{
		for (Leaderboard i = Leaderboard.Office; (int)i < 4; ++i)
		{
			foreach (var item in AllLeaderboard[i])
			{
				CommDictParam param = new CommDictParam();
				param.AddParam("uid", item.Uid);
				param.AddParam("nick", item.DispName);
				param.AddParam("icon", item.IconName);
				param.AddParam("tbl", (int)i);
				// Each entry is committed with a random score from 100 to 5999, because the
				// integer Random.Range excludes its upper bound.
				param.AddParam("score", UnityEngine.Random.Range(100, 6000));
				QueryManager.instance.Query("RankCommit", param, (x) =>
					{
						Debug.Log("rank commit return " + x.Err_msg);
					}, null);
			}

		}
	}

	public static ServerInfo Create()
	{
		ServerInfo info = new ServerInfo();

		byte[] bytes = GameSaveLoadMng.loadBytesFromFile("rankinfo");
		if (bytes != null)
		{
			try
			{
				// Unreadable data is ignored, and the check below then starts from an empty
				// dictionary.
				info.AllLeaderboard = TSirius.DesirializeObject<Dictionary<Leaderboard, List<SRankItem>>>(bytes);
			}
			catch (Exception)
			{

			}
		}

		if (info.AllLeaderboard == null)
			info.AllLeaderboard = new Dictionary<Leaderboard, List<SRankItem>>();

		var nicknames = GenericHelper.ReadCSV("documents/nicknames");
		string[] iconNameArray = { "girl2", "girl4", "girl5" };
		for (Leaderboard i = Leaderboard.Office; (int)i < 4; ++i)
		{
			if (!info.AllLeaderboard.ContainsKey(i))
				info.AllLeaderboard[i] = new List<SRankItem>();
			List<SRankItem> rankItemList = info.AllLeaderboard[i];
			if (rankItemList.Count == 0)
			{
				for (int j = 0; j < 50; ++j)
				{
					// Uid is a base64 GUID with its padding removed; the score ranges from 0 to
					// 5000.
					SRankItem item = new SRankItem()
					{
						Uid = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('='),
						DispName = Utility.GetRandomName(nicknames),
						IconName = iconNameArray[UnityEngine.Random.Range(0, iconNameArray.Length)],
						Score = UnityEngine.Random.Range(0, 5001),
					};
					rankItemList.Add(item);
				}
				// Subtracting x1's score from x2's sorts by descending score, and ranks are then
				// numbered from 0.
				rankItemList.Sort((x1, x2) => x2.Score - x1.Score);
				for (int j = 0; j < rankItemList.Count; ++j)
				{
					rankItemList[j].Rank = j;
				}
			}
		}

		return info;
	}
}
