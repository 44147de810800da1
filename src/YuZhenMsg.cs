using UnityEngine;

/// <summary>
/// Per-fish formation settings filled in the editor.
/// </summary>
public class YuZhenMsg : MonoBehaviour
{
    //鱼的基础信息
    public int m_iFishType;    //鱼的类型
    public int m_iPathID;      //移动路径
    public float m_fDelay;      //初始延迟
    public float m_fDelayPer;   //鱼之间的出生间隔

    //路径的相关偏移信息
    public Transform m_trReferencePoint;    //各个渔阵编辑中因的一个参考点,参考点实际的位置信息
    /// <summary>
    /// When false, the reference point offset is not applied.
    /// </summary>
    public bool m_bHasPix = true;         //是否有偏移，客户端调试中该属性一般为FALSE

    //以目前的编辑方式来看，层只支持整数
    //但是在编辑器中或者对于策划，层可能是float的，这里方便起见用int,只取策划填入的整数部分
    //层本身没有什么具体的额外的意义，只代表3d游戏中的上下关系
    public int m_iLayer = 1;
}
