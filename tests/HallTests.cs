using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Server;
using Tests;
using Xunit;

/// <summary>
/// The login and hall screens as a player uses them: the account panel, the shared pop-ups, the
/// hall's start-up queue, the pay panels and their order-pay chooser, against the servers' stand-in.
/// </summary>
[Collection("Server")]
public class HallTests
{
    private const string c_sLogin = "UILogin/Panel91YLogin/PanelContent/";
    private const string c_sRegister = "UILogin/Panel91YRegister/PanelContent/";
    private const string c_sPublic = "UIPublicMain/CanvasPublic/";
    private const string c_sOrderPay = c_sPublic + "PanelOrderPay/PanelContent/";
    private const string c_sUnpaid = "支付未完成";

    private readonly GameServers m_Servers;

    public HallTests(ServerFixture fixture)
    {
        m_Servers = fixture.Servers;
    }

    private static PlayerSession StartLogin(string sDataPath = null)
    {
        PlayerSession player = sDataPath == null ? new PlayerSession(("PLAYER_QUDAO", "0"))
            : new PlayerSession(("PLAYER_QUDAO", "0"), ("PLAYER_DATA", sDataPath));
        player.WaitFor("^Loading scene 1$");
        player.Command("wait 0.5");
        return player;
    }

    // A new account through the register panel, then its login from the account panel.
    private static void RegisterAndLogin(PlayerSession player, string sAccount)
    {
        player.Command("click UILogin/LoginBtns/Btn91YLogin");
        player.Command("click " + c_sLogin + "ButtonRegister");
        player.Command("type " + c_sRegister + "InputFieldAccount " + sAccount);
        player.Command("type " + c_sRegister + "InputFieldNickName 昵称" + sAccount);
        player.Command("type " + c_sRegister + "InputFieldPwd pw" + sAccount);
        player.Command("type " + c_sRegister + "InputFieldPwd2 pw" + sAccount);
        player.Command("click " + c_sRegister + "ButtonRegister");
        player.WaitFor("注册成功：" + sAccount);
        player.Command("wait 0.5");
        Login(player);
    }

    // Logs in with the account the account panel has chosen and waits for the hall.
    private static void Login(PlayerSession player)
    {
        if (!player.Command("show UILogin").Contains("Panel91YLogin :"))
        {
            player.Command("click UILogin/LoginBtns/Btn91YLogin");
        }
        player.Command("click " + c_sLogin + "ButtonLogin");
        player.WaitFor("^Loading scene 3$", 60);
        player.Command("wait 1");
    }

    private static void ExitHall(PlayerSession player)
    {
        player.Command("click UIPlaza/ButtonExit");
        player.Command("click " + c_sPublic + "PanelTipExit/PanelContent/ButtonSure");
        player.WaitFor("^Loading scene 1$");
        player.Command("wait 1");
    }

    // Waits until the message box shows a text containing sText.
    private static void WaitForTip(PlayerSession player, string sText)
    {
        for (int i = 0; i < 50; i++)
        {
            if (player.Command("show UIPublicMain/CanvasPublic").Contains("PanelTip :") && player.Command("show " + c_sPublic + "PanelTip").Contains(sText))
            {
                return;
            }
            player.Command("wait 0.2");
        }
        throw new TimeoutException("no tip " + sText + "\n" + player.Output);
    }

    // The order the chooser placed for this account (the web server's record).
    private string LastOrder(string sAccount, int nSubPayType)
    {
        lock (m_Servers.State)
        {
            uint uUserID = m_Servers.State.Users.Values.Single(u => u.Accounts == sAccount).UserID;
            return m_Servers.State.Orders.Values.Where(o => o.UserID == uUserID && o.SubPayType == nSubPayType).OrderBy(o => o.Time).Last().OrderNum;
        }
    }

    // Pays the order the chooser shows (the phone answers unpaid), then lets the payment arrive at
    // the server and logs in again, so the hall reads the paid state.
    private void PayThenLoginAgain(PlayerSession player, string sAccount, int nSubPayType)
    {
        player.Command("click " + c_sOrderPay + "ButtonPay");
        WaitForTip(player, c_sUnpaid);
        Assert.True(m_Servers.MarkOrderPaid(LastOrder(sAccount, nSubPayType)));
        ExitHall(player);
        Login(player);
    }

    [Fact]
    public void AccountPanelRegistersANewAccountAndLogsInToTheHall()
    {
        using (PlayerSession player = StartLogin())
        {
            player.Command("click UILogin/LoginBtns/Btn91YLogin");
            Assert.Contains("ButtonRegister : Button", player.Command("show UILogin/Panel91YLogin"));
            RegisterAndLogin(player, "hallreg1");
            Assert.Contains("TextName : Text{text=昵称hallreg1}", player.Command("show UIPlaza/PanelPersonInfo"));
        }
    }

    [Fact]
    public void SavedAccountIsKeptAcrossRestartsUntilDeleted()
    {
        string sData = Path.Combine(Path.GetTempPath(), "hall-saved-" + Guid.NewGuid().ToString("N"));
        try
        {
            using (PlayerSession player = StartLogin(sData))
            {
                player.Command("click UILogin/LoginBtns/Btn91YLogin");
                player.Command("type " + c_sLogin + "InputFieldAccount hallsaved1");
                player.Command("type " + c_sLogin + "InputFieldPwd secret1");
                player.Command("click " + c_sLogin + "ButtonLogin");
                player.Command("wait 0.5");
            }
            using (PlayerSession player = StartLogin(sData))
            {
                player.Command("click UILogin/LoginBtns/Btn91YLogin");
                string shown = player.Command("show UILogin/Panel91YLogin");
                Assert.Contains("TextAccount : Text{text=hallsaved1}", shown);
                Assert.Contains("InputFieldPwd : InputField{text=secret1}", shown);
                player.Command("click " + c_sLogin + "PanelAccountList/Item0/ButtonDel");
                player.Command("wait 0.2");
                Assert.DoesNotContain("hallsaved1", player.Command("show UILogin/Panel91YLogin"));
            }
            using (PlayerSession player = StartLogin(sData))
            {
                player.Command("click UILogin/LoginBtns/Btn91YLogin");
                Assert.DoesNotContain("UILoginItemAccount", player.Command("show UILogin/Panel91YLogin"));
            }
        }
        finally
        {
            Directory.Delete(sData, true);
        }
    }

    [Fact]
    public void MusicSwitchOfTheSettingsIsKeptAcrossRestarts()
    {
        string sData = Path.Combine(Path.GetTempPath(), "hall-set-" + Guid.NewGuid().ToString("N"));
        Regex reMusicOff = new Regex(@"ButtonMusic : Button\n\s+ImageOff");
        try
        {
            using (PlayerSession player = StartLogin(sData))
            {
                player.Command("click UILogin/btnSet");
                Assert.DoesNotMatch(reMusicOff, player.Command("show " + c_sPublic + "PanelGameSet"));
                player.Command("click " + c_sPublic + "PanelGameSet/PanelContent/ButtonMusic");
                Assert.Matches(reMusicOff, player.Command("show " + c_sPublic + "PanelGameSet"));
            }
            using (PlayerSession player = StartLogin(sData))
            {
                player.Command("click UILogin/btnSet");
                Assert.Matches(reMusicOff, player.Command("show " + c_sPublic + "PanelGameSet"));
            }
        }
        finally
        {
            Directory.Delete(sData, true);
        }
    }

    [Fact]
    public void ExitDialogCancelsOrQuitsTheGame()
    {
        using (PlayerSession player = StartLogin())
        {
            player.Command("click UILogin/btnExit");
            player.Command("click " + c_sPublic + "PanelTipExit/PanelContent/ButtonCancel");
            player.Command("wait 0.5");
            Assert.DoesNotContain("PanelTipExit :", player.Command("show UIPublicMain/CanvasPublic"));
            player.Command("click UILogin/btnExit");
            player.Command("click " + c_sPublic + "PanelTipExit/PanelContent/ButtonSure");
            player.WaitFor(@"^\[player\] quit$");
        }
    }

    [Fact]
    public void LoginNoticeShowsOnTheFirstOpenAndCloses()
    {
        using (PlayerSession player = StartLogin())
        {
            player.Command("wait 0.5");
            player.Command("show UILogin/PanelLoginNotice");
            player.Command("click UILogin/PanelLoginNotice/PanelContent/ButtonExit");
            player.Command("wait 0.5");
            Assert.DoesNotContain("PanelLoginNotice :", player.Command("show UILogin"));
        }
    }

    [Fact]
    public void HallStartQueueOpensTheNoticeThenTheSignInThenTheSpecialOffer()
    {
        using (PlayerSession player = StartLogin())
        {
            RegisterAndLogin(player, "hallqueue1");
            player.Command("show UIPlaza/PanelNotice");
            player.Command("click UIPlaza/PanelNotice/PanelContent/PanelButtonList/Btn_1/ButtonItem");
            Assert.Contains("Notice_1", player.Command("show UIPlaza/PanelNotice/PanelContent/PanelNoticeList"));
            Assert.DoesNotContain("PanelTeHui :", player.Command("show UIPlaza"));
            player.Command("click UIPlaza/PanelNotice/PanelContent/ButtonExit");
            player.Command("wait 0.5");
            Assert.Contains("第1天", player.Command("show UIPlaza/PanelMeiRiLogonReward"));
            player.Command("click UIPlaza/PanelMeiRiLogonReward/PanelContent/ButtonExit");
            player.Command("wait 0.5");
            Assert.Contains("TextName : Text{text=鱼币}", player.Command("show UIPlaza/PanelTeHui"));
        }
    }

    [Fact]
    public void ShopAlipayChoiceReachesTheAlipayPayment()
    {
        using (PlayerSession player = StartLogin())
        {
            RegisterAndLogin(player, "hallshop1");
            player.Command("click UIPlaza/PanelFuncBtns2/Btn_1/Button");
            player.Command("wait 1");
            player.Command("click UIPlaza/PanelShangCheng/PanelShangCheng/PanelContent/PanelScrollViewList/ScrollView_0/Viewport/Content/Item(Clone)[0]/ButtonBuy");
            Assert.Contains("云钻", player.Command("show " + c_sOrderPay + "TextName"));
            player.Command("click " + c_sOrderPay + "PanelPaySelect/ItemALI");
            player.Command("click " + c_sOrderPay + "ButtonPay");
            WaitForTip(player, c_sUnpaid);
            Assert.Contains("Alipay order", player.Output);
        }
    }

    [Fact]
    public void FirstChargePackPaysThroughTheChosenPayment()
    {
        using (PlayerSession player = StartLogin())
        {
            RegisterAndLogin(player, "hallfirst1");
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_2/Button");
            player.Command("click UIPlaza/PanelShouChong/PanelContent/ButtonPay");
            Assert.Contains("首充礼包", player.Command("show " + c_sOrderPay + "TextName"));
            player.Command("click " + c_sOrderPay + "ButtonPay");
            WaitForTip(player, c_sUnpaid);
            Assert.NotNull(LastOrder("hallfirst1", 2));
        }
    }

    [Fact]
    public void PaidSpecialOfferMakesWayForTheDailyPack()
    {
        using (PlayerSession player = StartLogin())
        {
            RegisterAndLogin(player, "halloffer1");
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_3/Button");
            player.Command("click UIPlaza/PanelTeHui/PanelContent/ButtonPay");
            Assert.Contains("3元", player.Command("show " + c_sOrderPay + "TextPrice"));
            PayThenLoginAgain(player, "halloffer1", 4);
            player.Command("wait 1");
            string shown = player.Command("show UIPlaza/PanelFuncBtns1");
            Assert.DoesNotContain("Btn_3 :", shown);
            Assert.Contains("Btn_4 :", shown);
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_4/Button");
            Assert.Contains("元", player.Command("show UIPlaza/PanelMeiRiLiBao/PanelContent/ButtonPay"));
            player.Command("click UIPlaza/PanelMeiRiLiBao/PanelContent/ButtonPay");
            Assert.Contains("每日礼包", player.Command("show " + c_sOrderPay + "TextName"));
        }
    }

    [Fact]
    public void MonthCardRenewButtonOrdersAnotherMonth()
    {
        using (PlayerSession player = StartLogin())
        {
            RegisterAndLogin(player, "hallmonth1");
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_1/Button");
            player.Command("click UIPlaza/PanelYueKaGuiZu/PanelContent/ButtonPay");
            PayThenLoginAgain(player, "hallmonth1", 3);
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_1/Button");
            player.Command("wait 0.5");
            Assert.Contains("天}", player.Command("show UIPlaza/PanelYueKaGuiZu/PanelContent/PanelXuQi"));
            player.Command("click UIPlaza/PanelYueKaGuiZu/PanelContent/PanelXuQi/ButtonXuFei");
            Assert.Contains("月卡", player.Command("show " + c_sOrderPay + "TextName"));
        }
    }

    [Fact]
    public void ChosenIslandShowsItsRoomFacts()
    {
        using (PlayerSession player = StartLogin())
        {
            RegisterAndLogin(player, "hallisland1");
            player.Command("click TempPool3DIsland/FatherRoomList/Island_1/Island");
            player.Command("wait 0.5");
            Assert.Contains("TextPao : Text{text=炮倍：", player.Command("show UIPlaza/PanelRoomMsg"));
        }
    }

    [Fact]
    public void LockedIslandWithTooFewDiamondsOffersTheShop()
    {
        using (PlayerSession player = StartLogin())
        {
            RegisterAndLogin(player, "hallunlock1");
            player.Command("click TempPool3DIsland/FatherRoomList/Island_4/Island");
            player.Command("wait 0.5");
            player.Command("click TempPool3DIsland/FatherRoomList/Island_4/Island");
            player.Command("wait 0.5");
            player.Command("click UIPlaza/PanelQuickUnlock/PanelContent/ButtonSure");
            string shown = player.Command("show " + c_sPublic + "PanelTipMore");
            Assert.Matches(@"ButtonLeft : Button\n\s+Text : Text\{text=获得\}", shown);
            Assert.Matches(@"ButtonRight : Button\n\s+Text : Text\{text=不了\}", shown);
            player.Command("click " + c_sPublic + "PanelTipMore/PanelContent/ButtonLeft");
            player.Command("wait 0.5");
            Assert.Contains("PanelShangCheng :", player.Command("show UIPlaza/PanelShangCheng/PanelShangCheng"));
        }
    }

    [Fact]
    public void ShareRewardPanelGetsTheServersReward()
    {
        using (PlayerSession player = StartLogin())
        {
            RegisterAndLogin(player, "hallshare1");
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_5/Button");
            Assert.Contains("UIItemShareReward", player.Command("show UIPlaza/PanelShareReward"));
            player.Command("click UIPlaza/PanelShareReward/PanelContent/ButtonShare");
            player.Command("wait 1");
            Assert.Contains("UIPublicItemGetItem", player.Command("show " + c_sPublic + "PanelGetItem"));
            Assert.DoesNotContain("PanelShareReward :", player.Command("show UIPlaza"));
        }
    }
}
