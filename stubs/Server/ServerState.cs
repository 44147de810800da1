// Stands in for the game's servers: the state they keep in memory (accounts, users, mails, friends,
// orders) and their configuration tables (rooms, cannon locks, VIP tiers, props, price lists).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public class UserRecord
    {
        public uint UserID;
        public uint GameID;
        public string Accounts;
        public string Password;                 // as the client sends it (an MD5 hex string)
        public string NickName;
        public byte Gender = 1;
        public ushort FaceID;
        public long Gold;
        public long Diamond;
        public int RedPackage;
        public int Level = 1;
        public long Experience;
        public long VipExperience;              // yuan paid
        public int LockLevel = 1;               // unlocked cannon level, a key of ServerState.LockLevels
        public int VipRewardFlags;              // one-time VIP rewards taken, GlobalDef.g_dwVipOneTimeReward bits
        public DateTime MonthCardEnd = new DateTime(1900, 1, 1);
        public Dictionary<uint, uint> Props = new Dictionary<uint, uint>();
        public List<MailRecord> Mails = new List<MailRecord>();
        public List<uint> Friends = new List<uint>();           // user ids
        public List<uint> Requests = new List<uint>();          // user ids asking to be friends
        // hall jobs (HallDaily, HallBag, HallMail, HallFriend)
        public Dictionary<uint, string> RequestTexts = new Dictionary<uint, string>();     // the text each request came with
        public int SignDays;                    // days signed in a row, the last one on LastSign
        public DateTime LastSign;
        public DateTime LastMonthReward;        // the month card's daily reward was taken that day
        public bool Shared;                     // the share reward is taken
        public DateTime GivenDay;               // the day GivenToday counts
        public Dictionary<uint, uint> GivenToday = new Dictionary<uint, uint>();           // torpedoes given that day, by prop id
        public Dictionary<uint, DateTime> GoldSentDay = new Dictionary<uint, DateTime>(); // free gold sent, by friend user id
        // room jobs (RoomRewards): fish caught, relief taken on ReliefDay, today's online time and rewards
        public long CatchCount;
        public DateTime ReliefDay;
        public int ReliefTimes;
        public DateTime OnlineDay;              // the day OnlineSeconds and OnlineRewardTaken count
        public double OnlineSeconds;            // in rooms that day, sessions already closed
        public DateTime? OnlineSince;           // the open room session
        public uint OnlineRewardTaken;          // bits of OnlineRewards taken that day
    }

    public class MailRecord
    {
        public uint ID;
        public ushort Type;
        public ushort ReadGetFlag;
        public long SendTime;
        public string Title = string.Empty;
        public string Content = string.Empty;
        public List<KeyValuePair<uint, uint>> Items = new List<KeyValuePair<uint, uint>>();
    }

    public class OrderRecord
    {
        public string OrderNum;
        public uint UserID;
        public int PayType;
        public int Rmb;
        public int ProID;
        public int SubPayType;
        public bool Paid;
        public DateTime Time;
    }

    public class PayItem
    {
        public string ID;
        public int SubPayType;                  // WebInterface.EmSubPayType
        public int Rmb;
        public int Get;                         // gold, or diamonds on the diamond list
        public int SendDiamond;                 // the gift ("senddiamond"), in the row's currency
    }

    public class RoomConfig
    {
        public ushort ServerID;
        public ushort Port;
        public string Name;
        public int MatchDraw;                   // lowest cannon value
        public long MatchDraw3;                 // novice room: most gold let in
        public long LessScore;                  // least gold
        public int UpCannon;                    // highest cannon value
        public ushort MaxConnect = 100;
        public uint AttributeEx;                // TagGameServer.dwAttributeEx: 1024 = the summon horn may be used
    }

    public class LockLevel
    {
        public int Level;
        public int GunValue;
        public int Cost;                        // diamonds to unlock the NEXT level (tagLockInfo.lLockCost, as the client reads it)
        public int Award;                       // gold given on unlocking the next level
    }

    public class VipTier
    {
        public int Level;
        public int Experience;                  // yuan needed
        public int Plus;                        // nVipPlus: multiplies the shot cost and the catch gold (x1 below VIP 2; GameCfg VipPlus<k>)
        public int Gold;
        public int Diamond;
        public string Privilege;
    }

    public class PropDef
    {
        public uint ID;
        public string Name;
        public int Price;                       // diamonds
        public int GoldPrice;
        public int SalePrice;                   // gold paid back when sold
    }

    public class ServerState
    {
        public const string c_sSignKey = "YOUR_SIGN_KEY";      // WebInterface.SIGN_KEY
        public const ushort c_wOwnSiteID = 688;                 // SetsCtr: the site id of every own build

        public readonly Dictionary<uint, UserRecord> Users = new Dictionary<uint, UserRecord>();
        public readonly Dictionary<string, OrderRecord> Orders = new Dictionary<string, OrderRecord>();
        public string ReleaseVersion = string.Empty;            // checkgameupdate: the newest release ("" = none published)
        public bool ForceUpdate;
        public string ReviewVersion = string.Empty;             // gameischeck: the version under store review
        private uint m_uNextUserID = 10001;
        private uint m_uNextMailID = 1;
        private int m_nNextOrder = 1;

        public readonly List<RoomConfig> Rooms = new List<RoomConfig>
        {
            new RoomConfig { ServerID = 8001, Port = 9101, Name = "新手渔场", MatchDraw = 1, MatchDraw3 = 200000, LessScore = 0, UpCannon = 30, AttributeEx = 1024 },
            new RoomConfig { ServerID = 8002, Port = 9102, Name = "初级渔场", MatchDraw = 30, LessScore = 10000, UpCannon = 200 },
            new RoomConfig { ServerID = 8003, Port = 9103, Name = "中级渔场", MatchDraw = 200, LessScore = 100000, UpCannon = 500 },
            new RoomConfig { ServerID = 8004, Port = 9104, Name = "高级渔场", MatchDraw = 500, LessScore = 500000, UpCannon = 1000 },
        };

        public readonly List<LockLevel> LockLevels = new List<LockLevel>();

        public readonly List<VipTier> VipTiers = new List<VipTier>
        {
            new VipTier { Level = 0, Experience = 0, Plus = 1, Gold = 0, Diamond = 0, Privilege = string.Empty },
            new VipTier { Level = 1, Experience = 6, Plus = 1, Gold = 10000, Diamond = 0, Privilege = "炮台加成1%" },
            new VipTier { Level = 2, Experience = 30, Plus = 2, Gold = 30000, Diamond = 10, Privilege = "炮台加成2%" },
            new VipTier { Level = 3, Experience = 100, Plus = 2, Gold = 80000, Diamond = 30, Privilege = "炮台加成3%" },
            new VipTier { Level = 4, Experience = 300, Plus = 3, Gold = 200000, Diamond = 60, Privilege = "炮台加成5%" },
            new VipTier { Level = 5, Experience = 1000, Plus = 3, Gold = 500000, Diamond = 150, Privilege = "炮台加成8%" },
        };

        public readonly List<PropDef> Props = new List<PropDef>
        {
            new PropDef { ID = 0, Name = "鱼币" },
            new PropDef { ID = 1, Name = "云钻" },
            new PropDef { ID = 3, Name = "锁定", Price = 2, GoldPrice = 2000, SalePrice = 1000 },
            new PropDef { ID = 4, Name = "冰冻", Price = 2, GoldPrice = 2000, SalePrice = 1000 },
            new PropDef { ID = 5, Name = "狂暴", Price = 3, GoldPrice = 3000, SalePrice = 1500 },
            new PropDef { ID = 6, Name = "急速", Price = 3, GoldPrice = 3000, SalePrice = 1500 },
            new PropDef { ID = 7, Name = "号角", Price = 10, GoldPrice = 10000, SalePrice = 5000 },
            new PropDef { ID = 15, Name = "普通鱼雷", Price = 5, GoldPrice = 5000, SalePrice = 2500 },
            new PropDef { ID = 9, Name = "青铜鱼雷", Price = 10, GoldPrice = 10000, SalePrice = 5000 },
            new PropDef { ID = 10, Name = "白银鱼雷", Price = 50, GoldPrice = 50000, SalePrice = 25000 },
            new PropDef { ID = 11, Name = "黄金鱼雷", Price = 100, GoldPrice = 100000, SalePrice = 50000 },
            new PropDef { ID = 12, Name = "白金鱼雷", Price = 500, GoldPrice = 500000, SalePrice = 250000 },
            new PropDef { ID = 13, Name = "钻石鱼雷", Price = 1000, GoldPrice = 1000000, SalePrice = 500000 },
            new PropDef { ID = 14, Name = "召唤", Price = 20, GoldPrice = 20000, SalePrice = 10000 },
            new PropDef { ID = 16, Name = "幸运渔网", GoldPrice = 50000, SalePrice = 25000 },     // bought with gold only
        };
        public const uint c_uPropVersion = 1;

        public readonly List<PayItem> PayItems = new List<PayItem>
        {
            new PayItem { ID = "g6", SubPayType = 1, Rmb = 6, Get = 60000 },
            new PayItem { ID = "g30", SubPayType = 1, Rmb = 30, Get = 300000, SendDiamond = 50000 },
            new PayItem { ID = "g98", SubPayType = 1, Rmb = 98, Get = 980000, SendDiamond = 200000 },
            new PayItem { ID = "d6", SubPayType = 0, Rmb = 6, Get = 60 },
            new PayItem { ID = "d30", SubPayType = 0, Rmb = 30, Get = 300 },
            new PayItem { ID = "d98", SubPayType = 0, Rmb = 98, Get = 1000 },
            new PayItem { ID = "first1", SubPayType = 2, Rmb = 1, Get = 20000 },
            new PayItem { ID = "month28", SubPayType = 3, Rmb = 28, Get = 0 },
            new PayItem { ID = "offer3", SubPayType = 4, Rmb = 3, Get = 50000 },
            new PayItem { ID = "daily6", SubPayType = 5, Rmb = 6, Get = 80000 },
        };

        // all ten slots of CMD_GP_ProvingContentList (the client splits the whole buffer, whatever cbCount says)
        public readonly string[] ProvingTexts = { "交个朋友吧！", "一起来捕鱼吧！", "我是你的老朋友", "求组队打BOSS", "一起赢大奖！", "你的炮法真好！", "互相送鱼币吧！", "我们在同一个渔场", "加个好友一起玩", "很高兴认识你！" };

        // hall jobs: daily sign-in gold by day 1..7, the month card's daily reward, the one-time share
        // reward, the free gold a friend may send once a day, torpedoes one VIP level may give a day
        public readonly uint[] SignGold = { 1000, 2000, 3000, 5000, 8000, 10000, 20000 };
        public readonly uint[] SignTimesByVip = { 1, 2, 2, 3, 3, 4, 4, 5 };      // the VIP privilege "每日签到奖励xN倍"
        public readonly List<KeyValuePair<uint, uint>> MonthCardDaily = new List<KeyValuePair<uint, uint>> { new KeyValuePair<uint, uint>(0, 5000), new KeyValuePair<uint, uint>(3, 1), new KeyValuePair<uint, uint>(4, 1) };
        public readonly List<KeyValuePair<uint, uint>> ShareReward = new List<KeyValuePair<uint, uint>> { new KeyValuePair<uint, uint>(0, 3000), new KeyValuePair<uint, uint>(1, 5) };
        public const uint c_uFreeGold = 1000;
        public readonly Dictionary<uint, uint> TorpedoGivePerVip = new Dictionary<uint, uint> { { 15, 10 }, { 9, 5 }, { 10, 2 }, { 11, 1 }, { 12, 1 } };

        // room jobs: the online rewards (3/108), by time online that day (type 0) or from a time of day (type 1)
        public readonly List<GlobalDef.tagOnlineRewardInfo> OnlineRewards = new List<GlobalDef.tagOnlineRewardInfo>
        {
            new GlobalDef.tagOnlineRewardInfo { dwPropID = 0, dwCount = 500, dwOnlineTime = 60, wType = 0 },
            new GlobalDef.tagOnlineRewardInfo { dwPropID = 1, dwCount = 2, dwOnlineTime = 300, wType = 0 },
            new GlobalDef.tagOnlineRewardInfo { dwPropID = 3, dwCount = 1, dwOnlineTime = 600, wType = 0 },
            new GlobalDef.tagOnlineRewardInfo { dwPropID = 0, dwCount = 3000, dwOnlineTime = 1800, wType = 0 },
            new GlobalDef.tagOnlineRewardInfo { dwPropID = 0, dwCount = 2000, dwOnlineTime = 12 * 3600, wType = 1 },
            new GlobalDef.tagOnlineRewardInfo { dwPropID = 1, dwCount = 2, dwOnlineTime = 20 * 3600, wType = 1 },
        };

        // Experience to reach the next game level, per level (the 4/410 table).
        public readonly long[] LevelUpExp = Enumerable.Range(1, 25).Select(i => (long)i * i * 1000).ToArray();

        public ServerState()
        {
            int[] aGunValues = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600, 700, 800, 900, 1000 };
            for (int i = 0; i < aGunValues.Length; i++)
            {
                int nValue = aGunValues[i];
                int nNext = i + 1 < aGunValues.Length ? aGunValues[i + 1] : 0;
                LockLevels.Add(new LockLevel { Level = i + 1, GunValue = nValue, Cost = nNext == 0 ? 0 : Math.Max(1, nNext / 5), Award = nNext * 100 });
            }
        }

        public UserRecord CreateUser(string sAccounts, string sPassword, string sNickName)
        {
            UserRecord user = new UserRecord
            {
                UserID = m_uNextUserID++,
                Accounts = sAccounts,
                Password = sPassword,
                Gold = Setting("SERVER_START_GOLD", 20000),
                Diamond = Setting("SERVER_START_DIAMOND", 20),
            };
            user.GameID = 100000 + user.UserID;
            user.NickName = string.IsNullOrEmpty(sNickName) ? "渔夫" + user.GameID : sNickName;
            Users[user.UserID] = user;
            return user;
        }

        // a setting of the servers' stand-in: the environment variable when it is set, else the default
        public static long Setting(string sVariable, long lDefault)
        {
            long lValue;
            return long.TryParse(Environment.GetEnvironmentVariable(sVariable), out lValue) ? lValue : lDefault;
        }

        public UserRecord FindAccount(string sAccounts)
        {
            return Users.Values.FirstOrDefault(u => u.Accounts.Equals(sAccounts, StringComparison.OrdinalIgnoreCase));
        }

        public UserRecord FindUser(uint uUserID)
        {
            UserRecord user;
            return Users.TryGetValue(uUserID, out user) ? user : null;
        }

        public UserRecord FindGameID(uint uGameID)
        {
            return Users.Values.FirstOrDefault(u => u.GameID == uGameID);
        }

        public bool PasswordMatches(UserRecord user, string sPassword)
        {
            return user != null && user.Password.Equals(sPassword, StringComparison.OrdinalIgnoreCase);
        }

        public LockLevel GetLock(int nLevel)
        {
            return LockLevels.FirstOrDefault(l => l.Level == nLevel) ?? LockLevels[0];
        }

        public int GetVipLevel(UserRecord user)
        {
            return VipTiers.Where(t => user.VipExperience >= t.Experience).Max(t => t.Level);
        }

        public uint NewMailID()
        {
            return m_uNextMailID++;
        }

        public OrderRecord CreateOrder(uint uUserID, int nPayType, int nRmb, int nProID, int nSubPayType)
        {
            OrderRecord order = new OrderRecord
            {
                OrderNum = DateTime.Now.ToString("yyyyMMddHHmmss") + (m_nNextOrder++).ToString("D6"),
                UserID = uUserID,
                PayType = nPayType,
                Rmb = nRmb,
                ProID = nProID,
                SubPayType = nSubPayType,
                Time = DateTime.Now,
            };
            Orders[order.OrderNum] = order;
            return order;
        }

        /// <summary>
        /// Marks an order paid and credits what it bought. Only tests call this: payments never
        /// succeed on their own.
        /// </summary>
        public bool MarkOrderPaid(string sOrderNum)
        {
            OrderRecord order;
            if (!Orders.TryGetValue(sOrderNum, out order) || order.Paid)
            {
                return false;
            }
            UserRecord user = FindUser(order.UserID);
            if (user == null)
            {
                return false;
            }
            order.Paid = true;
            user.VipExperience += order.Rmb;
            PayItem item = PayItems.FirstOrDefault(p => p.SubPayType == order.SubPayType && p.Rmb == order.Rmb);
            if (item != null)
            {
                // The gift is in the row's own currency (UIItemBuyDiamond / UIItemBuyGold): diamonds
                // every time, gold only on the first paid order of that price.
                bool bFirst = !Orders.Values.Any(o => o != order && o.Paid && o.UserID == user.UserID && o.SubPayType == order.SubPayType && o.Rmb == order.Rmb);
                if (item.SubPayType == 0)
                {
                    user.Diamond += item.Get + item.SendDiamond;
                }
                else
                {
                    user.Gold += item.Get + (item.SubPayType == 1 && bFirst ? item.SendDiamond : 0);
                }
            }
            if (order.SubPayType == 3)
            {
                DateTime dtFrom = user.MonthCardEnd > DateTime.Now ? user.MonthCardEnd : DateTime.Now;
                user.MonthCardEnd = dtFrom.AddDays(30);
            }
            return true;
        }
    }
}
