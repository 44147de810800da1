/*
 * Turns path text made of parenthesised points into a list of PathPointItem. ReadShiRenYuPath
 * takes ReadPath's list and makes it denser by adding evenly spaced points between each pair of
 * neighbours.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReadTextAsset : MonoBehaviour {

    /// <summary>
    /// 读取路径
    /// </summary>
    public static List<PathPointItem> ReadPath(string sText)
    {
        List<PathPointItem> liPath = new List<PathPointItem>();

        // Removing every "(" and splitting on ")" leaves one chunk per point. For example, "(1,2)
        // (3,4)" gives "1,2", " 3,4" and an empty tail, and the length check below drops the empty
        // tail.
        sText = sText.Replace("(", string.Empty);
        string[] sLines = sText.Split(')');
        for (int i = 0; i < sLines.Length; i++)
        {
            string sItem = sLines[i].Trim();
            if(sItem.Length > 0)
            {
                liPath.Add(new PathPointItem(sItem));
            }
        }

        return liPath;
    }

    /// <summary>
    /// 读取鱼家族的移动路径
    /// </summary>
    /// <param name="sText"></param>
    /// <returns></returns>
    public static List<PathPointItem> ReadShiRenYuPath(string sText)
    {
        List<PathPointItem> liPath = ReadPath(sText);

        List<PathPointItem> liFinalPath = new List<PathPointItem>();
        int iOriCount = liPath.Count;
        for (int i = 0; i < iOriCount; i++)
        {
            liFinalPath.Add(liPath[i]);
            if(i < iOriCount - 1)
            {
                for (int j = 0; j < 9; j++)
                {
                    // Nine points are added at tenths 0.1 to 0.9 of the way to the next point, so
                    // x from 0 to 10 gives 1 to 9. Each new point keeps point i's iLastPointID,
                    // and N points grow to N + 9(N-1).
                    Vector3 v3Point = liPath[i].v3Point + (liPath[i + 1].v3Point - liPath[i].v3Point) * (j + 1) / 10f;
                    PathPointItem pathPointItem = new PathPointItem(v3Point, liPath[i].iLastPointID);
                    liFinalPath.Add(pathPointItem);
                }
            }
        }

        return liFinalPath;
    }
}
