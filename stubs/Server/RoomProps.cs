// Stands in for the fishing-room server's props: lock (209), freeze (208), power bullet (210),
// speed (219) and the summon horn (217). A use takes the prop from the user's bag, or its diamond
// price when the bag has none, starts the effect for its time and tells the table; a user with
// neither is refused (133, the horn 154).
using System.Linq;

namespace Server
{
    public partial class RoomSeat
    {
        public uint LockUntil;                  // RoomService.Now when the lock prop ends
    }

    public class RoomProps
    {
        private const uint c_uHornPropID = 14;          // UIGamePanelZhaohuan's horn
        private const uint c_uHornRoom = 1024;          // dwAttributeEx bit of a room where the horn works
        private const byte c_byHornBoss = (byte)CMD_GameScene.BOSS_JUCHISHA_BIRD_TYPE;           // the boss the horn calls
        private const ushort c_wPowerTimes = 2;

        private readonly RoomService m_Room;
        private readonly ServerState m_State;

        public RoomProps(RoomService room, ServerState state)
        {
            m_Room = room;
            m_State = state;
            room.OnGame(CMD_GameScene.SUB_C_LOCKING_FISH, OnLock);
            room.OnGame(CMD_GameScene.SUB_C_FREEZE_FISH, OnFreeze);
            room.OnGame(CMD_GameScene.SUB_C_POWER_BULLET, OnPowerBullet);
            room.OnGame(CMD_GameScene.SUB_C_USE_FAST, OnFast);
            room.OnGame(CMD_GameScene.SUB_C_USE_HAOJIAO, OnHorn);
        }

        /// <summary>
        /// Takes uCount of a prop from the user's bag, or their diamond price when the bag has fewer:
        /// the diamonds paid, or -1 when the user has neither (then nothing is taken). With bTake
        /// false it only tells.
        /// </summary>
        public static int Pay(ServerState state, UserRecord user, uint uPropID, uint uCount, bool bTake = true)
        {
            uint uHave;
            user.Props.TryGetValue(uPropID, out uHave);
            if (uHave >= uCount)
            {
                if (bTake)
                {
                    user.Props[uPropID] = uHave - uCount;
                }
                return 0;
            }
            PropDef prop = state.Props.FirstOrDefault(p => p.ID == uPropID);
            long lPrice = prop == null ? 0 : (long)prop.Price * uCount;
            if (lPrice <= 0 || user.Diamond < lPrice)
            {
                return -1;
            }
            if (bTake)
            {
                user.Diamond -= lPrice;
            }
            return (int)lPrice;
        }

        public static byte[] Text(string sText)
        {
            return HallService.Text(sText, 128);
        }

        // Pays for one prop, or refuses the user with 133: -1 then.
        private int Take(PacketLink link, uint uPropID)
        {
            int nCost = Pay(m_State, link.User, uPropID, 1);
            if (nCost < 0)
            {
                CMD_GameScene.CMD_S_Item_FAILED failed = new CMD_GameScene.CMD_S_Item_FAILED { item_type_ = (byte)uPropID, failed_info_ = Text("您的道具已用完，云钻也不足！") };
                link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Item_FAILED, failed);
            }
            return nCost;
        }

        private void OnLock(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            int nCost = Take(link, 3);
            if (nCost < 0)
            {
                return;
            }
            seat.LockUntil = RoomService.Now + CMD_GameScene.LOCKING_FISH_END_TIME * 1000u;
            CMD_GameScene.CMD_S_Locking_Fish locking = new CMD_GameScene.CMD_S_Locking_Fish { chair_id_ = seat.Chair, cost_daimond_ = (ushort)nCost, last_time_ = CMD_GameScene.LOCKING_FISH_END_TIME, locking_sucess_ = 1 };
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Locking_Fish, locking);
        }

        private void OnFreeze(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            int nCost = Take(link, 4);
            if (nCost < 0)
            {
                return;
            }
            m_Room.Fish.Freeze(seat, CMD_GameScene.FREEZE_END_TIME);
            CMD_GameScene.CMD_S_Freeze_Fish freeze = new CMD_GameScene.CMD_S_Freeze_Fish { chair_id_ = seat.Chair, last_time_ = CMD_GameScene.FREEZE_END_TIME, time_ = RoomService.Now, cost_daimond_ = (ushort)nCost };
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Freeze_Fish, freeze);
        }

        private void OnPowerBullet(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            int nCost = Take(link, 5);
            if (nCost < 0)
            {
                return;
            }
            seat.PowerTimes = c_wPowerTimes;
            seat.PowerUntil = RoomService.Now + CMD_GameScene.POWER_BULLET_END_TIME * 1000u;
            CMD_GameScene.CMD_S_Power_Bullet power = new CMD_GameScene.CMD_S_Power_Bullet { chair_id_ = seat.Chair, power_level_ = 1, power_times_ = c_wPowerTimes, last_time_ = CMD_GameScene.POWER_BULLET_END_TIME, cost_daimond_ = (ushort)nCost };
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Power_Bullet, power);
        }

        private void OnFast(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            int nCost = Take(link, 6);
            if (nCost < 0)
            {
                return;
            }
            CMD_GameScene.CMD_S_Fast fast = new CMD_GameScene.CMD_S_Fast { chair_id_ = seat.Chair, last_time_ = CMD_GameScene.FAST_END_TIME, cost_daimond_ = (ushort)nCost };
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Fast, fast);
        }

        // The horn calls a boss to the table. Its result goes to the user only: every client that
        // gets 149 takes one horn off its own count.
        private void OnHorn(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            string sError = null;
            int nCost = -1;
            if ((m_Room.Config.AttributeEx & c_uHornRoom) == 0)
            {
                sError = "只有在海盗峡谷房间中才可以使用号角哦！";
            }
            else if ((nCost = Pay(m_State, link.User, c_uHornPropID, 1)) < 0)
            {
                sError = "您的号角已用完，云钻也不足！";
            }
            if (sError != null)
            {
                link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Hao_Jiao_FAILED, new CMD_GameScene.CMD_S_Hao_Jiao_FAILED { failed_info_ = Text(sError) });
                return;
            }
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Use_Hao_Jiao, new CMD_GameScene.CMD_S_Use_Hao_Jiao { chair_id_ = seat.Chair, cost_daimond_ = (ushort)nCost });
            m_Room.Fish.SpawnBoss(seat, c_byHornBoss);
        }
    }
}
