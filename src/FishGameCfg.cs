/*
 * Holds the current room's settings as static state shared by all callers. SetRoomCfg copies a
 * server room-status message field by field and parses three comma-separated id strings into
 * integer lists. It then decodes a byte buffer into lock records keyed by level and derives the
 * room's maximum and minimum cannon types from those records. ResetRoomCfg returns the fields it
 * covers to defaults. The GetLockInfo_ methods read the lock records by level, so until SetRoomCfg
 * has filled them they log an error and return 1.
 */
using UnityEngine;
using System.Collections.Generic;
using RENLADOR;

/// <summary>
/// 游戏场景配置
/// </summary>
public class FishGameCfg
{

    private const string TAG = "FishGameCfg-> ";   //调试用TAG

    #region 游戏场景变量

    /// <summary>
    /// Starts at 200 until ResetRoomCfg or SetRoomCfg writes through FireInterval.
    /// </summary>
    private static int m_nFireInterval = 200;

    public static int Scene {get;set;}
    public static int CellScore {get;set;}
    /// <summary>
    /// The getter falls back to 300 whenever the stored value is zero or negative, so a room status
    /// with fire_interval_ 0 reads back as 300. The setter stores any value unchanged.
    /// </summary>
    public static int FireInterval
    {
        get
        {
            return m_nFireInterval > 0 ? m_nFireInterval : 300;
        }
        set
        {
            m_nFireInterval = value;
        }
    }
    public static int FastFireInterval {get;set;}
    public static int BuyBulletUnit {get;set;}
    public static int Match {get;set;}
    public static int MatchStart {get;set;}
    public static int AllowCannonLevel {get;set;}
    public static bool IsShunwang {get;set;}
    public static int ChallengeTimes {get;set;}
    public static int MiddleCannonLevel {get;set;}
    public static int HighCannonLevel {get;set;}
    /// <summary>
    /// Being auto-properties, SceneName and the three scene strings below are null, not empty,
    /// until ResetRoomCfg or SetRoomCfg runs.
    /// </summary>
    public static string SceneName {get;set;}

    public static string SceneBigbird { get; set; }
    public static string SceneHugebird { get; set; }
    public static string SceneChestbird { get; set; }

    private static List<int> m_liSceneBigbird = new List<int>();
    /// <summary>
    /// Hands out the current list object. ResetRoomCfg and SetRoomCfg replace it with a new list
    /// rather than clearing it, so a reference kept from before those calls keeps the old contents.
    /// </summary>
    public static List<int> SceneBigbirdList
    {
        get
        {
            if (m_liSceneBigbird == null)
            {
                m_liSceneBigbird = new List<int>();
            }
            return m_liSceneBigbird;
        }
    }

    private static List<int> m_liSceneHugebird = new List<int>();
    /// <summary>
    /// Same replace-rather-than-clear behavior as SceneBigbirdList.
    /// </summary>
    public static List<int> SceneHugebirdList
    {
        get
        {
            if (m_liSceneHugebird == null)
            {
                m_liSceneHugebird = new List<int>();
            }
            return m_liSceneHugebird;
        }
    }

    private static List<int> m_liSceneChestbird = new List<int>();
    /// <summary>
    /// Same replace-rather-than-clear behavior as SceneBigbirdList.
    /// </summary>
    public static List<int> SceneChestbirdList
    {
        get
        {
            if (m_liSceneChestbird == null)
            {
                m_liSceneChestbird = new List<int>();
            }
            return m_liSceneChestbird;
        }
    }

    public static bool BulletBall {get;set;}

    public static System.UInt32 ServerTime { get; set; }
    /// <summary>
    /// Unlike the int room fields, these costs are ushort and so range from 0 to 65535.
    /// </summary>
    public static System.UInt16 RoomUpCannonCost_ { get; set; }
    public static System.UInt16 RoomDownCannonCost_ { get; set; }
    
    /// <summary>
    /// These hold a lock level minus one and are set only by SetMaxCannontype and SetMinCannontype.
    /// </summary>
    public static int RoomMaxCannontype_ { get; set; }
    public static int RoomMinCannontype_ { get; set; }

    //炮台数据详情
    private static ArrangeDictionary<int, GlobalDef.tagLockInfo> m_dtyLockInfo = new ArrangeDictionary<int, GlobalDef.tagLockInfo>();

    public static ArrangeDictionary<int, GlobalDef.tagLockInfo> LockInfoDty
    {
        get
        {
            if (m_dtyLockInfo == null)
            {
                m_dtyLockInfo = new ArrangeDictionary<int, GlobalDef.tagLockInfo>();
            }
            return m_dtyLockInfo;
        }
    }
    #endregion

    /// <summary>
    /// ResetRoomCfg does not touch OnlineRewardConfigList or RoomLogonSuccess, so both keep their
    /// contents across room resets.
    /// </summary>
    public static List<GlobalDef.tagOnlineRewardInfo> OnlineRewardConfigList = new List<GlobalDef.tagOnlineRewardInfo>();

    
    public static CMD_Game.CMD_GR_LogonSuccess RoomLogonSuccess = new CMD_Game.CMD_GR_LogonSuccess();

    #region 本类方法
    /// <summary>
    /// FireInterval and FastFireInterval reset to 1000 and BuyBulletUnit to 2000, not to zero.
    /// </summary>
    public static void ResetRoomCfg()
    {
        Scene = 0;
        CellScore = 0;
        FireInterval = 1000;
        FastFireInterval = 1000;
        BuyBulletUnit = 2000;
        Match = 0;
        MatchStart = 0;
        AllowCannonLevel = 0;
        IsShunwang = false;
        ChallengeTimes = 0;
        MiddleCannonLevel = 0;
        HighCannonLevel = 0;
        SceneName = string.Empty;

        SceneBigbird = string.Empty;
        SceneHugebird = string.Empty;
        SceneChestbird = string.Empty;

        m_liSceneBigbird = new List<int>();
        m_liSceneHugebird = new List<int>();
        m_liSceneChestbird = new List<int>();
        ServerTime = 0u;
        BulletBall = false;
        RoomUpCannonCost_ = 0;
        RoomDownCannonCost_ = 0;
        RoomMaxCannontype_ = 0;
        RoomMinCannontype_ = 0;

        // Clears the lock records in place, unlike the three lists, which are replaced.
        LockInfoDty.Clear();
    }

    /// <summary>
    /// 根据收到的进入房间信息 设置房间相关参数  
    /// </summary>
    /// <param name="StatusFree">StatusFree.</param>
    public static void SetRoomCfg(CMD_GameScene.CMD_S_StatusFree StatusFree)
    {
        Scene = StatusFree.scene_;
        CellScore = StatusFree.cell_score_;
        FireInterval = StatusFree.fire_interval_;
        FastFireInterval = StatusFree.fast_fire_interval_;
        BuyBulletUnit = StatusFree.buy_bullet_unit_;
        Match = StatusFree.match_;
        MatchStart = StatusFree.match_start_;
        AllowCannonLevel = StatusFree.allow_cannon_level_;
        IsShunwang = DataConvert.ByteToBool(StatusFree.is_shunwang);
        ChallengeTimes = StatusFree.challenge_times;
        MiddleCannonLevel = StatusFree.middle_cannon_level;
        HighCannonLevel = StatusFree.high_cannon_level;
        SceneName = DataConvert.ByteToString(StatusFree.scene_name,true);

        SceneBigbird = DataConvert.ByteToString(StatusFree.scene_bigbird, true);
        SceneHugebird = DataConvert.ByteToString(StatusFree.scene_hugebird, true);
        SceneChestbird = DataConvert.ByteToString(StatusFree.scene_chestbird,true);

        // A malformed id string yields an empty list here rather than an exception.
        m_liSceneBigbird = StringToList(SceneBigbird);
        m_liSceneHugebird = StringToList(SceneHugebird);
        m_liSceneChestbird = StringToList(SceneChestbird);
        ServerTime = StatusFree.server_time_;
        BulletBall = DataConvert.ByteToBool(StatusFree.bullet_ball_);
        RoomUpCannonCost_ = StatusFree.room_up_cannon_;
        RoomDownCannonCost_ = StatusFree.room_down_cannon_;

        // Order matters here: SetLockInfo must fill LockInfoDty first, because the two calls below
        // search its records for gun values. Reversed, they would search the previous room's
        // records.
        SetLockInfo(StatusFree.info_size_, StatusFree.pBuffer);
        // The ushort cost is matched against lGunValue. With no matching record, the previous
        // RoomMaxCannontype_ stays and an error is logged.
        SetMaxCannontype(RoomUpCannonCost_);
        SetMinCannontype(RoomDownCannonCost_);
    }

    /// <summary>
    /// Turns "3,5,12" into [3, 5, 12] and an empty string into an empty list. It expects a non-null
    /// string, because Length is read outside the try.
    /// </summary>
    static List<int> StringToList(string sList)
    {
        List<int> ret = new List<int>();
        if (sList.Length > 0)
        {
            try
            {
                // A trailing comma, as in "3,5,", yields an empty last element that int.Parse
                // rejects.
                string[] retArr = sList.Split(new char[] { ',' });
                for (int i = 0; i < retArr.Length; i++)
                {
                    ret.Add(int.Parse(retArr[i]));
                }
            }
            catch (System.Exception)
            {
                // Parsing is all or nothing: one bad element such as "3,x" discards values already
                // added and returns an empty list.
                ret.Clear();
            }
        }

        return ret;
    }

    /// <summary>
    /// 根据BYTE流 构造 房间详细信息
    /// </summary>
    /// <param name="pBuffer"></param>
    private static void SetLockInfo(int iInfoSize, byte[] pBuffer)
    {
        // Clearing first ensures records from a previous room do not mix with the new ones.
        LockInfoDty.Clear();

        int iStructSize = DataConvert.GetStructSize(typeof(GlobalDef.tagLockInfo));

        // The record count uses integer division, so leftover bytes are ignored. With a 12-byte
        // record and iInfoSize 40, three records are read and 4 bytes are dropped.
        for (int i = 0; i < iInfoSize / iStructSize; i++)
        {
            // Records that would run past the end of pBuffer are skipped instead of read.
            if (pBuffer.Length >= ((i + 1) * iStructSize))
            {
                byte[] pBufferT = new byte[iStructSize];
                // Each record is copied into its own array of exactly one record's size before it
                // is converted.
                System.Array.Copy(pBuffer, i * iStructSize, pBufferT, 0, iStructSize);

                GlobalDef.tagLockInfo lockTemp = ( GlobalDef.tagLockInfo) DataConvert.BytesToStruct(pBufferT, typeof(GlobalDef.tagLockInfo),true);

                // Records are keyed by their own lLockLevel, not by their position in the buffer.
                LockInfoDty.Add(lockTemp.lLockLevel, lockTemp);
            }
        }
    }

    /// <summary>
    /// 根据当前炮的打击  得到上一级炮的打击值
    /// </summary>
    /// <param name="iLevel"></param>
    public static int GetLockInfo_GunValue(int iLevel)
    {
        // Reads the record one level up: iLevel 2 reads the entry keyed 3. This matches
        // RoomMaxCannontype_, which stores a level minus one.
        if (LockInfoDty.ContainsKey(iLevel + 1))
        {
            return LockInfoDty[iLevel + 1].lGunValue;
        }
        else
        {
            Debug.LogError("LockInfoDty不包含此cannontype::" + iLevel);
            // The fallback 1 cannot be told apart from a real gun value of 1, apart from the
            // logged error.
            return 1;
        }
    }

    //根据炮击大小获得对应的炮等级 未找到返回0
    public static int GetLockInfo_LockLevel(int GunValue)
    {
        // This is a linear scan that returns the first key, in the order Keys yields them, whose
        // record has the given gun value. A result of 0 also cannot be told apart from a real key
        // 0.
        int ret = 0;
        foreach (int key in LockInfoDty.Keys)
        {
            if (LockInfoDty[key].lGunValue == GunValue)
            {
                ret = key;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// 根据当前炮的等级  得到上一级炮的解锁消耗值
    /// </summary>
    /// <param name="iLevel"></param>
    public static int GetLockInfo_DiamondCost(int iLevel)
    {
        if (LockInfoDty.ContainsKey(iLevel + 1))
        {
            return LockInfoDty[iLevel + 1].lLockCost;
        }
        else
        {
            Debug.LogError("LockInfoDty不包含此cannontype::" + iLevel);
            return 1;
        }
    }

    /// <summary>
    /// 根据当前炮的等级  得到上一级炮的解锁奖励值
    /// </summary>
    /// <param name="iLevel"></param>
    public static int GetLockInfo_Award(int iLevel)
    {
        if (LockInfoDty.ContainsKey(iLevel + 1))
        {
            return LockInfoDty[iLevel + 1].lLockAward;
        }
        else
        {
            Debug.LogError("LockInfoDty不包含此cannontype::" + iLevel);
            return 1;
        }
    }

    /// <summary>
    /// 设置房间最高cannontype
    /// </summary>
    private static void SetMaxCannontype(int RoomMaxPrice)
    {
        int iMaxCannonLevel = GetLockInfo_LockLevel(RoomMaxPrice);
        if (iMaxCannonLevel > 0)
        {
            // If a cost of 100 matches the record keyed 3, RoomMaxCannontype_ becomes 2.
            // GetLockInfo_GunValue(2) then reads key 3 and returns 100 again.
            RoomMaxCannontype_ = (iMaxCannonLevel - 1);
        }
        else
        {
            Debug.LogError("房间最大cannontype设置有误");
        }
    }

    /// <summary>
    /// 设置房间最小cannontype
    /// </summary>
    private static void SetMinCannontype(int RoomMinPrice)
    {
        int iMinCannonLevel = GetLockInfo_LockLevel(RoomMinPrice);
        if (iMinCannonLevel > 0)
        {
            // Same minus-one mapping as the maximum. On failure, the previous value stays.
            RoomMinCannontype_ = (iMinCannonLevel - 1);
        }
        else
        {
            Debug.LogError("房间最小cannontype设置有误");
        }
    }

    #endregion
}
