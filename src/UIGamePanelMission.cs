/*
 * Builds mission items under the mission panel and forwards fish checks and completion to the
 * newest one. Show skips missions whose fish type has no loaded sprite. Otherwise it takes an item
 * from the pool, makes it the panel's first child and attaches and configures a
 * UIGameItemMission2. Only the last item shown is kept in m_UIItemMission. CheckMission and
 * MissionCompulete act on that item and do nothing when it is missing or destroyed.
 */
using UnityEngine;

/// <summary>
/// 【该类描述】：任务界面处理类
/// 备注：
/// </summary>
public class UIGamePanelMission : MonoBehaviour
{
    /// <summary>
    /// 托管类实例化
    /// </summary>
    public static UIGamePanelMission instance = null;
    /// <summary>
    /// 自己对象
    /// </summary>
    private GameObject m_goSelfPanel;
    /// <summary>
    /// 单个任务个等待操作类实例化
    /// </summary>
    private UIGameItemMission2 m_UIItemMission;

    //------------------分割线-------------------
    void Awake()
    {
        // The first Awake claims instance; later copies leave it unchanged.
        if (instance == null)
            instance = this;
        Transform trSelf = transform.FindChild("PanelMission");
        m_goSelfPanel = trSelf.gameObject;

        m_goSelfPanel.SetActive(true);//需要获取Awake，所以设为true

    }
    /// <summary>
    /// 展示
    /// </summary>
    /// <param name="SendMission">任务数据</param>
    /// <param name="fMsgDelayTime">多个包间隔时间</param>
    public void Show(CMD_GameScene.CMD_S_Send_Mission SendMission, float fMsgDelayTime)
    {
        // The fish type is turned into a string key. For an unknown type an error is logged, no
        // item is created and m_UIItemMission stays as it was.
        if (!AssetsLoadCtr.s_dtyFishTypeSp.ContainsKey(SendMission.mission_bird_type_.ToString()))
        {
            Debug.LogError("任务鱼种未找到:" + SendMission.mission_bird_type_);
            return;
        }
        GameObject goItemMission = GameObjPoolCtr.instance.GetItemMission();
        goItemMission.transform.SetParent(m_goSelfPanel.transform);
        RectTransform rect = goItemMission.GetComponent<RectTransform>();
        rect.localScale = Vector3.one;
        // Makes the new item the first child, ahead of older items.
        rect.SetAsFirstSibling();
        //添加单个任务操作类
        m_UIItemMission = Util.AddAnyComponent<UIGameItemMission2>(goItemMission);
        // Replaces the previous reference, so later checks and completion reach only this item.
        m_UIItemMission.Set(SendMission, fMsgDelayTime);
    }
    /// <summary>
    /// 任务发起的时候 本身就是点击过鱼判断
    /// </summary>
    /// <param name="nFishType"></param>
    public void CheckMission(int nFishType)
    {
        // Unity's bool conversion is false for destroyed objects, so a removed item is skipped
        // without error.
        if (m_UIItemMission && m_UIItemMission.gameObject)
        {
            //判断当前鱼种是否符合任务
            m_UIItemMission.CheckMission(nFishType);
        }
    }
    /// <summary>
    /// 任务完成 【单任务】业务完成，领取任务的奖励
    /// </summary>
    /// <param name="rewardGold"></param>
    public void MissionCompulete(long rewardGold)
    {
        if (m_UIItemMission && m_UIItemMission.gameObject)
        {
            //调用任务类的完成接口
            m_UIItemMission.MissionCompulete(rewardGold);
        }
    }
}
