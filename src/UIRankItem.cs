/*
 * Fills one leaderboard row from an SRankItem. Init first runs Start to cache the row's widgets,
 * then sets the portrait, name, rank and score, and picks the flag and medal sprites. The flag
 * starts as "Number3" and becomes "Number2" for the local player's own entry. Ranks 1 to 3 replace
 * either with "Number1" at decreasing alpha and add a gold, silver or bronze medal.
 */
using UnityEngine;
using Sirius.Protocol;

public class UIRankItem : MonoBehaviour
{
	public StateHomePage parent;

	private UISprite portrait;
	private UISprite medal;
	private UILabel nickname;
	private UILabel score;
	private UILabel rank;
	private GameObject flag;
	private GameObject selectOne;
    /// <summary>
    /// This guard lets Start run only once, whether Init or Unity calls it first, so a later Unity
    /// Start cannot reset the flag that Init chose.
    /// </summary>
    private bool m_start = false;

	// Use this for initialization
	void Start ()
	{
        if (m_start)
        {
            return;
        }
        m_start = true;
		GameObject data_icon = GenericHelper.FindChildByName(gameObject, "Medal", true);
		GameObject data_nickname = GenericHelper.FindChildByName(gameObject, "Name", true);
		GameObject data_rank = GenericHelper.FindChildByName(gameObject, "PeopleNo", true);
        flag = GenericHelper.FindChildByName(data_rank, "Sprite", true);
		GameObject data_score = GenericHelper.FindChildByName(gameObject, "Number", true);
		GameObject data_medal = GenericHelper.FindChildByName(gameObject, "NumberPicture", true);

        selectOne = GenericHelper.FindChildByName(gameObject, "Numberselect", true);
		
		portrait = data_icon.GetComponent<UISprite>();
		nickname = data_nickname.GetComponent<UILabel>();
		rank = data_rank.GetComponent<UILabel>();
		score = data_score.GetComponent<UILabel>();
		medal = data_medal.GetComponent<UISprite>();
        // The selection highlight is off by default; SetChooseCurrent switches it on or off.
        selectOne.SetActive(false);
        flag.GetComponent<UISprite>().spriteName = "Number3";
        flag.SetActive(true);	
	}
	
	public void Init (SRankItem rankinfo)
	{
        Start();
		portrait.spriteName = rankinfo.IconName;
		nickname.text = rankinfo.DispName;
		rank.text = rankinfo.Rank.ToString();
		score.text = rankinfo.Score.ToString();

        if (rankinfo.Uid == GameDataMng.UserInfo.SUserId)
        {
            flag.GetComponent<UISprite>().spriteName = "Number2";
        }

		// This check comes after the own-player test, so a top-three rank replaces the "Number2"
		// flag.
		if ( rankinfo.Rank == 1 )
		{
			medal.spriteName = "GoldMedal";
			flag.GetComponent<UISprite>().spriteName = "Number1";
		}
		else if ( rankinfo.Rank == 2 )
		{
            flag.GetComponent<UISprite>().spriteName = "Number1";
            // Ranks 2 and 3 use the same flag sprite as rank 1, but at lower opacity.
            flag.GetComponent<UISprite>().alpha = 0.6078431f;
			medal.spriteName = "SilverMedal";
		}
		else if ( rankinfo.Rank == 3 )
		{
            flag.GetComponent<UISprite>().spriteName = "Number1";
            flag.GetComponent<UISprite>().alpha = 0.3529412f;
			medal.spriteName = "BronzeMedal";
		}
		else
		{
			// Ranks outside 1 to 3 get no medal sprite.
			medal.spriteName = string.Empty;
		}
		
	}

	public void SetChooseCurrent( bool enable )
	{
        // Needs Start to have run, because selectOne is only assigned there.
        selectOne.SetActive(enable);
	}
}
