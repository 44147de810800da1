using UnityEngine;
/// <summary>
/// 类型和种类链表，主要用于大厅选择游戏种类
/// </summary>

public class ListKind
{
    public bool							m_bInstall;						//安装标志
    public GlobalDef.TagGameKind		m_GameKind;						//种类信息
 
    //拥有函数
    public ListKind()
    {
        // Created in the constructor so GetItemInfo has a value before any data is filled in.
        m_GameKind = new GlobalDef.TagGameKind();
    }
    //提取参数
    public GlobalDef.TagGameKind GetItemInfo() { return m_GameKind; }
  
}
