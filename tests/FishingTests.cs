using System;
using System.Linq;
using Xunit;

/// <summary>
/// The fishing room (scene 4): the room snapshot, the panels and the messages that drive them.
/// </summary>
public class FishingTests
{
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

        Assert.Equal(new[] { 1, 2, 3 }, FishGameCfg.LockInfoDty.Keys.Cast<int>().ToArray());
    }
}
