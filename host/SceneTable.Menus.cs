// The scene table, menus: GameStart (sign-in) and MainMenu with their panels and prefabs.
using UnityEngine;

public static partial class SceneTable
{
    static void GameStart()
    {
        var start = Root<GameStartManager>("GameStartManager");
        start.gameObject.AddComponent<AudioSource>();
        Children(start.panelAccount, "Anchorbottom/btnDice", "Anchorbottom/BtnIcon", "Anchorbottom/btnEnter", "Anchorbottom/InputAccount",
            "Anchorbottom/Icon", "PnlLogin/LInputAccount", "PnlLogin/LInputPassword", "PnlLogin/LoginObj", "PnlLogin/LBtnReg",
            "PnlLogin/LBtnLogin", "Tencent/SpriteQQ", "Tencent/SpriteWeChat");
    }

    static void MainMenu() { Root<MainMenuManager>("MainMenuManager"); }

    static void MenuPrefabs()
    {
        EngineHost.RegisterPrefab("UI/Prefab/pfMainMenu_Portrait", MainMenuUI);
    }

    // pfMainMenu_Portrait: UIStateManager, Background and the 27 panel templates with their states.
    static void MainMenuUI(GameObject ui)
    {
        ui.AddComponent<UIStateManager>();
        ui.transform.Find("Background").gameObject.AddComponent<Background>();
        Panel<StateLoading>(ui, "panel_Loading");
        Panel<StateComicShow>(ui, "panel_ComicShow", "Caricature1", "-Caricature2", "-Caricature3", "-Caricature4");
        Panel<StateNotice>(ui, "panel_Notice", "NextVersionTime");
        Panel<StateMainMenu>(ui, "panel_MainMenu");
        Panel<StateHomePage>(ui, "panel_HomePage", "-Guide1/buttonknow", "-Guide2", "MainMenu/PlayerIcon", "MainMenu/PivotOfRole",
            "MainMenu/RolePiot", "MainMenu/locked", "MainMenu/ButtonLeft", "MainMenu/ButtonRight", "MainMenu/ButtonBuyRole/Label",
            "MainMenu/ButtonBuyRole/Sprite1", "MainMenu/fx_ui_unlock_y", "MainMenu/Button - ToStageFinite/Stage", "m_buttonRoleInfor/SpriteCap",
            "MainMenu/InforName", "MainMenu/InforLV", "MainMenu/InforRole", "m_enterShop/Icon", "m_enterRank/RankLabel", "m_enterRank/Message",
            "MainMenu/ButtonDecoration/Message", "MainMenu/ButtonActivity", "MainMenu/Button - EnterTask/Message", "MainMenu/Button - Skate",
            "m_buttonTreasure/Message", "m_enterMission/LabelMessage", "m_enterMission/Message");
        Panel<UIMainCommon>(ui, "panel_Common", "Energy/Button - Energy/Label", "Energy/Button - Energy/label - cd",
            "Energy/Button - Energy/fx_ui_buy01", "Energy/ExclusivePower/Label", "Button - Golden/fx_ui_buy01", "Button - Diamond/fx_ui_buy01");
        Panel<StateChooseMode>(ui, "panel_ChooseMode", "AnchorScale/InfiniteMode", "AnchorScale/FiniteMode", "AnchorScale/ButtonReturn");
        Panel<StatePrepare>(ui, "Panel_Prepare", "AnchorScale/ButtonReturn", "AnchorScale/ButtonStart", "AnchorScale/BottomRandomSkill",
            "AnchorScale/Grid/-Template_Item", "Test");
        Panel<StateSetting>(ui, "panel_Setting", "AnchorScale/ButtonMusic/MusicON", "AnchorScale/ButtonVoice/VoiceON",
            "AnchorScale/ButtonDiamond", "AnchorScale/ClearUserInfo");
        var shop = Panel<StateShop>(ui, "panel_Shop");
        shop.GetComponent<StateShop>().weaponUpgrade.name = "panel-WeaponUpgrade";
        Build(shop, "AnchorScale/Button - Return", "-Guide1", "-Guide2/buttonknow", "Button - Left", "Button - Right", "PosCenter", "PosLeft",
            "PosRight", "Locations", "-Location", "Weaponshop", "WeaponName", "panel-WeaponUpgrade/Button - Upgrade",
            "panel-WeaponUpgrade/Button - Lock", "panel-WeaponUpgrade/Button - Weapon/costLabel", "panel-WeaponUpgrade/Button - Weapon/costSprite",
            "panel-WeaponUpgrade/fx_ui_unlock", "panel-WeaponUpgrade/Button - Equipment", "panel-WeaponUpgrade/SpriteMax",
            "panel-WeaponUpgrade/Button - ToStateFinite/Stage", "panel-WeaponUpgrade/Spritepromotion", "panel-WeaponUpgrade/SpriteOKbg",
            "panel-WeaponUpgrade/EffectLabel", "panel-WeaponUpgrade/ShootRateLabel", "panel-WeaponUpgrade/Progress Bar1",
            "panel-WeaponUpgrade/UpgradeLabel", "panel-WeaponUpgrade/UpgradeSprite", "panel-WeaponUpgrade/LevelLabel",
            "panel-WeaponUpgrade/WeaponDescription", "panel-WeaponUpgrade/ScoreAddLabel");
        Panel<StateCharge>(ui, "panel_Charge", "Tip", "AnchorScale/Button - Return", "AnchorScale/Button - BuyGolden", "AnchorScale/Button - BuyDiamond",
            "AnchorScale/Button - BuyExperience", "AnchorScale/UIGrid/-Template_Item/pIcon", "AnchorScale/UIGrid/Template_Item/pName",
            "AnchorScale/UIGrid/Template_Item/money", "AnchorScale/UIGrid/Template_Item/price", "AnchorScale/UIGrid/Template_Item/Discount/Label",
            "AnchorScale/UIGrid/Template_Item/Button - Sell", "AnchorScale/UIGrid/Template_Item/Labelcharge");
        Panel<StateMission>(ui, "panel_Mission", "AnchorScale/Button - Return", "AnchorScale/Grid/-Template_Item/MissionNumber",
            "AnchorScale/Grid/Template_Item/Foreward1", "AnchorScale/Grid/Template_Item/MissionContent", "AnchorScale/Grid/Template_Item/MissionTime",
            "AnchorScale/Grid/Template_Item/underway", "AnchorScale/Grid/Template_Item/ButtonReward", "AnchorScale/Grid/Template_Item/ButtonGo",
            "mRoot/buttonAll", "mRoot/TreasureContent", "mRoot/-ComposeDecoration/DecorationUI", "mRoot/ComposeDecoration/ToStateDecoration");
        Panel<StateRank>(ui, "panel_Rank", "AnchorScale/-RankBar", "AnchorScale/Office", "AnchorScale/Lab", "AnchorScale/Gymnasium", "AnchorScale/Grid",
            "AnchorScale/BtnReturn", "AnchorScale/RewardBtn", "AnchorScale/RankBarPlayer", "mRoot/buttonAll", "mRoot/TreasureContent",
            "mRoot/-ComposeDecoration/DecorationUI", "mRoot/ComposeDecoration/ToStateDecoration");
        Panel<StateStation>(ui, "panel_Stage", "-ItemTemplate", "Grid", "BtnStartGame", "BtnBack");
        Panel<StateTreasure>(ui, "panel_Treasure", "-Guide1", "-Guide2/buttonknow", "AnchorScale/Button - Return", "mRoot",
            "AnchorScale/UIGrid/-Template/Template_Item", "AnchorScale/UIGrid/Template/Template_Treasure");
        Panel<StateDecoration>(ui, "panel_Decoration", "AnchorScale/Decoration", "-Guide1", "-Guide2", "AnchorScale/ReturnBtn",
            "AnchorScale/GetTreasureBox", "AnchorScale/EnterDecorationBtn", "AnchorScale/Frame", "AnchorScale/Grid", "AnchorScale/ballNum");
        Panel<StateFragment>(ui, "panel_Fragment", "AnchorScale/-ItemFragment", "AnchorScale/Scroll View/Grid", "AnchorScale/DecorationNum",
            "AnchorScale/BackBtn", "AnchorScale/Normal", "AnchorScale/Legend", "AnchorScale/CrystalBallNum", "AnchorScale/GetTreasureBox",
            "GuidePosition");
        Panel<StateAttendance>(ui, "panel_Attendance");
        Panel<StateCharacterUp>(ui, "panel_CharacterUpgrade");
        Panel<StateHappyTime>(ui, "panel_HappyTime");
        Panel<StateActivity>(ui, "Panel_WonderfulActivity");
        Panel<StateTask>(ui, "panel_Task");
        Panel<StateStage>(ui, "panel_StateChallenge");
        Panel<StagePrepare>(ui, "panel_StagePrepare");
        Panel<StateStarReward>(ui, "panel_StarReward");
        Panel<StateDrawStar>(ui, "panel_DrawStarReward");
        Panel<StateSkate>(ui, "panel_Skate");
    }

    // The panel template named after a UIStateManager field, carrying state T, with named children built
    // by paths; a part starting with '-' is made inactive.
    static GameObject Panel<T>(GameObject ui, string field, params string[] paths) where T : Component
    {
        var panel = ui.transform.Find(field).gameObject;
        panel.AddComponent<T>();
        Build(panel, paths);
        return panel;
    }

    static void Build(GameObject parent, params string[] paths)
    {
        foreach (var path in paths)
        {
            var t = parent.transform;
            foreach (var part in path.Split('/'))
            {
                t = t.Find(part.TrimStart('-'));
                if (part[0] == '-') t.gameObject.SetActive(false);
            }
        }
    }
}
