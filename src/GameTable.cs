using System.Collections.Generic;

/// <summary>
/// 客户端桌子
/// </summary>
public class GameTable
{
    protected int m_nChairCount;                        //椅子数目
    protected List<UserItem> m_pUserItem;               //玩家数组

    /// <summary>
    /// 构造函数
    /// </summary>
    public GameTable(int nCount)
    {
        m_pUserItem = new List<UserItem>();
        m_nChairCount = nCount;
        for (int i = 0; i < nCount; i++)
        {
            m_pUserItem.Add(null);
        }
    }

    /// <summary>
    /// 获取用户
    /// </summary>
    /// <param name="nChairID">位置ID</param>
    /// <returns></returns>
    public UserItem GetUserItem(int nChairID)
    {
        return m_pUserItem[nChairID];
    }

    /// <summary>
    /// 设置用户
    /// </summary>
    /// <param name="nChairID">位置ID</param>
    /// <param name="UserItem">玩家数据</param>
    public void SetUserItem(int nChairID, UserItem UserItem)
    {
        m_pUserItem[nChairID] = UserItem;
    }

    /// <summary>
    /// 获取空位
    /// </summary>
    /// <returns></returns>
    public int GetNullChair()
    {
        for (int i = 0; i < m_nChairCount; i++)
        {
            if (m_pUserItem[i] == null)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 获取用户数目
    /// </summary>
    /// <returns></returns>
    public int GetUserCount()
    {
        int nUserCount = 0;
        for (int i = 0; i < m_nChairCount; i++)
        {
            if (m_pUserItem[i] != null)
            {
                nUserCount++;
            }
        }
        return nUserCount;
    }

    /// <summary>
    /// 获取椅子数目
    /// </summary>
    /// <returns></returns>
    public int GetChairCount()
    {
        return m_nChairCount;
    }
}
