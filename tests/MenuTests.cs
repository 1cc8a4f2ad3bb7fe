using System;
using UnityEngine;
using Xunit;

// The menus of MainMenu as the host's scene table holds them.
public class MenuTests
{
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
            int diamonds = GameDataMng.UserInfo.Diamond;
            UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
            EngineHost.Frames(5);
            Program.Run("click Template_Item(Clone)/Button - Sell");
            Program.Run("click Button - Confirm");
            EngineHost.Frames(5);
            // The SDK's failure answer comes back through MainManager.OnPayFailed to the store helper.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UIMessageBox>(), box => box.mdata.body == GameRuntimeData.orderId);
            Assert.Equal(diamonds, GameDataMng.UserInfo.Diamond);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void GoldBoughtWithDiamondsChangesBothByTheTablesPrice()
    {
        var server = Play.Menus(0);
        try
        {
            var user = GameDataMng.UserInfo;
            int diamonds = user.Diamond, gold = user.Gold;
            ChargeConfig first = null;
            foreach (var config in GameDataMng.GameInfo.ChargeConfig.Values)
                if (config.ProductID == 1 && first == null) first = config;
            UIStateManager.share.ToStateCharge(ChargeType.NewGold);
            EngineHost.Frames(5);
            Program.Run("click Template_Item(Clone)/Button - Sell");
            Program.Run("click Button - Confirm");
            EngineHost.Frames(5);
            Assert.Equal(diamonds - first.PriceNum, user.Diamond);
            Assert.Equal(gold + first.ProductNum, user.Gold);
            Assert.Empty(Play.Errors);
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
            Assert.Equal(3, GameObject.Find("ScrollRun/Grid").transform.childCount);
            // Noon on the 15th of next month, so that days before today can be made up.
            var next = DateTime.Now.AddMonths(1);
            int noon = (int)new DateTimeOffset(new DateTime(next.Year, next.Month, 15, 12, 0, 0)).ToUnixTimeSeconds();
            int gold = user.Gold, diamonds = user.Diamond;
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
}
