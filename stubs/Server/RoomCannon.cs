// Stands in for the fishing-room server's cannon: the multiple (202 -> 106) within the room's range
// and the unlocked cannon, the model (205 -> 123) and the VIP multiplier (222 -> 157) up to the user's
// VIP, and the unlock of the next cannon against diamonds (213 -> 136, the next level's award in gold).
// A refused model, multiplier or unlock gets 133 with its reason (the client shows it as a tip).
using System;
using System.Linq;

namespace Server
{
    public partial class RoomService
    {
        private void RegisterCannon()
        {
            OnGame(CMD_GameScene.SUB_C_CHANGE_CANNON, OnChangeCannon);
            OnGame(CMD_GameScene.SUB_C_CANNON_LEVEL, OnCannonModel);
            OnGame(CMD_GameScene.SUB_C_CHANGE_VIP_PLUS, OnChangeVipPlus);
            OnGame(CMD_GameScene.SUB_C_UNLOCK_CANNON, OnUnlockCannon);
        }

        // The cannon types (0-based lock levels) of this room: from its lowest cannon value to its
        // highest, as the snapshot's room_down_cannon_ and room_up_cannon_ tell the client.
        private int RoomMinType()
        {
            return m_State.LockLevels.FindIndex(l => l.GunValue >= Config.MatchDraw);
        }

        private int RoomMaxType()
        {
            return m_State.LockLevels.FindLastIndex(l => l.GunValue <= Config.UpCannon);
        }

        private void Refuse(PacketLink link, string sReason)
        {
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Item_FAILED, new CMD_GameScene.CMD_S_Item_FAILED { failed_info_ = HallService.Text(sReason, 128) });
        }

        // A type out of range keeps the seat's own, which goes back to the shooter only.
        private void OnChangeCannon(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_Change_Cannon change = (CMD_GameScene.CMD_C_Change_Cannon)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_Change_Cannon), true);
            bool bAllowed = change.cannon_type_ >= RoomMinType() && change.cannon_type_ <= Math.Min(RoomMaxType(), link.User.LockLevel - 1);
            if (bAllowed)
            {
                seat.CannonType = change.cannon_type_;
            }
            CMD_GameScene.CMD_S_Change_Cannon cannon = new CMD_GameScene.CMD_S_Change_Cannon { chair_id_ = seat.Chair, cannon_type_ = seat.CannonType };
            if (bAllowed)
            {
                SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Change_Cannon, cannon);
            }
            else
            {
                link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Change_Cannon, cannon);
            }
        }

        // The models are one per VIP tier (UIGamePanelCannonModel's rows).
        private void OnCannonModel(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_Cannon_Level level = (CMD_GameScene.CMD_C_Cannon_Level)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_Cannon_Level), true);
            if (level.level_ > m_State.GetVipLevel(link.User))
            {
                Refuse(link, "VIP" + level.level_ + "才能使用此炮台！");
                return;
            }
            seat.CannonModel = level.level_;
            SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Cannon_Level, new CMD_GameScene.CMD_S_Cannon_Level { chair_id_ = seat.Chair, level_ = seat.CannonModel });
        }

        private void OnChangeVipPlus(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_Cannon_Vip_Plus plus = (CMD_GameScene.CMD_C_Cannon_Vip_Plus)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_Cannon_Vip_Plus), true);
            if (!m_State.VipTiers.Any(t => t.Level == plus.level_) || plus.level_ > m_State.GetVipLevel(link.User))
            {
                Refuse(link, "成为VIP" + plus.level_ + "才能开启此倍率！");
                return;
            }
            seat.VipLevel = (ushort)plus.level_;
            SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Vip_Plus, new CMD_GameScene.CMD_S_Vip_Plus { chair_id_ = seat.Chair, level_ = seat.VipLevel });
        }

        // The next level costs what the unlocked level's record says (tagLockInfo.lLockCost) and gives
        // its award; the seat takes the new cannon when the room allows it.
        private void OnUnlockCannon(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            UserRecord user = link.User;
            LockLevel now = m_State.GetLock(user.LockLevel);
            if (!m_State.LockLevels.Any(l => l.Level == user.LockLevel + 1))
            {
                Refuse(link, "炮台已全部解锁！");
                return;
            }
            if (user.Diamond < now.Cost)
            {
                Refuse(link, "云钻不足，解锁需要" + now.Cost + "云钻！");
                return;
            }
            user.Diamond -= now.Cost;
            user.Gold += now.Award;
            user.LockLevel++;
            if (user.LockLevel - 1 <= RoomMaxType())
            {
                seat.CannonType = (ushort)(user.LockLevel - 1);
            }
            Console.WriteLine(TAG + Config.ServerID + " " + user.Accounts + " unlocked cannon " + m_State.GetLock(user.LockLevel).GunValue + " for " + now.Cost + " diamonds");
            CMD_GameScene.CMD_S_Unlock_Cannon unlock = new CMD_GameScene.CMD_S_Unlock_Cannon
            {
                chair_id_ = seat.Chair,
                cannon_type_ = (ushort)(user.LockLevel - 1),
                reward_gold_ = (uint)now.Award,
                diamond_cost_ = (uint)now.Cost,
            };
            SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Unlock_Cannon, unlock);
        }
    }
}
