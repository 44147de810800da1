using System;

/// <summary>
/// 玩家信息
/// </summary>
public class UserItem : IUserItem
{
    /// <summary>
    /// 玩家信息
    /// </summary>
    public GlobalDef.TagUserData m_UserData;

    /// <summary>
    /// 用户可用
    /// </summary>
    private bool m_bActive;

    public UserItem()
    {
    }

    /// <summary>
    /// 设置可用
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    public void SetActive(bool active)
    {
        m_bActive = active;
    }

    /// <summary>
    /// 获取可用
    /// </summary>
    /// <returns>The active.</returns>
    public bool GetActive()
    {
        return m_bActive;
    }

    /// <summary>
    /// 获取用户ID
    /// </summary>
    /// <returns>The user ID.</returns>
    public UInt32 GetUserID()
    {
        return m_UserData.dwUserID;
    }

    /// <summary>
    /// 获取椅子
    /// </summary>
    /// <returns>The chair ID.</returns>
    public UInt16 GetChairID()
    {
        return m_UserData.wChairID;
    }

    /// <summary>
    /// 获取桌子
    /// </summary>
    /// <returns>The table ID.</returns>
    public UInt16 GetTableID()
    {
        return m_UserData.wTableID;
    }

    /// <summary>
    /// 获取昵称
    /// </summary>
    /// <returns>The user name.</returns>
    public string GetUserName()
    {
        if (m_UserData.szNickName != null)
        {
            return DataConvert.ByteToString(m_UserData.szNickName, true);
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取游戏局数
    /// </summary>
    /// <returns>The user play count.</returns>
    public int GetUserPlayCount()
    {
        return 0;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    /// <returns>The user data.</returns>
    public GlobalDef.TagUserData GetUserData()
    {
        return m_UserData;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetUserData(GlobalDef.TagUserData data)
    {
        m_UserData = data;
    }

    /// <summary>
    /// 设置积分
    /// </summary>
    public void SetUserScore(GlobalDef.tagUserScore pUserScore)
    {
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    public void SetUserStatus(GlobalDef.tagUserStatus pUserStatus)
    {
        // Status updates are dropped while the item is inactive. CleanData makes it inactive.
        if (m_bActive)
        {
            m_UserData.wTableID = pUserStatus.wTableID;
            m_UserData.wChairID = pUserStatus.wChairID;
            m_UserData.cbUserStatus = pUserStatus.cbUserStatus;
            m_UserData.cbUserStatusEx = pUserStatus.cbUserStatusEx;
            m_UserData.wTeamID = pUserStatus.wTeamID;
        }
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void CleanData()
    {
        m_bActive = false;
        // Clearing to the INVALID_* values makes the user seatless without deleting the record.
        // Nickname and score are kept.
        m_UserData.wTableID = GlobalDef.INVALID_TABLE;
        m_UserData.wChairID = GlobalDef.INVALID_CHAIR;
        m_UserData.wTeamID = GlobalDef.INVALID_TEAM;
    }
}
