/*
 * Shows a floating "+amount" gold number for a seat. Each call clones the hidden PanelNum
 * template, fills it with digit sprites, places it at the left or right start point by chair, and
 * tweens it upward before destroying it. Every call makes its own clone, so several numbers can
 * fly at once.
 */
using DG.Tweening;
using UnityEngine;


/// <summary>
///  UIPanelGoldFly 【游戏中】金币的飞动；+111/秒s
/// </summary>
public class UIPanelGoldFly : MonoBehaviour
{
    /// <summary>
    /// 单实例；
    /// </summary>
    public static UIPanelGoldFly instance;
    /// <summary>
    /// 面板Transform;
    /// </summary>
    private Transform m_trSelfPanel;
    /// <summary>
    /// 金币数字条目；
    /// </summary>
    private GameObject m_goGoldNum;
    /// <summary>
    /// 左边界点；
    /// </summary>
    private Vector3 m_v3LeftVec3 = new Vector3(-515, -260, 0);
    /// <summary>
    /// 右边界点
    /// </summary>
    private Vector3 m_v3RightVec3 = new Vector3(550, -260, 0);

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        //获取面板;
        m_trSelfPanel = transform.FindChild("PanelGoldFly");
        //获取条目
        m_goGoldNum = m_trSelfPanel.FindChild("PanelNum").gameObject;
        m_goGoldNum.SetActive(false);
    }
    /// <summary>
    /// 设置金币飞的显示
    /// </summary>
    /// <param name="chairId"></param>
    /// <param name="showgold"></param>
    public void SetGlodShow(int chairId, int showgold)
    {
        // For example, showgold 111 gives "+111", which ChildList renders with sprites from
        // s_dtyGoldNumSp.
        string sGold = "+" + showgold.ToString();
        GameObject clonegoGoldNum = GameObject.Instantiate(m_goGoldNum);
        clonegoGoldNum.transform.SetParent(m_goGoldNum.transform.parent);
        ChildList mChildList = Util.AddChildListComponent(clonegoGoldNum);
        RectTransform rectt = clonegoGoldNum.transform.GetComponent<RectTransform>();
        mChildList.SetList(sGold, AssetsLoadCtr.s_dtyGoldNumSp);

        if (Util.IsPlayerLeft(chairId))
        {
            rectt.anchoredPosition = m_v3LeftVec3;
            rectt.localScale = Vector3.one;
        }
        else
        {
            rectt.anchoredPosition = m_v3RightVec3;
            rectt.localScale = Vector3.one;
        }
        clonegoGoldNum.SetActive(true); 
        // Both start points sit at y = -260, so each number rises 70 units to -190 over 0.75
        // seconds, and the clone is destroyed when the tween completes.
        var tweener = rectt.DOAnchorPosY(-190, 0.75f);
        tweener.OnComplete(
                () =>
                {
                    GameObject.Destroy(clonegoGoldNum);
                });
    }
}
