using System.Collections.Generic;

/// <summary>
/// 桌子框架
/// </summary>
public class TableFrame
{
    /// <summary>
    /// 每桌椅子个数
    /// </summary>
    protected int m_nChairCount;
    /// <summary>
    /// 桌子个数
    /// </summary>
    protected int m_nTableCount;
    /// <summary>
    /// 可以显示玩家
    /// </summary>
    protected bool m_bShowUser;
    /// <summary>
    /// 可以隐藏玩家
    /// </summary>
    protected bool m_bHideInfo;
    /// <summary>
    /// 游戏设置
    /// </summary>
    protected GlobalDef.TagGameServiceOptionEx[] m_pGameServiceOptionEx;
    /// <summary>
    /// 玩家列表
    /// </summary>
    private List<UserItem> m_pUserItem = new List<UserItem>();
    /// <summary>
    /// 游戏桌子列表
    /// </summary>
    protected List<GameTable> m_pTable = new List<GameTable>();

    public TableFrame()
    {
    }

    /// <summary>
    /// 获取玩家
    /// </summary>
    public UserItem GetUserItem(int nChairID)
    {
        // Throws if nChairID is outside the list. The list starts empty and grows only when
        // SetUserItem seats a player.
        return m_pUserItem[nChairID];
    }

    /// <summary>
    /// 设置玩家
    /// </summary>
    public void SetUserItem(int nChairID, UserItem UserItem)
    {
        while (m_pUserItem.Count <= nChairID)
        {
            m_pUserItem.Add(null);
        }
        m_pUserItem[nChairID] = UserItem;
    }

    /// <summary>
    /// 搜索座椅
    /// </summary>
    public int GetNullChair()
    {
        // Scans only the first m_nChairCount slots, so the list must hold at least that many
        // entries. Returns -1 when every chair is taken.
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
    /// 玩家人数
    /// </summary>
    public int GetUserCount()
    {
        int nCount = 0;
        for (int i = 0; i < m_nChairCount; i++)
        {
            if (m_pUserItem[i] != null)
            {
                nCount++;
            }
        }
        return nCount;
    }

    /// <summary>
    /// 座椅数量
    /// </summary>
    /// <returns>The chair count.</returns>
    public int GetChairCount()
    {
        return m_nChairCount;
    }

    /// <summary>
    /// 创建桌子
    /// </summary>
    /// <param name="nCount">座椅数.</param>
    public void CreateTable(int nCount)
    {
        // Assigns by index without adding, so m_pTable must already hold m_nTableCount entries.
        for (int i = 0; i < m_nTableCount; i++)
        {
            m_pTable[i] = new GameTable(nCount);
        }
    }

    /// <summary>
    /// 获取桌子玩家
    /// </summary>
    /// <returns>The user item.</returns>
    public UserItem GetUserItem(int nTableID, int nChairID)
    {
        return m_pTable[nTableID].GetUserItem(nChairID);
    }

    /// <summary>
    /// 设置桌子玩家
    /// </summary>
    public void SetUserItem(int nTableID, int nChairID, UserItem UserItem)
    {
        m_pTable[nTableID].SetUserItem(nChairID, UserItem);
    }
    
    /// <summary>
    /// 获取桌子
    /// </summary>
    public GameTable GetGameTalbe(int nTableID)
    {
        return m_pTable[nTableID];
    }
    
    /// <summary>
    /// 桌子数量
    /// </summary>
    /// <returns>The table count.</returns>
    public int GetTableCount()
    {
        return m_nTableCount;
    }
}
