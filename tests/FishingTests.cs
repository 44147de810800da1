using System;
using System.Linq;
using System.Text.RegularExpressions;
using Tests;
using Xunit;

/// <summary>
/// The fishing room (scene 4): the room snapshot, the panels and the messages that drive them.
/// </summary>
[Collection("Server")]
public class FishingTests
{
    public FishingTests(ServerFixture fixture)
    {
    }

    /// <summary>
    /// Signs in (WeChat; a fresh device gives a fresh account), quick-starts a room and waits for the
    /// fishing scene.
    /// </summary>
    private static PlayerSession EnterRoom()
    {
        PlayerSession player = PlayerSession.AtLogin("0");
        player.Command("click UILogin/LoginBtns/BtnWXLogin");
        player.WaitForHall();
        player.Command("click UIPlaza/ButtonQuickStart");
        player.WaitFor("^Loading scene 4$", 60);
        player.Command("wait 3");
        return player;
    }

    /// <summary>
    /// The seat object of the local player: the one showing PanelPlayerInfoSelf.
    /// </summary>
    private static string SelfSeat(PlayerSession player)
    {
        string[] lines = player.Command("show UICtr/Players").Split('\n');
        string seat = null;
        foreach (string line in lines)
        {
            Match m = Regex.Match(line, @"^  (Player\d) : PlayerCtr");
            if (m.Success)
            {
                seat = m.Groups[1].Value;
            }
            else if (line.Contains("PanelPlayerInfoSelf :"))
            {
                return "UICtr/Players/" + seat;
            }
        }
        throw new InvalidOperationException("no seat of the local player");
    }

    /// <summary>
    /// Entering a room shows the local seat, the prop bar (lock, freeze, power, speed), the fish
    /// species list of the menu (names and prices from GameCfg), the chat picker (ChatConfig
    /// emoticons; a pick comes back from the room and shows at the seat) and the torpedo list.
    /// </summary>
    [Fact]
    public void FishingRoomComesUpWithItsPanels()
    {
        using (PlayerSession player = EnterRoom())
        {
            string sSeat = SelfSeat(player);

            string sProps = player.Command("show UICtr/PanelProp");
            Assert.Equal(new[] { "14_3", "14_4", "14_5", "14_6" }, Regex.Matches(sProps, @"ButtonItem : Image\{sprite=(\w+)\}").Select(m => m.Groups[1].Value));

            player.Command("click UICtr/PanelMenu/ButtonShow");
            player.Command("click UICtr/PanelMenu/PanelList/ButtonFishs");
            player.Command("wait 0.5");
            string sFishs = player.Command("show UICtr/PanelYuZhong");
            Assert.Contains("TextName : Text{text=小丑鱼}", sFishs);
            Assert.Contains("TextPrice : Text{text=2倍}", sFishs);

            player.Command("click " + sSeat + "/PanelHasPlayer/PanelPlayerInfoSelf/PanelChat/ButtonChat");
            player.Command("wait 0.5");
            Assert.Contains("Item(Clone) : Image{sprite=121_1} Button", player.Command("show UICtr/PanelChat"));
            player.Command("click UICtr/PanelChat/PanelContent/ScrollViewEmoticon/Viewport/Content/Item(Clone)");
            player.Command("wait 1");
            Assert.Contains("ItemEmoticon(Clone) : Image{sprite=121_1}", player.Command("show UICtr/PanelChatShow"));

            player.Command("click UICtr/PanelYuLei/ButtonYuLei");
            Assert.Contains("ImageIcon : Image{sprite=14_9}", player.Command("show UICtr/PanelYuLei/PanelYuLeiList"));
        }
    }

    /// <summary>
    /// The snapshot carries the cannon lock table as info_size_ bytes of tagLockInfo records in
    /// pBuffer; every record becomes one entry keyed by its lock level, and the zero bytes after
    /// the records are not read.
    /// </summary>
    [Fact]
    public void SnapshotLockInfoGivesOneEntryPerRecord()
    {
        Type tStatusFree = typeof(CMD_GameScene.CMD_S_StatusFree);
        CMD_GameScene.CMD_S_StatusFree free = (CMD_GameScene.CMD_S_StatusFree)DataConvert.BytesToStruct(new byte[DataConvert.GetStructSize(tStatusFree)], tStatusFree, true);
        int nRecordSize = DataConvert.GetStructSize(typeof(GlobalDef.tagLockInfo));
        for (int i = 0; i < 3; i++)
        {
            GlobalDef.tagLockInfo lockInfo = new GlobalDef.tagLockInfo();
            lockInfo.lLockLevel = i + 1;
            lockInfo.lGunValue = (i + 1) * 10;
            DataConvert.StructToBytes(lockInfo).CopyTo(free.pBuffer, i * nRecordSize);
        }
        free.info_size_ = 3 * nRecordSize;
        free.room_down_cannon_ = 10;
        free.room_up_cannon_ = 30;

        FishGameCfg.SetRoomCfg(free);

        Assert.Equal(new[] { 1, 2, 3 }, FishGameCfg.LockInfoDty.Keys.ToArray());
    }
}
