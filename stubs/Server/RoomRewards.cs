// Stands in for the fishing-room server's rewards: drops on a catch (diamonds and props 139,
// torpedoes 146, red stars 159), missions (134/135), level-up (137), the online rewards (3/108 at
// logon, 2/131 -> 2/132) and the bankrupt relief (142, 215 -> 143, 153).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public partial class RoomService
    {
        public RoomRewards Rewards;
    }

    public partial class RoomSeat
    {
        public CMD_GameScene.CMD_S_Send_Mission Mission;        // mission_bird_count_ 0 = none
        public int MissionCaught;
        public uint BankruptSince;              // RoomService.Now when the seat went bankrupt, 0 = not
    }

    public class RoomRewards
    {
        private const ushort c_wMissionCount = 5;
        private const uint c_uReliefGold = 2000;
        private const int c_nReliefSeconds = 10;
        private static readonly int s_nReliefTimes = (int)ServerState.Setting("SERVER_RELIEF_TIMES", 3);   // a day
        private const uint c_uRedStarPropID = 17;
        private const uint c_uDropTorpedo = 15;

        private readonly RoomService m_Room;
        private readonly ServerState m_State;

        public RoomRewards(RoomService room, ServerState state)
        {
            m_Room = room;
            m_State = state;
            room.Caught += OnCaught;
            room.Fired += (link, seat, bOk) => CheckBankrupt(link, seat);
            room.Left += OnLeft;
            room.On(GlobalDef.MDM_GR_USER, CMD_Game.SUB_GR_GET_ONLINEREWARD, OnGetOnlineReward);
            room.OnGame(CMD_GameScene.SUB_C_APPLY_RELIEFGOLD, OnApplyRelief);
        }

        #region catch
        private void OnCaught(PacketLink link, RoomSeat seat, List<CaughtFish> liFish)
        {
            UserRecord user = link.User;
            foreach (CaughtFish fish in liFish)
            {
                user.CatchCount++;
                Drop(seat, user, fish);
                CountMission(link, seat, fish);
            }
            AddExperience(link, seat, liFish.Sum(f => f.Gold));
            Bankrupt(link, seat);
        }

        // A fish worth 10 or more drops a diamond per 10; every 10th fish a user catches drops one of
        // the props 3..6 in turn; a fish worth 30 or more a red star, one worth 100 or more torpedoes.
        private void Drop(RoomSeat seat, UserRecord user, CaughtFish fish)
        {
            ushort[] aItems = new ushort[CMD_GameScene.MAX_DROP_ITEM_TYPE * 2];
            if (user.CatchCount % 10 == 0)
            {
                aItems[0] = (ushort)(3 + user.CatchCount / 10 % 4);
                aItems[1] = 1;
                HallService.AddProp(user, aItems[0], 1);
            }
            ushort wDiamond = (ushort)(fish.Price / 10);
            if (wDiamond > 0 || aItems[1] > 0)
            {
                user.Diamond += wDiamond;
                CMD_GameScene.CMD_S_Drop_Diamond_Item drop = new CMD_GameScene.CMD_S_Drop_Diamond_Item { chair_id_ = seat.Chair, bird_id_ = fish.Id, drop_diamond_count_ = wDiamond, drop_item_ = aItems };
                m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Drop_Diamond_Item, drop);
            }
            if (fish.Price >= 30)
            {
                HallService.AddProp(user, c_uRedStarPropID, 1);
                CMD_GameScene.CMD_S_Drop_Red_Star star = new CMD_GameScene.CMD_S_Drop_Red_Star { chair_id_ = seat.Chair, bird_id_ = fish.Id, drop_count_ = 1, total_count_ = (ushort)user.Props[c_uRedStarPropID] };
                m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Drop_Red_Star, star);
            }
            if (fish.Price >= 100)
            {
                ushort wCount = (ushort)(fish.Price / 50);
                HallService.AddProp(user, c_uDropTorpedo, wCount);
                ushort[] aCounts = new ushort[CMD_GameScene.GAME_PLAYER * 6];
                aCounts[seat.Chair * 6 + Util.YuLeiList.IndexOf((int)c_uDropTorpedo)] = wCount;
                CMD_GameScene.CMD_S_Drop_YuLei drop = new CMD_GameScene.CMD_S_Drop_YuLei { drop_yulei_count_ = aCounts, drop_gold_ = new uint[CMD_GameScene.MAX_YU_LEI_PRICE_TYPE / 2], bird_id_ = fish.Id };
                m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Drop_YuLei, drop);
            }
        }

        // A seat without a mission gets one at a catch: c_wMissionCount more of a small fish (the one
        // just caught when it is small). Its reward goes to the seat when they are caught.
        private void CountMission(PacketLink link, RoomSeat seat, CaughtFish fish)
        {
            if (seat.Mission.mission_bird_count_ == 0)
            {
                int nPrice = fish.Price <= 5 ? fish.Price : 2;
                int nGun = m_State.LockLevels[seat.CannonType].GunValue;
                seat.Mission = new CMD_GameScene.CMD_S_Send_Mission { mission_bird_type_ = fish.Price <= 5 ? fish.Type : (ushort)1, mission_bird_count_ = c_wMissionCount, mission_time_ = 300, mission_reward_ = (long)nPrice * nGun * c_wMissionCount * 10 };
                seat.MissionCaught = 0;
                link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Mission, seat.Mission);
                return;
            }
            if (fish.Type != seat.Mission.mission_bird_type_ || ++seat.MissionCaught < seat.Mission.mission_bird_count_)
            {
                return;
            }
            long lReward = seat.Mission.mission_reward_;
            link.User.Gold += lReward;
            seat.Mission = new CMD_GameScene.CMD_S_Send_Mission();
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Compulete_Mission, new CMD_GameScene.CMD_S_Compulete_Mission { chair_id_ = seat.Chair, mission_reward_ = lReward });
        }

        // The gold caught is experience; each level reached gives diamonds, a power bullet and a lock.
        private void AddExperience(PacketLink link, RoomSeat seat, long lGold)
        {
            UserRecord user = link.User;
            user.Experience += lGold;
            while (user.Level <= m_State.LevelUpExp.Length && user.Experience >= m_State.LevelUpExp[user.Level - 1])
            {
                user.Experience -= m_State.LevelUpExp[user.Level - 1];
                user.Level++;
                uint uDiamond = (uint)user.Level * 2;
                user.Diamond += uDiamond;
                HallService.AddProp(user, 5, 1);
                HallService.AddProp(user, 3, 1);
                CMD_GameScene.CMD_S_Level_Up_Score level = new CMD_GameScene.CMD_S_Level_Up_Score { chair_id_ = seat.Chair, level_ = seat.CannonType, energy_count_ = 1, focus_count_ = 1, daimond_count_ = uDiamond, user_level_ = (uint)user.Level };
                m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_LEVEL_UP_SCORE, level);
            }
        }
        #endregion

        #region relief
        private void NewDay(UserRecord user)
        {
            if (user.ReliefDay != DateTime.Today)
            {
                user.ReliefDay = DateTime.Today;
                user.ReliefTimes = 0;
            }
        }

        // Whether the seat is still bankrupt: one that has gold again (a catch, a reward) is told
        // the bankruptcy is over.
        private bool Bankrupt(PacketLink link, RoomSeat seat)
        {
            if (seat.BankruptSince != 0 && link.User.Gold >= m_Room.Config.MatchDraw)
            {
                seat.BankruptSince = 0;
                m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Canncle_Pochan, new CMD_GameScene.CMD_S_Canncle_Pochan { chair_id_ = seat.Chair });
            }
            return seat.BankruptSince != 0;
        }

        // A seat that cannot pay the room's cheapest shot is bankrupt: what is left goes, and the
        // relief countdown starts (relief 0 when the day's reliefs are used up).
        private void CheckBankrupt(PacketLink link, RoomSeat seat)
        {
            UserRecord user = link.User;
            if (Bankrupt(link, seat) || user.Gold >= m_Room.Config.MatchDraw)
            {
                return;
            }
            NewDay(user);
            user.Gold = 0;
            seat.BankruptSince = Math.Max(1u, RoomService.Now);
            uint uRelief = user.ReliefTimes < s_nReliefTimes ? c_uReliefGold : 0;
            CMD_GameScene.CMD_S_Relief_Gold relief = new CMD_GameScene.CMD_S_Relief_Gold { chair_id_ = seat.Chair, relief_gold_ = uRelief, last_time_ = c_nReliefSeconds };
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Relief_Gold, relief);
        }

        // 215: the relief of a bankrupt seat once its countdown is over; asked too early, the
        // countdown left is sent again.
        private void OnApplyRelief(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            UserRecord user = link.User;
            NewDay(user);
            if (!Bankrupt(link, seat) || user.ReliefTimes >= s_nReliefTimes)
            {
                return;
            }
            float fLeft = c_nReliefSeconds - (RoomService.Now - seat.BankruptSince) / 1000f;
            if (fLeft > 0)
            {
                link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Relief_Gold, new CMD_GameScene.CMD_S_Relief_Gold { chair_id_ = seat.Chair, relief_gold_ = c_uReliefGold, last_time_ = fLeft });
                return;
            }
            seat.BankruptSince = 0;
            user.ReliefTimes++;
            user.Gold += c_uReliefGold;
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Add_Relief_Gold, new CMD_GameScene.CMD_S_Add_Relief_Gold { chair_id_ = seat.Chair, relief_gold_ = c_uReliefGold });
        }
        #endregion

        #region online
        private double OnlineSeconds(UserRecord user)
        {
            if (user.OnlineDay != DateTime.Today)
            {
                user.OnlineDay = DateTime.Today;
                user.OnlineSeconds = 0;
                user.OnlineRewardTaken = 0;
            }
            DateTime dtNow = DateTime.Now;
            return user.OnlineSeconds + (user.OnlineSince.HasValue ? (dtNow - (user.OnlineSince.Value < dtNow.Date ? dtNow.Date : user.OnlineSince.Value)).TotalSeconds : 0);
        }

        private uint PendingRewards(UserRecord user)
        {
            OnlineSeconds(user);
            return (uint)((1L << m_State.OnlineRewards.Count) - 1) & ~user.OnlineRewardTaken;
        }

        /// <summary>
        /// The room logon's success: today's online time and rewards not taken yet, the reliefs taken
        /// today. A room session starts here.
        /// </summary>
        public CMD_Game.CMD_GR_LogonSuccess LogonSuccess(PacketLink link)
        {
            UserRecord user = link.User;
            NewDay(user);
            if (!user.OnlineSince.HasValue)
            {
                user.OnlineSince = DateTime.Now;
            }
            return new CMD_Game.CMD_GR_LogonSuccess
            {
                dwUserID = user.UserID,
                lGetReliefGoldTimes = user.ReliefTimes,
                lMaxGetReliefGoldTimes = s_nReliefTimes,
                dwOnlineRewardFlag = PendingRewards(user),
                dwToDayOnlineTime = (uint)OnlineSeconds(user),
            };
        }

        public void SendOnlineConfig(PacketLink link)
        {
            byte[] aConfig = m_State.OnlineRewards.SelectMany(r => DataConvert.StructToBytes(r)).ToArray();
            link.Send(GlobalDef.MDM_GR_INFO, GlobalDef.SUB_GR_ONLINE_REWARD_CONFIG, aConfig);
        }

        private void OnLeft(PacketLink link, RoomSeat seat)
        {
            UserRecord user = link.User;
            user.OnlineSeconds = OnlineSeconds(user);
            user.OnlineSince = null;
        }

        // 2/131: of the rewards asked for (bit i = reward i), those not taken whose time has come.
        private void OnGetOnlineReward(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_Game.CMD_GR_GET_ONLINEREWARD ask = (CMD_Game.CMD_GR_GET_ONLINEREWARD)DataConvert.BytesToStruct(aBody, typeof(CMD_Game.CMD_GR_GET_ONLINEREWARD), true);
            UserRecord user = link.User;
            double dOnline = OnlineSeconds(user);
            uint uAsked = ask.uOnlineRewardType & PendingRewards(user);
            uint uGranted = 0;
            for (int i = 0; i < m_State.OnlineRewards.Count; i++)
            {
                GlobalDef.tagOnlineRewardInfo reward = m_State.OnlineRewards[i];
                double dReached = reward.wType == 0 ? dOnline : DateTime.Now.TimeOfDay.TotalSeconds;
                if ((uAsked & (1u << i)) != 0 && dReached >= reward.dwOnlineTime)
                {
                    uGranted |= 1u << i;
                    HallService.AddProp(user, reward.dwPropID, reward.dwCount);
                }
            }
            user.OnlineRewardTaken |= uGranted;
            link.Send(GlobalDef.MDM_GR_USER, GlobalDef.SUB_GR_ONLINE_REWARD_RESULT, new CMD_Game.CMD_GR_GetOneLineReward { dwSubFlag = uGranted });
        }
        #endregion
    }
}
