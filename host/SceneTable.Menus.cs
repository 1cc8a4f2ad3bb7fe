// The scene table, menus: GameStart (sign-in) and MainMenu with their panels and prefabs.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
    /// <summary>
    /// The account panel moves under the inactive Panels holder beside it before Build runs on it.
    /// </summary>
    static void GameStart()
    {
        var start = Root<GameStartManager>("GameStartManager");
        Hold(start.panelAccount);
        Build(start.panelAccount, "Anchorbottom/{btnDice,BtnIcon,btnEnter,InputAccount,Icon}",
            "-PnlLogin/{LInputAccount,LInputPassword,LoginObj,LBtnReg,LBtnLogin}", "Tencent/{SpriteQQ,SpriteWeChat}");
    }

    /// <summary>
    /// Only the manager root is set up here; the menu's panels come from the pfMainMenu_Portrait
    /// builder that MenuPrefabs registers.
    /// </summary>
    static void MainMenu() { Root<MainMenuManager>("MainMenuManager"); }

    /// <summary>
    /// Each registration pairs a resource path with a builder that receives that prefab's
    /// GameObject; most of them only call Build through Prefab.
    /// </summary>
    static void MenuPrefabs()
    {
        EngineHost.RegisterPrefab("UI/Prefab/pfMainMenu_Portrait", MainMenuUI);
        Prefab("UI/Prefab/UIprefab/Panel - Confirm", "Button - Confirm", "Button - Cancel", "Label - Confirm");
        Prefab("UI/Prefab/GuideArrow", "Content");
        Prefab("UI/Prefab/GuideMask", "Texture");
        Prefab("UI/Prefab/UIprefab/Panel - GetShowContent", "Collierbg", "Grid", "-SpriteItem/{Sprite,Label}");
        // The UIToggle goes on after Build, on the ToggleButton node that the second path names
        // under UpdateBtn.
        EngineHost.RegisterPrefab("UI/Prefab/UIprefab/Panel - ShowDecorationInfo", go =>
        {
            Build(go, "AnchorScale/{Icon,NameLabel,LvLabel,LvLabelAdd,Arrow,DescriptionLabel1,DescriptionLabel2}",
            "AnchorScale/UpdateBtn/{CurCommonNum/ToggleButton,CurFragmentNum/SpriteCrystal,NeedFragmentNum/SpriteCrystal}",
            "AnchorScale/{CrystalBallNum,EquipBtn,FullLvDescriptionLabel,MoreFrame/{MoreFrameUse,-RemainderNum},Cover,EquipLabel,Point,-FlagMax,Frame}",
            "AnchorScale/{CrystalBallTotal,-fx_ui_upup,ballNum}");
            Node(go, "AnchorScale/UpdateBtn/CurCommonNum/ToggleButton").AddComponent<UIToggle>();
        });
        // AddComponent returns a component on go, so Build works on the prefab's own root.
        EngineHost.RegisterPrefab("UI/Prefab/UIprefab/PanelEnergyFinite", go => Build(go.AddComponent<EnergyFiniteBuy>().gameObject, "ButtonReturn", "ButtonBuy"));
        Prefab("UI/Prefab/TreasureBox", "{-fx_ui_treasure00,-fx_ui_treasure01,-fx_ui_treasure02,-fx_ui_treasure03}");
        Prefab("UI/Prefab/Test1", "Info", "Name");
    }

    /// <summary>
    /// This is shorthand for a builder that does nothing but Build the given paths on the prefab's
    /// root.
    /// </summary>
    static void Prefab(string path, params string[] paths) { EngineHost.RegisterPrefab(path, go => Build(go, paths)); }

    // pfMainMenu_Portrait: UIStateManager, Background and the 27 panel templates with their states.
    static void MainMenuUI(GameObject ui)
    {
        // UIStateManager sits on the UI root, the same object under which Panel looks up each
        // template by its field name.
        ui.AddComponent<UIStateManager>();
        ui.transform.Find("Background").gameObject.AddComponent<Background>();
        Build(ui, "Background/Main", "Background/-RoleInfoBG");
        // One subtree is shared by the Mission, Rank and Treasure panels, each of which passes it
        // among its own paths.
        const string treasure = "mRoot/{buttonAll,TreasureContent/{SmallBackGround,BigBackGround}/Spritebg,-ComposeDecoration/{DecorationGrid/DecorationUI,ToStateDecoration}}";
        Panel<StateLoading>(ui, "panel_Loading");
        Panel<StateComicShow>(ui, "panel_ComicShow", "Caricature1", "-Caricature2", "-Caricature3", "-Caricature4");
        Panel<StateNotice>(ui, "panel_Notice", "NextVersionTime");
        Panel<StateMainMenu>(ui, "panel_MainMenu");
        var home = Panel<StateHomePage>(ui, "panel_HomePage", "-Guide1/buttonknow", "-Guide2", "m_buttonRoleInfor/SpriteCap", "m_enterShop/Icon",
            "m_enterRank/{RankLabel,Message}", "m_buttonTreasure/Message", "m_enterMission/{LabelMessage,Message}",
            "MainMenu/{PlayerIcon,PivotOfRole,RolePiot,locked,ButtonLeft,ButtonRight,ButtonBuyRole/{Label,Sprite1},fx_ui_unlock_y}",
            "MainMenu/{Button - ToStageFinite/Stage,InforName,InforLV,InforRole,ButtonDecoration/Message,ButtonActivity,Button - EnterTask/Message,Button - Skate}");
        // The eight buttons move under the panel's MainMenu child and keep their local position,
        // rotation and scale. Each must sit directly under the panel at this point, or Find
        // returns null and SetParent throws. Build runs first, and its paths such as
        // m_enterShop/Icon address them at panel level.
        foreach (var button in new[] { "m_enterMission", "m_enterShop", "m_enterHappyTime", "m_enterSettings", "m_enterRank", "m_buttonRoleInfor", "m_enterStage", "m_buttonTreasure" })
            home.transform.Find(button).SetParent(home.transform.Find("MainMenu"), false);
        Panel<UIMainCommon>(ui, "panel_Common", "Energy/Button - Energy/{Label,label - cd,fx_ui_buy01}", "Energy/ExclusivePower/Label",
            "Button - Golden/fx_ui_buy01", "Button - Diamond/fx_ui_buy01");
        Panel<StateChooseMode>(ui, "panel_ChooseMode", "AnchorScale/{InfiniteMode,FiniteMode,ButtonReturn}");
        Panel<StatePrepare>(ui, "Panel_Prepare", "AnchorScale/{ButtonReturn,ButtonStart,BottomRandomSkill,-BottomBuyAdd/TextLabel}", "Test",
            "AnchorScale/Grid/-Template_Item/{Name,Content,Number,PlayerNumber,WishButton,Image,ButtonItem,Reward,BuyingAmount,FX_ui_buy03,MutiplyLabel,Sprite}");
        Panel<StateSetting>(ui, "panel_Setting", "AnchorScale/{ButtonMusic/MusicON,ButtonVoice/VoiceON,ButtonDiamond,ClearUserInfo}");
        var shop = Panel<StateShop>(ui, "panel_Shop");
        // StateShop's weaponUpgrade field is the panel-WeaponUpgrade child its Init finds by name.
        shop.GetComponent<StateShop>().weaponUpgrade.name = "panel-WeaponUpgrade";
        // Build comes after the rename, so its panel-WeaponUpgrade paths address the weaponUpgrade
        // object under its new name.
        Build(shop, "AnchorScale/Button - Return", "-Guide1", "-Guide2/buttonknow", "{Button - Left,Button - Right,PosCenter,PosLeft,PosRight,Locations,-Location}",
            "{Weaponshop,WeaponName}", "panel-WeaponUpgrade/{Button - Upgrade,Button - Lock,Button - Weapon/{costLabel,costSprite},fx_ui_unlock,SpriteMax}",
            "panel-WeaponUpgrade/{Button - ToStateFinite/Stage,Spritepromotion,SpriteOKbg/-Button - Equipment,EffectLabel,ShootRateLabel,Progress Bar1,UpgradeLabel}",
            "panel-WeaponUpgrade/{UpgradeSprite,LevelLabel,WeaponDescription,ScoreAddLabel}");
        Panel<StateCharge>(ui, "panel_Charge", "-Tip", "AnchorScale/{Button - Return,Button - BuyGolden,Button - BuyDiamond,Button - BuyExperience}",
            "AnchorScale/UIGrid/-Template_Item/{pIcon,pName,money,price,Discount/Label,Button - Sell,Labelcharge}");
        Panel<StateMission>(ui, "panel_Mission", "AnchorScale/Button - Return", treasure,
            "AnchorScale/Grid/-Template_Item/{MissionNumber,Foreward1,MissionContent,MissionTime,underway,ButtonReward,ButtonGo}");
        Panel<StateRank>(ui, "panel_Rank", "AnchorScale/{Office,Lab,Gymnasium,Grid,BtnReturn,RewardBtn}", treasure,
            "AnchorScale/{-RankBar,RankBarPlayer}/{PlayerRankLabel,PlayerRankSpirte,PlayerIcon,PlayerName,PlayerSorce,Plane_1-1}");
        Panel<StateStation>(ui, "panel_Stage", "{Grid,BtnStartGame,BtnBack}",
            "-ItemTemplate/{MapName/MapNameLabel,MapDescription/MapDescriptionLabel,BtnChoose,SprChoose,LockSprite,Cover,SpriteMapbg}");
        Panel<StateTreasure>(ui, "panel_Treasure", "-Guide1", "-Guide2/buttonknow", "AnchorScale/Button - Return", treasure,
            "AnchorScale/UIGrid/-Template/{-Template_Item,-Template_Treasure}/{Icon/PIcon,Name,Description,pName,Button - Sell/{money,price},Amount,TodayReminder/Times}");
        Panel<StateDecoration>(ui, "panel_Decoration", "AnchorScale/{Decoration,ReturnBtn,GetTreasureBox,EnterDecorationBtn,Grid,ballNum,-Frame/{Icon,LvLabel}}",
            "-Guide1", "-Guide2");
        Panel<StateFragment>(ui, "panel_Fragment", "GuidePosition", "AnchorScale/{Scroll View/Grid,DecorationNum,BackBtn,Normal,Legend,CrystalBallNum,GetTreasureBox}",
            "AnchorScale/-ItemFragment/{Icon,NameLabel,-LvLabel,-InfoLabel,ItemInfo,-EquipBtn}");
        Panel<StateAttendance>(ui, "panel_Attendance", "AnchorScale/ButtonAll", "AnchorScale/{Day1,Day2,Day3,Day4,Day5,Day6,Day7}/{mask,image,number,flag,Select,effect}");
        // The name set last replaces the "Panel - CharacterUpgrade" that Panel gave it with "Panel
        // - CharacterUp".
        Panel<StateCharacterUp>(ui, "panel_CharacterUpgrade", "-Guide1", "-Guide2/buttonknow", "Test",
            "AnchorScale/{CharacterName/{LabelMaxLevel,LabelCurrentLevel},roleName,Prop1/HP,Prop2/{Arrow,LabelNew,LabelOld},Prop4/{Arrow,LabelNew,LabelOld}}",
            "AnchorScale/{roleIntroduceLabel,Button - Return,ButtonUpgrade/{Sprite,Label},PivotOfRole,RolePiot,SpriteMax,SpriteMask,LabelExpect,locked}",
            "AnchorScale/{Button - ToStageFinite/Stage,fx_ui_unlock_y,Button - RoleBuy/{Sprite,Labelcost},ButtonRight,ButtonLeft,AwesomeUnlock}",
            "AnchorScale/UIGrid/-Template_Item/{Mask,Unlock/{Spritebg,label,sprite},CostumeSprite,sprite,label}").name = "Panel - CharacterUp";
        Panel<StateHappyTime>(ui, "panel_HappyTime",
            "AnchorScale/RewardItem/UIGrid/-Template_Item/{RewardRequire,RewardContent/LabelNumber,RewardButton,Slider,SliderLabel}",
            "AnchorScale/{Button - Return,RemainderTime/Time,RoleUpgrade,GameScore,WeaponUpgrade,DecorationUpgrade}");
        var activity = Panel<StateActivity>(ui, "Panel_WonderfulActivity", "AnchorScale/{ReturnButton,Content}");
        // Button i and Point i go in at index i - 1. The button that gets UICenterOnClick is the
        // one just added only while the buttons list starts out empty.
        for (int i = 1; i <= 7; i++)
        {
            activity.GetComponent<StateActivity>().buttons.Add(activity.transform.Find("AnchorScale/Scroll View/GridTitle/Button" + i).gameObject);
            activity.GetComponent<StateActivity>().point.Add(activity.transform.Find("AnchorScale/Points/Point" + i).gameObject);
            Build(activity, "AnchorScale/Scroll View/GridTitle/Button" + i + "/fx_ui_edge");
            activity.GetComponent<StateActivity>().buttons[i - 1].AddComponent<UICenterOnClick>();
        }
        // The content hides all its children on each tab, so its bottom bar (labels and claim buttons) sits beside it.
        var content = Node(activity, "AnchorScale/Content").AddComponent<UIActivity>();
        // anchorBottom moves to AnchorScale, Content's parent, and keeps its local values. The
        // Build below addresses it there as AnchorScale/anchorBottom, so the move has to come
        // first.
        content.anchorBottom.transform.SetParent(content.transform.parent, false);
        Build(activity, "AnchorScale/anchorBottom/{ActivityTimeLabel,IntroduceLabel,bottom/{ReChargeButton,PhysicalPowerButton,SignButton,SignRepairButton}/Label}",
            "AnchorScale/Content/{ScrollRun,ScrollLand,ScrollRecharge,ScrollDraw}/{Grid,-Item/{ConditionLabel,RewardButton/RewardLabel,Reward/Label,Slider,SliderLabel}}",
            "AnchorScale/Content/ScrollSgin/Grid/-Item/{Sprite/NumLabel,Label,-fx_ui_edge}",
            "AnchorScale/Content/{ReChargeReward1,ReChargeReward2,ReChargeReward3,ReChargeReward4,PhysicalPowerReward}/Label");
        var task = Panel<StateTask>(ui, "panel_Task", "AnchorScale/{ReturnButton,Mission,Active,MainMission,BackGround,ActivePage/{Slider/Label,RewardButton/RewardLabel}}",
            "AnchorScale/{Scroll ViewMian,Scroll ViewNormol}/{Grid,-BarItem/{Name,Introduce,ButtonLabel,Icon1/Label,Icon2/Label,GetButton,Contidion/Label}}");
        // The activity page's labels, one for each deed of UserInfo.activeAmountInfos, with its points.
        var deeds = new[] { "Start a run +10", "Buy an item +15", "Log in today +15", "Upgrade a weapon +15", "Upgrade a role +15", "Upgrade an ornament +15", "Buy a chest +15" };
        // Label i takes deeds[i - 1], so the seven labels follow the order of the seven deeds.
        for (int i = 1; i <= 7; i++)
        {
            task.GetComponent<StateTask>().labels.Add(Node(task, "AnchorScale/ActivePage/Labels/Label" + i));
            task.GetComponent<StateTask>().labels[i - 1].GetComponent<UILabel>().text = deeds[i - 1];
        }
        // The paths are built as strings: the header row, then, for each of the three maps, one
        // row with the backgrounds and three StageReward nodes plus ten Group rows, 34 paths in
        // all.
        var stages = new List<string> { "AnchorScale/{ButtonLastLevel,ButtonNextLevel,StarNumber,ButtonReturn,ButtonReward/Message}" };
        for (int m = 1; m <= 3; m++)
        {
            string map = "AnchorScale/UIGrid/Map" + m + "/";
            // The reward numbers run on across maps: Map1 gets StageReward0 to 2, Map2 (m = 2)
            // gets 3, 4 and 5, and Map3 gets 6 to 8.
            stages.Add(map + "{SpriteMapbg1,SpriteMapbg2,StageReward" + (m * 3 - 3) + ",StageReward" + (m * 3 - 2) + ",StageReward" + (m * 3 - 1) + "}");
            for (int g = 0; g < 10; g++)
                stages.Add(map + "Group" + g + "/{Reward" + g + "/{SpriteSelect,ThreeStar/{star1,star2,star3}},unopened,-Spritelock,-flag}");
        }
        Panel<StateStage>(ui, "panel_StateChallenge", stages.ToArray());
        Panel<StagePrepare>(ui, "panel_StagePrepare", "AnchorScale/{Stage,ButtonReturn,IntoGame}",
            "AnchorScale/UIGrid/-Template_Item/{Condition,SpriteName,RewardContent,Spriteencouragement,Condition1/{SpriteStar1,SpriteStar2,SpriteStar3}}");
        Panel<StateStarReward>(ui, "panel_StarReward", "AnchorScale/{Grid,BtnBack,StarNumber,-ItemTemplate/{Picture,RewardContent,Condition,ButtonReward}}");
        Panel<StateDrawStar>(ui, "panel_DrawStarReward", "Reward/{Name,Picture,Amount}", "ButtonAll", "Spritebg");
        var skate = Panel<StateSkate>(ui, "panel_Skate", "AnchorScale/{ReturnButton,Button - Left,Button - Right,Pivot}",
            "AnchorScale/{EffectLabel1,EffectLabel2}/{LabelCurrent,LabelNext}",
            "AnchorScale/{SkateDescription,SkateName,LevelLabel,Progress Bar1,FunctionIntroduce,ToGetDescription,SpriteOKbg/Button - Equipment,SpriteMax}",
            "AnchorScale/{Button - Skate/{costSprite,costLabel},Button - Upgrade/{UpgradeSprite,UpgradeLabel},Button - ToStateFinite}");
        // Equip plays the button's tween: it slides from ItemSkate's place for a skate not worn to the worn one's.
        var equip = Node(skate, "AnchorScale/SpriteOKbg/Button - Equipment").AddComponent<TweenPosition>();
        equip.from = new Vector3(130f, 0f, 0f);
        equip.to = new Vector3(-130f, 0f, 0f);
        // The tween is left disabled so that it does not run as soon as the panel comes alive;
        // equipping is what plays it.
        equip.enabled = false;
    }

    // The panel template named after a UIStateManager field, named as the game names panels, carrying state T.
    static GameObject Panel<T>(GameObject ui, string field, params string[] paths) where T : Component
    {
        // Find looks only among ui's direct children for the exact field name, and a missing
        // template throws here.
        var panel = ui.transform.Find(field).gameObject;
        // Hold has to run while the panel still sits directly under ui, since it looks for the
        // Panels holder beside it.
        Hold(panel);
        panel.AddComponent<T>();
        // Substring(6) drops the six-character prefix, so "panel_Shop" becomes "Panel - Shop" and
        // "Panel_Prepare" becomes "Panel - Prepare"; a field shorter than six characters would
        // throw.
        panel.name = "Panel - " + field.Substring(6);
        // Build runs after T is added and after the rename, with each path taken relative to the
        // panel.
        Build(panel, paths);
        return panel;
    }

    // Templates are kept active under an inactive holder, as a prefab keeps them: only the clones that
    // SceneState.OnEnter makes under the UI root come alive.
    static void Hold(GameObject panel)
    {
        // The holder must be a child named Panels of the panel's current parent. It is set
        // inactive on every call, which changes nothing after the first.
        var holder = panel.transform.parent.Find("Panels");
        holder.gameObject.SetActive(false);
        // Under the inactive holder the template's activeInHierarchy is false, so Program's tree,
        // Target and Nth do not see it, while the active clones can be found.
        panel.transform.SetParent(holder, false);
    }
}
