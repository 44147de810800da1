using System;
using System.Collections.Generic;
using System.Linq;
using Server;
using Tests;
using UnityEngine;
using Xunit;

/// <summary>
/// The fishing room's props and rewards as a player uses them, against the room server's stand-in: the
/// props, the torpedo, what a catch brings (drops, missions, levels), the online rewards, the
/// relief, the chat, the mora game, the share reward and the menu.
/// </summary>
[Collection("Server")]
public class RoomPropsAndRewardsTests
{
    private const string c_sPublic = "UIPublicMain/CanvasPublic/";
    private const string c_sTip = c_sPublic + "PanelSmallTip";
    private const string c_sYuLeiList = "UICtr/PanelYuLei/PanelYuLeiList/";

    private readonly GameServers m_Servers;
    private RoomService m_Room;

    public RoomPropsAndRewardsTests(ServerFixture fixture)
    {
        m_Servers = fixture.Servers;
    }

    private PlayerSession EnterRoom(string sAccount, out UserRecord user, out RoomSeat seat, Action<UserRecord> acSetUp = null)
    {
        return RoomSeatsAndFiringTests.EnterRoom(m_Servers, sAccount, out user, out m_Room, out seat, acSetUp);
    }

    private T Read<T>(Func<T> read)
    {
        lock (m_Servers.State)
        {
            return read();
        }
    }

    private void Write(Action write)
    {
        lock (m_Servers.State)
        {
            write();
        }
    }

    private static string Prop(int nIndex)
    {
        return "UICtr/PanelProp/PanelList/Item(Clone)[" + nIndex + "]";
    }

    // Fires at a fish (aiming where it will be), one hit short of its catch, until bDone or the
    // tries run out.
    private void ShootAt(PlayerSession player, RoomSeat seat, Func<SwimFish> target, Func<bool> bDone)
    {
        for (int i = 0; i < 60 && !Read(bDone); i++)
        {
            SwimFish fish = Read(target);
            if (fish == null)
            {
                player.Command("wait 0.3");
                continue;
            }
            Write(() => fish.Damage = Math.Max(fish.Damage, fish.Price - 1));
            Vector2 v2Aim = RoomSeatsAndFiringTests.Screen(seat, Read(() => fish.PositionAt(RoomService.Now + 700)));
            player.Command(RoomSeatsAndFiringTests.Mouse(v2Aim, "down"));
            player.Command("wait 0.2");
            player.Command(RoomSeatsAndFiringTests.Mouse(v2Aim, "up"));
            player.Command("wait 0.3");
        }
        Assert.True(Read(bDone));
    }

    // A fish in the middle of the screen now and in a second.
    private SwimFish Middle(RoomSeat seat, Func<SwimFish, bool> bWanted)
    {
        uint uNow = RoomService.Now;
        return m_Room.Fish.Alive(seat).FirstOrDefault(f => bWanted(f) && Inside(f.PositionAt(uNow)) && Inside(f.PositionAt(uNow + 1000)));
    }

    private static bool Inside(Vector2 v2Wire)
    {
        return v2Wire.x > 200 && v2Wire.x < 1080 && v2Wire.y > 150 && v2Wire.y < 600;
    }

    // One shot above the fish, which takes the room's cheapest cost.
    private static void ShootOnce(PlayerSession player)
    {
        player.Command("mouse 640 700 down");
        player.Command("wait 0.1");
        player.Command("mouse 640 700 up");
    }

    /// <summary>
    /// Props: the lock from the bag (auto use), the freeze and the power bullet paid with diamonds
    /// and the horn calling a boss each show their effect while the server runs it for its time;
    /// auto fire opens for a player who paid 6 yuan. With the bag empty and the diamonds spent
    /// elsewhere, the speed prop is refused (133) with its tip.
    /// </summary>
    [Fact]
    public void PropsTakeTheBagOrDiamondsForTheirTimeAndNoneLeftIsRefused()
    {
        using (PlayerSession player = EnterRoom("roombprops1", out UserRecord user, out RoomSeat seat, u => { u.Diamond = 40; u.Props[3] = 2; u.VipExperience = 6; }))
        {
            string sBuff = RoomSeatsAndFiringTests.Seat(seat) + "/WeponBase/PropBuffParent";
            player.Command("click " + Prop(1) + "/ButtonItem");
            player.WaitShown("UICtr", "PanelFrozenBg");
            Assert.True(Read(() => m_Room.Fish.Listed(seat).All(f => (int)(f.HoldUntil - RoomService.Now) > 5000)));

            player.Command("click " + Prop(2) + "/ButtonItem");
            player.WaitShown(sBuff, "PropID2(Clone)");
            Assert.Equal(2, (int)Read(() => seat.PowerTimesNow(RoomService.Now)));

            player.Command("click UICtr/PanelZhaohuan/PanelZhaohuan/ButtonZhaohuan");
            player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonYes");
            player.WaitShown("UICtr/PanelTipFishCome", "60(Clone)");
            Assert.Equal(40 - 2 - 3 - 20, Read(() => user.Diamond));
            player.WaitShown(RoomSeatsAndFiringTests.Seat(seat) + "/PanelPlayerInfoSelf/TextDiamond", "text=15}");

            string sAutoFire = RoomSeatsAndFiringTests.Seat(seat) + "/PanelPlayerInfoSelf/PanelAutoFire";
            player.Command("click " + sAutoFire + "/ButtonAutoFire");
            Assert.Contains("PanelEffect", player.Command("show " + sAutoFire));
            player.Command("click " + sAutoFire + "/ButtonAutoFire");

            player.Command("click " + Prop(0) + "/ButtonAuto");
            player.WaitShown(sBuff, "PropID0(Clone)");
            Assert.Contains("Num : Image{sprite=17_1}", player.Command("show " + Prop(0)));
            Assert.Equal(1u, Read(() => user.Props[3]));
            Assert.True(Read(() => (int)(seat.LockUntil - RoomService.Now) > 15000));

            Write(() => user.Diamond = 0);
            player.Command("click " + Prop(3) + "/ButtonItem");
            player.WaitShown(c_sTip, "您的道具已用完，云钻也不足！");
            Assert.DoesNotContain("PropID3", player.Command("show " + sBuff));
        }
    }

    /// <summary>
    /// The torpedo: applied for from the list (218), aimed with the mouse and thrown (216), it
    /// catches the fish the server has around the hit point and the gold shown is the server's.
    /// Five at once, with none in the bag and too few diamonds, are refused (144) with the tip.
    /// </summary>
    [Fact]
    public void TorpedoCatchesTheFishAroundItsHitAndTooFewAreRefused()
    {
        using (PlayerSession player = EnterRoom("roombtorpedo1", out UserRecord user, out RoomSeat seat, u => u.Props[15] = 1))
        {
            player.Command("click UICtr/PanelYuLei/ButtonYuLei");
            player.Command("click " + c_sYuLeiList + "Item(Clone)[5]/ButtonItem");
            player.WaitShown("UICtr/PanelYuLeiUse", "ButtonFire");

            SwimFish fish = null;
            RoomSeatsAndFiringTests.Until(() => (fish = Read(() => Middle(seat, f => true))) != null, 20);
            player.Command(RoomSeatsAndFiringTests.Mouse(RoomSeatsAndFiringTests.Screen(seat, Read(() => fish.PositionAt(RoomService.Now + 200))), "move"));
            player.Command("click UICtr/PanelYuLeiUse/goItemYuleiUse(Clone)/PanelSelf/ButtonFire");
            long lGold = long.Parse(player.WaitFor(@"使用鱼雷结果:(\d+)").Groups[1].Value);
            Assert.True(lGold > 5000);                  // the torpedo's worth and the fish it caught
            Assert.Null(Read(() => m_Room.Fish.Find(seat, fish.Id)));
            Assert.Equal(20000 + lGold, Read(() => user.Gold));
            Assert.Equal(0u, Read(() => user.Props[15]));
            player.WaitShown(RoomSeatsAndFiringTests.Seat(seat) + "/PanelPlayerInfoSelf/TextGold", "text=" + (20000 + lGold) + "}");

            player.Command("wait 0.5");             // the list's click interval
            player.Command("click UICtr/PanelYuLei/ButtonYuLei");
            player.Command("click " + c_sYuLeiList + "ItemRate/ButtonItem");
            player.Command("click " + c_sYuLeiList + "ItemRate/ButtonItem");
            player.Command("click " + c_sYuLeiList + "Item(Clone)[5]/ButtonItem");
            player.WaitShown(c_sTip, "您的鱼雷不足5个，云钻也不足！");
            Assert.Equal(20, Read(() => user.Diamond));
        }
    }

    /// <summary>
    /// What catches bring: the first one levels the player up (137), gives a mission (134) and, the
    /// user's tenth fish, drops a prop (139); a boss drops diamonds (139), torpedoes (146) and a red
    /// star (159); catching the mission's fish completes it (135) and pays its reward.
    /// </summary>
    [Fact]
    public void CatchesDropLevelUpAndCompleteAMission()
    {
        using (PlayerSession player = EnterRoom("roombdrops1", out UserRecord user, out RoomSeat seat, u => { u.Experience = 999; u.CatchCount = 9; }))
        {
            ShootAt(player, seat, () => Middle(seat, f => f.Price < 10), () => user.CatchCount > 9);
            player.WaitShown("UICtr/PanelLevelUp", "您已升到2级");
            string sMission = player.WaitShown("UICtr/PanelMission", "TextDescribe : Text{text=捕获5条");
            Assert.Contains("ImageFish : Image{sprite=108_" + Read(() => seat.Mission.mission_bird_type_) + "}", sMission);
            Assert.Equal(1u, Read(() => user.Props[4]));
            Assert.Contains("Num : Image{sprite=17_1}", player.Command("show " + Prop(1)));

            SwimFish boss;
            lock (m_Servers.State)
            {
                boss = m_Room.Fish.Spawn(seat, 60, CMD_GameScene.PATH_TYPE_HUGE, 0);
            }
            RoomSeatsAndFiringTests.Until(() => Read(() => Inside(boss.PositionAt(RoomService.Now))), 30);
            long lDiamond = Read(() => user.Diamond);
            ShootAt(player, seat, () => boss, () => m_Room.Fish.Find(seat, boss.Id) == null);
            Assert.Equal(2u, Read(() => user.Props[15]));
            Assert.True(Read(() => user.Props[17]) > 0);
            Assert.True(Read(() => user.Diamond) >= lDiamond + 10);
            player.WaitShown(RoomSeatsAndFiringTests.Seat(seat) + "/PanelPlayerInfoSelf/TextDiamond", "text=" + Read(() => user.Diamond) + "}");
            player.Command("click UICtr/PanelYuLei/ButtonYuLei");
            Assert.Contains("TextCount : Text{text=2}", player.Command("show " + c_sYuLeiList + "Item(Clone)[5]"));

            ushort wType = Read(() => seat.Mission.mission_bird_type_);
            long lReward = Read(() => seat.Mission.mission_reward_);
            long lGoldBefore = 0;
            Write(() =>
            {
                seat.MissionCaught = 4;
                lGoldBefore = user.Gold;
            });
            ShootAt(player, seat, () => Middle(seat, f => f.Type == wType), () => seat.Mission.mission_bird_count_ == 0);
            player.WaitShown("UICtr/PanelMission", "ImageBaoXiang");
            Assert.True(Read(() => user.Gold) >= lGoldBefore + lReward - 60);       // a shot costs 1
        }
    }

    /// <summary>
    /// Online rewards: the rows whose online time has passed are claimed in one go (2/131 -> 2/132)
    /// and their items arrive; the row still counting down stays, and nothing is left to claim.
    /// </summary>
    [Fact]
    public void OnlineRewardsAreClaimedOnceTheirTimeHasCome()
    {
        using (PlayerSession player = EnterRoom("roombonline1", out UserRecord user, out RoomSeat seat, u => { u.OnlineDay = DateTime.Today; u.OnlineSeconds = 400; }))
        {
            player.Command("click UICtr/PanelBtns/PanelOnline/ButtonOnline");
            string sRows = "UICtr/PanelOnlineReward/PanelContent/ScrollViewOnline/Viewport/Content/Item(Clone)";
            player.WaitShown(sRows + "[1]", "ButtonGet");
            player.WaitShown(sRows + "[2]", "TextTime : Text{text=00:03:");

            player.Command("click UICtr/PanelOnlineReward/PanelContent/ButtonGet");
            string sGot = player.WaitShown(c_sPublic + "PanelGetItem", "ImageIcon : Image{sprite=14_1}");
            Assert.Contains("ImageIcon : Image{sprite=14_0}", sGot);
            // the rows by online time up to 300 s, and the fixed-time rows whose hour has come
            uint uTaken = Read(() => user.OnlineRewardTaken);
            Assert.Equal(3u, uTaken & 7u);
            List<GlobalDef.tagOnlineRewardInfo> liTaken = m_Servers.State.OnlineRewards.Where((r, i) => (uTaken >> i & 1) != 0).ToList();
            Assert.Equal(20000 + liTaken.Where(r => r.dwPropID == 0).Sum(r => r.dwCount), Read(() => user.Gold));
            Assert.Equal(20 + liTaken.Where(r => r.dwPropID == 1).Sum(r => r.dwCount), Read(() => user.Diamond));
            player.Command("click " + c_sPublic + "PanelGetItem/PanelContent/ButtonSure");
            player.Command("click UICtr/PanelBtns/PanelOnline/ButtonOnline");
            string sPanel = player.WaitShown("UICtr/PanelOnlineReward/PanelContent", "ImageNoGet");
            Assert.DoesNotContain("ButtonGet", sPanel);
        }
    }

    /// <summary>
    /// Bankrupt: the shot that spends the last gold makes the seat bankrupt (142); after the relief
    /// countdown the player claims the relief (215 -> 143) and plays on with it.
    /// </summary>
    [Fact]
    public void ABankruptSeatClaimsItsReliefAfterTheCountdown()
    {
        using (PlayerSession player = EnterRoom("roombrelief1", out UserRecord user, out RoomSeat seat, u => u.Gold = 1))
        {
            ShootOnce(player);
            player.WaitShown(RoomSeatsAndFiringTests.Seat(seat), "PanelPoChan");
            player.WaitShown("UICtr/PanelReliefGold", "TextTime");
            Assert.NotEqual(0u, Read(() => seat.BankruptSince));
            player.WaitShown("UICtr/PanelReliefGold", "ButtonGet", 15);
            player.Command("click UICtr/PanelReliefGold/PanelWait/PanelGet/ButtonGet");
            player.WaitShown("UICtr/PanelReliefGold", "恭喜成功领取2000鱼币!");
            Assert.Equal(2000, Read(() => user.Gold));
            Assert.Equal(1, Read(() => user.ReliefTimes));
            Assert.DoesNotContain("PanelPoChan", player.Command("show " + RoomSeatsAndFiringTests.Seat(seat)));
        }
    }

    /// <summary>
    /// Chat: an emoticon of one player and a phrase of the other show at the sender's seat for both
    /// (600 -> 500); an emoticon above the player's VIP level is refused with its tip and not sent.
    /// </summary>
    [Fact]
    public void ChatShowsAtTheSendersSeatForBothPlayers()
    {
        using (PlayerSession first = EnterRoom("roombchat1", out UserRecord userA, out RoomSeat seatA))
        using (PlayerSession second = EnterRoom("roombchat2", out UserRecord userB, out RoomSeat seatB))
        {
            string sChat = "UICtr/PanelChat/PanelContent/";
            second.Command("click " + RoomSeatsAndFiringTests.Seat(seatB) + "/PanelPlayerInfoSelf/PanelChat/ButtonChat");
            second.Command("click " + sChat + "ScrollViewEmoticon/Viewport/Content/Item(Clone)[2]");
            first.WaitShown("UICtr/PanelChatShow", "ItemEmoticon(Clone) : Image{sprite=121_3}");
            second.WaitShown("UICtr/PanelChatShow", "ItemEmoticon(Clone) : Image{sprite=121_3}");

            first.Command("click " + RoomSeatsAndFiringTests.Seat(seatA) + "/PanelPlayerInfoSelf/PanelChat/ButtonChat");
            first.Command("click " + sChat + "ButtonPhrases");
            first.Command("click " + sChat + "ScrollViewPhrases/Viewport/Content/Item(Clone)[1]");
            second.WaitShown("UICtr/PanelChatShow", "Text : Text{text=运气真好！}");
            first.WaitShown("UICtr/PanelChatShow", "Text : Text{text=运气真好！}");

            first.Command("click " + RoomSeatsAndFiringTests.Seat(seatA) + "/PanelPlayerInfoSelf/PanelChat/ButtonChat");
            first.Command("click " + sChat + "ScrollViewEmoticon/Viewport/Content/Item(Clone)[4]");
            first.WaitShown(c_sTip, "VIP1以上才可使用");
            second.Command("wait 0.5");
            Assert.DoesNotContain("121_5", second.Command("show UICtr/PanelChatShow"));
        }
    }

    /// <summary>
    /// Mora: offered after a big catch (160), opened from its button (223 -> 161, 162, 163), an inning
    /// punched (224 -> 164), an inning left to its time punched by the server, then given up (225 ->
    /// 165): the gold won goes to the player, and the game ends there.
    /// </summary>
    [Fact]
    public void MoraIsOpenedPlayedAndGivenUp()
    {
        using (PlayerSession player = EnterRoom("roombmora1", out UserRecord user, out RoomSeat seat))
        {
            Write(() => m_Room.Social.OfferMora(seat));
            player.WaitShown("UICtr/PanelBtns", "ButtonMora");
            player.Command("click UICtr/PanelBtns/PanelMora/ButtonMora");
            string sMora = "UICtr/PanelMora/PanelContent/";
            player.WaitShown(sMora + "TextInning", "第1/5局");

            player.Command("click " + sMora + "ButtonShiTou");
            player.WaitFor("当局猜拳结果：");
            string sResult = player.Command("show " + sMora + "TextResult");
            Assert.Matches("赢了！\\+500|输了|平局", sResult);
            Assert.Contains("TextWinGold : Text{text=" + Read(() => seat.MoraGold) + "}", player.Command("show " + sMora + "TextWinGold"));

            player.WaitShown(sMora + "TextInning", "第2/5局");
            player.WaitFor("当局猜拳结果：.*\"system_aoto_\":1", 15);

            player.WaitShown(sMora + "TextInning", "第3/5局");
            int nWon = Read(() => seat.MoraGold);
            player.Command("click " + sMora + "ButtonGiveUp");
            player.WaitFor("猜拳结束：.*\"play_inning_count_\":2");
            Assert.Equal(20000 + nWon, Read(() => user.Gold));
            player.WaitShown(RoomSeatsAndFiringTests.Seat(seat) + "/PanelPlayerInfoSelf/TextGold", "text=" + (20000 + nWon) + "}");
            Assert.DoesNotContain("ButtonMora", player.Command("show UICtr/PanelBtns"));

            // The given-up inning's time runs out with no punch and no further game.
            player.Command("wait 12", 20);
            Assert.DoesNotContain("\"inning_id_\":-1", player.Output);
            Assert.Equal(-1, Read(() => seat.MoraInning));
        }
    }

    /// <summary>
    /// Share: a bankrupt player with no relief left gets the recharge tip (142 with no relief);
    /// declining it offers the share reward, which the room gives (300 -> 400). Once taken, it is
    /// not offered again.
    /// </summary>
    [Fact]
    public void ShareRewardIsOfferedToABankruptPlayerOnce()
    {
        using (PlayerSession player = EnterRoom("roombshare1", out UserRecord user, out RoomSeat seat, u => { u.Gold = 1; u.ReliefDay = DateTime.Today; u.ReliefTimes = 3; }))
        {
            ShootOnce(player);
            player.WaitShown(c_sPublic + "PanelTip", "您没有足够的鱼币来上分，是否充值？");
            player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonNo");
            player.WaitShown("UICtr/PanelShareGame", "TextName : Text{text=x3000}");
            player.Command("click UICtr/PanelShareGame/PanelContent/ButtonShare");
            player.WaitShown(c_sPublic + "PanelGetItem", "ImageIcon : Image{sprite=14_1}");
            Assert.True(Read(() => user.Shared));
            Assert.Equal(3000, Read(() => user.Gold));
            Assert.Equal(25, Read(() => user.Diamond));
            player.WaitShown(RoomSeatsAndFiringTests.Seat(seat) + "/PanelPlayerInfoSelf/TextGold", "text=3000}");
            player.Command("click " + c_sPublic + "PanelGetItem/PanelContent/ButtonSure");

            ShootOnce(player);                      // with gold again the seat is no longer bankrupt
            RoomSeatsAndFiringTests.Until(() => Read(() => seat.BankruptSince == 0));
            Write(() => user.Gold = 1);
            ShootOnce(player);
            player.WaitShown(c_sPublic + "PanelTip", "您没有足够的鱼币来上分，是否充值？");
            player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonNo");
            player.Command("wait 0.5");
            Assert.Throws<InvalidOperationException>(() => player.Command("show UICtr/PanelShareGame"));
        }
    }

    /// <summary>
    /// The menu: pay opens the gold shop, settings the settings panel, and return leaves the room for
    /// the hall, which shows the server's gold; the other player sees the seat empty.
    /// </summary>
    [Fact]
    public void MenuPaysSetsAndLeavesForTheHall()
    {
        using (PlayerSession first = EnterRoom("roombmenu1", out UserRecord userA, out RoomSeat seatA, u => u.Gold = 12345))
        using (PlayerSession second = EnterRoom("roombmenu2", out UserRecord userB, out RoomSeat seatB))
        {
            string sMenu = "UICtr/PanelMenu/";
            first.Command("click " + sMenu + "ButtonShow");
            first.Command("click " + sMenu + "PanelList/ButtonPay");
            first.WaitShown("UICtr/PanelShangCheng", "TextName : Text{text=6万}");
            first.Command("click UICtr/PanelShangCheng/PanelShangCheng/PanelContent/ButtonExit");
            first.Command("click " + sMenu + "PanelList/ButtonSet");
            first.WaitShown(c_sPublic + "PanelGameSet", "ButtonMusic");
            first.Command("click " + c_sPublic + "PanelGameSet/PanelContent/ButtonExit");
            first.Command("click " + sMenu + "PanelList/ButtonReturn");
            first.Command("click " + c_sPublic + "PanelTipExit/PanelContent/ButtonSure");
            first.WaitForHall();
            Assert.Contains("TextNum : Text{text=" + Read(() => userA.Gold) + "}", first.Command("show UIPlaza/PanelPersonInfo"));
            second.WaitShown("UICtr/Players/Player" + seatA.Chair, "PanelNoPlayer");
        }
    }

    /// <summary>
    /// With the hall gone while the player fishes, hall requests (adding the other two players as
    /// friends) find the line dead, reconnect, fail and end in the error exit to login.
    /// </summary>
    [Fact]
    public void AHallRequestWithTheHallGoneEndsInTheErrorExit()
    {
        using (PlayerSession first = EnterRoom("roombhall1", out UserRecord user, out RoomSeat seatA))
        using (PlayerSession second = EnterRoom("roombhall2", out _, out RoomSeat seatB))
        using (PlayerSession third = EnterRoom("roombhall3", out _, out RoomSeat seatC))
        {
            try
            {
                Write(() =>
                {
                    m_Servers.Hall.Stop();
                    m_Servers.Hall.Online(user.UserID).Close();
                });
                foreach (RoomSeat other in new[] { seatB, seatC })
                {
                    // The box each player shows on entering hides again before its button comes back.
                    first.WaitShown(RoomSeatsAndFiringTests.Seat(other), "ButtonShowPersonInfo");
                    first.Command("click " + RoomSeatsAndFiringTests.Seat(other) + "/PanelPlayerInfoOther/ButtonShowPersonInfo");
                    first.Command("click " + RoomSeatsAndFiringTests.Seat(other) + "/PanelPlayerInfoOther/PanelPersonInfoBox/ButtonAddFriend");
                }
                first.WaitShown(c_sPublic + "PanelTip", "连接服务器失败，请重新登录！");
                first.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonSure");
                first.WaitFor("^Loading scene 1$");
            }
            finally
            {
                m_Servers.Hall.Start();
            }
        }
    }
}
