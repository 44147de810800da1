/*
 * A formation point parsed from "(x,y,z,type,path,delay[,layer])" text; the outer parentheses are
 * trimmed before splitting on commas.
 */
using System;
using UnityEngine;

/// <summary>
/// 阵形点信息类
/// </summary>
public class ShapePoint
{
    /// <summary>
    /// Raw coordinates, stored without the 0.1 scaling that PathPointItem applies.
    /// </summary>
    public Vector3 v3PosPix = Vector3.zero;     //坐标点

    public int iType = 0;                       //类型
    public int iPathID = 0;                     //出现在第几条路径上
    public float fDelay = 0;                    //阵形延迟
    public int iLayer = 1;                 //层级Layer   1 是一般层级，2 是上层级

    public ShapePoint()
    {

    }
    public ShapePoint(string sValue)
    {
        string[] sSplit = sValue.Trim().Trim('(', ')').Split(new char[1] { ',' });

        v3PosPix.x = float.Parse(sSplit[0], System.Globalization.CultureInfo.InvariantCulture);
        v3PosPix.y = float.Parse(sSplit[1], System.Globalization.CultureInfo.InvariantCulture);
        v3PosPix.z = float.Parse(sSplit[2], System.Globalization.CultureInfo.InvariantCulture);
        // Integer fields must be whole numbers, so "3.0" throws here; fewer than six fields also
        // throws.
        iType = int.Parse(sSplit[3]);
        iPathID = int.Parse(sSplit[4]);
        fDelay = float.Parse(sSplit[5], System.Globalization.CultureInfo.InvariantCulture);

        // The layer keeps its default of 1 when the seventh field is absent.
        if (sSplit.Length >= 7)
        {
            iLayer = int.Parse(sSplit[6]);
        }
    }
}
