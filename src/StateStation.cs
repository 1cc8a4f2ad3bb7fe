/*
 * Shows the infinite-mode map list: one row per StageInfiniteMissionConfigs entry, cloned from a
 * template into the grid. A start button leads to the prepare screen and a back button to mode
 * select. Awake publishes the instance in share.
 */
using UnityEngine;

using System.Collections.Generic;

[AddComponentMenu("UI/State Station")]
public class StateStation : SceneState
{
    public static StateStation share;

    GameObject grid;
    GameObject mapPrefab;
    GameObject btnStartGame;
    GameObject btnBack;

    int selectMapId;
    public int SelectMapId
    {
        get
        {
            return this.selectMapId;
        }
        set
        {
            this.selectMapId = value;
        }
    }

    // Use this for initialization

    void Awake()
    {
        share = this;
    }

    void Start()
    {
        this.gameObject.SetActive(true);

        UIStateManager.share.ShowCommon(true);
        UIStateManager.share.SetMusicAndVoice();
        Init();
    }

    private void Init()
    {
        // Starts from the map the player last chose, stored in user data.
        this.SelectMapId = GameDataMng.UserInfo.StageIdSelected;

        mapPrefab = GenericHelper.FindChildByName(this.gameObject, "ItemTemplate", true);
        grid = GenericHelper.FindChildByName(this.gameObject, "Grid", true);
        btnStartGame = GenericHelper.FindChildByName(this.gameObject, "BtnStartGame", true);
        btnBack = GenericHelper.FindChildByName(this.gameObject, "BtnBack", true);

        ShowMap();

        UIEventListener.Get(btnStartGame).onClick = (new UIEventListener.VoidDelegate(StartGame));

        // Back gets its handler only once the guide is finished; before that, this screen wires
        // nothing to it.
        if (GameDataMng.UserInfo.finishGuide)
        {

            UIEventListener.Get(btnBack).onClick = (new UIEventListener.VoidDelegate(BackButton));
        }
    }

    private void ShowMap()
    {
        foreach (KeyValuePair<int, StageMissionConfig> i in GameDataMng.GameInfo.StageInfiniteMissionConfigs)
        {
            GameObject go = NGUITools.AddChild(grid, mapPrefab);
            StageMap sm = (go.GetComponent(typeof(StageMap))) as StageMap;
            sm.init(i.Value);
            go.SetActive(true);
        }
    }

    void BackButton(GameObject go)
    {
        UIStateManager.share.ShowCommon(true);
        UIStateManager.share.ToStateChooseMode();
    }

    void StartGame(GameObject go)
    {
        // Plays the cloud transition before changing to the prepare screen.
        Background.share.PlayForwardCloud();
        
        UIStateManager.share.ShowCommon(true);
        UIStateManager.share.ToStatePrepare();
    }
}
