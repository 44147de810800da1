/*
 * Drives a player client through the hall's panels against a shared in-process server, one xUnit
 * fact per job, and checks both what the client shows and what the server's records hold. Each
 * fact seeds users through NewUser and mail or request data under the state lock, enters the hall
 * with one or two PlayerSession clients, then clicks, types and scrolls by object path, reading
 * back the text listings that "show" returns. Server records are read only through OnServer so
 * reads never overlap the server's own work on the state. ClosePopUps must run after EnterHall,
 * because the first entry queues pop-ups that sit over the hall buttons. The hall server can be
 * stopped mid-test, so the exit test restarts it in a finally block for the facts that follow in
 * the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Server;
using Tests;
using Xunit;
using static HallEntryAndShopTests;

/// <summary>
/// The hall's jobs in the player against the servers' stand-in: VIP rewards, the hall's pop-up
/// queue with sign-in and the month card's reward, the bag, mail, friends, rankings, the side panels
/// with the share reward, settings, service and leaving the hall. Where a job has two sides (or a
/// second device), two players run against the one server. Each job also shows the refusal its code
/// checks for.
/// </summary>
[Collection("Server")]
public class HallPanelsTests
{
    /// <summary>
    /// Root of the shared canvas. PanelSmallTip, PanelGetItem, PanelTip and PanelGameSet all live
    /// here rather than under UIPlaza, so their paths are built from this prefix.
    /// </summary>
    private const string c_sPublic = "UIPublicMain/CanvasPublic/";
    private const string c_sSmallTip = c_sPublic + "PanelSmallTip";
    private const string c_sGold = "UIPlaza/PanelPersonInfo/PanelGold";
    private const string c_sVip = "UIPlaza/PanelVip2/PanelContent/";
    private const string c_sBag = "UIPlaza/PanelPackage/";
    /// <summary>
    /// The bag grid's row container, whose rows RowWith indexes as Item(Clone)[n].
    /// </summary>
    private const string c_sGrid = c_sBag + "PanelPackage/PanelContent/ScrollViewProp/Viewport/Content";
    private const string c_sMail = "UIPlaza/PanelMail/PanelMail/PanelContent/";
    private const string c_sMailList = c_sMail + "PanelMailList/ScrollViewMailList/Viewport/Content";
    private const string c_sFriend = "UIPlaza/PanelFriend/PanelFriend/PanelContent/";
    private const string c_sFriendList = c_sFriend + "PanelFriend/PanelFriendList/PanelHaveFriend/";
    /// <summary>
    /// The container for incoming friend requests, one Item(Clone) row per request, as used by the
    /// friend facts.
    /// </summary>
    private const string c_sApplyList = c_sFriend + "PanelFriend/PanelFriendApply/PanelHaveFriendApply/ScrollView/Viewport/Content";
    private const string c_sAddFriend = "UIPlaza/PanelFriend/PanelAddFriend/PanelContent/";
    private const string c_sRanking = "UIPlaza/PanelRankingList/PanelContent/";

    /// <summary>
    /// The two-space indent makes the pattern match only lines nested exactly one level under
    /// UIPlaza in a "show UIPlaza" listing, and Multiline lets ^ match at every line. Group 1
    /// captures the pop-up's name, which ClosePopUps uses to build its exit-button path.
    /// </summary>
    private static readonly Regex s_rePopUp = new Regex(@"^  (PanelNotice|PanelMeiRiLogonReward|PanelYueKaLogonReward|PanelTeHui|PanelMeiRiLiBao) :", RegexOptions.Multiline);

    /// <summary>
    /// One server set shared across the Server collection, so users, mail and rankings from earlier
    /// facts are still present here. For that reason the facts use their own unique accounts and
    /// compare against counts taken at run time.
    /// </summary>
    private readonly GameServers m_Servers;

    public HallPanelsTests(ServerFixture fixture)
    {
        m_Servers = fixture.Servers;
    }

    /// <summary>
    /// Runs the reader under the same lock the facts take to seed data and that the servers are
    /// expected to hold while they change the state. A read therefore sees a settled record, and
    /// the reader's result is returned to the caller.
    /// </summary>
    private T OnServer<T>(Func<ServerState, T> read)
    {
        lock (m_Servers.State)
        {
            return read(m_Servers.State);
        }
    }

    /// <summary>
    /// Opens a new client already past the channel choice, with the ("PLAYER_QUDAO", "0") pair
    /// passed to PlayerSession as given.
    /// </summary>
    private static PlayerSession Start()
    {
        return new PlayerSession(("PLAYER_QUDAO", "0"));
    }

    // Closes the hall's first-entry pop-ups one after the other.
    private static void ClosePopUps(PlayerSession player)
    {
        // Capped at ten rounds so a pop-up that will not close ends the loop instead of hanging
        // the test. The queue seen in these facts holds at most five panels.
        for (int i = 0; i < 10; i++)
        {
            // Takes a fresh listing each round, because closing one pop-up can bring the next
            // queued one forward.
            Match match = s_rePopUp.Match(player.Command("show UIPlaza"));
            if (!match.Success)
            {
                return;
            }
            player.Command("click UIPlaza/" + match.Groups[1].Value + "/PanelContent/ButtonExit");
            // Gives the next queued pop-up time to appear before the next listing. Without the
            // pause the loop could see no match and return while panels are still pending.
            player.Command("wait 0.5");
        }
    }

    // The path of the list row whose listing contains sMarker.
    private static string RowWith(PlayerSession player, string sContent, string sMarker)
    {
        // Starts at -1 so the first Item(Clone) line becomes row 0. Example: a marker that sits
        // under the third row-header line returns Item(Clone)[2].
        int nRow = -1;
        foreach (string sLine in player.Command("show " + sContent).Split('\n'))
        {
            if (sLine.TrimStart().StartsWith("Item(Clone)"))
            {
                nRow++;
            }
            // The nRow >= 0 guard skips a marker that appears above the first row header, because
            // that line belongs to no row.
            if (sLine.Contains(sMarker) && nRow >= 0)
            {
                return sContent + "/Item(Clone)[" + nRow + "]";
            }
        }
        // Fails the test with the marker and the container named, rather than handing back a path
        // that would make a later click miss silently.
        throw new Xunit.Sdk.XunitException(sMarker + " is not in " + sContent);
    }

    private static int Rows(PlayerSession player, string sContent)
    {
        // Counts only "Item(Clone) :" header lines. The child lines of each row do not contain
        // that text, so the result is the number of rows.
        return Regex.Matches(player.Command("show " + sContent), @"Item\(Clone\) :").Count;
    }

    /// <summary>
    /// The VIP pages start at the tier the user's paid experience reached and browse left and
    /// right; a reached tier is claimed once. A second device that still shows the claim gets nothing.
    /// </summary>
    [Fact]
    public void VipPagesFollowTheExperienceAndATierIsClaimedOnlyOnce()
    {
        // VipExperience 30 puts the user on tier 2 with progress 30/100, the page the VIP panel
        // opens on.
        UserRecord user = NewUser(m_Servers, "hbvip1", "贵宾一号", u => u.VipExperience = 30);
        using (PlayerSession first = Start())
        using (PlayerSession second = Start())
        {
            EnterHall(first, "hbvip1");
            // Both clients sign in as the same user, so the second keeps an unclaimed tier-2 view
            // that goes stale once the first claims.
            EnterHall(second, "hbvip1");
            foreach (PlayerSession player in new[] { first, second })
            {
                ClosePopUps(player);
                player.Command("click UIPlaza/PanelFuncBtns1/Btn_0/Button");
                string sPage = player.WaitShown("UIPlaza/PanelVip2", "TextVIP : Text{text=VIP 2}");
                Assert.Contains("TextProgress : Text{text=30/100}", sPage);
                Assert.Contains("ButtonLingQu : Button", sPage);
            }

            // The claim adds gold: the balance goes from the 20000 the second device still shows
            // to 50000.
            first.Command("click " + c_sVip + "ButtonLingQu");
            first.WaitShown(c_sPublic + "PanelGetItem", "UIPublicItemGetItem");
            first.WaitShown(c_sGold, "TextNum : Text{text=50000}");
            Assert.DoesNotContain("ButtonLingQu", first.Command("show UIPlaza/PanelVip2"));
            // Tier 1 was reached but not yet claimed, so its page still offers ButtonLingQu. Tier
            // 3 (two clicks right) is above the user's experience, so it offers nothing.
            first.Command("click " + c_sVip + "ButtonLeft");
            string sLeft = first.Command("show UIPlaza/PanelVip2");
            Assert.Contains("TextVIP : Text{text=VIP 1}", sLeft);
            Assert.Contains("ButtonLingQu : Button", sLeft);
            first.Command("click " + c_sVip + "ButtonRight");
            first.Command("click " + c_sVip + "ButtonRight");
            string sRight = first.Command("show UIPlaza/PanelVip2");
            Assert.Contains("TextVIP : Text{text=VIP 3}", sRight);
            Assert.DoesNotContain("ButtonLingQu", sRight);

            // The stale device's claim is refused: no item panel appears, the button disappears,
            // its gold text stays 20000, and the server still holds 50000 gold and 30 diamonds.
            second.Command("click " + c_sVip + "ButtonLingQu");
            second.Command("wait 1");
            Assert.DoesNotContain("PanelGetItem :", second.Command("show " + c_sPublic.TrimEnd('/')));
            Assert.DoesNotContain("ButtonLingQu", second.Command("show UIPlaza/PanelVip2"));
            Assert.Contains("TextNum : Text{text=20000}", second.Command("show " + c_sGold));
            Assert.Equal(50000, OnServer(s => user.Gold));
            Assert.Equal(30, OnServer(s => user.Diamond));
        }
    }

    /// <summary>
    /// The first hall entry queues the notice (its tabs switch the text), the daily sign-in
    /// (day 3 of a row), the month card's reward and then the offer; a second device signed in
    /// meanwhile is refused both rewards.
    /// </summary>
    [Fact]
    public void FirstHallEntryQueuesNoticeSignInMonthCardAndOfferAndRewardsAreGivenOnce()
    {
        UserRecord user = NewUser(m_Servers, "hbdaily1", "签到一号", u =>
        {
            // The last sign-in was yesterday with 2 days in a row, so today counts as day 3. The
            // month card runs 10 more days, which makes today's month-card reward due.
            u.LastSign = DateTime.Today.AddDays(-1);
            u.SignDays = 2;
            u.MonthCardEnd = DateTime.Now.AddDays(10);
        });
        using (PlayerSession first = Start())
        using (PlayerSession second = Start())
        {
            EnterHall(first, "hbdaily1");
            EnterHall(second, "hbdaily1");
            // Tab Btn_1 swaps the notice text to Notice_1. Only the first client does this, and
            // then both clients close the notice.
            first.Command("click UIPlaza/PanelNotice/PanelContent/PanelButtonList/Btn_1/ButtonItem");
            Assert.Contains("Notice_1", first.Command("show UIPlaza/PanelNotice/PanelContent/PanelNoticeList"));
            foreach (PlayerSession player in new[] { first, second })
            {
                Assert.Contains("PanelNotice :", player.Command("show UIPlaza"));
                player.Command("click UIPlaza/PanelNotice/PanelContent/ButtonExit");
                // Closing the notice moves the queue to the daily sign-in, which the second client
                // reaches as well before either has claimed.
                player.WaitShown("UIPlaza/PanelMeiRiLogonReward", "TextDay : Text{text=第3天}");
            }

            first.Command("click UIPlaza/PanelMeiRiLogonReward/PanelContent/ButtonGet");
            first.WaitShown(c_sPublic + "PanelGetItem", "UIPublicItemGetItem");
            // After the sign-in reward, the queue shows the month card panel with 5000 gold and
            // one 锁定 item.
            string sMonth = first.WaitShown("UIPlaza/PanelYueKaLogonReward", "TextName : Text{text=鱼币x5000}");
            Assert.Contains("TextName : Text{text=锁定x1}", sMonth);
            first.Command("click UIPlaza/PanelYueKaLogonReward/PanelContent/ButtonGet");
            first.WaitShown("UIPlaza/PanelTeHui", "PanelContent");
            // 28000 = 20000 at entry + 5000 from the month card + 3000, so the day-3 sign-in adds
            // 3000.
            first.WaitShown(c_sGold, "TextNum : Text{text=28000}");

            // The second device's sign-in click gives no item panel, but its queue still moves on
            // to the month card. Its month-card claim is then refused with a tip, and the server
            // keeps 28000 gold and SignDays 3.
            second.Command("click UIPlaza/PanelMeiRiLogonReward/PanelContent/ButtonGet");
            second.WaitShown("UIPlaza/PanelYueKaLogonReward", "鱼币x5000");
            Assert.DoesNotContain("PanelGetItem :", second.Command("show " + c_sPublic.TrimEnd('/')));
            second.Command("click UIPlaza/PanelYueKaLogonReward/PanelContent/ButtonGet");
            second.WaitShown(c_sSmallTip, "今日的月卡奖励已领取！");
            Assert.Equal(28000, OnServer(s => user.Gold));
            Assert.Equal(3, OnServer(s => user.SignDays));
        }
    }

    /// <summary>
    /// The bag's grid shows the user's props; prop info; selling adds gold; giving moves
    /// torpedoes to another user by game id within the VIP allowance; an unknown id is refused by the
    /// server and too many by the panel.
    /// </summary>
    [Fact]
    public void BagShowsThePropsSellsForGoldAndGivesToAGameID()
    {
        UserRecord giver = NewUser(m_Servers, "hbbag1", "背包甲", u =>
        {
            // VipExperience 6 gives a give allowance of 5, the value shown in TextLeftSendCount2.
            // Prop 9 (3 held) is the torpedo sold by diamond price; prop 15 (2 held) is the one
            // sold for gold.
            u.VipExperience = 6;
            u.Props[9] = 3;
            u.Props[15] = 2;
        });
        UserRecord taker = NewUser(m_Servers, "hbbag2", "背包乙");
        using (PlayerSession player = Start())
        using (PlayerSession other = Start())
        {
            EnterHall(player, "hbbag1");
            EnterHall(other, "hbbag2");
            ClosePopUps(player);
            player.Command("click UIPlaza/PanelFuncBtns2/Btn_4/Button");
            // The row is found by its 14_9 sprite, not by position, because the grid's order is
            // not fixed by this fact.
            string sTorpedo = RowWith(player, c_sGrid, "ImageProp : Image{sprite=14_9}");
            Assert.Contains("TextCount : Text{text=3}", player.Command("show " + sTorpedo));

            player.Command("click " + RowWith(player, c_sGrid, "ImageProp : Image{sprite=14_15}") + "/ButtonProp");
            player.Command("click " + c_sBag + "PanelPropInfo/PanelContent/PanelBtns/ButtonSell");
            // Selling one of prop 15 is priced at 2500, which takes the gold from 20000 to 22500.
            Assert.Contains("TextPrice2 : Text{text=2500鱼币}", player.Command("show " + c_sBag + "PanelPropSell"));
            player.Command("click " + c_sBag + "PanelPropSell/PanelContent/ButtonSell");
            player.WaitShown(c_sSmallTip, "出售成功！");
            Assert.Contains("TextNum : Text{text=22500}", player.Command("show " + c_sGold));

            player.Command("click " + sTorpedo + "/ButtonProp");
            string sInfo = player.Command("show " + c_sBag + "PanelPropInfo");
            Assert.Contains("TextPropName : Text{text=青铜鱼雷}", sInfo);
            Assert.Contains("TextPrice : Text{text=单价：10云钻}", sInfo);
            player.Command("click " + c_sBag + "PanelPropInfo/PanelContent/PanelBtns/ButtonGive");
            string sGive = c_sBag + "PanelPropGive/PanelContent/";
            Assert.Contains("TextLeftSendCount2 : Text{text=5}", player.Command("show " + c_sBag + "PanelPropGive"));
            // Game id 99 belongs to no user, so the server refuses the gift and nothing moves.
            player.Command("type " + sGive + "InputFieldID 99");
            player.Command("type " + sGive + "InputFieldCount 2");
            player.Command("click " + sGive + "ButtonGive");
            player.WaitShown(c_sSmallTip, "受赠玩家不存在，请检查ID！");
            // Waits out the earlier small tip, so the next WaitShown matches the new message and
            // not the one still on screen.
            player.Command("wait 2.1");
            player.Command("type " + sGive + "InputFieldID " + taker.GameID);
            // A count of 4 is more than the 3 torpedoes held, so the panel refuses it without a
            // server round trip.
            player.Command("type " + sGive + "InputFieldCount 4");
            player.Command("click " + sGive + "ButtonGive");
            player.WaitShown(c_sSmallTip, "请输入正确的受赠者ID号及赠送数量！");
            player.Command("wait 2.1");
            player.Command("type " + sGive + "InputFieldCount 2");
            // A count of 2 is valid: the giver's row drops from 3 to 1, the taker's client gets a
            // received tip, and the server records 2 for the taker and 1 for the giver.
            player.Command("click " + sGive + "ButtonGive");
            player.WaitShown(c_sSmallTip, "赠送成功");
            Assert.Contains("TextCount : Text{text=1}", player.Command("show " + sTorpedo));
            other.WaitShown(c_sSmallTip, "收到道具");
            Assert.Equal(2u, OnServer(s => taker.Props[9]));
            Assert.Equal(1u, OnServer(s => giver.Props[9]));
        }
    }

    /// <summary>
    /// Two gift mails in the list; opening one reads it, taking gives its items once (a second
    /// device taking again is refused), deleting removes one, and delete all the rest.
    /// </summary>
    [Fact]
    public void MailIsReadTakenOnceAndDeleted()
    {
        UserRecord sender = NewUser(m_Servers, "hbmail1", "寄件人");
        UserRecord user = NewUser(m_Servers, "hbmail2", "收件人");
        // Mail is delivered under the state lock because HallMail.Deliver changes the user's
        // records. Each mail carries (prop id, count) pairs, where id 0 is gold 1000 and id 9 is
        // one torpedo.
        lock (m_Servers.State)
        {
            HallMail.Deliver(m_Servers.State, m_Servers.Hall, user, 2, "好友赠送", "好友寄件人赠送给您1000鱼币。", new List<KeyValuePair<uint, uint>> { new KeyValuePair<uint, uint>(0, 1000) });
            HallMail.Deliver(m_Servers.State, m_Servers.Hall, user, 3, "好友赠礼", "好友寄件人赠送给您1个青铜鱼雷。", new List<KeyValuePair<uint, uint>> { new KeyValuePair<uint, uint>(9, 1) });
        }
        // The gold mail's id is saved now so the end of the fact can check that only this mail
        // survived the single delete.
        uint uGoldMail = OnServer(s => user.Mails[0].ID);
        using (PlayerSession first = Start())
        using (PlayerSession second = Start())
        {
            EnterHall(first, "hbmail2");
            EnterHall(second, "hbmail2");
            ClosePopUps(first);
            ClosePopUps(second);
            // The second device opens the gold mail first. The first device's mail button still
            // shows its dot.
            second.Command("click UIPlaza/ButtonMail");
            second.Command("click " + RowWith(second, c_sMailList, "TextTitle : Text{text=好友赠送}") + "/ButtonItem");
            Assert.Contains("ImageDot", first.Command("show UIPlaza/ButtonMail"));
            first.Command("click UIPlaza/ButtonMail");
            Assert.Equal(2, Rows(first, c_sMailList));
            first.Command("click " + RowWith(first, c_sMailList, "TextTitle : Text{text=好友赠送}") + "/ButtonItem");
            Assert.Contains("Content : Text{text=好友寄件人赠送给您1000鱼币。}", first.Command("show " + c_sMail + "PanelMailContent"));
            first.Command("wait 0.5");
            // Opening the mail sets the server's ReadGetFlag to 1. The half-second wait before
            // this check gives the read time to arrive.
            Assert.Equal(1, OnServer(s => user.Mails[0].ReadGetFlag));
            first.Command("click " + c_sMail + "PanelMailContent/ButtonGet");
            first.WaitShown(c_sPublic + "PanelGetItem", "UIPublicItemGetItem");
            // Taking the attachment adds 1000, from 20000 to 21000, and removes the take button
            // from the open mail.
            first.WaitShown(c_sGold, "TextNum : Text{text=21000}");
            Assert.DoesNotContain("ButtonGet", first.Command("show " + c_sMail + "PanelMailContent"));

            // The second device still shows the take button, but the server refuses it because the
            // attachment is gone, and the gold stays 21000.
            second.Command("click " + c_sMail + "PanelMailContent/ButtonGet");
            second.WaitShown(c_sSmallTip, "该邮件的附件已领取！");
            Assert.Equal(21000, OnServer(s => user.Gold));

            // Delete mode adds a choose button to each row. The confirm deletes only the chosen
            // torpedo mail, which leaves one row and only the saved gold-mail id.
            first.Command("click " + c_sMail + "PanelMailList/PanelBtnDel/ButtonDelete");
            first.Command("click " + RowWith(first, c_sMailList, "TextTitle : Text{text=好友赠礼}") + "/ButtonChoose");
            first.Command("wait 0.6");
            first.Command("click " + c_sMail + "PanelMailList/PanelBtnDelConfirm/ButtonDeleteSure");
            first.Command("wait 0.5");
            Assert.Equal(1, Rows(first, c_sMailList));
            Assert.Equal(new[] { uGoldMail }, OnServer(s => user.Mails.Select(m => m.ID).ToArray()));
            // Delete-all asks for confirmation in PanelMailTip and then empties both the panel,
            // which shows ImageNoMail, and the server's list.
            first.Command("click " + c_sMail + "PanelMailList/PanelBtnDel/ButtonDeleteAll");
            first.Command("click UIPlaza/PanelMail/PanelMailTip/PanelContent/ButtonSure");
            first.Command("wait 0.5");
            Assert.Contains("ImageNoMail", first.Command("show " + c_sMail.TrimEnd('/')));
            Assert.Equal(0, OnServer(s => user.Mails.Count));
        }
    }

    /// <summary>
    /// Friends (search, add, requests): random users and a search by game id (an unknown id is refused,
    /// an empty one not sent); the request, with the apply text chosen, reaches the other user, who
    /// ignores an older request and accepts this one; asking an existing friend again is refused.
    /// </summary>
    [Fact]
    public void FriendsAreFoundAskedAndAcceptedOrIgnored()
    {
        UserRecord asker = NewUser(m_Servers, "hbfriend1", "好友甲");
        UserRecord other = NewUser(m_Servers, "hbfriend2", "好友乙");
        UserRecord older = NewUser(m_Servers, "hbfriend3", "好友丙");
        lock (m_Servers.State)
        {
            // A pending request from a third user, with its own apply text, is seeded so the
            // receiver has one request to ignore and one to accept.
            other.Requests.Add(older.UserID);
            other.RequestTexts[older.UserID] = "我是你的老朋友";
        }
        using (PlayerSession player = Start())
        using (PlayerSession friend = Start())
        {
            EnterHall(player, "hbfriend1");
            EnterHall(friend, "hbfriend2");
            ClosePopUps(player);
            ClosePopUps(friend);
            player.Command("click UIPlaza/PanelFuncBtns2/Btn_3/Button");
            player.Command("click " + c_sFriend + "PanelFriend/PanelFriendList/PanelNoFriend/ButtonNoFriendAdd");
            player.WaitShown(c_sAddFriend + "PanelRecommendList", "TextName : Text{text=好友乙}");
            // The ID field is still empty, so no request goes out and no small tip appears.
            player.Command("click " + c_sAddFriend + "ButtonSearch");
            player.Command("wait 0.6");
            Assert.Equal(string.Empty, player.Show(c_sSmallTip));
            player.Command("type " + c_sAddFriend + "InputFieldID 99");
            player.Command("click " + c_sAddFriend + "ButtonSearch");
            player.WaitShown(c_sSmallTip, "没有找到ID为99的玩家！");
            player.Command("wait 0.6");
            player.Command("type " + c_sAddFriend + "InputFieldID " + other.GameID);
            player.Command("click " + c_sAddFriend + "ButtonSearch");
            // Searching an existing game id opens the confirm panel with the default apply text.
            // ButtonChange switches the text to the other choice, and that text is what the
            // request carries.
            string sConfirm = player.WaitShown("UIPlaza/PanelFriend/PanelAddConform", "添加<color=#F76400FF>好友乙</color>为好友");
            Assert.Contains("TextApply : Text{text=交个朋友吧！}", sConfirm);
            player.Command("click UIPlaza/PanelFriend/PanelAddConform/PanelContent/ButtonChange");
            Assert.Contains("TextApply : Text{text=一起来捕鱼吧！}", player.Command("show UIPlaza/PanelFriend/PanelAddConform"));
            player.Command("click UIPlaza/PanelFriend/PanelAddConform/PanelContent/ButtonSure");
            player.WaitShown(c_sSmallTip, "添加好友发送成功！");

            // The receiver's friend button gets a dot, and its apply list shows both the seeded
            // text and the newly chosen one.
            friend.WaitShown("UIPlaza/PanelFuncBtns2/Btn_3", "ImageDot");
            friend.Command("click UIPlaza/PanelFuncBtns2/Btn_3/Button");
            string sApply = friend.Command("show " + c_sApplyList);
            Assert.Contains("TextApply : Text{text=我是你的老朋友}", sApply);
            Assert.Contains("TextApply : Text{text=一起来捕鱼吧！}", sApply);
            // Ignoring the older request is done first. After the wait, the agree click acts on
            // the asker's row.
            friend.Command("click " + RowWith(friend, c_sApplyList, "TextName : Text{text=好友丙}") + "/ButtonIgnore");
            friend.Command("wait 0.5");
            friend.Command("click " + RowWith(friend, c_sApplyList, "TextName : Text{text=好友甲}") + "/ButtonAgree");
            friend.Command("wait 0.5");
            friend.Command("click " + c_sFriend + "PanelButtonList/Btn_0/ButtonItem");
            Assert.Contains("TextName : Text{text=好友甲}", friend.Command("show " + c_sFriendList + "ScrollView"));
            player.Command("click " + c_sAddFriend + "ButtonExit");
            player.WaitShown(c_sFriendList + "ScrollView", "TextID : Text{text=ID:" + other.GameID + "}");
            // On the server the receiver's friends are only the asker, and both requests are gone:
            // the ignored one and the accepted one.
            Assert.Equal(new[] { asker.UserID }, OnServer(s => other.Friends.ToArray()));
            Assert.Empty(OnServer(s => other.Requests.ToArray()));

            player.Command("wait 0.5");
            // ButtonAdd reopens the add panel with the last ID still in its field, so searching
            // again goes straight to the confirm panel. The send is then refused because the two
            // users are already friends.
            player.Command("click " + c_sFriendList + "PanelBtnAddAndDel/ButtonAdd");
            player.Command("wait 0.6");
            player.Command("click " + c_sAddFriend + "ButtonSearch");
            player.WaitShown("UIPlaza/PanelFriend/PanelAddConform", "好友乙");
            player.Command("click UIPlaza/PanelFriend/PanelAddConform/PanelContent/ButtonSure");
            player.WaitShown(c_sSmallTip, "对方已经是您的好友了！");
        }
    }

    /// <summary>
    /// Friends (gifts, delete) and where mails come from: free gold (once a day: the row shows it sent)
    /// and a torpedo from the bag within the VIP allowance reach the friend's mail; a friend without
    /// VIP is offered VIP instead of the gift panel; deleting a friend empties both lists.
    /// </summary>
    [Fact]
    public void FriendsGetFreeGoldAndTorpedoMailsAndAreDeleted()
    {
        UserRecord giver = NewUser(m_Servers, "hbgift1", "送礼甲", u =>
        {
            u.VipExperience = 6;
            u.Props[9] = 2;
        });
        UserRecord taker = NewUser(m_Servers, "hbgift2", "收礼乙");
        lock (m_Servers.State)
        {
            // The friendship is seeded on both users so each friend list has exactly one row. That
            // is why sRow can use Item(Clone) without an index.
            giver.Friends.Add(taker.UserID);
            taker.Friends.Add(giver.UserID);
        }
        using (PlayerSession player = Start())
        using (PlayerSession friend = Start())
        {
            EnterHall(player, "hbgift1");
            EnterHall(friend, "hbgift2");
            ClosePopUps(player);
            ClosePopUps(friend);
            player.Command("click UIPlaza/PanelFuncBtns2/Btn_3/Button");
            string sRow = c_sFriendList + "ScrollView/Viewport/Content/Item(Clone)";
            // The free send gives 1000 gold. Afterwards the row shows ImageSended and no send
            // button, so it cannot be repeated the same day from this row.
            player.Command("click " + sRow + "/PanelSend/ButtonSend");
            player.WaitShown(c_sSmallTip, "免费成功给好友赠送了1000鱼币！");
            Assert.Contains("ImageSended", player.Command("show " + sRow));
            Assert.DoesNotContain("ButtonSend :", player.Command("show " + sRow));

            player.Command("click " + sRow + "/ButtonSendGift");
            player.Command("click " + RowWith(player, "UIPlaza/PanelFriend/PanelSendGift/PanelContent/PanelItemList", "ImageIcon : Image{sprite=14_9}") + "/ButtonItem");
            // The torpedo gift's count panel shows a limit of 5 from VipExperience 6. Confirming
            // both dialogs sends one torpedo, which leaves the giver with 1 of 2.
            Assert.Contains("TextLimit : Text{text=赠送上限：5}", player.Command("show UIPlaza/PanelFriend/PanelSelectCountTip"));
            player.Command("click UIPlaza/PanelFriend/PanelSelectCountTip/PanelContent/ButtonSure");
            player.Command("click UIPlaza/PanelFriend/PanelSendGiftSureTip/PanelContent/ButtonSure");
            player.WaitShown(c_sSmallTip, "鱼雷赠送成功！");
            Assert.Equal(1u, OnServer(s => giver.Props[9]));

            // Both gifts arrive as mail, the free gold and the torpedo each with its own title,
            // and the receiver's mail button gets a dot.
            friend.WaitShown("UIPlaza/ButtonMail", "ImageDot");
            friend.Command("click UIPlaza/ButtonMail");
            string sMails = friend.Command("show " + c_sMailList);
            Assert.Contains("TextTitle : Text{text=好友赠送}", sMails);
            Assert.Contains("TextTitle : Text{text=好友赠礼}", sMails);
            friend.Command("click " + c_sMail + "ButtonExit");
            friend.Command("click UIPlaza/PanelFuncBtns2/Btn_3/Button");
            // The receiver has no VIP experience, so the gift button opens the VIP offer instead
            // of the gift list.
            friend.Command("click " + sRow + "/ButtonSendGift");
            Assert.Contains("PanelBecomeVipTip :", friend.Command("show UIPlaza/PanelFriend"));
            friend.Command("click UIPlaza/PanelFriend/PanelBecomeVipTip/PanelContent/ButtonCancel");

            // Deleting follows the mail pattern: delete mode, choose the row, confirm. Both
            // clients then show PanelNoFriend, and the giver's server list is empty too.
            friend.Command("click " + c_sFriendList + "PanelBtnAddAndDel/ButtonDelete");
            friend.Command("click " + sRow + "/ButtonChoose");
            friend.Command("wait 0.6");
            friend.Command("click " + c_sFriendList + "PanelBtnDel/ButtonSure");
            friend.WaitShown(c_sFriend + "PanelFriend/PanelFriendList", "PanelNoFriend");
            player.WaitShown(c_sFriend + "PanelFriend/PanelFriendList", "PanelNoFriend");
            Assert.Empty(OnServer(s => giver.Friends.ToArray()));
        }
    }

    /// <summary>
    /// Each tab asks the server for its ranking, sorted from the server's users; scrolling to
    /// the bottom asks for the next ten, until the 50 rows the panel keeps or the users run out.
    /// </summary>
    [Fact]
    public void RankingsAreSortedByTheServerAndScrollingLoadsTheNextTen()
    {
        // Twelve users are seeded with gold above 900,000,000 so they lead the gold ranking over
        // every other user in the shared server. User n gets 900000000 + n * 1000, which puts 排行12
        // first and 排行1 twelfth.
        for (int i = 1; i <= 12; i++)
        {
            // Copies the loop variable so the lambda captures this round's value.
            int n = i;
            NewUser(m_Servers, "hbrank" + n, "排行" + n, u =>
            {
                u.Gold = 900000000 + n * 1000;
                // Level and Props[13] also rise with n, so 排行12 is expected first on tabs 0 and 2
                // as well.
                u.Level = 10 + n;
                u.Props[13] = (uint)(1000 + n);
            });
        }
        NewUser(m_Servers, "hbrank0", "看榜人");
        using (PlayerSession player = Start())
        {
            EnterHall(player, "hbrank0");
            ClosePopUps(player);
            player.Command("click UIPlaza/PanelFuncBtns2/Btn_2/Button");
            string sGold = c_sRanking + "PanelScrollViewList/ScrollView_1";
            player.WaitShown(sGold, "Item(Clone)");
            // The first request loads ten rows: 排行12 in row 0 down to 排行3 in row 9.
            Assert.Equal(10, Rows(player, sGold));
            Assert.Contains("TextName : Text{text=排行12}", player.Command("show " + sGold + "/Viewport/Content/Item(Clone)[0]"));
            Assert.Contains("TextName : Text{text=排行3}", player.Command("show " + sGold + "/Viewport/Content/Item(Clone)[9]"));
            player.Command("wait 1.1");
            // Scrolling to the bottom, 0 0, asks for the next ten. That places 排行2 at row 10 and
            // 排行1 after it.
            player.Command("scroll " + sGold + " 0 0");
            player.WaitShown(sGold + "/Viewport/Content", "TextName : Text{text=排行1}");
            Assert.Contains("TextName : Text{text=排行2}", player.Command("show " + sGold + "/Viewport/Content/Item(Clone)[10]"));

            // Every user in the shared server counts toward the ranking, so the expected row total
            // is taken at run time.
            int nUsers = OnServer(s => s.Users.Count);
            // Pages 3 to 6 each scroll up and back to the bottom so the bottom is reached again.
            // Six pages could load 60 rows, but the panel keeps at most 50, so the expected total
            // is the smaller of 50 and the user count.
            for (int nPage = 3; nPage <= 6; nPage++)
            {
                player.Command("wait 1.1");
                player.Command("scroll " + sGold + " 0 1");
                player.Command("scroll " + sGold + " 0 0");
                player.Command("wait 0.5");
            }
            Assert.Equal(Math.Min(50, nUsers), Rows(player, sGold));

            foreach (string sTab in new[] { "0", "2" })
            {
                player.Command("click " + c_sRanking + "PanelBtnList/Button_" + sTab + "/ButtonItem");
                string sList = c_sRanking + "PanelScrollViewList/ScrollView_" + sTab + "/Viewport/Content";
                player.WaitShown(sList, "Item(Clone)");
                Assert.Contains("TextName : Text{text=排行12}", player.Command("show " + sList + "/Item(Clone)[0]"));
            }
        }
    }

    /// <summary>
    /// After a WeChat sign-in (own build): notice, help and the WeChat privilege each open and
    /// close (the activity page is in the header's test); the share reward is given by the server
    /// once, a second claim gets nothing.
    /// </summary>
    [Fact]
    public void SidePanelsOpenAndCloseAndTheShareRewardIsGivenOnce()
    {
        // Starts at the login screen instead of using Start, so the fact signs in through the
        // WeChat button and gets a new user.
        using (PlayerSession player = PlayerSession.AtLogin("0"))
        {
            player.Command("click UILogin/LoginBtns/BtnWXLogin");
            player.WaitForHall();
            ClosePopUps(player);
            // The player's name ends in digits that the fact reads as the user's game id, and it
            // looks up the server record by that id.
            string sName = Regex.Match(player.Command("show UIPlaza/PanelPersonInfo"), @"TextName : Text\{text=微信玩家(\d+)\}").Groups[1].Value;
            UserRecord user = OnServer(s => s.FindGameID(uint.Parse(sName)));

            player.Command("click UIPlaza/PanelBtnMore/ButtonShow");
            player.Command("click UIPlaza/PanelPopBtns/ButtonNotice");
            player.Command("wait 0.5");
            Assert.Contains("PanelNotice :", player.Command("show UIPlaza"));
            player.Command("click UIPlaza/PanelNotice/PanelContent/ButtonExit");
            player.Command("click UIPlaza/PanelPopBtns/ButtonHelp");
            player.Command("wait 0.5");
            Assert.Contains("PanelHelp :", player.Command("show UIPlaza"));
            player.Command("click UIPlaza/PanelHelp/PanelContent/ButtonExit");
            player.Command("click UIPlaza/PanelPersonInfo/PanelInfo/ButtonWXTeQuan");
            player.Command("wait 0.5");
            Assert.Contains("PanelWXTeQuan :", player.Command("show UIPlaza"));
            player.Command("click UIPlaza/PanelWXTeQuan/PanelContent/ButtonExit");
            player.Command("wait 0.5");
            string sHall = player.Command("show UIPlaza");
            // After each panel has been opened and closed, none of the three may still be in the
            // hall listing.
            foreach (string sPanel in new[] { "PanelNotice :", "PanelHelp :", "PanelWXTeQuan :" })
            {
                Assert.DoesNotContain(sPanel, sHall);
            }

            player.Command("click UIPlaza/PanelFuncBtns1/Btn_5/Button");
            // The share panel offers 3000 gold. Claiming it takes the gold from 20000 to 23000.
            Assert.Contains("TextName : Text{text=x3000}", player.Command("show UIPlaza/PanelShareReward"));
            player.Command("click UIPlaza/PanelShareReward/PanelContent/ButtonShare");
            player.WaitShown(c_sPublic + "PanelGetItem", "UIPublicItemGetItem");
            player.WaitShown(c_sGold, "TextNum : Text{text=23000}");
            player.Command("click " + c_sPublic + "PanelGetItem/PanelContent/ButtonSure");
            player.Command("wait 0.5");
            player.Command("click UIPlaza/PanelFuncBtns1/Btn_5/Button");
            // The second share click closes the panel without an item panel, and the server's gold
            // stays 23000.
            player.Command("wait 2");
            player.Command("click UIPlaza/PanelShareReward/PanelContent/ButtonShare");
            player.Command("wait 1");
            Assert.DoesNotContain("PanelShareReward :", player.Command("show UIPlaza"));
            Assert.DoesNotContain("PanelGetItem :", player.Command("show " + c_sPublic.TrimEnd('/')));
            Assert.Equal(23000, OnServer(s => user.Gold));
        }
    }

    /// <summary>
    /// The hall's settings button opens the settings (kept across restarts: the login screen's
    /// test); customer service opens with the user's VIP tier and month card; when the hall connection
    /// drops, the next requests end in the error exit to login (leaving by the exit dialog: the
    /// channel build's test).
    /// </summary>
    [Fact]
    public void SettingsServiceAndTheErrorExitLeaveTheHall()
    {
        UserRecord user = NewUser(m_Servers, "hbexit1", "离开一号", u =>
        {
            // VipExperience 30 is tier 2, and the month card is active, so the service data is
            // expected to carry vip 2 and monthcard 1. LastMonthReward set to today means the
            // month card's reward counts as taken.
            u.VipExperience = 30;
            u.MonthCardEnd = DateTime.Now.AddDays(5);
            u.LastMonthReward = DateTime.Today;
        });
        try
        {
            using (PlayerSession player = EnterHall(Start(), "hbexit1"))
            {
                ClosePopUps(player);
                player.Command("click UIPlaza/PanelBtnMore/ButtonShow");
                player.Command("click UIPlaza/PanelPopBtns/ButtonSet");
                Assert.Contains("ButtonMusic : Button", player.Show(c_sPublic + "PanelGameSet"));
                player.Command("click " + c_sPublic + "PanelGameSet/PanelContent/ButtonExit");

                player.Command("click UIPlaza/PanelPopBtns/ButtonKefu");
                player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonYes");
                // Waits for the client's QiYu log line for this user and keeps the data after the
                // colon, which holds the label/value pairs checked below.
                string sUserData = player.WaitFor("QiYu user " + user.UserID + ": (.*)$").Groups[1].Value;
                Assert.Contains("\"label\":\"vip\",\"value\":\"2\"", sUserData);
                Assert.Contains("\"label\":\"monthcard\",\"value\":\"1\"", sUserData);
                player.WaitFor("QiYu customer service opened");

                // Under the state lock, the hall server is stopped and this user's open hall
                // connection is closed, so the client's next hall request cannot be answered.
                lock (m_Servers.State)
                {
                    m_Servers.Hall.Stop();
                    m_Servers.Hall.Online(user.UserID).Close();
                }
                player.Command("click UIPlaza/PanelFuncBtns2/Btn_2/Button");
                // Clicks ranking tabs 0 and 2 in turn so each round sends a new hall request. It
                // stops once the connection-failed tip appears, or after ten rounds.
                for (int i = 0; i < 10 && !player.Show(c_sPublic + "PanelTip").Contains("连接服务器失败，请重新登录！"); i++)
                {
                    player.Command("wait 1");
                    player.Command("click " + c_sRanking + "PanelBtnList/Button_" + (i % 2 == 0 ? "0" : "2") + "/ButtonItem");
                }
                player.WaitShown(c_sPublic + "PanelTip", "连接服务器失败，请重新登录！");
                // Confirming the error tip returns the client to login, which is scene 1 in its
                // loading log.
                player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonSure");
                player.WaitFor("^Loading scene 1$");
            }
        }
        finally
        {
            // Runs even when the fact fails, so the hall is serving again for the other facts that
            // share the servers.
            m_Servers.Hall.Start();
        }
    }
}
