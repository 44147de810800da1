// Stands in for one of the game's fishing-room servers (one TCP port per room of the server list):
// room logon, seating at tables of four, the scene snapshot and the game messages, each one handler.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public partial class RoomSeat
    {
        public int Table;
        public ushort Chair;
        public ushort CannonType;               // index into the lock levels, 0-based
        public ushort CannonModel;
    }

    public partial class RoomService
    {
        private const string TAG = "RoomService-> ";
        private readonly ServerState m_State;
        private readonly HallService m_Hall;
        public readonly RoomConfig Config;
        private readonly PacketListener m_Listener;
        private readonly Dictionary<uint, PacketHandler> m_dtyHandlers = new Dictionary<uint, PacketHandler>();
        private readonly List<PacketLink[]> m_liTables = new List<PacketLink[]>();

        public RoomService(ServerState state, HallService hall, RoomConfig config)
        {
            m_State = state;
            m_Hall = hall;
            Config = config;
            m_dtyHandlers[PacketLink.Key(CMD_Game.MDM_GR_LOGON, CMD_Game.SUB_GR_LOGON_USERID)] = OnLogon;
            On(GlobalFrame.MDM_GF_FRAME, GlobalFrame.SUB_GF_INFO, OnGameInfo);
            OnGame(CMD_GameScene.SUB_C_SIT_DOWN, OnSitDown);
            RegisterFish();
            RegisterFire();
            RegisterCannon();
            new RoomProps(this, m_State);
            new RoomTorpedo(this, m_State);
            Rewards = new RoomRewards(this, m_State);
            Social = new RoomSocial(this, m_State);
            m_Listener = new PacketListener(config.Port, m_dtyHandlers, OnClosed);
        }

        public void Start()
        {
            m_Listener.Start();
        }

        public int OnlineCount()
        {
            return m_liTables.Sum(t => t.Count(l => l != null));
        }

        /// <summary>
        /// Registers the handler of one room request; it runs on a logged-on, seated link under the
        /// state lock.
        /// </summary>
        public void On(ushort wMain, ushort wSub, Action<PacketLink, RoomSeat, byte[]> handler)
        {
            m_dtyHandlers[PacketLink.Key(wMain, wSub)] = (link, aBody) =>
            {
                lock (m_State)
                {
                    if (link.User != null && link.Seat != null)
                    {
                        handler(link, (RoomSeat)link.Seat, aBody);
                    }
                }
            };
        }

        public void OnGame(ushort wSub, Action<PacketLink, RoomSeat, byte[]> handler)
        {
            On(GlobalFrame.MDM_GF_GAME, wSub, handler);
        }

        // The links seated at a table, chair by chair (null for an empty chair).
        public PacketLink[] Table(RoomSeat seat)
        {
            return m_liTables[seat.Table];
        }

        public void SendTable(RoomSeat seat, ushort wMain, ushort wSub, object data)
        {
            byte[] aBody = data as byte[] ?? DataConvert.StructToBytes(data);
            foreach (PacketLink other in Table(seat).Where(l => l != null))
            {
                other.Send(wMain, wSub, aBody);
            }
        }

        private void OnLogon(PacketLink link, byte[] aBody)
        {
            CMD_Game.CMD_GR_LogonByUserID logon = (CMD_Game.CMD_GR_LogonByUserID)DataConvert.BytesToStruct(aBody, typeof(CMD_Game.CMD_GR_LogonByUserID), false);
            string sPassword = DataConvert.ByteToString(logon.szPassWord, true).Trim();
            lock (m_State)
            {
                UserRecord user = m_State.FindUser(logon.dwUserID);
                string sError = null;
                if (!m_State.PasswordMatches(user, sPassword))
                {
                    sError = "用户信息错误，请重新登录！";
                }
                else if (m_State.GetLock(user.LockLevel).GunValue < Config.MatchDraw)
                {
                    sError = "您的炮台倍数不足" + Config.MatchDraw + "，不能进入本房间！";
                }
                else if (user.Gold < Config.LessScore)
                {
                    sError = "进入本房间至少需要" + Config.LessScore + "鱼币！";
                }
                else if (link.Seat == null && OnlineCount() >= Config.MaxConnect)
                {
                    sError = "房间人数已满，请稍后再试！";
                }
                if (sError != null)
                {
                    CMD_Game.CMD_GR_LogonError error = new CMD_Game.CMD_GR_LogonError { lErrorCode = 1, szErrorDescribe = HallService.Text(sError, 128) };
                    link.Send(GlobalDef.MDM_GR_LOGON, GlobalDef.SUB_GR_LOGON_ERROR, error);
                    return;
                }
                link.User = user;
                RoomSeat seat = link.Seat as RoomSeat ?? TakeSeat(link);      // a logon again keeps the seat
                Console.WriteLine(TAG + Config.ServerID + " logon " + user.Accounts + " table " + seat.Table + " chair " + seat.Chair);
                link.Send(GlobalDef.MDM_GR_LOGON, GlobalDef.SUB_GR_LOGON_SUCCESS, Rewards.LogonSuccess(link));
                Rewards.SendOnlineConfig(link);
                // The user itself first: RoomView.OnPerpareGame seats the users in the order they came,
                // and the own seat turns the view (ViewPointCtr) before the others take their places.
                // The others learn the newcomer standing, then see it sit down (the client seats a
                // player at its table on a status change, DataGameDeal.OnSocketSubStatusRoom).
                link.Send(GlobalDef.MDM_GR_USER, GlobalDef.SUB_GR_USER_ENTER, UserCome(link));
                byte[] aCome = UserCome(link, false);
                foreach (PacketLink other in Table(seat).Where(l => l != null && l != link))
                {
                    link.Send(GlobalDef.MDM_GR_USER, GlobalDef.SUB_GR_USER_ENTER, UserCome(other));
                    other.Send(GlobalDef.MDM_GR_USER, GlobalDef.SUB_GR_USER_ENTER, aCome);
                    other.Send(GlobalDef.MDM_GR_USER, GlobalDef.SUB_GR_USER_STATUS, UserStatus(user, (ushort)seat.Table, seat.Chair, GlobalDef.US_PLAYING));
                }
                link.Send(GlobalDef.MDM_GR_LOGON, GlobalDef.SUB_GR_LOGON_FINISH, BitConverter.GetBytes(user.UserID));
            }
        }

        // The first free chair of the first table that has one; a new table when all are full.
        private RoomSeat TakeSeat(PacketLink link)
        {
            int nTable = m_liTables.FindIndex(t => t.Contains(null));
            if (nTable < 0)
            {
                m_liTables.Add(new PacketLink[CMD_GameScene.GAME_PLAYER]);
                nTable = m_liTables.Count - 1;
            }
            ushort wChair = (ushort)Array.IndexOf(m_liTables[nTable], null);
            m_liTables[nTable][wChair] = link;
            int nUnlocked = m_State.GetLock(link.User.LockLevel).GunValue;
            LockLevel top = m_State.LockLevels.Last(l => l.GunValue <= Math.Min(nUnlocked, Config.UpCannon));
            RoomSeat seat = new RoomSeat { Table = nTable, Chair = wChair, CannonType = (ushort)(top.Level - 1) };
            link.Seat = seat;
            return seat;
        }

        private void OnClosed(PacketLink link)
        {
            lock (m_State)
            {
                RoomSeat seat = link.Seat as RoomSeat;
                if (seat == null)
                {
                    return;
                }
                Left?.Invoke(link, seat);
                Table(seat)[seat.Chair] = null;
                link.Seat = null;
                // Stood up (the others clear its seat), then gone from the room.
                SendTable(seat, GlobalDef.MDM_GR_USER, GlobalDef.SUB_GR_USER_STATUS, UserStatus(link.User, GlobalDef.INVALID_TABLE, GlobalDef.INVALID_CHAIR, GlobalDef.US_FREE));
                SendTable(seat, GlobalDef.MDM_GR_USER, GlobalDef.SUB_GR_USER_STATUS, UserStatus(link.User, GlobalDef.INVALID_TABLE, GlobalDef.INVALID_CHAIR, GlobalDef.US_NULL));
            }
        }

        private static CMD_Game.CMD_GR_UserStatus UserStatus(UserRecord user, ushort wTable, ushort wChair, byte cbStatus)
        {
            return new CMD_Game.CMD_GR_UserStatus { dwUserID = user.UserID, wTableID = wTable, wChairID = wChair, cbUserStatus = cbStatus };
        }

        // SUB_GR_USER_COME: the user's head and nickname, seated at its table and chair (or standing).
        private byte[] UserCome(PacketLink link, bool bSeated = true)
        {
            UserRecord user = link.User;
            RoomSeat seat = (RoomSeat)link.Seat;
            CMD_Plaza.CMD_GP_Fish_Param_Result param = m_Hall.FishParam(user);
            GlobalDef.TagUserInfoHead head = new GlobalDef.TagUserInfoHead
            {
                dwUserID = user.UserID,
                dwGameID = user.GameID,
                wTableID = bSeated ? (ushort)seat.Table : GlobalDef.INVALID_TABLE,
                wChairID = bSeated ? seat.Chair : GlobalDef.INVALID_CHAIR,
                cbUserStatus = bSeated ? GlobalDef.US_PLAYING : GlobalDef.US_FREE,
                cbGender = user.Gender,
                wFaceID = user.FaceID,
                lGameLevel = user.Level,
                lGunLockLevel = user.LockLevel,
                lVipMonth = param.nVipMonth,
                lVipOrder = param.nVipOrder,
                dVipEndTime = param.Viptime,
                lLevelUpValue = param.nUpValue,
                nVip2 = param.nVip2,
                nVip2Experience = param.nVip2Experience,
            };
            head.UserScoreInfo.lGameGold = user.Gold;
            head.UserScoreInfo.lExperience = (int)user.Experience;
            head.UserScoreInfo.nDiamond = user.Diamond;
            return DataConvert.StructToBytes(head).Concat(HallService.Describe(GlobalField.DTP_USER_NICKNAME, user.NickName)).ToArray();
        }

        // The game scene is loaded: the frame option and the scene snapshot.
        private void OnGameInfo(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            link.Send(GlobalDef.MDM_GF_FRAME, GlobalDef.SUB_GF_OPTION, new GlobalFrame.CMD_GF_Option { bGameStatus = GlobalDef.EStatus.EStatus_Free });
            link.Send(GlobalDef.MDM_GF_FRAME, GlobalDef.SUB_GF_SCENE, StatusFree(seat));
        }

        private CMD_GameScene.CMD_S_StatusFree StatusFree(RoomSeat seat)
        {
            CMD_GameScene.Role_Net_Object[] aRoles = new CMD_GameScene.Role_Net_Object[CMD_GameScene.GAME_PLAYER];
            PacketLink[] aTable = Table(seat);
            for (int i = 0; i < aRoles.Length; i++)
            {
                aRoles[i].chair_id_ = ushort.MaxValue;
                if (aTable[i] != null)
                {
                    aRoles[i] = Role(aTable[i]);
                }
            }
            byte[] aLocks = m_State.LockLevels.SelectMany(l => DataConvert.StructToBytes(HallService.LockInfo(l))).ToArray();
            byte[] aBuffer = new byte[2048];
            Array.Copy(aLocks, aBuffer, Math.Min(aLocks.Length, aBuffer.Length));
            return new CMD_GameScene.CMD_S_StatusFree
            {
                scene_ = Fish.Scene(seat),
                cell_score_ = 1,
                fire_interval_ = 200,
                fast_fire_interval_ = 100,
                role_objects = aRoles,
                scene_name = HallService.Text(Config.Name, 32),
                scene_bigbird = HallService.Text(string.Empty, 128),
                scene_hugebird = HallService.Text(string.Empty, 128),
                scene_chestbird = HallService.Text(string.Empty, 128),
                server_time_ = Now,
                room_up_cannon_ = (ushort)Config.UpCannon,
                room_down_cannon_ = (ushort)Config.MatchDraw,
                info_size_ = Math.Min(aLocks.Length, aBuffer.Length),
                pBuffer = aBuffer,
            };
        }

        private CMD_GameScene.Role_Net_Object Role(PacketLink link)
        {
            RoomSeat seat = (RoomSeat)link.Seat;
            return new CMD_GameScene.Role_Net_Object
            {
                chair_id_ = seat.Chair,
                catch_gold_ = (uint)link.User.Gold,         // added to the seat's zeroed balance
                cannon_type_ = seat.CannonType,
                cannon_level_ = seat.CannonModel,
                cannon_value_ = (ushort)m_State.LockLevels[seat.CannonType].GunValue,
                unlock_cannon_type_ = (ushort)link.User.LockLevel,
                diamond_ = (uint)link.User.Diamond,
                vip_plus_ = seat.VipLevel,
            };
        }

        // SUB_C_SIT_DOWN: the table learns the newcomer's seat.
        private void OnSitDown(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_S_Sit_Down sit = new CMD_GameScene.CMD_S_Sit_Down
            {
                chair_id_ = seat.Chair,
                user_gold_ = (uint)link.User.Gold,
                cannon_type_ = seat.CannonType,
                cannon_level_ = seat.CannonModel,
                diamond_ = (uint)link.User.Diamond,
                vip_plus_ = seat.VipLevel,
            };
            SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_SIT_DOWN, sit);
        }
    }
}
