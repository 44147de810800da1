/*
 * Wraps one game type record, created in the constructor so it is set before GetItemInfo is first
 * called.
 */
using UnityEngine;

//游戏类型
public class ListType
{
    public GlobalDef.TagGameType		m_GameType;						//类型信息

    //拥有函数
    public ListType()
    {
        m_GameType = new GlobalDef.TagGameType();
    }
    
	//提取参数
	public GlobalDef.TagGameType GetItemInfo() { return m_GameType; }
};
