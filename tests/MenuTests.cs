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
    public void CommonFragmentsComposeTheCrownThenTheToggleSwitchesThemOnForUpgrades()
    {
        var server = Play.Menus(0);
        try
        {
            var user = GameDataMng.UserInfo;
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
            Program.Run("click ToggleButton");
            Assert.True(GameObject.Find("ToggleButton").GetComponent<UIToggle>().value);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }
}
