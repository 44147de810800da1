/*
 * Arranges the children of parent into a centred grid of iWidthCount columns and renames each
 * child to its index plus startID. It reruns whenever an inspector value changes. If the child
 * count does not match iWidthCount × iHeightCount, this is only logged, and every child is still
 * placed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListObj : MonoBehaviour {
    /// <summary>
    /// 纯粹占位用
    /// </summary>
    [SerializeField]
    int useless=0;
    /// <summary>
    /// 起始编号idnex，如果不为0，则可能在某个函数影响起到一定偏移的作用。
    /// </summary>
    int startID=0;
    /// <summary>
    /// 父节点排列
    /// </summary>
    [SerializeField]
    Transform parent;
    [SerializeField]
    int iWidthCount, iHeightCount;
    /// <summary>
    /// 长宽高axis间距
    /// </summary>
    [SerializeField]
    float fWidthPix , fHeightPix , fZPix , fAddYPix ;
    void OnValidate()
    {
        Deploy();
    }

    [ContextMenu("Deploy")]
    void Deploy()
    {
        List<GameObject> liObjs = new List<GameObject>();
        foreach (Transform trChild in parent)
        {
            liObjs.Add(trChild.gameObject);
        }

        int iCountNeed = iWidthCount * iHeightCount;
        if (liObjs.Count < iCountNeed)
        {
            Debug.Log("少了 " + (iCountNeed - liObjs.Count) + " 个Object");
        }
        else if (liObjs.Count > iCountNeed)
        {
            Debug.Log("多余 " + (liObjs.Count - iCountNeed) + " 个Object");
        }
        for (int i = 0; i < liObjs.Count; ++i)
        {
            liObjs[i].name = string.Empty + (i + startID);
        }
        ListAsRectangle(liObjs);
    }

    void ListAsRectangle(List<GameObject> liObj)
    {
        Vector3 v3Temp = Vector3.zero;

        // This offset centres the grid on the parent.
        Vector3 vBeginOffset = new Vector3(-fWidthPix * (iWidthCount - 1) * 0.5f, fHeightPix * (iHeightCount - 1) * 0.5f, 0);


        for (int i = 0; i < liObj.Count; ++i)
        {
            v3Temp.x = (i % iWidthCount) * fWidthPix;
            // The column is i % iWidthCount and the row is i / iWidthCount. fAddYPix adds a
            // vertical shift that grows with the column and with the row's distance from
            // iHeightCount / 2, using integer division. For example, in a 3×2 grid with spacing 2,
            // i = 4 is column 1, row 1, at local (0,-1,0).
            v3Temp.y = -(i / iWidthCount) * fHeightPix + (i % iWidthCount) * ((i / iWidthCount) - iHeightCount / 2) * fAddYPix;
            v3Temp.z = (i % iWidthCount) * fZPix;
            liObj[i].transform.localPosition = v3Temp + vBeginOffset;
        }
    }
}
