/*
 * Keeps the client's session data in static fields that handlers fill and UI code reads: sign-in
 * and VIP configs, payment records, fishing levels, props, friends, mail and red-packet settings.
 * Config objects are dropped by Clear_ methods that swap in fresh instances. Clear_AllNeeded
 * combines those with collection clears and flag resets to wipe a session. Prop changes go through
 * UpdateUserPropCount, which routes gold, diamond and red-package amounts into
 * GlobalUnits.s_gUserData and other props into UserPropItemDty. RefreshVipData and
 * GetMeiRiLiBaoPayed fetch through WebInterface asynchronously and act only when the JSON reply
 * parses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RENLADOR;
using static CMD_Plaza;
using static GlobalDef;
using static WebInterface;

public class DataStorage
{
    /// <summary>
    /// Starts as None and is set back to None by Clear_AllNeeded, so a new session begins with no
    /// recorded sign-in route.
    /// </summary>
    public static EmLogonType LogonType = EmLogonType.None;

    /// <summary>
    /// Reset to false by Clear_AllNeeded together with both sign-in config objects below.
    /// </summary>
    public static bool AlreadyQianDao = false;
    public static CMD_GP_PhoneGetQianDaoConfig PhoneGetQianDaoConfig = new CMD_GP_PhoneGetQianDaoConfig();

    /// <summary>
    /// Assigning a new default instance is how each Clear_ method in this class discards the data
    /// last received.
    /// </summary>
    public static void Clear_PhoneGetQianDaoConfig()
    {
        PhoneGetQianDaoConfig = new CMD_GP_PhoneGetQianDaoConfig();
    }

    public static CMD_GP_PhoneGetQianDao PhoneGetQianDao = new CMD_GP_PhoneGetQianDao();

    public static void Clear_PhoneGetQianDao()
    {
        PhoneGetQianDao = new CMD_GP_PhoneGetQianDao();
    }

    public static CMD_GP_PhoneGetVipPlusConfig PhoneGetVipPlusConfig = new CMD_GP_PhoneGetVipPlusConfig();

    public static void Clear_PhoneGetVipPlusConfig()
    {
        PhoneGetVipPlusConfig = new CMD_GP_PhoneGetVipPlusConfig();
    }

    public static ArrangeDictionary<uint, string> VipDescribeDty = new ArrangeDictionary<uint, string>();
    /// <summary>
    /// FindMinVipPlusLevel walks this dictionary by index, so the order in which entries were added
    /// decides which level it returns.
    /// </summary>
    public static ArrangeDictionary<uint, ClVIPDescribeInfo> VIPDescribeInfoDty = new ArrangeDictionary<uint, ClVIPDescribeInfo>();

    /// <summary>
    /// Finds the first entry, in index order, that shares the nVipPlus value of the entry stored
    /// under uVipPlusLevel, and returns that entry's nVipLevel. Example: index 0 is {nVipLevel 5,
    /// nVipPlus 2} and index 1 is {nVipLevel 6, nVipPlus 2}; asking for the key of index 1 reads
    /// nVipPlus 2, matches index 0 first and returns 5.
    /// </summary>
    public static uint FindMinVipPlusLevel(uint uVipPlusLevel)
    {
        if (VIPDescribeInfoDty != null && VIPDescribeInfoDty.ContainsKey(uVipPlusLevel))
        {
            uint nMinVipPlus = VIPDescribeInfoDty[uVipPlusLevel].nVipPlus;
            // The entry for uVipPlusLevel is itself in Values, so this scan always finds a match
            // once the key check above has passed.
            for (int i = 0; i < VIPDescribeInfoDty.Values.Count; i++)
            {
                if (VIPDescribeInfoDty.Values[i].nVipPlus == nMinVipPlus)
                    return VIPDescribeInfoDty.Values[i].nVipLevel;
            }
        }

        // Reached only when the dictionary is null or has no entry for the requested key.
        return 0;
    }

    public static ArrangeDictionary<int, tagLockInfo> GunlockConfig = new ArrangeDictionary<int, tagLockInfo>();

    public static List<tagPropItemInfo> ShouChongRewardList = new List<tagPropItemInfo>();
    public static int ShouChongPrice { get; set; }

    public static int TeHuiPrice = 3;

    public static int AutoFirePrice = 6;

    /// <summary>
    /// Appends a payment record locally, always marked Payed "True". GetPayed, GetPayedTeHui and
    /// GetTotalPayed count it at once, without waiting for the server list.
    /// </summary>
    public static void AddAnPayItem(int RMB, int nSubType)
    {
        WebPayListItem item = new WebPayListItem();

        item.SubType = nSubType;
        item.RMB = RMB;
        item.Payed = "True";

        PayList.Add(item);
    }

    /// <summary>
    /// Cleared together with PayList by Clear_AllNeeded.
    /// </summary>
    public static bool HasGotPayList = false;
    public static List<WebPayListItem> PayList = new List<WebPayListItem>();
    /// <summary>
    /// Matches on amount alone, whatever the SubType. Example: any record with RMB 6 makes
    /// GetPayedTeHui(6) true, even if it was bought under another pay type.
    /// </summary>
    public static bool GetPayedTeHui(int RMB)
    {
        for (int i = 0; i < PayList.Count; i++)
        {
            if (PayList[i].RMB == RMB)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Needs both amount and pay type to match; the enum is compared through its int value because
    /// WebPayListItem stores SubType as int.
    /// </summary>
    public static bool GetPayed(int RMB, EmSubPayType SubType)
    {
        for (int i = 0; i < PayList.Count; i++)
        {
            if (PayList[i].RMB == RMB && PayList[i].SubType == (int)SubType)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Sums RMB over every record without checking Payed; records of 6 and 30 give 36, and an empty
    /// list gives 0.
    /// </summary>
    public static int GetTotalPayed()
    {
        int Total = 0;
        for (int i = 0; i < PayList.Count; i++)
        {
            Total += PayList[i].RMB;
        }

        return Total;
    }

    public static List<YueKaItem> YueKaPriceList = new List<YueKaItem>();

    /// <summary>
    /// Holds one ranking list per enTopType; Clear_AllNeeded removes all of them.
    /// </summary>
    public static Dictionary<enTopType, List<tagTopInfo>> TotalRankingList = new Dictionary<enTopType, List<tagTopInfo>>();

    public static CMD_GP_Vip2_Experience_List VipExperience = new CMD_GP_Vip2_Experience_List();

    public static void Clear_VipExperience()
    {
        VipExperience = new CMD_GP_Vip2_Experience_List();
    }

    public static CMD_GP_Diamond_Gold_Exchange DiamondGoldExchange = new CMD_GP_Diamond_Gold_Exchange();

    public static void Clear_DiamondGoldExchange()
    {
        DiamondGoldExchange = new CMD_GP_Diamond_Gold_Exchange();
    }

    public static CMD_GP_Diamond_Gold_Exchange_cs DiamondGoldExchangeCS = new CMD_GP_Diamond_Gold_Exchange_cs();

    public static void Clear_DiamondGoldExchangeCS()
    {
        DiamondGoldExchangeCS = new CMD_GP_Diamond_Gold_Exchange_cs();
    }

    public static CMD_GP_Fish_Param_Result FishParamResult = new CMD_GP_Fish_Param_Result();

    public static ArrangeDictionary<int, CMD_GP_Fish_Param_Result> OthersFishParamResultDty = new ArrangeDictionary<int, CMD_GP_Fish_Param_Result>();

    public static void Clear_FishParamResult()
    {
        FishParamResult = new CMD_GP_Fish_Param_Result();
    }

    /// <summary>
    /// Keyed by level. GetTotalExp adds up the values and MaxFishGameLevel reads the keys, both by
    /// index, so entries are expected in ascending level order.
    /// </summary>
    public static ArrangeDictionary<int, long> FishGameLevelDty = new ArrangeDictionary<int, long>();

    public static void Clear_FishGameLevelDty()
    {
        FishGameLevelDty.Clear();
    }

    public static int MaxFishGameLevel
    {
        // Returns the key at the last index, which is the highest level only when levels were
        // added in ascending order; an empty dictionary gives 0.
        get { return FishGameLevelDty.Count > 0 ? FishGameLevelDty.Keys[FishGameLevelDty.Count - 1] : 0; }
    }

    /// <summary>
    /// Adds the values of all levels up to and including nLevel. Example: keys 1, 2, 3 with values
    /// 100, 200, 300 and nLevel 2 add 100 and 200 and return 300.
    /// </summary>
    public static long GetTotalExp(int nLevel)
    {
        long totalExp = 0;
        var keyList = FishGameLevelDty.Keys;
        // The i < nLevel bound reads at most nLevel entries, so nLevel of 0 or less returns 0.
        for (int i = 0; i < nLevel && i < FishGameLevelDty.Count; i++)
        {
            // Stops at the first key above nLevel, so a key out of order cuts the sum short.
            if (keyList[i] <= nLevel)
            {
                totalExp += FishGameLevelDty.Values[i];
            }
            else
            {
                break;
            }
        }

        return totalExp;
    }

    public static ArrangeDictionary<int, uint> FishCanSendYuLeiCountDty = new ArrangeDictionary<int, uint>();

    /// <summary>
    /// Props with no configured count report 0, the same as an exhausted one.
    /// </summary>
    public static int GetCanSendYuLeiCount(int nYuLeiPropID)
    {
        if (FishCanSendYuLeiCountDty.ContainsKey(nYuLeiPropID))
        {
            return (int)FishCanSendYuLeiCountDty[nYuLeiPropID];
        }

        return 0;
    }

    /// <summary>
    /// Takes nDelCount away from the stored count. Props with no entry are left alone, and no entry
    /// is created for them.
    /// </summary>
    public static void UpdateCanSendYuLeiCount(int nYuLeiPropID, int nDelCount)
    {
        if (FishCanSendYuLeiCountDty.ContainsKey(nYuLeiPropID))
        {
            int newCount = (int)FishCanSendYuLeiCountDty[nYuLeiPropID] - nDelCount;
            // Clamps at zero: a count of 3 minus 5 gives -2, which is stored as 0 instead of
            // wrapping when cast to uint.
            if (newCount < 0)
            {
                newCount = 0;
            }
            FishCanSendYuLeiCountDty.UpdateValue(nYuLeiPropID, (uint)newCount);
        }
    }

    public static tagPropInfo PropInfo = new tagPropInfo();

    public static void Clear_PropInfo()
    {
        PropInfo = new tagPropInfo();
    }

    public static CMD_GP_UserPropInfo UserPropInfo = new CMD_GP_UserPropInfo();

    private static ArrangeDictionary<int, tagPropType> m_dtyPropType;
    /// <summary>
    /// The getter never returns null. Setting null makes the next read create an empty dictionary,
    /// and PropItemDty and UserPropItemDty below work the same way.
    /// </summary>
    public static ArrangeDictionary<int, tagPropType> PropTypeDty
    {
        set
        {
            m_dtyPropType = value;
        }
        get
        {
            if (m_dtyPropType == null)
                m_dtyPropType = new ArrangeDictionary<int, tagPropType>();

            return m_dtyPropType;
        }
    }

    private static ArrangeDictionary<int, tagPropItem> m_dtyPropItem;
    public static ArrangeDictionary<int, tagPropItem> PropItemDty
    {
        set
        {
            m_dtyPropItem = value;
        }
        get
        {
            if (m_dtyPropItem == null)
                m_dtyPropItem = new ArrangeDictionary<int, tagPropItem>();

            return m_dtyPropItem;
        }
    }

    public static void Clear_UserPropInfo()
    {
        UserPropInfo = new CMD_GP_UserPropInfo();
    }

    /// <summary>
    /// Returns the owned prop items as an array in dictionary index order.
    /// </summary>
    public static tagUserPropItem[] GetFishUserPropItemArr()
    {
        return UserPropItemDty.Values.ToArray();
    }

    private static ArrangeDictionary<int, tagUserPropItem> s_dtyUserPropItem;
    public static ArrangeDictionary<int, tagUserPropItem> UserPropItemDty
    {
        set
        {
            s_dtyUserPropItem = value;
        }
        get
        {
            if (s_dtyUserPropItem == null)
                s_dtyUserPropItem = new ArrangeDictionary<int, tagUserPropItem>();

            return s_dtyUserPropItem;
        }
    }

    /// <summary>
    /// Returns 0 for a prop the player has no entry for.
    /// </summary>
    public static int GetUserPropCount(int nPropID)
    {
        if (UserPropItemDty.ContainsKey(nPropID))
        {
            return (int)UserPropItemDty[nPropID].dwPropCount;
        }
        return 0;
    }

    /// <summary>
    /// Turns the catalog's fixed-size name bytes into a string; unknown IDs give an empty string.
    /// </summary>
    public static string GetPropName(int nPropID)
    {
        if (PropItemDty.ContainsKey(nPropID))
        {
            return DataConvert.ByteToString(PropItemDty[nPropID].szName, true);
        }
        return string.Empty;
    }

    /// <summary>
    /// Inserts the item or replaces it under its dwPropID, going through the backing field and not
    /// the lazy getter.
    /// </summary>
    public static void UpdateUserPropItem(tagUserPropItem UserPropItem)
    {
        if (s_dtyUserPropItem.ContainsKey((int)UserPropItem.dwPropID))
        {
            s_dtyUserPropItem.UpdateValue((int)UserPropItem.dwPropID, UserPropItem);
        }
        else
        {
            s_dtyUserPropItem.Add((int)UserPropItem.dwPropID, UserPropItem);
        }
    }

    /// <summary>
    /// Applies each entry through the single-prop overload, so currencies and ordinary props are
    /// routed the same way as single changes.
    /// </summary>
    public static void UpdateUserPropCount(tagPropItemInfo[] tagPropItemInfos, bool bReset = false)
    {
        foreach (var item in tagPropItemInfos)
        {
            UpdateUserPropCount((int)item.dwPropID, (int)item.dwCount, bReset);
        }
    }

    public static List<tagPropItemInfo> ShareRewardList = new List<tagPropItemInfo>();

    /// <summary>
    /// Same as the array overload, for a List input.
    /// </summary>
    public static void UpdateUserPropCount(List<tagPropItemInfo> liPropItemInfos, bool bReset = false)
    {
        foreach (var item in liPropItemInfos)
        {
            UpdateUserPropCount((int)item.dwPropID, (int)item.dwCount, bReset);
        }
    }

    /// <summary>
    /// 触发的数据调整
    /// </summary>
    /// <param name="nPropID"></param>
    /// <param name="nPropCount"></param>
    /// <param name="bReset">是否重置数值为指定值，false则为变更数值</param>
    public static void UpdateUserPropCount(int nPropID, int nPropCount, bool bReset = false)
    {
        // Gold, diamond and red package are kept on GlobalUnits.s_gUserData, not in
        // UserPropItemDty. In add mode these three are not clamped at zero.
        if (nPropID == (int)enUserProp.Gold)
        {
            GlobalUnits.s_gUserData.lGameGold = bReset ? nPropCount : GlobalUnits.s_gUserData.lGameGold + nPropCount;
        }
        else if (nPropID == (int)enUserProp.Diamond)
        {
            GlobalUnits.s_gUserData.lDiamond = bReset ? nPropCount : GlobalUnits.s_gUserData.lDiamond + nPropCount;
        }
        else if (nPropID == (int)enUserProp.RedPackage)
        {
            GlobalUnits.s_gUserData.lRedPackage = bReset ? nPropCount : GlobalUnits.s_gUserData.lRedPackage + nPropCount;
        }
        else
        {
            // Changes an existing item in place: set mode stores nPropCount, and add mode adds it
            // and clamps at zero.
            if (s_dtyUserPropItem.ContainsKey(nPropID))
            {
                tagUserPropItem UserPropItem = s_dtyUserPropItem[nPropID];
                if (bReset)
                {
                    UserPropItem.dwPropCount = (uint)nPropCount;
                }
                else
                {
                    // Example: a stored count of 3 with nPropCount -5 gives -2, which becomes 0.
                    int dwNewPropCount = (int)UserPropItem.dwPropCount + nPropCount;
                    if (dwNewPropCount < 0)
                    {
                        dwNewPropCount = 0;
                    }
                    UserPropItem.dwPropCount = (uint)dwNewPropCount;
                }
                // Writes the changed item back under its ID so the dictionary holds the new count.
                s_dtyUserPropItem.UpdateValue((int)UserPropItem.dwPropID, UserPropItem);
            }
            else if (PropItemDty.ContainsKey(nPropID))
            {
                tagPropItem InfoItem = PropItemDty[nPropID];
                // The new item starts in normal status at the service position and copies its
                // expiry and default-parameter fields from the catalog entry.
                tagUserPropItem UserPropItem = new tagUserPropItem
                {
                    dwPropID = (uint)nPropID,
                    dwPropStatus = (byte)enPropStatus.uNormal,
                    dwPropPos = (byte)enPropPos.uService,
                    dwPropCount = (uint)nPropCount,

                    cbCanOverDate = InfoItem.cbCanOverDate,
                    szOverDate = InfoItem.szOverDate,
                    nOverTimes = InfoItem.nOverTimes,
                    nDefaultPara = InfoItem.nDefaultPara,
                    szDefaultPara = InfoItem.szDefaultPara
                };
                s_dtyUserPropItem.Add(nPropID, UserPropItem);
            }
        }
    }

    public static bool HasGotPayGoldList = false;
    public static bool HasGotPayDiamondList = false;
    public static List<PayItemGold> SCPayGoldList = new List<PayItemGold>();
    public static List<PayItemGold> SCPayDiamondList = new List<PayItemGold>();

    /// <summary>
    /// Empties both shop lists and marks them as not yet received; Clear_AllNeeded calls it as
    /// well.
    /// </summary>
    public static void ClearShangChengData()
    {
        HasGotPayGoldList = false;
        HasGotPayDiamondList = false;
        SCPayGoldList.Clear();
        SCPayDiamondList.Clear();
    }

    public static ArrangeDictionary<int, CMD_GP_VipMonthRewardConfig> VipMonthRewardConfigDty = new ArrangeDictionary<int, CMD_GP_VipMonthRewardConfig>();

    /// <summary>
    /// These flags start true, as do FriendListNeedUpdate, FriendApplyListNeedUpdate and
    /// MailNeedRefreshFlag below, and Clear_AllNeeded sets them true again.
    /// </summary>
    public static bool ShareRewardChanged = true;

    public static ArrangeDictionary<uint, tagFriendInfo> FriendListDty = new ArrangeDictionary<uint, tagFriendInfo>();
    public static bool FriendListNeedUpdate = true;

    public static ArrangeDictionary<uint, tagProvingInfo> FriendApplyDty = new ArrangeDictionary<uint, tagProvingInfo>();
    public static bool FriendApplyListNeedUpdate = true;
    public static bool FriendApplyTip = false;
    public static List<byte[]> AddFriendTipOriList = new List<byte[]>();
    public static List<string> AddFriendTipList = new List<string>();

    public static ArrangeDictionary<uint, tagMailInfo> MailListDty = new ArrangeDictionary<uint, tagMailInfo>();

    /// <summary>
    /// Inserts before the first mail with a later iSendTime, so a list already in ascending
    /// send-time order stays ordered. Example: existing times 10, 20, 30 and a new mail at 20 give
    /// index 2, after the existing 20.
    /// </summary>
    public static void AddToMailList(tagMailInfo MailInfo)
    {
        int nMailCount = MailListDty.Count;
        int nIndex = 0;
        for (; nIndex < nMailCount; nIndex++)
        {
            if (MailInfo.iSendTime < MailListDty.Values[nIndex].iSendTime)
            {
                break;
            }
        }
        MailListDty.Insert(nIndex, MailInfo.dwID, MailInfo);
    }
    /// <summary>
    /// Changes only the read or get flag of a known mail; unknown IDs are ignored.
    /// </summary>
    public static void UpdateMailReadGetState(uint uMailID, ushort uReadGetState)
    {
        if (MailListDty.ContainsKey(uMailID))
        {
            tagMailInfo tagMailInfo = MailListDty[uMailID];
            tagMailInfo.wReadGetFlag = uReadGetState;
            MailListDty.UpdateValue(tagMailInfo.dwID, tagMailInfo);
        }
    }
    public static void DeleteMail(CMD_GP_UserMailDeleteResult DeleteResult)
    {
        // Runs only when the reply names at least one mail and its array holds that many entries;
        // IDs no longer in the list are skipped.
        if (DeleteResult.wItemCount > 0 && DeleteResult.UserMailRead.Length >= DeleteResult.wItemCount)
        {
            for (int i = 0; i < DeleteResult.wItemCount; i++)
            {
                uint uMailID = DeleteResult.UserMailRead[i].dwID;
                if (MailListDty.ContainsKey(uMailID))
                {
                    MailListDty.Remove(uMailID);
                }
            }
        }
    }
    public static bool MailNeedRefreshFlag = true;

    public static ArrangeDictionary<uint, tagRedPacketsInfo> RedPacketsDty = new ArrangeDictionary<uint, tagRedPacketsInfo>();

    public static ArrangeDictionary<ushort, tagRedPacketsShowLevelItem> ShowLevelConfigDty = new ArrangeDictionary<ushort, tagRedPacketsShowLevelItem>();

    /// <summary>
    /// Returns -1 when no show level is configured for the red packet type, so callers can tell
    /// "not configured" apart from level 0.
    /// </summary>
    public static int GetRedPacketsShowLevel(enRedPacketsType enRedPacketsType)
    {
        ushort w = (ushort)enRedPacketsType;
        if (ShowLevelConfigDty.ContainsKey(w))
        {
            return ShowLevelConfigDty[w].wShowUnLockLevel;
        }
        return -1;
    }

    /// <summary>
    /// Works only while the Hall or Fishing scene is active. It requests the user's VIP data by
    /// dwUserID and copies the parsed fields into FishParamResult.
    /// </summary>
    public static void RefreshVipData(Action AcRefreshCallBack = null)
    {
        // Outside those scenes it returns at once, and AcRefreshCallBack is never called.
        if (!GameScene.CheckScene(GameScene.EmSceneType.Hall) && !GameScene.CheckScene(GameScene.EmSceneType.Fishing))
            return;

        WebInterface.instance.GetUserVip(GlobalUnits.s_gUserData.dwUserID.ToString(),
            sSuc =>
            {
                UserVipResult UserVipResult = new UserVipResult();
                if (ReadJson.ReadObj<UserVipResult>(sSuc, ref UserVipResult))
                {
                    UserVipResultEx UserVipResultEx = new UserVipResultEx(UserVipResult);
                    FishParamResult.nVip2 = UserVipResultEx.Vip2;
                    FishParamResult.nVip2Experience = UserVipResultEx.Vip2Experience;
                    FishParamResult.nVipMonth = UserVipResultEx.VipMonth;
                    FishParamResult.nVipOrder = UserVipResultEx.VipOrder;
                    // The VIP time arrives as a string and is stored as a timestamp converted by
                    // TimeUtil.
                    FishParamResult.Viptime = TimeUtil.StringDataToTimeStamp(UserVipResultEx.VipTime);

                    // The callback runs only after a successful parse and update. A parse failure
                    // or a failed request leaves FishParamResult as it was and skips the callback.
                    if (AcRefreshCallBack != null)
                        AcRefreshCallBack();
                }
            },
            sFail =>
            {
                Debug.Log("sFail：" + sFail);
            });
    }

    public static DateTime DateTimeMeiRiTarget;

    /// <summary>
    /// Marks the daily target as not fetched and points it at today's date.
    /// </summary>
    public static void ClearDateTimeMeiRi()
    {
        DateTimeMeiRiGet = false;
        DateTimeMeiRiTarget = DateTime.Today;
    }

    public static bool DateTimeMeiRiGet = false;

    /// <summary>
    /// AcCallBack is invoked only when the reply parses into WebMeiRiLiBaoPayList; on failure it is
    /// never called and the error is only logged.
    /// </summary>
    public static void GetMeiRiLiBaoPayed(Action<WebMeiRiLiBaoPayList> AcCallBack)
    {
        WebInterface.instance.GetMeiRiLiBaoPayed(sSuc =>
        {
            WebMeiRiLiBaoPayList MeiRiLiBaoPayList = new WebMeiRiLiBaoPayList();
            if (ReadJson.ReadObj<WebMeiRiLiBaoPayList>(sSuc, ref MeiRiLiBaoPayList))
                AcCallBack(MeiRiLiBaoPayList);
        },
        sFail =>
        {
            Debug.Log("sFail:" + sFail);
        });
    }

    public static int RoomInIslandID = 0;
    public static DateTime DateTimeShareNextDay;

    /// <summary>
    /// Returns the session data to its starting state. The prop catalogs PropTypeDty and
    /// PropItemDty and the price fields are kept as they are.
    /// </summary>
    public static void Clear_AllNeeded()
    {
        AlreadyQianDao = false;
        Clear_PhoneGetQianDaoConfig();
        Clear_PhoneGetQianDao();
        Clear_PhoneGetVipPlusConfig();
        VIPDescribeInfoDty.Clear();
        VipDescribeDty.Clear();
        GunlockConfig.Clear();
        ShouChongRewardList.Clear();
        YueKaPriceList.Clear();
        TotalRankingList.Clear();
        Clear_VipExperience();
        Clear_DiamondGoldExchange();
        Clear_DiamondGoldExchangeCS();
        Clear_FishParamResult();
        OthersFishParamResultDty.Clear();
        Clear_FishGameLevelDty();
        FishCanSendYuLeiCountDty.Clear();
        Clear_UserPropInfo();
        // Going through the getter means this creates an empty dictionary if none exists yet.
        UserPropItemDty.Clear();
        ClearShangChengData();
        VipMonthRewardConfigDty.Clear();
        ShareRewardList.Clear();
        ShareRewardChanged = true;
        FriendListDty.Clear();
        FriendListNeedUpdate = true;
        FriendApplyDty.Clear();
        FriendApplyListNeedUpdate = true;
        FriendApplyTip = false;
        MailListDty.Clear();
        MailNeedRefreshFlag = true;
        LogonType = DataStorage.EmLogonType.None;
        RedPacketsDty.Clear();
        ShowLevelConfigDty.Clear();
        HasGotPayList = false;
        PayList.Clear();
        DateTimeShareNextDay = DateTime.Today;
        // Resets DateTimeMeiRiTarget to today and DateTimeMeiRiGet to false.
        ClearDateTimeMeiRi();
        RoomInIslandID = 0;
    }

    /// <summary>
    /// None is the default and marks that no sign-in route is recorded.
    /// </summary>
    public enum EmLogonType
    {
        None,
        Y91,
        WX
    }
}
