// Stands in for the game's hall (logon) server on TCP 9008: the phone logon, the server list, and
// the hall requests, each one handler, answered from ServerState.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Server
{
    public class HallService
    {
        private const string TAG = "HallService-> ";
        public const int c_nPort = 9008;

        private readonly ServerState m_State;
        private readonly PacketListener m_Listener;
        private readonly Dictionary<uint, PacketHandler> m_dtyHandlers = new Dictionary<uint, PacketHandler>();
        private readonly Dictionary<uint, PacketLink> m_dtyOnline = new Dictionary<uint, PacketLink>();
        public List<RoomService> Rooms = new List<RoomService>();
        public event Action<PacketLink, UserRecord> LoggedOn;      // other hall jobs' pushes, before the logon finish

        public HallService(ServerState state)
        {
            m_State = state;
            m_dtyHandlers[PacketLink.Key(CMD_Plaza.MDM_GP_LOGON, LOGON_SUBCMD.SUB_GP_LOGON_PHONE_ACCOUNTS)] = OnLogon;
            On(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_VIP2_EXPERIENCE_LIST, OnVipExperienceList);
            On(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_VIP_PLUS_CONFIG, OnVipPlusConfig);
            On(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_GUNLOCK_CONFIG, OnGunlockConfig);
            On(CMD_Plaza.MDM_GP_BANK, CMD_Plaza.SUB_GP_BANK_REFRESH, OnRefreshGold);
            On(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_PROPINFO, OnPropInfo);
            On(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_LIST, OnFriendList);
            On(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_PROVING_CONTENT_LIST, OnProvingTexts);
            On(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_LIST, OnMailList);
            HallVip.Register(this, m_State);
            HallDaily.Register(this, m_State);
            HallBag.Register(this, m_State);
            HallMail.Register(this, m_State);
            HallFriend.Register(this, m_State);
            HallRank.Register(this, m_State);
            HallShop.Register(this, m_State);
            m_Listener = new PacketListener(c_nPort, m_dtyHandlers, OnClosed);
        }

        public void Start()
        {
            m_Listener.Start();
        }

        public void Stop()
        {
            m_Listener.Stop();
        }

        /// <summary>
        /// Registers the handler of one hall request. It runs only on a logged-on link, under the
        /// state lock, with the link's user.
        /// </summary>
        public void On(ushort wMain, ushort wSub, Action<PacketLink, UserRecord, byte[]> handler)
        {
            m_dtyHandlers[PacketLink.Key(wMain, wSub)] = (link, aBody) =>
            {
                lock (m_State)
                {
                    if (link.User != null)
                    {
                        handler(link, link.User, aBody);
                    }
                }
            };
        }

        /// <summary>
        /// The hall link of a logged-on user, for pushing to another user (null when offline).
        /// </summary>
        public PacketLink Online(uint uUserID)
        {
            PacketLink link;
            return m_dtyOnline.TryGetValue(uUserID, out link) ? link : null;
        }

        private void OnClosed(PacketLink link)
        {
            lock (m_State)
            {
                if (link.User != null && Online(link.User.UserID) == link)
                {
                    m_dtyOnline.Remove(link.User.UserID);
                }
            }
        }

        #region logon
        private void OnLogon(PacketLink link, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_PhoneLogonByAccounts logon = (CMD_Plaza.CMD_GP_PhoneLogonByAccounts)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_PhoneLogonByAccounts), false);
            string sAccounts = DataConvert.ByteToString(logon.szAccounts, true).Trim();
            string sPassword = DataConvert.ByteToString(logon.szPassWord, true).Trim();
            lock (m_State)
            {
                UserRecord user = m_State.FindAccount(sAccounts);
                // A channel build (its own site id) signs in through the channel's SDK, so an account
                // the hall has not seen yet is that channel's new player. Own builds register on the web.
                if (user == null && logon.uSiteID != ServerState.c_wOwnSiteID && sAccounts.Length > 0 && sPassword.Length > 0)
                {
                    user = m_State.CreateUser(sAccounts, sPassword, null);
                }
                if (user == null)
                {
                    SendLogonError(link, CMD_Plaza.ERC_GP_ACCOUNTS_NOT_EXIST, "账号不存在，请先注册！");
                    return;
                }
                if (!m_State.PasswordMatches(user, sPassword))
                {
                    SendLogonError(link, CMD_Plaza.ERC_GP_PASSWORD_ERCOR, "密码错误，请重新输入！");
                    return;
                }
                link.User = user;
                m_dtyOnline[user.UserID] = link;
                Console.WriteLine(TAG + "logon " + user.Accounts + " (" + user.UserID + ")");

                CMD_Plaza.CMD_GP_PhoneLogonSuccess success = new CMD_Plaza.CMD_GP_PhoneLogonSuccess
                {
                    dwUserID = user.UserID,
                    dwGameID = user.GameID,
                    dwChannelId = logon.uChannelID,
                    cbGender = user.Gender,
                    wFaceID = user.FaceID,
                    dwExperience = (uint)user.Experience,
                    lGameGold = user.Gold,
                    lRedPackage = user.RedPackage,
                    nDayFlag = HallDaily.DayFlag(user),
                    bGetVipMonthRewardFlag = (byte)(HallDaily.MonthRewardDue(user) ? 1 : 0),
                    dwShared = user.Shared ? 2u : 0u,
                };
                byte[] aSuccess = DataConvert.StructToBytes(success);
                byte[] aDescribe = Describe(GlobalField.DTP_USER_ACCOUNTS, user.Accounts).Concat(Describe(GlobalField.DTP_USER_NICKNAME, user.NickName)).ToArray();
                link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_LOGON_SUCCESS, aSuccess.Concat(aDescribe).ToArray());
                link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GET_FISH_PARAM_RESULT, FishParam(user));
                SendServerList(link);
                SendLevelList(link);
                LoggedOn?.Invoke(link, user);
                link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_LOGON_FINISH, BitConverter.GetBytes(user.UserID));
            }
        }

        private static void SendLogonError(PacketLink link, int nCode, string sMessage)
        {
            CMD_Plaza.CMD_GP_LogonError error = new CMD_Plaza.CMD_GP_LogonError
            {
                lErrorCode = nCode,
                szErrorDescribe = Text(sMessage, 128),
            };
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_LOGON_ERROR, error);
        }

        // One descriptor of a variable-length user field: {wDataSize, wDataDescribe} + data.
        public static byte[] Describe(ushort wDescribe, string sText)
        {
            byte[] aData = DataConvert.StringToByte(sText);
            return BitConverter.GetBytes((ushort)aData.Length).Concat(BitConverter.GetBytes(wDescribe)).Concat(aData).ToArray();
        }

        public static byte[] Text(string sText, int nLength)
        {
            return DataConvert.GetFixLengByteGroup(DataConvert.StringToByte(sText), nLength);
        }

        public CMD_Plaza.CMD_GP_Fish_Param_Result FishParam(UserRecord user)
        {
            LockLevel cannon = m_State.GetLock(user.LockLevel);
            bool bMonthCard = user.MonthCardEnd > DateTime.Now;
            return new CMD_Plaza.CMD_GP_Fish_Param_Result
            {
                dwUserID = user.UserID,
                nGameLevel = user.Level,
                nExperience = user.Experience,
                nLockLevel = user.LockLevel,
                nVipMonth = bMonthCard ? 1 : 0,
                Viptime = new DateTimeOffset(user.MonthCardEnd).ToUnixTimeSeconds(),
                nVipOrder = m_State.GetVipLevel(user),      // the VIP tier the hall's VIP pages show
                nUpValue = user.Level <= m_State.LevelUpExp.Length ? m_State.LevelUpExp[user.Level - 1] : 0,
                nLockCost = cannon.Cost,
                nLockAward = cannon.Award,
                nBulletValue = cannon.GunValue,
                nVip2 = m_State.GetVipLevel(user),
                nVip2Experience = user.VipExperience,
                szDescribe = Text(string.Empty, 128),
                nVipOneTimeRewardType = user.VipRewardFlags,
            };
        }

        private void SendServerList(PacketLink link)
        {
            GlobalDef.TagGameType type = new GlobalDef.TagGameType { wTypeID = 1 };
            GlobalDef.TagGameKind kind = new GlobalDef.TagGameKind { wKindID = CMD_Plaza.GAME_KIND_ID, dwMaxVersion = (uint)CMD_Plaza.VER_PLAZA_FRAME };
            link.Send(GlobalDef.MDM_GP_SERVER_LIST, GlobalDef.SUB_GP_LIST_TYPE, type);
            link.Send(GlobalDef.MDM_GP_SERVER_LIST, GlobalDef.SUB_GP_LIST_KIND, kind);
            uint uLoopback = BitConverter.ToUInt32(IPAddress.Loopback.GetAddressBytes(), 0);
            List<byte> liServers = new List<byte>();
            foreach (RoomService service in Rooms)
            {
                RoomConfig room = service.Config;
                GlobalDef.TagGameServer server = new GlobalDef.TagGameServer
                {
                    wSortID = room.ServerID,
                    wKindID = CMD_Plaza.GAME_KIND_ID,
                    wServerID = room.ServerID,
                    wServerPort = room.Port,
                    wMaxConnect = room.MaxConnect,
                    dwServerAddr = new uint[] { uLoopback, uLoopback, uLoopback },
                    dwOnLineCount = (uint)service.OnlineCount(),
                    lMatchDraw = room.MatchDraw,
                    lMatchDraw2 = room.UpCannon,                // UIPanelRoomMsg: the room's cannon range
                    lMaxScore = (int)room.MatchDraw3,           // and its most gold (the novice room's)
                    lMatchDraw3 = (int)room.MatchDraw3,
                    lLessScore = (int)room.LessScore,
                    szServerName = Text(room.Name, 32),
                    dwAttributeEx = room.AttributeEx,
                };
                liServers.AddRange(DataConvert.StructToBytes(server));
            }
            link.Send(GlobalDef.MDM_GP_SERVER_LIST, GlobalDef.SUB_GP_LIST_SERVER, liServers.ToArray());
            link.Send(GlobalDef.MDM_GP_SERVER_LIST, GlobalDef.SUB_GP_LIST_FINISH, BitConverter.GetBytes(Rooms.Count));
        }

        private void SendLevelList(PacketLink link)
        {
            CMD_Plaza.CMD_GP_FishGameLevelList levels = new CMD_Plaza.CMD_GP_FishGameLevelList
            {
                wLevel = Enumerable.Range(1, 25).Select(i => (ushort)i).ToArray(),
                iUpExp = m_State.LevelUpExp,
            };
            link.Send(GlobalDef.MDM_GP_USER, GlobalDef.SUB_GP_GET_FISH_LEVEL_RESULT, levels);
        }
        #endregion

        #region requests
        private void OnVipExperienceList(PacketLink link, UserRecord user, byte[] aBody)
        {
            // nExperience[i] is what reaching VIP i + 1 takes.
            int[] aExperience = new int[CMD_Plaza.MAX_VIP2_EXPERIENCE_CMD];
            List<VipTier> liTiers = m_State.VipTiers.Where(t => t.Level > 0).ToList();
            for (int i = 0; i < liTiers.Count; i++)
            {
                aExperience[i] = liTiers[i].Experience;
            }
            CMD_Plaza.CMD_GP_Vip2_Experience_List list = new CMD_Plaza.CMD_GP_Vip2_Experience_List { nCount = liTiers.Count, nExperience = aExperience };
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GET_VIP2_EXPERIENCE_LIST_RESULT, list);
        }

        private void OnVipPlusConfig(PacketLink link, UserRecord user, byte[] aBody)
        {
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_START_VIP_PLUS, BitConverter.GetBytes(m_State.VipTiers.Count));
            foreach (VipTier tier in m_State.VipTiers)
            {
                GlobalDef.tagVIPDescribeInfo info = new GlobalDef.tagVIPDescribeInfo
                {
                    nVipLevel = (uint)tier.Level,
                    nVipPlus = (uint)tier.Plus,
                    nAwardOneTimeGold = (uint)tier.Gold,
                    nAwardOneTimeDiamond = (uint)tier.Diamond,
                    nTeQuanCount = (uint)(tier.Privilege.Length > 0 ? 1 : 0),
                    szTeQuanDescribe = Text(tier.Privilege, 128 * 10),
                    szSendYuLeiDescribe = Text(string.Empty, 128 * 5),
                };
                link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_VIP_PLUS, info);
            }
        }

        private void OnGunlockConfig(PacketLink link, UserRecord user, byte[] aBody)
        {
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GUNLOCK_CONFIG, GunlockConfig());
        }

        public CMD_Plaza.CMD_GP_PhoneGetGunlockConfig GunlockConfig()
        {
            GlobalDef.tagLockInfo[] aInfo = new GlobalDef.tagLockInfo[50];
            for (int i = 0; i < m_State.LockLevels.Count; i++)
            {
                aInfo[i] = LockInfo(m_State.LockLevels[i]);
            }
            return new CMD_Plaza.CMD_GP_PhoneGetGunlockConfig { nCount = (uint)m_State.LockLevels.Count, LockInfo = aInfo };
        }

        public static GlobalDef.tagLockInfo LockInfo(LockLevel level)
        {
            return new GlobalDef.tagLockInfo { lLockLevel = level.Level, lGunValue = level.GunValue, lLockCost = level.Cost, lLockAward = level.Award };
        }

        private void OnRefreshGold(PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_BankStorageGetResul result = new CMD_Plaza.CMD_GP_BankStorageGetResul
            {
                iScore = user.Gold,
                lDiamond = user.Diamond,
                lMoney = user.RedPackage,
                lCode = 0,
                szDescribe = Text(string.Empty, 128),
            };
            link.Send(GlobalDef.MDM_GP_BANK, GlobalDef.SUB_GP_BANK_PHONE_STORAGE_RESUL, result);
        }

        // The catalogue is always sent whole: the client clears its copy on the info packet.
        private void OnPropInfo(PacketLink link, UserRecord user, byte[] aBody)
        {
            GlobalDef.tagPropInfo info = new GlobalDef.tagPropInfo { dwPropVersion = ServerState.c_uPropVersion };
            link.Send(GlobalDef.MDM_GP_PROP, GlobalDef.SUB_GP_PROP_INFO, info);
            link.Send(GlobalDef.MDM_GP_PROP, GlobalDef.SUB_GP_PROP_TYPE_ITEM, new GlobalDef.tagPropType { dwTypeID = 1 });
            List<byte> liItems = new List<byte>();
            foreach (PropDef prop in m_State.Props)
            {
                liItems.AddRange(DataConvert.StructToBytes(PropItem(prop)));
            }
            link.Send(GlobalDef.MDM_GP_PROP, GlobalDef.SUB_GP_PROP_ITEM, liItems.ToArray());
            link.Send(GlobalDef.MDM_GP_PROP, GlobalDef.SUB_GP_PROP_ITEM_FINISH, BitConverter.GetBytes(m_State.Props.Count));
        }

        public static GlobalDef.tagPropItem PropItem(PropDef prop)
        {
            return new GlobalDef.tagPropItem
            {
                dwSortID = prop.ID,
                dwPropID = prop.ID,
                szName = Text(prop.Name, 32),
                szUnitName = Text("个", 16),
                szDescribe = Text(prop.Name, 256),
                cbCanBuySys = (byte)(prop.Price > 0 ? 1 : 0),
                nBuySysDiamond = prop.Price,
                cbCanBuySysByGold = (byte)(prop.GoldPrice > 0 ? 1 : 0),
                nBuySysByGold = prop.GoldPrice,
                nBuySysCountMin = 1,
                cbCanSaleSys = (byte)(prop.SalePrice > 0 ? 1 : 0),
                nSaleSysMoney = prop.SalePrice,
                cbCanLargess = 1,
                szOverDate = Text(string.Empty, 32),
                szDefaultPara = Text(string.Empty, 32),
            };
        }

        private void OnFriendList(PacketLink link, UserRecord user, byte[] aBody)
        {
            GlobalDef.tagFriendInfo[] aInfo = new GlobalDef.tagFriendInfo[50];
            List<UserRecord> liFriends = user.Friends.Select(m_State.FindUser).Where(u => u != null).Take(aInfo.Length).ToList();
            for (int i = 0; i < liFriends.Count; i++)
            {
                aInfo[i] = HallFriend.Info(m_State, user, liFriends[i]);
            }
            link.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_LIST_GET, new CMD_Plaza.CMD_GP_FriendList { dwFriendCount = (uint)liFriends.Count, FriendInfo = aInfo });
        }

        public static GlobalDef.tagFriendInfo FriendInfo(UserRecord user)
        {
            return new GlobalDef.tagFriendInfo { dwGameID = user.GameID, dwUserID = user.UserID, wFaceID = user.FaceID, szNickname = Text(user.NickName, 32) };
        }

        private void OnProvingTexts(PacketLink link, UserRecord user, byte[] aBody)
        {
            int nLength = CMD_Plaza.CMD_GP_ProvingContentList.CHAT_MESSAGE_LENGTH;
            byte[] aContent = new byte[330];
            int nCount = Math.Min(m_State.ProvingTexts.Length, aContent.Length / nLength);
            for (int i = 0; i < nCount; i++)
            {
                Text(m_State.ProvingTexts[i], nLength).CopyTo(aContent, i * nLength);
            }
            link.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_PROVING_CONTENT, new CMD_Plaza.CMD_GP_ProvingContentList { cbCount = (byte)nCount, szContent = aContent });
        }

        private void OnMailList(PacketLink link, UserRecord user, byte[] aBody)
        {
            GlobalDef.tagMailInfo[] aInfo = new GlobalDef.tagMailInfo[100];
            List<MailRecord> liMails = user.Mails.Take(aInfo.Length).ToList();
            for (int i = 0; i < liMails.Count; i++)
            {
                aInfo[i] = MailInfo(liMails[i]);
            }
            link.Send(GlobalDef.MDM_GP_MAIL, GlobalDef.MDM_MAIL_LIST_GET, new CMD_Plaza.CMD_GP_UserMailList { dwMailCount = (uint)liMails.Count, MailInfo = aInfo });
        }

        public static GlobalDef.tagMailInfo MailInfo(MailRecord mail)
        {
            GlobalDef.tagPropItemInfo[] aItems = new GlobalDef.tagPropItemInfo[4];
            for (int i = 0; i < mail.Items.Count && i < aItems.Length; i++)
            {
                aItems[i] = new GlobalDef.tagPropItemInfo { dwPropID = mail.Items[i].Key, dwCount = mail.Items[i].Value };
            }
            return new GlobalDef.tagMailInfo { dwID = mail.ID, wType = mail.Type, wItemCount = (ushort)mail.Items.Count, wReadGetFlag = mail.ReadGetFlag, iSendTime = mail.SendTime, PropItem = aItems, szMailTitleContant = Text(mail.Title, 21).Concat(Text(mail.Content, 256)).ToArray() };
        }
        #endregion

        /// <summary>
        /// Adds a prop to a user: gold, diamonds and red packet money are kept apart from the bag.
        /// </summary>
        public static void AddProp(UserRecord user, uint uPropID, long lCount)
        {
            switch ((GlobalDef.enUserProp)uPropID)
            {
                case GlobalDef.enUserProp.Gold: user.Gold += lCount; break;
                case GlobalDef.enUserProp.Diamond: user.Diamond += lCount; break;
                case GlobalDef.enUserProp.RedPackage: user.RedPackage += (int)lCount; break;
                default:
                    uint uHave;
                    user.Props.TryGetValue(uPropID, out uHave);
                    user.Props[uPropID] = (uint)Math.Max(0, uHave + lCount);
                    break;
            }
        }
    }
}
