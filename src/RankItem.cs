/*
 * Fills one leaderboard row. Start finds the row's child widgets by name once, guarded by mStart.
 * Init calls Start directly, so a row created and filled in the same frame has its references
 * before SetRankInfor runs. SetRankInfor treats Rank as zero-based: ranks 0 to 2 show a medal
 * sprite, and later ranks show Rank + 1 as text, with "50+" above 50. Later ranks also get a
 * second bar texture unless the row is the player's own bar. Score, icon and display name are
 * written last.
 */
using System;
using Sirius.Protocol;
using UnityEngine;


/// <summary>
/// 排行榜项数据管理
/// </summary>
public class RankItem : MonoBehaviour
{
    /// <summary>
    /// Keeps Start to a single run, since Unity calls it again after Init has already called it.
    /// </summary>
    bool mStart = false;
    private GameObject rankBar;
    private GameObject rankLabel;
    private GameObject rankSprite;
    private GameObject rankIcon;
    private GameObject rankName;
    private GameObject rankScore;

	// Use this for initialization
    void Start ()
	{
        if (mStart)
            return;
        mStart = true;

        rankBar = gameObject;
        rankLabel = GenericHelper.FindChildByName(gameObject, "PlayerRankLabel", true);
        rankSprite = GenericHelper.FindChildByName(gameObject, "PlayerRankSpirte", true);
        rankIcon = GenericHelper.FindChildByName(gameObject, "PlayerIcon", true);
        rankName = GenericHelper.FindChildByName(gameObject, "PlayerName", true);
        rankScore = GenericHelper.FindChildByName(gameObject, "PlayerSorce", true);
        
	}

    /// <summary>
    /// 初始化 
    /// </summary>
    /// <param name="info"></param>
    public void Init(SRankItem info)
    {
        Start();
        if (info != null)
        {
            SetRankInfor(info);
        }
    }

    /// <summary>
    /// 动态设置排名数据
    /// </summary>
    /// <param name="info">SRankItem</param>
    public void SetRankInfor(SRankItem info)
    {
        if (info == null)
        {
            return;
        }

        // Example: Rank 3 shows "4", and Rank 60 shows "50+".
        if (info.Rank > 2)
        {
            // Loaded from Resources on every call for ranks above 2.
            var rankBgSprite = Resources.Load("UI/Common/RankBar2") as Texture;
            rankLabel.SetActive(true);
            rankSprite.SetActive(false);
            rankLabel.GetComponent<UILabel>().text = (info.Rank + 1).ToString();
            // The player's own bar, found by its object name, keeps its existing texture.
            if (!rankBar.name.Equals("RankBarPlayer"))
            {
                rankBar.GetComponent<UITexture>().mainTexture = rankBgSprite;
            }
      
            if (info.Rank > 50)
            {
                rankLabel.GetComponent<UILabel>().text = "50+";
            }
        }
        else
        {
            rankLabel.SetActive(false);
            rankSprite.SetActive(true);
            rankSprite.GetComponent<UISprite>().spriteName = GetRankSprName(info.Rank);
        }

        rankScore.GetComponent<UILabel>().text = info.Score.ToString();
        rankIcon.GetComponent<UISprite>().spriteName = info.IconName;
        rankName.GetComponent<UILabel>().text = info.DispName;
    }

    /// <summary>
    /// 获取排名标识
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    private string GetRankSprName(int rank)
    {
        switch (rank)
        {
            case 0:
                return "first";
            case 1:
                return "second";
            case 2:
                return "third";
            default:
                return null;
        }
    }
}
