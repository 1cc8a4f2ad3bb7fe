/*
 * Drives the MainMenu screens through Play.Menus or Prepare and text commands given to
 * Program.Run, then checks the current UI state, labels and the balances in GameDataMng.UserInfo.
 * Every test takes the server returned by its helper and stops it in finally, so a failed
 * assertion still stops it. EngineHost.Frames and Play.UntilShown run frames between clicks, so
 * that a screen a click opens is built before the next click looks up its objects by path.
 */
using System;
using UnityEngine;
using Xunit;

// The menus of MainMenu as the host's scene table holds them.
public class MenuTests
{
    /// <summary>
    /// Values 0 to 6 each pick one screen. 99 is outside that range and must land on StateHomePage.
    /// </summary>
    [Theory]
    [InlineData(0, typeof(StateHomePage))]
    [InlineData(1, typeof(StateStation))]
    [InlineData(2, typeof(StateShop))]
    [InlineData(3, typeof(StateCharacterUp))]
    [InlineData(4, typeof(StateSkate))]
    [InlineData(5, typeof(StateStage))]
    [InlineData(6, typeof(StateNotice))]
    [InlineData(99, typeof(StateHomePage))]
    public void ReturningToTheMenusOpensTheChosenScreen(int chooseModel, Type screen)
    {
        // Play.Menus returns with the menu already showing, so the screen is checked straight away
        // with no further frames.
        var server = Play.Menus(chooseModel);
        try
        {
            Assert.IsType(screen, UIStateManager.share.mStateCurrent);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void DiamondsBoughtWithMoneyGoToTheBillingStandInWhichAnswersUnpaid()
    {
        var server = Play.Menus(0);
        try
        {
            // The balance is captured before the purchase. After the unpaid answer it must be the
            // same.
            int diamonds = GameDataMng.UserInfo.Diamond;
            UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
            EngineHost.Frames(5);
            Program.Run("click Template_Item(Clone)/Button - Sell");
            Program.Run("click Button - Confirm");
            EngineHost.Frames(5);
            // The SDK's failure answer comes back through MainManager.OnPayFailed to the store helper.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UIMessageBox>(), box => box.mdata.body == "Payment failed");
            Assert.Equal(diamonds, GameDataMng.UserInfo.Diamond);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    /// <summary>
    /// The product is ChargeType.NewGold or the raw value 3, which the assertions treat as energy.
    /// For 3 the gold stays the same and energy rises by ProductNum; for gold it is the other way
    /// round. Diamonds fall by PriceNum either way. With a price of 10 and 1000 gold, 100 diamonds
    /// and 500 gold become 90 and 1500.
    /// </summary>
    [Theory]
    [InlineData(ChargeType.NewGold)]
    [InlineData(3)]
    public void GoldOrEnergyBoughtWithDiamondsChangesBothByTheTablesPrice(int product)
    {
        var server = Play.Menus(0);
        try
        {
            var user = GameDataMng.UserInfo;
            int diamonds = user.Diamond, gold = user.Gold, energy = EnergyHelper.Energy;
            ChargeConfig first = null;
            // Only the first matching config in the dictionary's order is kept. The test expects
            // it to be the item behind the first Template_Item(Clone) clicked below.
            foreach (var config in GameDataMng.GameInfo.ChargeConfig.Values)
                if (config.ProductID == product && first == null) first = config;
            UIStateManager.share.ToStateCharge(product);
            EngineHost.Frames(5);
            Program.Run("click Template_Item(Clone)/Button - Sell");
            Program.Run("click Button - Confirm");
            EngineHost.Frames(5);
            Assert.Equal(diamonds - first.PriceNum, user.Diamond);
            Assert.Equal(product == 3 ? gold : gold + first.ProductNum, user.Gold);
            Assert.Equal(product == 3 ? energy + first.ProductNum : energy, EnergyHelper.Energy);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // The home page's stage button, then the endless mode: the Prepare screen with its items and its start.
    static GameServerStandIn Prepare()
    {
        // Each click that opens a screen is followed by Play.UntilShown, so the next click finds
        // its target.
        var server = Play.Menus(0);
        Program.Run("click m_enterStage");
        Play.UntilShown("InfiniteMode");
        Program.Run("click InfiniteMode");
        Play.UntilShown("Grid/Template_Item(Clone)/ButtonItem");
        return server;
    }

    // An item already held to its limit can't be bought again: its price stays with the player.
    [Fact]
    public void AnItemHeldToItsLimitIsNotSoldAgain()
    {
        var server = Prepare();
        try
        {
            var user = GameDataMng.UserInfo;
            // Every skill item is set to its hold limit, so whichever item the first button offers
            // is already full.
            foreach (var item in Database.instance.skillDB.skillData)
                user.userItems[(int)item.Key] = item.Value.hold;
            int gold = user.Gold, diamonds = user.Diamond;
            Program.Run("click Grid/Template_Item(Clone)/ButtonItem");
            EngineHost.Frames(10);
            Assert.Equal(gold, user.Gold);
            Assert.Equal(diamonds, user.Diamond);
        }
        finally { server.Stop(); }
    }

    // With no energy the start refuses the run, and its button is live again for a later try.
    [Fact]
    public void StartWithNoEnergyRefusesTheRunAndLeavesTheButtonLive()
    {
        var server = Prepare();
        try
        {
            // Setting LastEnergyTime to the current server second is how this test leaves the
            // player with no energy before pressing start.
            GameDataMng.UserInfo.LastEnergyTime = ServerTime.CurrentSecond;
            Program.Run("click ButtonStart");
            Play.UntilShown("Button - Confirm");
            Program.Run("click Button - Confirm");
            EngineHost.Frames(10);
            // The scene is still MainMenu, so no run was loaded. The enabled collider shows that
            // the start button can be pressed again.
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.True(GameObject.Find("ButtonStart").GetComponent<BoxCollider>().enabled);
        }
        finally { server.Stop(); }
    }

    // A gun's page offers Equip once the gun is owned, and Equip makes it the next run's gun.
    [Fact]
    public void TheShopsRifleIsEquippedOnceBought()
    {
        var server = Play.Menus(2);
        try
        {
            // 2000 gold is given so that the rifle on the next page can be paid for.
            GameDataMng.UserInfo.Gold = 2000;
            Program.Run("click Button - Right");
            EngineHost.Frames(60);
            // Before the purchase the page has no Equip button. The click on Button - Weapon is
            // the purchase that must make Equip appear and set MainWeapon to 1.
            Assert.Null(GameObject.Find("Button - Equipment"));
            Program.Run("click Button - Weapon");
            Program.Run("click Button - Equipment");
            Assert.Equal(1, GameDataMng.UserInfo.MainWeapon);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // A skate is worn through its Equip button once bought, and not before.
    [Fact]
    public void TheRocketSkateIsWornOnceBought()
    {
        var server = Play.Menus(4);
        try
        {
            // 100 diamonds are given so that the skate on the next page can be paid for. After
            // buying it and pressing Equip, currentSkate must be 2.
            GameDataMng.UserInfo.Diamond = 100;
            Program.Run("click Button - Right");
            EngineHost.Frames(60);
            // Not bought yet: its page offers no Equip.
            Assert.Null(GameObject.Find("Button - Equipment"));
            Program.Run("click Button - Skate");
            Program.Run("click Button - Equipment");
            Assert.Equal(2, GameDataMng.UserInfo.currentSkate);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // An owned role switched to on the home page is the one the role screen opens on.
    [Fact]
    public void TheRoleCarouselShowsTheNextRolesModelAndTheRoleScreenOpensOnIt()
    {
        var server = Play.Menus(0);
        try
        {
            // Role 1 gets IsLock 1, the value this test uses for an owned role, so ButtonRight may
            // switch to it.
            UserInfoUtil.GetOneRoleInfo(1).IsLock = 1;
            Program.Run("click ButtonRight");
            // 200 frames let the carousel finish. The pivot must then hold exactly one model, the
            // new role's, and not the old one as well.
            EngineHost.Frames(200);
            var pivot = GameObject.Find("MainMenu/PivotOfRole").transform;
            Assert.Equal(1, pivot.childCount);
            Assert.Equal("CharacterScout(Clone)", pivot.GetChild(0).name);
            Program.Run("click m_buttonRoleInfor");
            EngineHost.Frames(10);
            // The role screen must open on the switched-to role, so its name label matches role
            // 1's GetNameUI.
            Assert.Equal(UserInfoUtil.GetOneRoleInfo(1).GetNameUI(), GameObject.Find("roleName").GetComponent<UILabel>().text);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ActivityPointsOfAllSevenDeedsEarnTheRewardOnce()
    {
        var server = Play.Menus(0);
        try
        {
            var user = GameDataMng.UserInfo;
            // With every deed finished, the activity bar must read 100/100. A click on the reward
            // button then sets isRewardActive and changes the button's label to its claimed text.
            foreach (var deed in user.activeAmountInfos) deed.isFinish = true;
            UIStateManager.share.ToStateTask();
            EngineHost.Frames(5);
            Program.Run("click Active");
            Assert.Equal("100/100", GameObject.Find("ActivePage/Slider/Label").GetComponent<UILabel>().text);
            Program.Run("click RewardButton");
            Assert.True(user.isRewardActive);
            Assert.Equal("已领取", GameObject.Find("RewardButton/RewardLabel").GetComponent<UILabel>().text);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void TheBackKeyEndsTheGameThroughThePlatformPlugIn()
    {
        var server = Play.Menus(0);
        try
        {
            // The test checks that the Escape key ends in EngineHost.QuitRequested.
            Program.Run("key Escape");
            Assert.True(EngineHost.QuitRequested);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ActivityTabsShowTheirActivityAndSignInClaimsTodayAndMakesUpADay()
    {
        var server = Play.Menus(0);
        try
        {
            var user = GameDataMng.UserInfo;
            UIStateManager.share.ToStateActivity();
            EngineHost.Frames(5);
            // It opens on the first tab, the run activity.
            Assert.Equal(GameDataMng.GameInfo.ActivityConfigs[1].secondContent, GameObject.Find("IntroduceLabel").GetComponent<UILabel>().text);
            // The first tab shows activity 1's text, and its run list has three entries.
            Assert.Equal(3, GameObject.Find("ScrollRun/Grid").transform.childCount);
            // Noon on the 15th of next month, so that days before today can be made up.
            var next = DateTime.Now.AddMonths(1);
            // The DateTime has no kind, so DateTimeOffset applies the local offset and the result
            // is local noon as Unix seconds.
            int noon = (int)new DateTimeOffset(new DateTime(next.Year, next.Month, 15, 12, 0, 0)).ToUnixTimeSeconds();
            int gold = user.Gold, diamonds = user.Diamond;
            // The server second is set before the tab opens and again before signing, so both
            // steps read the same noon on the 15th.
            ServerTime.SetSyncSecond(noon);
            Program.Run("click Button7");
            ServerTime.SetSyncSecond(noon);
            Program.Run("click SignButton");
            Program.Run("click SignRepairButton");
            // Day 1 gives 200 gold, day 2 (made up for 20 diamonds) 5 diamonds.
            Assert.Equal("本月签到 : 2次", GameObject.Find("ActivityTimeLabel").GetComponent<UILabel>().text);
            Assert.Equal(gold + 200, user.Gold);
            Assert.Equal(diamonds - 20 + 5, user.Diamond);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void CommonFragmentsComposeTheCrownThenTheToggleSwitchesThemOnForUpgrades()
    {
        var server = Play.Menus(0);
        try
        {
            var user = GameDataMng.UserInfo;
            // 30 fragments leave 10 after the crown takes its 20.
            user.CommonFragment = 30;
            GameRuntimeData.enterType = EnterType.enterButton;
            UIStateManager.share.ToStateFragment();
            EngineHost.Frames(5);
            Program.Run("click Legend");
            Program.Run("click ItemFragment(Clone)");
            Program.Run("click MoreFrameUse");
            // The crown (20) takes 20 fragments.
            Assert.Equal(10, user.CommonFragment);
            Assert.True(user.decorationInfos.ContainsKey(20));
            // After the click the toggle must be on.
            Program.Run("click ToggleButton");
            Assert.True(GameObject.Find("ToggleButton").GetComponent<UIToggle>().value);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }
}
