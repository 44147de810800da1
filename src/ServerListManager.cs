using System;
using System.Collections.Generic;

public class ServerListManager
{
    /// <summary>
    /// 服务器类型对象
    /// </summary>
    protected Dictionary<ushort, ListType> m_PtrArrayType = new Dictionary<ushort, ListType>();

    /// <summary>
    /// 服务器种类对象
    /// </summary>
    protected Dictionary<ushort, ListKind> m_PtrArrayKind = new Dictionary<ushort, ListKind>();

    /// <summary>
    /// 服务器站点对象
    /// </summary>
    protected RENLADOR.ArrangeDictionary<ushort, ListServer> m_PtrArrayServer = new RENLADOR.ArrangeDictionary<ushort, ListServer>();

    public ServerListManager()
    {
    }

    /// <summary>
    /// 获取游戏类型
    /// </summary>
    /// <returns>The game type.</returns>
    public Dictionary<ushort, ListType> GetGameType()
    {
        return m_PtrArrayType;
    }

    /// <summary>
    /// 获取游戏种类
    /// </summary>
    /// <returns>The game kind.</returns>
    public Dictionary<ushort, ListKind> GetGameKind()
    {
        return m_PtrArrayKind;
    }

    /// <summary>
    /// 获取游戏房间
    /// </summary>
    /// <returns>The game server.</returns>
    public RENLADOR.ArrangeDictionary<ushort, ListServer> GetGameServer()
    {
        return m_PtrArrayServer;
    }

    /// <summary>
    /// 获取类型索引
    /// </summary>
    /// <returns>The type item.</returns>
    /// <param name="nIndex">Index.</param>
    public ListType EnumTypeItem(int nIndex)
    {
        return null;
    }

    /// <summary>
    /// 获取种类索引
    /// </summary>
    /// <returns>The kind item.</returns>
    /// <param name="nIndex">Index.</param>
    public ListKind EnumKindItem(int nIndex)
    {
        return null;
    }

    /// <summary>
    /// 获取房间索引
    /// </summary>
    /// <returns>The server item.</returns>
    /// <param name="nIndex">Index.</param>
    public ListServer EnumServerItem(int nIndex)
    {
        return null;
    }

    /// <summary>
    /// 插入游戏类型
    /// </summary>
    /// <param name="GameType">游戏类型.</param>
    public void InsertTypeItem(GlobalDef.TagGameType GameType)
    {
        //创建对象
        ListType pListType = new ListType();
        pListType.m_GameType = GameType;

        // A duplicate type ID keeps the old entry, so updated type data is dropped.
        if (!m_PtrArrayType.ContainsKey(GameType.wTypeID))
        {
            m_PtrArrayType.Add(GameType.wTypeID, pListType);
        }
    }

    /// <summary>
    /// 插入游戏种类
    /// </summary>
    /// <param name="GameKind">游戏种类.</param>
    public void InsertKindItem(GlobalDef.TagGameKind GameKind)
    {
        //创建对象
        ListKind pListKind = new ListKind();
        pListKind.m_GameKind = GameKind;
        //点击类型
        if (!m_PtrArrayKind.ContainsKey(GameKind.wKindID))
        {
            m_PtrArrayKind.Add(GameKind.wKindID, pListKind);
        }
    }

    /// <summary>
    /// 插入游戏房间
    /// </summary>
    /// <param name="GameServer">游戏房间.</param>
    public void InsertServerItem(GlobalDef.TagGameServer GameServer)
    {
        //查找房间
        if (m_PtrArrayServer.ContainsKey(GameServer.wServerID))
        {
            m_PtrArrayServer.Remove(GameServer.wServerID);
        }

        //进行默认的插
        int nPosInsert = 0;
        // Linear scan for the first entry with a larger wSortID. Equal sort IDs go after existing
        // ones, so arrival order is kept among ties. For example, with sort IDs [1,3,3,5],
        // inserting 3 goes in at index 3.
        foreach (ListServer server in m_PtrArrayServer.Values)
        {
            ushort wSortID = server.m_GameServer.wSortID;
            if (GameServer.wSortID < wSortID)
            {
                break;
            }
            nPosInsert++;
        }

        //创建房间
        ListServer pListServer = new ListServer();
        pListServer.m_GameServer = GameServer;

        m_PtrArrayServer.Insert(nPosInsert, GameServer.wServerID, pListServer);
    }

    /// <summary>
    /// 删除游戏房间
    /// </summary>
    /// <param name="wKindID">游戏ID.</param>
    /// <param name="wServerID">房间ID.</param>
    public bool DeleteServerItem(ushort wKindID, ushort wServerID)
    {
        return true;
    }

    /// <summary>
    /// 搜索游戏类型
    /// </summary>
    /// <returns>The type item.</returns>
    /// <param name="wTypeID">游戏类型.</param>
    public ListType SearchTypeItem(ushort wTypeID)
    {
        return null;
    }

    /// <summary>
    /// 搜索游戏种类
    /// </summary>
    /// <returns>The kind item.</returns>
    /// <param name="wKindID">游戏种类.</param>
    public ListKind SearchKindItem(ushort wKindID)
    {
        return null;
    }

    /// <summary>
    /// 搜索游戏房间
    /// </summary>
    /// <returns>The server item.</returns>
    /// <param name="wKindID">游戏ID.</param>
    /// <param name="wServerID">房间ID.</param>
    public ListServer SearchServerItem(ushort wKindID, ushort wServerID)
    {
        return null;
    }

    /// <summary>
    /// 更新种类
    /// </summary>
    /// <param name="wKindID">游戏种类.</param>
    public bool UpdateGameKind(ushort wKindID)
    {
        return false;
    }

    /// <summary>
    /// 更新总在线
    /// </summary>
    /// <param name="dwOnLineCount">游戏在线人数.</param>
    public bool UpdateGameOnLineCount(uint dwOnLineCount)
    {
        return false;
    }

    /// <summary>
    /// 更新种类
    /// </summary>
    /// <param name="wKindID">种类ID.</param>
    /// <param name="dwOnLineCount">游戏在线人数.</param>
    public bool UpdateGameKindOnLine(ushort wKindID, uint dwOnLineCount)
    {
        return false;
    }

    /// <summary>
    /// 更新种类
    /// </summary>
    /// <param name="pListServer">游戏房间.</param>
    /// <param name="dwOnLineCount">在线人数.</param>
    public bool UpdateGameServerOnLine(ListServer pListServer, uint dwOnLineCount)
    {
        return false;
    }

    /// <summary>
    /// 更新种类
    /// </summary>
    /// <param name="wKindID">游戏ID.</param>
    /// <param name="wServerID">房间ID.</param>
    /// <param name="dwOnLineCount">在线人数.</param>
    /// <param name="dwJoinMatchCount">参赛人数.</param>
    public bool UpdateGameServerOnLine(ushort wKindID, ushort wServerID, uint dwOnLineCount, uint dwJoinMatchCount)
    {
        ListServer pListServer;

        //查找房间
        if (m_PtrArrayServer.ContainsKey(wServerID))
        {
            pListServer = m_PtrArrayServer[wServerID];

            // TagGameServer is a struct, so this edits a copy. That copy has to be written back to
            // the list item.
            GlobalDef.TagGameServer server = pListServer.m_GameServer;
            server.dwOnLineCount = dwOnLineCount;
            server.dwMatchJoinCount = dwJoinMatchCount;

            pListServer.m_GameServer = server;

            // The updated item is written back under the same key, so the sort position does not
            // change.
            m_PtrArrayServer.UpdateValue(wServerID, pListServer);
        }
        else
        {
            // The return is inverted: a server that is not found gives true, and a successful
            // update gives false.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 更新种类版本
    /// </summary>
    /// <param name="kindID">游戏种类.</param>
    /// <param name="uMaxVersion">最大版本.</param>
    public void UpdateGameKindVer(ushort kindID, uint uMaxVersion)
    {
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void ClearData()
    {
        m_PtrArrayType.Clear();
        m_PtrArrayKind.Clear();
        // All three maps are cleared together, so none is left pointing at entries the others
        // dropped.
        m_PtrArrayServer.Clear();
    }
}
