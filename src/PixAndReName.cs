/*
 * Renames every child of parent to its index plus startID and stacks the children along local z,
 * each zpix further back, leaving x and y alone. It runs on Awake, on every inspector change, and
 * from the context menu. With startID 5 and zpix 0.1 the children become "5", "6", "7" at z 0,
 * -0.1, -0.2.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 此脚本可以设置子物体的坐标，命名。
/// </summary>
public class PixAndReName : MonoBehaviour
{
    [SerializeField]
    private int startID = 0;               //初始化id，根据parent里的元素顺序命名
    [SerializeField]
    private float zpix = 0;               //前后偏移单位
    [SerializeField]
    private Transform parent;               //父节点

    private void Awake()
    {
        Deploy();
    }


    private void OnValidate()
    {
        Deploy();

    }

    /// <summary>
    /// 部署方法
    /// </summary>
    [ContextMenu("Deploy")]
    private void Deploy()
    {
        List<GameObject> items = new List<GameObject>(); //存储子物体
        foreach (Transform item in parent)
        {
            items.Add(item.gameObject);
        }
        float zNow = 0;           //当前坐标使用的额外数值。
        //遍历子物体，根据参数设置坐标，命名。
        for (int i = 0; i < items.Count; i++)
        {
            items[i].name = "" + (i + startID);
            var pos = items[i].transform.localPosition;
            pos.z = zNow;
            items[i].transform.localPosition = pos;
            zNow -= zpix;
        }
    }
}
