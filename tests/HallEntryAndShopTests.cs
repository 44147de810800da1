using System;
using System.Linq;
using System.Text.RegularExpressions;
using Server;
using Tests;
using Xunit;

/// <summary>
/// Logging in to the hall with an account and the hall's entry jobs as a player does them, against
/// the servers' stand-in: the header, the rooms of the islands, the shop and the pay packs. Its
/// static helpers (a hall user, logging in to the hall, the header) serve the other hall tests too.
/// </summary>
[Collection("Server")]
public class HallEntryAndShopTests
{
    private const string c_sLogin = "UILogin/Panel91YLogin/PanelContent/";
    private const string c_sRegister = "UILogin/Panel91YRegister/PanelContent/";
    private const string c_sPublic = "UIPublicMain/CanvasPublic/";
    private const string c_sOrderPay = c_sPublic + "PanelOrderPay/PanelContent/";
    private const string c_sShop = "UIPlaza/PanelShangCheng/PanelShangCheng/PanelContent/";
    private const string c_sIslands = "TempPool3DIsland/FatherRoomList/";
    internal const string c_sPassword = "pw-hall";

    private readonly GameServers m_Servers;

    public HallEntryAndShopTests(ServerFixture fixture)
    {
        m_Servers = fixture.Servers;
    }

    // Types the account and password into the account panel and logs in.
    internal static void LoginTyped(PlayerSession player, string sAccount, string sPassword)
    {
        player.Command("click UILogin/LoginBtns/Btn91YLogin");
        player.Command("type " + c_sLogin + "InputFieldAccount " + sAccount);
        player.Command("type " + c_sLogin + "InputFieldPwd " + sPassword);
        player.Command("click " + c_sLogin + "ButtonLogin");
    }

    // A hall user made on the server, signed in today already (the sign-in pops up only where a
    // test asks for it).
    internal static UserRecord NewUser(GameServers servers, string sAccount, string sNickName, Action<UserRecord> acSetUp = null)
    {
        lock (servers.State)
        {
            UserRecord user = servers.State.CreateUser(sAccount, MD5Help.GetMD5Code1(c_sPassword), sNickName);
            user.LastSign = DateTime.Today;
            acSetUp?.Invoke(user);
            return user;
        }
    }

    // Logs a started own-build player in with a NewUser account from the account panel; it waits
    // in the hall (its pop-ups still open).
    internal static PlayerSession EnterHall(PlayerSession player, string sAccount)
    {
        LoginTyped(player.WaitForLogin(), sAccount, c_sPassword);
        player.WaitForHall();
        return player;
    }

    private PlayerSession EnterHall(string sAccount, Action<UserRecord> acSetUp = null)
    {
        NewUser(m_Servers, sAccount, "昵称" + sAccount, acSetUp);
        return EnterHall(new PlayerSession(("PLAYER_QUDAO", "0")), sAccount);
    }

    private T Read<T>(string sAccount, Func<UserRecord, T> read)
    {
        lock (m_Servers.State)
        {
            return read(m_Servers.State.FindAccount(sAccount));
        }
    }

    // The header shows the server's record of the account.
    internal static void AssertHeader(GameServers servers, PlayerSession player, string sAccount)
    {
        string shown = player.Command("show UIPlaza/PanelPersonInfo");
        UserRecord user;
        lock (servers.State)
        {
            user = servers.State.FindAccount(sAccount);
        }
        Assert.Contains("TextName : Text{text=" + user.NickName + "}", shown);
        Assert.Contains("TextLevel : Text{text=Lv." + user.Level + "}", shown);
        Assert.Matches(@"PanelGold\n\s+TextNum : Text\{text=" + user.Gold + @"\}", shown);
        Assert.Matches(@"PanelDiamond\n\s+TextNum : Text\{text=" + user.Diamond + @"\}", shown);
    }

    // Waits for the fishing scene and checks the server seated the user in that room.
    private void AssertEntered(PlayerSession player, string sAccount, ushort wServerID)
    {
        player.WaitFor("^Loading scene 4$", 60);
        player.Command("wait 1");
        uint uUserID = Read(sAccount, u => u.UserID);
        Assert.NotNull(m_Servers.Rooms.Single(r => r.Config.ServerID == wServerID).SeatOf(uUserID));
    }

    private static void Click2(PlayerSession player, string sPath)
    {
        player.Command("click " + sPath);
        player.Command("wait 0.5");
        player.Command("click " + sPath);
        player.Command("wait 0.5");
    }

    // Pays on the order chooser: the pay SDK answers unpaid and the shop says so; the server holds
    // the user's last order of that kind and price, unpaid.
    private void PayEndsUnpaid(PlayerSession player, string sAccount, int nSubPayType, int nRmb)
    {
        player.Command("click " + c_sOrderPay + "ButtonPay");
        player.WaitShown(c_sPublic + "PanelTip", "支付未完成");
        lock (m_Servers.State)
        {
            uint uUserID = m_Servers.State.FindAccount(sAccount).UserID;
            OrderRecord order = m_Servers.State.Orders.Values.Where(o => o.UserID == uUserID && o.SubPayType == nSubPayType && o.Rmb == nRmb).LastOrDefault();
            Assert.NotNull(order);
            Assert.False(order.Paid);
        }
    }

    // Own build: a new account from the register panel; a wrong password gets the
    // server's refusal on the login screen, the right one reaches the hall with the server's record.
    [Fact]
    public void RegisteredAccountIsRefusedAWrongPasswordAndLogsInWithTheRightOne()
    {
        using (PlayerSession player = PlayerSession.AtLogin("0"))
        {
            player.Command("click UILogin/LoginBtns/Btn91YLogin");
            player.Command("click " + c_sLogin + "ButtonRegister");
            player.Command("type " + c_sRegister + "InputFieldAccount hallalogin1");
            player.Command("type " + c_sRegister + "InputFieldNickName 注册一号");
            player.Command("type " + c_sRegister + "InputFieldPwd right1");
            player.Command("type " + c_sRegister + "InputFieldPwd2 right1");
            player.Command("click " + c_sRegister + "ButtonRegister");
            player.WaitFor("注册成功：hallalogin1");

            player.Command("type " + c_sLogin + "InputFieldPwd wrong1");
            player.Command("click " + c_sLogin + "ButtonLogin");
            player.WaitShown(c_sPublic + "PanelTip", "账号或密码错误");
            Assert.Contains("Panel91YLogin :", player.Command("show UILogin"));

            player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonSure");
            player.Command("type " + c_sLogin + "InputFieldPwd right1");
            player.Command("click " + c_sLogin + "ButtonLogin");
            player.WaitForHall();
            Assert.Equal("注册一号", Read("hallalogin1", u => u.NickName));
            AssertHeader(m_Servers, player, "hallalogin1");
        }
    }

    // The header shows the server's name, level bar, gold and diamonds; after a change on the
    // server, the activity page's refresh message asks 6/106, which brings the new values. The page's
    // charge message then opens the shop in place of the page.
    [Fact]
    public void HeaderShowsTheServersRecordAndTheActivityPageRefreshesIt()
    {
        using (PlayerSession player = EnterHall("hallahead1", u => { u.Level = 2; u.Experience = 2000; u.Gold = 123456; u.Diamond = 77; }))
        {
            AssertHeader(m_Servers, player, "hallahead1");
            Assert.Contains("ImageLevel : Image{sprite=; fillAmount=0.5}", player.Command("show UIPlaza/PanelPersonInfo/PanelInfo"));

            player.Command("click UIPlaza/PanelFuncBtns2/Btn_0/Button");
            player.WaitFor("^Phone web view: loaded ");
            Read("hallahead1", u => { u.Gold += 1000; u.Diamond -= 7; return u; });
            player.Command("phone tap 刷新鱼币");
            player.WaitShown("UIPlaza/PanelPersonInfo/PanelGold", "TextNum : Text{text=124456}");
            AssertHeader(m_Servers, player, "hallahead1");

            player.Command("phone tap 充值");
            player.WaitShown("UIPlaza/PanelShangCheng", "PanelShangCheng : ");
            Assert.DoesNotContain("PanelActivity :", player.Command("show UIPlaza"));
            Assert.Equal(string.Empty, player.Command("phone web").Trim());
        }
    }

    // The first click on an island shows its room's limits; the second asks for the cannon it
    // lacks, whose unlock the server sells for diamonds (and refuses while it holds too few); then the
    // island enters its room.
    [Fact]
    public void IslandShowsItsLimitsUnlocksItsCannonForDiamondsAndEnters()
    {
        using (PlayerSession player = EnterHall("hallaroom1"))
        {
            player.Command("click " + c_sIslands + "Island_2/Island");
            player.Command("wait 0.5");
            string shown = player.Command("show UIPlaza/PanelRoomMsg");
            Assert.Contains("TextPao : Text{text=炮倍：30-200}", shown);
            Assert.Contains("TextLessScore : Text{text=入场：10000}", shown);

            // The hall shows 20 diamonds; the server holds 3 and refuses the unlock for 20.
            Read("hallaroom1", u => u.Diamond = 3);
            player.Command("click " + c_sIslands + "Island_2/Island");
            player.Command("wait 0.5");
            Assert.Contains("TextDiamond : Text{text=x20}", player.Command("show UIPlaza/PanelQuickUnlock"));
            player.Command("click UIPlaza/PanelQuickUnlock/PanelContent/ButtonSure");
            player.WaitShown(c_sPublic + "PanelSmallTip", "云钻不足，解锁失败！");
            Assert.Equal((1, 3L), Read("hallaroom1", u => (u.LockLevel, u.Diamond)));

            // The island stays chosen: each click now enters. (Sure takes one click per 0.5 s.)
            Read("hallaroom1", u => u.Diamond = 20);
            player.Command("click " + c_sIslands + "Island_2/Island");
            player.Command("wait 0.5");
            player.Command("click UIPlaza/PanelQuickUnlock/PanelContent/ButtonSure");
            player.Command("wait 1");
            Assert.Equal((12, 0L), Read("hallaroom1", u => (u.LockLevel, u.Diamond)));
            AssertHeader(m_Servers, player, "hallaroom1");
            // The award of the levels gained, 10400 gold, in the reward pop-up's digits.
            Assert.Matches(@"sprite=104_1\}\s+Num\(Clone\) : Image\{sprite=104_0\}\s+Num\(Clone\) : Image\{sprite=104_4\}", player.Command("show " + c_sPublic + "PanelGetItem"));

            player.Command("click " + c_sPublic + "PanelGetItem/PanelContent/ButtonSure");
            player.Command("click " + c_sIslands + "Island_2/Island");
            AssertEntered(player, "hallaroom1", 8002);
        }
    }

    // Rooms, the mistakes: too little gold for a room offers the gold shop, and an unlock the hall's
    // diamonds don't cover offers the diamond shop (the tip's two buttons); quick start then picks
    // the room the user can enter.
    [Fact]
    public void TooLittleGoldOrDiamondsOfferTheShopAndQuickStartPicksTheRoomThatFits()
    {
        using (PlayerSession player = EnterHall("hallaroom2", u => { u.LockLevel = 12; u.Gold = 5000; }))
        {
            Click2(player, c_sIslands + "Island_2/Island");
            Assert.Contains("进入此房间至少需要10000鱼币", player.Command("show " + c_sPublic + "PanelTipMore"));
            player.Command("click " + c_sPublic + "PanelTipMore/PanelContent/ButtonLeft");
            player.Command("wait 0.5");
            Assert.Contains("ScrollView_1 : ScrollRect", player.Command("show " + c_sShop + "PanelScrollViewList"));
            player.Command("click " + c_sShop + "ButtonExit");

            Click2(player, c_sIslands + "Island_4/Island");
            player.Command("click UIPlaza/PanelQuickUnlock/PanelContent/ButtonSure");
            string shown = player.Command("show " + c_sPublic + "PanelTipMore");
            Assert.Contains("您的云钻不足", shown);
            Assert.Matches(@"ButtonLeft : Button\n\s+Text : Text\{text=获得\}", shown);
            Assert.Matches(@"ButtonRight : Button\n\s+Text : Text\{text=不了\}", shown);
            player.Command("click " + c_sPublic + "PanelTipMore/PanelContent/ButtonLeft");
            player.Command("wait 0.5");
            Assert.Contains("ScrollView_0 : ScrollRect", player.Command("show " + c_sShop + "PanelScrollViewList"));
            player.Command("click " + c_sShop + "ButtonExit");

            player.Command("click UIPlaza/ButtonQuickStart");
            AssertEntered(player, "hallaroom2", 8001);
        }
    }

    // The gold and diamond tabs list the server's prices; a row goes to the order chooser,
    // the server records the order, Alipay (the shop's ALI choice) answers unpaid and the shop says so.
    [Fact]
    public void ShopListsTheServersPricesAndItsPaymentEndsUnpaid()
    {
        using (PlayerSession player = EnterHall("hallashop1"))
        {
            player.Command("click UIPlaza/PanelPersonInfo/PanelGold/ButtonAddGold");
            player.Command("wait 1");
            string shown = player.Command("show " + c_sShop + "PanelScrollViewList/ScrollView_1");
            Assert.Matches(@"TextName : Text\{text=30万\}\n\s+PanelGiving\n\s+TextCount : Text\{text=赠送 .*5万.*鱼币\}\n\s+ButtonBuy : Button\n\s+TextCost : Text\{text=30 元\}", shown);
            player.Command("click " + c_sShop + "PanelBtnList/Button_0");
            player.Command("wait 1");
            Assert.Contains("TextName : Text{text=1000 云钻}", player.Command("show " + c_sShop + "PanelScrollViewList/ScrollView_0"));

            player.Command("click " + c_sShop + "PanelScrollViewList/ScrollView_0/Viewport/Content/Item(Clone)[2]/ButtonBuy");
            Assert.Contains("TextPrice : Text{text=98元}", player.Command("show " + c_sPublic + "PanelOrderPay"));
            player.Command("click " + c_sOrderPay + "PanelPaySelect/ItemALI");
            PayEndsUnpaid(player, "hallashop1", 0, 98);
            Assert.Contains("Phone activity: Alipay order", player.Output);
            Assert.Equal(20L, Read("hallashop1", u => u.Diamond));
        }
    }

    // Props bought with diamonds (shop) or with gold (the bag's gold-only prop) change the
    // balance and the bag as the server computed.
    [Fact]
    public void PropsBoughtWithDiamondsOrGoldChangeTheBalanceAndTheBag()
    {
        using (PlayerSession player = EnterHall("hallashop2", u => u.Gold = 120000))
        {
            player.Command("click UIPlaza/PanelPersonInfo/PanelDiamond/ButtonAddDiamond");
            player.Command("click " + c_sShop + "PanelBtnList/Button_2");
            player.Command("wait 0.5");
            player.Command("click " + c_sShop + "PanelScrollViewList/ScrollView_2/Viewport/Content/Item(Clone)[0]/ButtonBuy");
            Assert.Contains("TextPrice2 : Text{text=2云钻}", player.Command("show UIPlaza/PanelShangCheng/PanelShangChengPropBuy"));
            player.Command("click UIPlaza/PanelShangCheng/PanelShangChengPropBuy/PanelContent/ButtonBuy");
            player.WaitShown(c_sPublic + "PanelSmallTip", "购买成功！");
            Assert.Equal((18L, 1u), Read("hallashop2", u => (u.Diamond, u.Props[3])));
            player.Command("click " + c_sShop + "ButtonExit");

            player.Command("click UIPlaza/PanelPersonInfo/PanelInfo/ButtonHead");
            player.Command("wait 0.5");
            const string c_sBag = "UIPlaza/PanelPackage/PanelPackage/PanelContent/ScrollViewProp/Viewport/Content";
            Assert.Matches(@"ImageProp : Image\{sprite=14_3\}\n\s+TextCount : Text\{text=1\}", player.Command("show " + c_sBag));
            player.Command("click " + c_sBag + "/Item(Clone)[14]/ButtonProp");
            player.Command("click UIPlaza/PanelPackage/PanelPropInfo/PanelContent/PanelBtns/ButtonBuy");
            Assert.Contains("TextPrice2 : Text{text=5万鱼币}", player.Command("show UIPlaza/PanelPackage/PanelPropBuy"));
            player.Command("click UIPlaza/PanelPackage/PanelPropBuy/PanelContent/ButtonBuy");
            player.Command("wait 1");
            Assert.Equal((70000L, 1u), Read("hallashop2", u => (u.Gold, u.Props[16])));
            AssertHeader(m_Servers, player, "hallashop2");
            Assert.Matches(@"ImageProp : Image\{sprite=14_16\}\n\s+TextCount : Text\{text=1\}", player.Command("show " + c_sBag));
        }
    }

    // Shop, the mistake: a prop beyond the diamonds is refused by the shop itself, and one the
    // server's balance no longer covers by the server; nothing changes.
    [Fact]
    public void PropPurchaseBeyondTheBalanceIsRefused()
    {
        using (PlayerSession player = EnterHall("hallashop3"))
        {
            player.Command("click UIPlaza/PanelPersonInfo/PanelDiamond/ButtonAddDiamond");
            player.Command("click " + c_sShop + "PanelBtnList/Button_2");
            player.Command("wait 0.5");
            player.Command("click " + c_sShop + "PanelScrollViewList/ScrollView_2/Viewport/Content/Item(Clone)[9]/ButtonBuy");
            player.Command("click UIPlaza/PanelShangCheng/PanelShangChengPropBuy/PanelContent/ButtonBuy");
            player.WaitShown(c_sPublic + "PanelSmallTip", "云钻不足！");
            player.Command("click UIPlaza/PanelShangCheng/PanelShangChengPropBuy/PanelContent/ButtonExit");

            // The hall shows 20 diamonds; the server holds 1.
            Read("hallashop3", u => u.Diamond = 1);
            player.Command("click " + c_sShop + "PanelScrollViewList/ScrollView_2/Viewport/Content/Item(Clone)[0]/ButtonBuy");
            player.Command("click UIPlaza/PanelShangCheng/PanelShangChengPropBuy/PanelContent/ButtonBuy");
            player.WaitShown(c_sPublic + "PanelSmallTip", "云钻不足，购买失败！");
            Assert.Equal((1L, false), Read("hallashop3", u => (u.Diamond, u.Props.ContainsKey(3))));
        }
    }

    // The first-charge pack and the special offer open with their rewards; each pay places
    // an order that the pay SDK (WeChat for the offer) leaves unpaid.
    [Fact]
    public void FirstChargeAndSpecialOfferShowTheirRewardsAndTheirPayEndsUnpaid()
    {
        using (PlayerSession player = EnterHall("hallapack1"))
        {
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_2/Button");
            Assert.Contains("TextName : Text{text=云钻 50个}", player.Command("show UIPlaza/PanelShouChong"));
            player.Command("click UIPlaza/PanelShouChong/PanelContent/ButtonPay");
            PayEndsUnpaid(player, "hallapack1", 2, 1);
            player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonSure");
            player.Command("click " + c_sOrderPay + "ButtonExit");
            player.Command("click UIPlaza/PanelShouChong/PanelContent/ButtonExit");

            player.Command("click UIPlaza/PanelFuncBtns1/Btn_3/Button");
            Assert.Contains("TextCount : Text{text=x30000}", player.Command("show UIPlaza/PanelTeHui"));
            player.Command("click UIPlaza/PanelTeHui/PanelContent/ButtonPay");
            player.Command("click " + c_sOrderPay + "PanelPaySelect/ItemWX");
            PayEndsUnpaid(player, "hallapack1", 4, 3);
            Assert.Contains("Phone activity: WeChat pay", player.Output);
            Assert.Equal((20000L, 20L), Read("hallapack1", u => (u.Gold, u.Diamond)));
        }
    }

    // With the special offer paid and a month card on the server, the month card shows the
    // days it has left and its renewal's pay ends unpaid; the daily pack offers itself in place of
    // the offer and its pay ends unpaid.
    [Fact]
    public void DailyPackAndMonthCardFollowTheServersPayData()
    {
        using (PlayerSession player = EnterHall("hallapack2", u =>
        {
            u.MonthCardEnd = DateTime.Now.AddDays(10).AddHours(1);
            Assert.True(m_Servers.MarkOrderPaid(m_Servers.State.CreateOrder(u.UserID, (int)WebInterface.EmPayType.ALI, 3, 688, (int)WebInterface.EmSubPayType.TEHUI).OrderNum));
        }))
        {
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_1/Button");
            player.Command("wait 0.5");
            Assert.Contains("TextLeftTime : Text{text=10天}", player.Command("show UIPlaza/PanelYueKaGuiZu/PanelContent/PanelXuQi"));
            player.Command("click UIPlaza/PanelYueKaGuiZu/PanelContent/PanelXuQi/ButtonXuFei");
            Assert.Contains("TextName : Text{text=月卡", player.Command("show " + c_sPublic + "PanelOrderPay"));
            PayEndsUnpaid(player, "hallapack2", 3, 28);
            player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonSure");
            player.Command("click " + c_sOrderPay + "ButtonExit");
            player.Command("click UIPlaza/PanelYueKaGuiZu/PanelContent/ButtonExit");

            Assert.DoesNotContain("Btn_3 :", player.Command("show UIPlaza/PanelFuncBtns1"));
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_4/Button");
            Assert.Contains("TextPrice : Text{text=6元}", player.Command("show UIPlaza/PanelMeiRiLiBao"));
            player.Command("click UIPlaza/PanelMeiRiLiBao/PanelContent/ButtonPay");
            PayEndsUnpaid(player, "hallapack2", 5, 6);
        }
    }
}
