
/// <summary>
/// Holds one room entry for the lobby. The room record is created at construction, alongside a
/// sign-up flag and a kind link that stays null until callers assign it.
/// </summary>
public class ListServer
{
    public bool							m_bSignUp;						//报名标志
    public ListKind					m_pListKind;					//种类信息

    public GlobalDef.TagGameServer      m_GameServer;                   //房间信息


    //拥有函数
    public ListServer()
    {
        m_GameServer = new GlobalDef.TagGameServer();
    }


    //提取参数
    public GlobalDef.TagGameServer GetItemInfo() { return m_GameServer; }
    //获取种类
    public ListKind GetListKind() { return m_pListKind; }

};
