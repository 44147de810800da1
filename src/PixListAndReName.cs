/*
 * Positions the children of parent in one of three layouts, chosen by m_emListType: a line along
 * x, or a ring standing upright or lying flat. It runs on Awake, on every inspector change, and
 * from the context menu, so the layout follows edits in the editor. Children are not renamed.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 此脚本可以设置子物体的坐标。
/// </summary>
public class PixListAndReName : MonoBehaviour
{
	// 改变排列树状态
	private enum emListType
	{
		Line,

		CircleVertical,

		CircleHorizontal
	}

	[SerializeField]
	private emListType m_emListType;

    [SerializeField]
    private int startID = 0;               //初始化id，根据parent里的元素顺序命名

    [SerializeField]
    private float xpix = 0;               //前后偏移单位

    [SerializeField]
    private float xmpix = 0;				//匀速偏移量

	#region 环形

	[SerializeField]
	private float m_fCircleXPix = 0;        // x方向偏移

	[SerializeField]
	private float m_fCircleZPix = 1;        // z方向偏移

	[SerializeField]
	private float m_fCircleHYPix = 1;       // 横向偏移

	[SerializeField]
	private float m_fCircleRadius = 0;      // 半径

	[SerializeField]
	private int m_iOneCircleCount = 0;      // 一周排列个数

	#endregion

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
        List<GameObject> items = new List<GameObject> (); //存储子物体
        foreach (Transform item in parent)
        {
            items.Add(item.gameObject);
        }
        if (m_emListType == emListType.Line)
        {
            float xNow = 0;           //当前坐标使用的额外数值。
            float yNow = 0;
            float zNow = 0;
            //遍历子物体，根据参数设置坐标。
            for (int i = 0; i < items.Count; i++)
            {
                var pos = items[i].transform.localPosition;
                pos.x = xNow;
                pos.y = yNow;
                pos.z = zNow;
                items[i].transform.localPosition = pos;

                // The gap widens by xmpix for each child. With xpix 1 and xmpix 0.5 the x values
                // are 0, 1, 2.5, 4.5; y and z are set to 0.
                xNow += xpix + (i * xmpix);
            }
        }
        else if (m_emListType == emListType.CircleVertical)
        {
			// 垂直环形
			// 求得角度
			float angle = 360.0f / m_iOneCircleCount;
			Vector3 pos = Vector3.zero;
			for (int i = 0; i < items.Count; i++)
			{
				pos = base.transform.position;
				// Slot 0 sits at 90°, which puts it at z = radius, y = 0. m_fCircleXPix then tilts
				// the ring by shifting x in proportion to z.
				float radan = (90 - angle * (i % m_iOneCircleCount)) * Mathf.Deg2Rad;
				pos.y = m_fCircleRadius * Mathf.Cos(radan);
				pos.z = m_fCircleRadius * Mathf.Sin(radan);
				pos.x = m_fCircleXPix * pos.z;

				items[i].transform.localPosition = pos;
			}
		}
		else if (m_emListType == emListType.CircleHorizontal)
		{
			// 横向环形
			// 求得角度
			float angle = 360.0f / m_iOneCircleCount;
			Vector3 pos = Vector3.zero;
			for (int i = 0; i < items.Count; i++)
			{
				pos = base.transform.position;
				// With 4 slots and radius 2 the x,z pairs are (0,2), (2,0), (0,-2), (-2,0).
				// m_fCircleHYPix tilts the flat ring by raising y in proportion to z.
				float radan = (90 - angle * (i % m_iOneCircleCount)) * Mathf.Deg2Rad;
				pos.x = m_fCircleRadius * Mathf.Cos(radan);
				pos.z = m_fCircleRadius * Mathf.Sin(radan);
				pos.y = m_fCircleHYPix * pos.z;

				items[i].transform.localPosition = pos;
			}
		}
	}
}
