using AndroidPhone;
using Server;
using Tests;
using UnityEngine;
using Xunit;

/// <summary>
/// The Android build's SDK jobs as the game runs them: the channel SDK's sign-in, payments and
/// logout, the channel exit on Escape, and the SIM provider the room address follows (WeChat,
/// Alipay, the activity page and customer service are run in the hall and login tests). The
/// phone's Java side answers through the objects and methods the game names.
/// </summary>
[Collection("Server")]
public class SdkTests
{
    private const string c_sPublic = "UIPublicMain/CanvasPublic/";

    private readonly GameServers m_Servers;

    public SdkTests(ServerFixture fixture)
    {
        m_Servers = fixture.Servers;
    }

    /// <summary>
    /// The channel login button signs in through the channel SDK, whose account (made from the
    /// device id) reaches the hall with the server's record of it and no share button; the shop's
    /// gold and the month card go to the channel payment, which answers unpaid, and the hall says so;
    /// back on the login screen the game logs out of the channel SDK.
    /// </summary>
    [Fact]
    public void ChannelSignInReachesTheHallItsPaymentsAnswerUnpaidAndLeavingLogsOut()
    {
        using (PlayerSession player = PlayerSession.AtLogin("1"))
        {
            player.Command("click UILogin/LoginBtns/BtnQuDaoLogin");
            string sAccount = player.WaitFor(@"\\""Account\\"":\\""(u8[0-9a-f]+)\\""").Groups[1].Value;
            player.WaitForHall();
            HallEntryAndShopTests.AssertHeader(m_Servers, player, sAccount);
            Assert.DoesNotContain("Btn_5 :", player.Command("show UIPlaza/PanelFuncBtns1"));

            player.Command("click UIPlaza/PanelPersonInfo/PanelGold/ButtonAddGold");
            player.Command("wait 1");
            player.Command("click UIPlaza/PanelShangCheng/PanelShangCheng/PanelContent/PanelScrollViewList/ScrollView_1/Viewport/Content/Item(Clone)[0]/ButtonBuy");
            player.WaitFor("u8_refreshCoin");
            player.WaitShown(c_sPublic + "PanelTip", "Text : Text{text=" + JavaSide.c_sUnpaid + "}");
            player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonSure");
            player.Command("click UIPlaza/PanelShangCheng/PanelShangCheng/PanelContent/ButtonExit");

            player.Command("click UIPlaza/PanelFuncBtns1/Btn_1/Button");
            player.Command("click UIPlaza/PanelYueKaGuiZu/PanelContent/ButtonPay");
            player.WaitFor("u8_refreshCoin");
            player.WaitShown(c_sPublic + "PanelTip", "Text : Text{text=" + JavaSide.c_sUnpaid + "}");

            player.Command("click UIPlaza/ButtonExit");
            player.Command("click " + c_sPublic + "PanelTipExit/PanelContent/ButtonSure");
            player.WaitFor("^Loading scene 1$");
            player.WaitFor("^Phone channel SDK: logoutSdk$");
        }
    }

    /// <summary>The back key on the login screen of the channel build exits through the channel SDK.</summary>
    [Fact]
    public void EscapeOnTheChannelLoginExitsThroughTheChannelSdk()
    {
        using (PlayerSession player = PlayerSession.AtLogin("1"))
        {
            player.Command("key Escape");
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
