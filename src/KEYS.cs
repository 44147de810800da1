/*
 * Two integer enums: BulletAndNetID covers 0 to 7 plus a separate 100, and ChairID names seats 0
 * to 3, matching Constant._EnPlyName.
 */
using UnityEngine;

/// <summary>
/// 渔网项目 按键说明
/// </summary>
public class KEYS
{
    /// <summary>
    /// 倍率对应的NETID
    /// </summary>
    public enum BulletAndNetID : int
    {
        BulletAndNetID0=0,
        BulletAndNetID1=1,
        BulletAndNetID2=2,
        BulletAndNetID3=3,
        BulletAndNetID4=4,
        BulletAndNetID5=5,
        BulletAndNetID6=6,
        BulletAndNetID7=7,
        BulletAndNetID100=100  
    }

    /// <summary>
    /// 椅子ID
    /// </summary>
    public enum ChairID : int
    {
        Chair0=0,
        Chair1=1,
        Chair2=2,
        Chair3=3
    }
}
