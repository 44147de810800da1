using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Server;
using Tests;
using UnityEngine;
using Xunit;

/// <summary>
/// The fishing room's seats and firing as a player uses them, against the room server's stand-in: entering
/// and the other seats, the fish, firing, catching and the cannon.
/// </summary>
[Collection("Server")]
public class RoomSeatsAndFiringTests
{
    private const string c_sPassword = "pw-roomA";
    private const string c_sTip = "UIPublicMain/CanvasPublic/PanelSmallTip";

    private readonly GameServers m_Servers;
    private RoomService m_Room;             // the room of the last player that entered

    public RoomSeatsAndFiringTests(ServerFixture fixture)
    {
        m_Servers = fixture.Servers;
    }

    // A new account, set up on the server, logged in from the account panel and quick-started (the
    // highest room its cannon and gold let it in); returns once the client is in the fishing scene and
    // has asked for the table's fish.
    internal static PlayerSession EnterRoom(GameServers servers, string sAccount, out UserRecord user, out RoomService room, out RoomSeat seat, Action<UserRecord> acSetUp = null)
    {
        lock (servers.State)
        {
            user = servers.State.CreateUser(sAccount, MD5Help.GetMD5Code1(c_sPassword), null);
            acSetUp?.Invoke(user);
        }
        PlayerSession player = PlayerSession.AtLogin("0");
        HallEntryAndShopTests.LoginTyped(player, sAccount, c_sPassword);
        player.WaitForHall();
        player.Command("click UIPlaza/ButtonQuickStart");
        player.WaitFor("^Loading scene 4$", 60);
        uint uUserID = user.UserID;
        RoomService found = null;
        Until(() => (found = servers.Rooms.FirstOrDefault(r => r.SeatOf(uUserID) != null)) != null && found.SeatOf(uUserID).FishSent, 30);
        room = found;
        seat = found.SeatOf(uUserID);
        player.Command("wait 0.5");
        return player;
    }

    private PlayerSession EnterRoom(string sAccount, out UserRecord user, out RoomSeat seat, Action<UserRecord> acSetUp = null)
    {
        return EnterRoom(m_Servers, sAccount, out user, out m_Room, out seat, acSetUp);
    }

    internal static void Until(Func<bool> done, double fSeconds = 10)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(fSeconds);
        while (!done())
        {
            Assert.True(DateTime.UtcNow < end, "timed out");
            Thread.Sleep(100);
        }
    }

    private T Read<T>(Func<T> read)
    {
        lock (m_Servers.State)
        {
            return read();
        }
    }

    // The seat object of a chair: the client names its seat objects after the chairs.
    internal static string Seat(RoomSeat seat)
    {
        return "UICtr/Players/Player" + seat.Chair + "/PanelHasPlayer";
    }

    // A point of the wire frame (y down) on this seat's screen: chairs 0 and 1 see the table turned.
    internal static Vector2 Screen(RoomSeat seat, Vector2 v2Wire)
    {
        return seat.Chair < 2 ? new Vector2(1280 - v2Wire.x, v2Wire.y) : new Vector2(v2Wire.x, 738 - v2Wire.y);
    }

    internal static string Mouse(Vector2 v2Screen, string sAction)
    {
        return string.Format(CultureInfo.InvariantCulture, "mouse {0:0} {1:0} {2}", v2Screen.x, v2Screen.y, sAction);
    }

    /// <summary>
    /// Entering: the seat shows the server's gold, diamonds and cannon, the room's background; a
    /// second account appears at its own chair for the first one, and its seat empties when it goes.
    /// </summary>
    [Fact]
    public void EnterShowsTheSeatAndASecondPlayerComesAndGoes()
    {
        using (PlayerSession first = EnterRoom("roomaenter1", out _, out RoomSeat seatA, u => { u.Gold = 23456; u.Diamond = 17; u.LockLevel = 3; }))
        {
            string sSelf = first.Command("show " + Seat(seatA));
            Assert.Contains("TextGold : Text{text=23456}", sSelf);
            Assert.Contains("TextDiamond : Text{text=17}", sSelf);
            Assert.Contains("Num : Image{sprite=103_3}", sSelf);         // gun value 3: the unlocked cannon the room gave the seat
            Assert.Contains("BackGround" + m_Room.Fish.Scene(seatA), first.Command("show BG"));

            RoomSeat seatB;
            using (PlayerSession second = EnterRoom("roomaenter2", out _, out seatB, u => u.Gold = 3456))
            {
                Assert.Equal(seatA.Table, seatB.Table);
                first.WaitShown(Seat(seatB) + "/PanelPlayerInfoOther", "TextGold : Text{text=3456}");
                Assert.Contains("TextGold : Text{text=23456}", second.Command("show " + Seat(seatA) + "/PanelPlayerInfoOther"));
            }
            first.WaitShown("UICtr/Players/Player" + seatB.Chair, "PanelNoPlayer");
        }
    }

    /// <summary>
    /// The fish: a fish the server spawns swims where the server has it; a tide sends the fish off
    /// with the wave, the group warning comes and the formation follows; a boss is announced.
    /// </summary>
    [Fact]
    public void FishSwimWhereTheServerHasThemAndTheTideBringsAFormation()
    {
        using (PlayerSession player = EnterRoom("roomafish1", out _, out RoomSeat seat))
        {
            lock (m_Servers.State)
            {
                m_Room.Fish.Spawn(seat, 10, CMD_GameScene.PATH_TYPE_BIG, 0);
            }
            player.WaitShown("GameLogic/FatherFish", "Fish10(Clone)");
            player.Command("wait 2");

            // Every clone the client shows is where the server has a fish (pixels, within one step).
            string sClones = player.Command("show -p GameLogic/FatherFishClone");
            List<Vector2> liServer = Read(() => m_Room.Fish.Alive(seat).Select(f => Screen(seat, f.PositionAt(RoomService.Now))).ToList());
            MatchCollection clones = Regex.Matches(sClones, @"FishClone\(Clone\) : Transform\{localPosition=\((-?[\d.]+), (-?[\d.]+),");
            Assert.True(clones.Count > 0);
            foreach (Match clone in clones)
            {
                Vector2 v2Client = new Vector2(float.Parse(clone.Groups[1].Value, CultureInfo.InvariantCulture) * 10, float.Parse(clone.Groups[2].Value, CultureInfo.InvariantCulture) * 10);
                Assert.True(liServer.Min(p => (p - v2Client).magnitude) < 30, "no server fish near " + v2Client + " of " + sClones);
            }

            lock (m_Servers.State)
            {
                m_Room.Fish.Tide(seat);
            }
            player.WaitShown("UICtr/PanelWave", "ImageWave");
            player.WaitShown("UICtr/PanelTipFishCome", "ImageGroupFish");
            int nShape = 0;
            Until(() => (nShape = Read(() => m_Room.Fish.Listed(seat).Count(f => f.PathType == CMD_GameScene.PATH_TYPE_SCENE))) > 0);
            Until(() => Regex.Matches(player.Command("show GameLogic/FatherFish"), @"Fish\d+\(Clone\)").Count >= nShape);

            lock (m_Servers.State)
            {
                m_Room.Fish.SpawnBoss(seat, 60);
            }
            player.WaitShown("UICtr/PanelTipFishCome/PanelContent", "60");
        }
    }

    /// <summary>
    /// Firing: the cannon turns to the mouse and shoots; the server takes each shot's cost and the
    /// gold shown follows it; the other seat sees the bullets. With the gold gone on the server a shot
    /// is refused (104) and the seat shows itself bankrupt.
    /// </summary>
    [Fact]
    public void FireTakesTheCostAndTheOtherSeatSeesTheBullets()
    {
        using (PlayerSession first = EnterRoom("roomafire1", out UserRecord userA, out RoomSeat seatA, u => u.LockLevel = 5))
        using (PlayerSession second = EnterRoom("roomafire2", out _, out _))
        {
            int nShots = 0, nRefused = 0;
            long lCaught = 0;
            Action<PacketLink, RoomSeat, bool> fired = (link, seat, bOk) => { if (seat == seatA) { if (bOk) nShots++; else nRefused++; } };
            Action<PacketLink, RoomSeat, List<CaughtFish>> caught = (link, seat, fish) => { if (seat == seatA) lCaught += fish.Sum(f => f.Gold); };
            m_Room.Fired += fired;
            m_Room.Caught += caught;
            try
            {
                first.Command(Mouse(new Vector2(640, 600), "down"));
                second.WaitShown("UICtr/Bullets", "Bullet");
                first.Command(Mouse(new Vector2(640, 600), "up"));
                Assert.True(nShots > 0);
                Assert.Equal(20000 - 5 * nShots + lCaught, Read(() => userA.Gold));     // gun value 5 a shot
                Until(() => first.Command("show " + Seat(seatA) + "/PanelPlayerInfoSelf/TextGold").Contains("text=" + Read(() => userA.Gold) + "}"));

                lock (m_Servers.State)
                {
                    userA.Gold = 0;
                }
                first.Command(Mouse(new Vector2(640, 600), "down"));
                Until(() => nRefused > 0);
                first.Command(Mouse(new Vector2(640, 600), "up"));
                // Refused, and short of the room's cheapest shot the seat goes bankrupt (PanelPoChan, gold 0).
                string sSeat = first.WaitShown(Seat(seatA), "PanelPoChan");
                Assert.Contains("TextGold : Text{text=0}", sSeat);
                Assert.Equal(0, Read(() => userA.Gold));
            }
            finally
            {
                m_Room.Fired -= fired;
                m_Room.Caught -= caught;
            }
        }
    }

    /// <summary>
    /// Catching: shots at a fish the server placed (worn down to its last hit) open nets on it; the
    /// server catches it from its own positions, the coins fly with the "+N", the fish's colour ring
    /// shows the server's gold and the gold shown rises to what the server computed.
    /// </summary>
    [Fact]
    public void ShotsAtAFishCatchItAndTheGoldRisesByTheServersCatch()
    {
        using (PlayerSession player = EnterRoom("roomacatch1", out UserRecord user, out RoomSeat seat))
        {
            List<CaughtFish> liCaught = new List<CaughtFish>();
            Action<PacketLink, RoomSeat, List<CaughtFish>> caught = (link, s, fish) => { if (s == seat) liCaught.AddRange(fish); };
            m_Room.Caught += caught;
            try
            {
                SwimFish fish;
                lock (m_Servers.State)
                {
                    fish = m_Room.Fish.Spawn(seat, 15, CMD_GameScene.PATH_TYPE_BIG, 1);
                    fish.Damage = fish.Price - 1;
                }
                Until(() => Read(() => fish.OnScreen(RoomService.Now + 1000)));
                for (int i = 0; i < 40 && !Read(() => liCaught.Any(c => c.Id == fish.Id)); i++)
                {
                    Vector2 v2Aim = Screen(seat, Read(() => fish.PositionAt(RoomService.Now + 700)));
                    player.Command(Mouse(v2Aim, "down"));
                    player.Command("wait 0.1");
                    player.Command(Mouse(v2Aim, "up"));
                    player.Command("wait 0.4");
                }
                CaughtFish got = Read(() => liCaught.Single(c => c.Id == fish.Id));
                Assert.Equal(30, got.Gold);                                  // price 30 x gun value 1
                Assert.Contains("TipGoldNum", player.Command("show UICtr/TipNumParent"));
                string sRing = player.WaitShown("UICtr/PanelColorRing", "ColorRingFish");
                Assert.Contains("sprite=118_3", sRing);
                Assert.Contains("sprite=118_0", sRing);
                Until(() => player.Command("show " + Seat(seat) + "/PanelPlayerInfoSelf/TextGold").Contains("text=" + Read(() => user.Gold) + "}"));
            }
            finally
            {
                m_Room.Caught -= caught;
            }
        }
    }

    /// <summary>
    /// The cannon: its multiple down (202), its model (205), the VIP multiplier (222) and the unlock
    /// of the next cannon from the side panel (213) each show what the server set; an unlock the
    /// server's diamonds can't pay is refused with its tip.
    /// </summary>
    [Fact]
    public void CannonMultipleModelVipAndUnlockFollowTheServer()
    {
        // Cannon 40 and VIP 2 take it to the room of cannons 30 to 200 (the novice room has no VIP multiplier).
        using (PlayerSession player = EnterRoom("roomacannon1", out UserRecord user, out RoomSeat seat, u => { u.LockLevel = 13; u.VipExperience = 30; u.Diamond = 100; }))
        {
            string sSeat = Seat(seat);
            Assert.Equal(12, seat.CannonType);

            player.Command("click " + sSeat + "/PanelLevel/ButtonDown");
            Until(() => seat.CannonType == 11);
            player.WaitShown(sSeat + "/PanelLevel/PanelCost", "sprite=103_3");

            player.Command("click " + sSeat + "/ButtonWeapon");
            player.Command("click UICtr/PanelCannonModel/PanelContent/ScrollViewCannonModel/Viewport/Content/Item(Clone)[1]/ButtonItem");
            player.WaitShown(sSeat + "/PanelWeponFather", "UIWepon1");
            Assert.Equal(1, seat.CannonModel);

            player.Command("click " + sSeat + "/PanelPlayerInfoSelf/PanelVipPlus/ButtonVipPlus");
            player.Command("click UICtr/PanelVipPlus/PanelContent/PanelVipPlusList/Item(Clone)[1]/ButtonItem");
            player.WaitShown(sSeat + "/PanelPlayerInfoSelf/PanelVipPlus/PanelVipPlusNum", "sprite=122_2");
            Assert.Equal(2, seat.VipLevel);

            long lCost = Read(() => m_Servers.State.GetLock(13).Cost);
            player.Command("click UICtr/PanelUnlockParent/popupParent/HideParent/PanelPresent/ButtonUnlockAlready");
            Until(() => user.LockLevel == 14);
            player.WaitShown(sSeat + "/PanelPlayerInfoSelf/TextDiamond", "text=" + (100 - lCost) + "}");

            lock (m_Servers.State)
            {
                user.Diamond = 0;
            }
            player.Command("wait 2");       // the button's click cooldown
            player.Command("click UICtr/PanelUnlockParent/popupParent/HideParent/PanelPresent/ButtonUnlockAlready");
            player.WaitShown(c_sTip, "云钻不足");
            Assert.Equal(14, user.LockLevel);
        }
    }
}
