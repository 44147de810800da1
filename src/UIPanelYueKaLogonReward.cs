/*
 * Shows the monthly-card daily reward panel. It slides down into place, lists one row per reward
 * entry configured for the player's current month-card level, and on "get" sends the claim request
 * to the hall server. Callers drive it through Show, SetHideCallBack and GetMeiRiReward. The
 * stored callback runs once when the player closes or claims, which lets the plaza open its
 * startup panels one after another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description://月卡登录显示
/// </summary>
public class UIPanelYueKaLogonReward : UIPanelBase
{

    public static UIPanelYueKaLogonReward instance;

    GameObject m_goSelfPanel;
    Button m_btnExit;
    Button m_btnGet;

    GameObject m_goItemModel;
    List<GameObject> m_liRewardItemObj = new List<GameObject>();
    bool m_bItemCreated = false;

    int m_nHideID = -1;
    Action AcHideCallBack;

    void Awake()
    {
        // Only the first instance is kept; later Awake calls leave instance unchanged.
        if (instance == null)
        {
            instance = this;
        }
        m_goSelfPanel = transform.FindChild("PanelYueKaLogonReward").gameObject;
        Transform trPanelContent = m_goSelfPanel.transform.FindChild("PanelContent");
        // The panel slides along the up-down path from offset (0, 700) to the origin, and it
        // starts hidden with no animation.
        SetSelfAndContent(m_goSelfPanel.transform, trPanelContent, EmShowType.UpDown, DG.Tweening.Ease.Linear);
        SetUpDownPos(new Vector2(0, 700), Vector2.zero);
        base.Hide(false);

        m_btnExit = trPanelContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnGet = trPanelContent.FindChild("ButtonGet").GetComponent<Button>();
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        Transform trContentItem = trPanelContent.FindChild("PanelRewardList");
        m_goItemModel = trContentItem.FindChild("Item").gameObject;
        // The template stays inactive; CreateItem clones it under the same parent and activates
        // each clone.
        m_goItemModel.SetActive(false);

        // The get button goes through CustomEventTrigger and so reaches the GameObject overload of
        // OnClick, while the exit button uses Button.onClick and the Button overload.
        CustomEventTrigger.Get(m_btnGet.gameObject).onClick += OnClick;
    }

    void OnClick(GameObject goBtn)
    {
        AudioCtr.instance.PlayKeySound();
        if (goBtn == m_btnGet.gameObject)
        {
            // The panel is hidden first and the callback runs last, so the next queued panel opens
            // after this one has started to close.
            Hide(true);
            DataeyeStatistic.Record("大厅-月卡登录-领取");
            MsgHallDeal.instance.SendGetYueKaLogonReward();
            HideCallBack();
        }
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit)
        {
            Hide(true);
            HideCallBack();
        }
    }

    void CreateItem()
    {
        if (m_bItemCreated)
        {
            return;
        }
        // Removes clones left from an earlier partial build before rebuilding.
        foreach (GameObject goItem in m_liRewardItemObj)
        {
            if (goItem)
            {
                Destroy(goItem);
            }
        }
        m_liRewardItemObj.Clear();
        int nVipMonthNow = DataStorage.FishParamResult.nVipMonth;
        if(nVipMonthNow > 0)
        {
            var DicVipMonthReward = DataStorage.VipMonthRewardConfigDty;
            if (DicVipMonthReward.ContainsKey(nVipMonthNow))
            {
                CMD_Plaza.CMD_GP_VipMonthRewardConfig month = DicVipMonthReward[nVipMonthNow];
                // The number of rows is capped by both wCount and the PropItem array length.
                for (int i = 0; i < month.wCount; i++)
                {
                    if (i < month.PropItem.Length)
                    {
                        GlobalDef.tagPropItemInfo propItem = month.PropItem[i];
                        GameObject goItem = Instantiate(m_goItemModel);
                        goItem.transform.SetParent(m_goItemModel.transform.parent);
                        goItem.transform.localScale = Vector3.one;
                        goItem.SetActive(true);
                        UIItemYueKaLogonReward monthReward = Util.AddAnyComponent<UIItemYueKaLogonReward>(goItem);
                        monthReward.Set(i, (int)propItem.dwPropID, (int)propItem.dwCount);
                        m_liRewardItemObj.Add(goItem);
                    }
                }
                // The built flag is set only when all wCount rows exist. For example, wCount 3
                // with a two-entry PropItem array gives two rows, leaves the flag false, and the
                // list is rebuilt on the next Show. Once the flag is set, later changes to
                // nVipMonth do not rebuild the list.
                if(m_liRewardItemObj.Count == month.wCount && month.wCount > 0)
                {
                    m_bItemCreated = true;
                }
            }
        }
    }

    /// <summary>
    /// Shows the panel briefly and hides it again after one second; this path does not run the hide
    /// callback.
    /// </summary>
    public void GetMeiRiReward()
    {
        Show();
        Invoke("DelayHide", 1f);
    }

    void DelayHide()
    {
        Hide(true);
        MsgHallDeal.instance.SendUpdateGold();
    }

    public override void Show()
    {
        // Rows are created before the base show, so they already exist when the panel appears.
        CreateItem();
        base.Show();
        DataeyeStatistic.Record("大厅-月卡登录-显示");
    }

    public void SetHideCallBack(int nHideID, Action AcHideCallBack)
    {
        this.m_nHideID = nHideID;
        this.AcHideCallBack = AcHideCallBack;
    }

    /// <summary>
    /// Runs the stored callback once and then clears it, so a later close does not advance the
    /// caller's chain again.
    /// </summary>
    void HideCallBack()
    {
        if (AcHideCallBack != null)
        {
            AcHideCallBack();
        }
        m_nHideID = -1;
        AcHideCallBack = null;
    }
}
