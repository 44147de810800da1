using System;
using AndroidPhone;
using Server;
using Tests;
using UnityEngine;
using Xunit;

/// <summary>
/// The Android build's SDK jobs as the game runs them: the channel SDK's sign-in and payment, WeChat
/// sign-in, the activity page's messages, the channel exit on Escape, and the SIM provider the room
/// address follows. The phone's Java side answers through the objects and methods the game names.
/// </summary>
[Collection("Server")]
public class SdkTests
{
    private const string c_sPublic = "UIPublicMain/CanvasPublic/";

    public SdkTests(ServerFixture fixture)
    {
        _ = fixture.Servers;
    }

    private static PlayerSession StartLogin(string sQudao)
    {
        PlayerSession player = new PlayerSession(("PLAYER_QUDAO", sQudao));
        player.WaitFor("^Loading scene 1$");
        player.Command("wait 1");
        return player;
    }

    private static void WaitForHall(PlayerSession player)
    {
        player.WaitFor("^Loading scene 3$", 60);
        player.Command("wait 1");
    }

    /// <summary>
    /// The channel login button signs in through the channel SDK, whose account (made from the
    /// device id) logs on to the hall; buying gold in the shop goes to the channel payment, which
    /// answers unpaid, and the hall says so.
    /// </summary>
    [Fact]
    public void ChannelSignInReachesTheHallAndItsShopPaymentAnswersUnpaid()
    {
        using (PlayerSession player = StartLogin("1"))
        {
            player.Command("click UILogin/LoginBtns/BtnQuDaoLogin");
            WaitForHall(player);
            player.Command("click UIPlaza/PanelPersonInfo/PanelGold/ButtonAddGold");
            player.Command("wait 1");
            player.Command("click UIPlaza/PanelShangCheng/PanelShangCheng/PanelContent/PanelScrollViewList/ScrollView_1/Viewport/Content/Item(Clone)[0]/ButtonBuy");
            player.WaitFor("u8_refreshCoin");
            player.Command("wait 0.5");
            Assert.Contains("Text : Text{text=" + JavaSide.c_sUnpaid + "}", player.Command("show " + c_sPublic + "PanelTip"));
        }
    }

    /// <summary>
    /// In the own build the WeChat button signs in through WeChat and the web login to the hall; the
    /// activity page's charge message then opens the shop.
    /// </summary>
    [Fact]
    public void WeChatSignInReachesTheHallAndTheActivityPageChargeOpensTheShop()
    {
        using (PlayerSession player = StartLogin("0"))
        {
            player.Command("click UILogin/LoginBtns/BtnWXLogin");
            WaitForHall(player);
            player.Command("click UIPlaza/PanelFuncBtns2/Btn_0/Button");
            player.WaitFor("^Phone web view: loaded ");
            Assert.Contains("PanelActivity : ", player.Command("show UIPlaza"));
            Assert.DoesNotContain("PanelShangCheng : ", player.Command("show UIPlaza/PanelShangCheng"));
            player.Command("phone tap 充值");
            player.Command("wait 0.5");
            Assert.Contains("PanelShangCheng : ", player.Command("show UIPlaza/PanelShangCheng"));
            Assert.DoesNotContain("PanelActivity : ", player.Command("show UIPlaza"));
        }
    }

    /// <summary>The back key on the login screen of the channel build exits through the channel SDK.</summary>
    [Fact]
    public void EscapeOnTheChannelLoginExitsThroughTheChannelSdk()
    {
        using (PlayerSession player = StartLogin("1"))
        {
            try
            {
                player.Command("key Escape");
            }
            catch (TimeoutException)
            {
                // The game quits within the key's frame, before the player acknowledges the key.
            }
            player.WaitFor("^\\[player\\] quit$");
        }
    }

    /// <summary>The SIM provider is what the phone answers.</summary>
    [Fact]
    public void SimProviderIsThePhonesAnswer()
    {
        JavaSide.Register();
        JavaSide.s_iSimProvider = 2;
        try
        {
            Assert.Equal(2, new GameObject("SdkTests").AddComponent<SDKMgr>().AN_Get_SIM_Provider());
        }
        finally
        {
            JavaSide.s_iSimProvider = 0;
        }
    }
}
