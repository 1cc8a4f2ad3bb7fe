/*
 * Decoration screen that shows one frame per equipment trough and the player's crystal ball count.
 * Start scales every child whose name contains AnchorScale, hides the two guide objects and calls
 * Init. Init finds and wires the buttons, then builds the trough frames. InitDecoration maps each
 * trough key to its equipped DecorationInfo, or to null for an empty trough, and clones the Frame
 * template into the grid for each mapping. RefreshItem later reuses that mapping to update the
 * frames in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateDecoration : SceneState
{
    GameObject backButton;
    GameObject treasureButton;
    GameObject decoButton;
    GameObject decorationFrame;
    GameObject grid;
    GameObject ballNum;
    GameObject guide1;
    GameObject guide2;
    GameObject decoration;
    
    /// <summary>
    /// Trough key to the frame component created for it, so RefreshItem can reach a frame without
    /// searching the grid.
    /// </summary>
    Dictionary<int, DecorationItem> decoItems = new Dictionary<int, DecorationItem>();
    Dictionary<int, int> equipTrough = new Dictionary<int, int>();
    Dictionary<int, DecorationInfo> decoInfos = new Dictionary<int, DecorationInfo>();
    /// <summary>
    /// Trough key to equipped decoration, with null marking an empty trough. Built in
    /// InitDecoration and read by RefreshItem.
    /// </summary>
    Dictionary<int, DecorationInfo> troughToInfos = new Dictionary<int, DecorationInfo>();

	void Start()
	{
        GameObject[] scales = GenericHelper.FindChildrenByPartName(gameObject, "AnchorScale");
		foreach (GameObject go in scales) {
			GenericHelper.IpadScale(go, false);			
		}

        decoration = GenericHelper.FindChildByName(gameObject, "Decoration");
        guide1 = GenericHelper.FindChildByName(gameObject, "Guide1");
        guide2 = GenericHelper.FindChildByName(gameObject, "Guide2");
        decoration.SetActive(true);

        // The guide objects may be absent, so each is checked before it is hidden.
        if (guide1)
        {
            guide1.SetActive(false);
        }
        if (guide2)
        {
            guide2.SetActive(false);
        }

		Init();

		UIStateManager.share.ShowCommon (true);
    }

    void FinishGuide()
    {
        if (guide1)
        {
            guide1.SetActive(false);
        }
        if (guide2)
        {
            guide2.SetActive(false);
        }
        decoration.SetActive(true);

        Init();
    }

	public void Init()
	{
        backButton = GenericHelper.FindChildByName(gameObject, "ReturnBtn");
        treasureButton = GenericHelper.FindChildByName(gameObject, "GetTreasureBox");
        decoButton = GenericHelper.FindChildByName(gameObject, "EnterDecorationBtn");

        decorationFrame = GenericHelper.FindChildByName(gameObject, "Frame");
        grid = GenericHelper.FindChildByName(gameObject, "Grid");
        ballNum = GenericHelper.FindChildByName(gameObject, "ballNum");
        
        // Button event
        UIEventListener.Get(backButton).onClick = (go) => { OnBack(); };
        UIEventListener.Get(treasureButton).onClick = (go) => { OnEnterTreasureBox(); };
        UIEventListener.Get(decoButton).onClick = (go) => { OnEnterDecorationAll(); };

        InitDecoration();
    }

    void InitDecoration()
    {
        // The crystal ball label is set here and again in RefreshItem.
        ballNum.GetComponent<UILabel>().text = GameDataMng.UserInfo.CrystalBall.ToString();

        equipTrough = GameDataMng.UserInfo.EquipTrough;
        decoInfos = GameDataMng.UserInfo.decorationInfos;
        foreach ( var info in equipTrough )
        {
            // A trough value of 0 means nothing is equipped. Any other value must be a key of
            // decorationInfos, or the indexer throws KeyNotFoundException.
            if (info.Value == 0)
            {
                DecorationInfo di = null;
                troughToInfos.Add(info.Key, di);
            }
            else
            {
                troughToInfos.Add(info.Key, decoInfos[info.Value]);
            }
        }

        foreach (var trough in troughToInfos)
        {
            // Frame is the template; each trough gets its own active clone under the grid.
            var child = NGUITools.AddChild(grid, decorationFrame);
            child.SetActive(true);
            DecorationItem decoItem = child.AddComponent<DecorationItem>();
            decoItem.Init(trough.Key, trough.Value);
            decoItems.Add(trough.Key, decoItem);
        }
    }

    void OnBack()
    {
        Background.share.PlayReverseCloud();
        UIStateManager.share.ToStateHomePage();
    }

    void OnEnterTreasureBox()
    {
        UIStateManager.share.ToStateTreasure();
        UIStateManager.share.ShowCommon(false);
    }

    void OnEnterDecorationAll()
    {
        UIStateManager.share.ToStateFragment();
        GameRuntimeData.enterType = EnterType.enterButton;
    }

    public void RefreshItem()
    {
        foreach (var item in troughToInfos )
        {
            // Trough 0 and empty troughs are skipped, so an empty frame keeps whatever it showed
            // before. The mapping itself is not rebuilt from EquipTrough here.
            if(item.Key != 0 && item.Value != null)
            {
                decoItems[item.Key].Init(item.Key, item.Value);
            }
        }
        ballNum.GetComponent<UILabel>().text = GameDataMng.UserInfo.CrystalBall.ToString();
    }
}
