/*
 * Runs the daily login reward panel. Awake finds the child controls, wires the buttons and starts
 * the panel hidden. Pressing the get button sends a check-in request through MsgHallDeal behind a
 * keep-out overlay. GetMeiRiReward then calls Show again, which marks the claimed day, and hides
 * the panel 0.2 seconds later. Hiding requests a gold update and fires the one-shot callback
 * stored by SetHideCallBack.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.EventSystems;
using static CMD_Plaza;

/// <summary>
/// 每日登陆奖励
/// </summary>
public class UIPanelMeiRiLogonReward : UIPanelBase
{
    /// <summary>
    /// Only the first instance to run Awake is stored here; later instances leave it unchanged.
    /// </summary>
    public static UIPanelMeiRiLogonReward instance;
    private Transform m_trSelfPanel;
    private List<UIItemMeiRiLogonReward> m_ItemMeiRiLogonReward = new List<UIItemMeiRiLogonReward>();
    private Button m_btnExit;
    private Button m_btnGet;
    private GameObject m_goItemModel;

    /// <summary>
    /// Set by SetHideCallBack and reset to -1 each time HideCallBack runs.
    /// </summary>
    private int m_nHideID = -1;//当隐藏时最后的活动
    private Action AcHideCallBack;//上一级活动

 

    // Use this for initialization  
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelMeiRiLogonReward");
        Transform Content = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, Content, EmShowType.UpDown, Ease.Linear);
        SetUpDownPos(new Vector2(0, 700), Vector2.zero);
        Hide(false);

        m_btnExit = Content.FindChild("ButtonExit").GetComponent<Button>();
        m_btnGet = Content.FindChild("ButtonGet").GetComponent<Button>();
        m_btnExit.onClick.AddListener(() => { this.OnClick(m_btnExit); });

        //item
        Transform Reward = Content.FindChild("PanelRewardList");
        m_goItemModel = Reward.FindChild("Item").gameObject;
        m_goItemModel.SetActive(false);

        // The get button goes through CustomEventTrigger instead of onClick, so its clicks reach
        // the GameObject overload of OnClick rather than the Button one.
        CustomEventTrigger.Get(m_btnGet.gameObject, 2f).onClick = this.OnClick;
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit)
        {
            // Hiding comes before the callback, so whatever the callback opens appears after this
            // panel has started closing.
            Hide(true);
            HideCallBack();
        }
    }

    void OnClick(GameObject goBtn)
    {
        AudioCtr.instance.PlayKeySound();
        if (goBtn == m_btnGet.gameObject)
        {
            DataeyeStatistic.Record("大厅-每日登录-领取");  

            UIPublicPanelKeepOut.instance.Show();
            // The reward comes back asynchronously; GetMeiRiReward is the entry point that reacts
            // to it.
            MsgHallDeal.instance.SendGetQianDao();
        }   
    }

    //------------------------
    // Msg
    //------------------------
    public void GetMeiRiReward()
    {
        Show();
        // Invoke finds the method by its string name, so renaming DelayHide stops this call
        // without any compile error.
        Invoke("DelayHide", 0.2f);
    }

    private void DelayHide()
    {      
        Hide(true);
        MsgHallDeal.instance.SendUpdateGold();      
        HideCallBack();
    }


    //------------------------
    // Item 创建与刷新
    //------------------------
    public override void Show()
    {
        // The first call builds every item from the stored config; calling again while the panel
        // is visible only updates the day just claimed.
        if (!ShowState)
        {
            base.Show();
            DataeyeStatistic.Record("大厅-每日登录-显示");   

            CMD_GP_PhoneGetQianDaoConfig kf = DataStorage.PhoneGetQianDaoConfig;
            // nDayFlag is 1-based; for example, 3 marks items 0 and 1 as GOT, item 2 as WAITTOGET
            // and the rest as NOTGET.
            uint nCurrDay = GlobalUnits.s_gUserData.nDayFlag;
            // Items created earlier are destroyed before the list is rebuilt.
            foreach (UIItemMeiRiLogonReward item in m_ItemMeiRiLogonReward)
            {
                if (item != null) GameObject.Destroy(item.gameObject);
            }
            m_ItemMeiRiLogonReward.Clear();
            for (int i = 0; i < kf.nCount; ++i)
            {
                m_ItemMeiRiLogonReward.Add(CreateAnItem());
                if (i < m_ItemMeiRiLogonReward.Count)
                {
                    if (i < nCurrDay - 1)
                    {
                        m_ItemMeiRiLogonReward[i].Set(kf.nDay[i], kf.nSendGold[i].ToString(), UIItemMeiRiLogonReward.EmGetState.GOT);
                    }
                    else if(i == nCurrDay - 1) 
                    {
                        m_ItemMeiRiLogonReward[i].Set(kf.nDay[i], kf.nSendGold[i].ToString(), UIItemMeiRiLogonReward.EmGetState.WAITTOGET);
                    }
                    else 
                    {
                        m_ItemMeiRiLogonReward[i].Set(kf.nDay[i], kf.nSendGold[i].ToString(), UIItemMeiRiLogonReward.EmGetState.NOTGET);
                    }                    
                }
            }
        }
        else 
        {
            CMD_GP_PhoneGetQianDao kf = DataStorage.PhoneGetQianDao;
            // kf.nDay is 1-based; 0 or a day past the built items is ignored, so the index cannot
            // go out of range.
            if (kf.nDay > 0 && kf.nDay - 1 < m_ItemMeiRiLogonReward.Count)
            {
                m_ItemMeiRiLogonReward[(int)kf.nDay - 1].ChangeGetState(UIItemMeiRiLogonReward.EmGetState.GOT);
            }
        }
    }

    /// <summary>
    /// 创建一个Item
    /// </summary>
    /// <returns></returns>
    private UIItemMeiRiLogonReward CreateAnItem()
    {
        GameObject goItem = (GameObject)GameObject.Instantiate(m_goItemModel);
        // Clones share the template's parent, so the list layout places them; scale is reset to
        // one after reparenting.
        goItem.transform.SetParent(m_goItemModel.transform.parent);
        goItem.transform.localScale = Vector3.one;
        goItem.SetActive(true);
        return Util.AddAnyComponent<UIItemMeiRiLogonReward>(goItem);
    }



    /// <summary>
    /// 设置 消失时的回调
    /// </summary>
    /// <param name="AcHideCallBack"></param>
    public void SetHideCallBack(int nHideID, Action AcHideCallBack)
    {
        this.m_nHideID = nHideID;
        this.AcHideCallBack = AcHideCallBack;
    }

    /// <summary>
    /// The callback is cleared after it runs, so each SetHideCallBack fires at most once, whether
    /// the panel closes through the exit button or DelayHide.
    /// </summary>
    private void HideCallBack()
    {
        if (AcHideCallBack != null)
        {
            AcHideCallBack();
        }
        this.m_nHideID = -1;
        AcHideCallBack = null;
    }
}
