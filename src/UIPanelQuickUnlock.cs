/*
 * A confirmation popup offering to spend diamonds to unlock the gun multiples needed to enter a
 * room. Set(nTargetValue, nNowValue, uRoomServerID) must run first. It stores the server ID, adds
 * up the unlock costs from DataStorage.GunlockConfig and fills in the tip text. Confirm goes
 * through CustomEventTrigger to OnClick(GameObject). If diamonds are short it offers the diamond
 * shop; otherwise it sends the quick-unlock request for the stored server ID. Cancel and the
 * background button close the panel and record a statistic, and Show records one too.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RENLADOR;

public class UIPanelQuickUnlock : UIPanelBase {
    public static UIPanelQuickUnlock instance;
    const string TAG = "UIPanelQuickUnlock-> ";
    Transform m_trSelfPanel;
    Button m_btnSure;
    Button m_btnCancel;
    Button m_btnBlack;
    Text m_txTip;
    Text m_txDiamond;
    ushort m_uServerID;
    int m_nTotalCount;
    void Awake()
    {
        // If instance is already set, a second panel returns before any lookup or wiring, so its
        // own fields stay unset.
        if (instance != null)
        {
            return;
        }
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelQuickUnlock");
        Transform trTmp = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trTmp, UIPanelBase.EmShowType.Scale1, DG.Tweening.Ease.Linear);
        Hide(false);
        m_btnSure = trTmp.FindChild("ButtonSure").GetComponent<Button>();
        m_btnCancel = trTmp.FindChild("ButtonCancel").GetComponent<Button>();
        m_btnBlack = trTmp.FindChild("ButtonBlack").GetComponent<Button>();
        m_txTip = trTmp.FindChild("TextTip").GetComponent<Text>();
        m_txDiamond = trTmp.FindChild("TextDiamond").GetComponent<Text>();

        m_btnCancel.onClick.AddListener(() =>
        {
            OnClick(m_btnCancel);
        });
        m_btnBlack.onClick.AddListener(() =>
        {
            OnClick(m_btnBlack);
        });
        CustomEventTrigger.Get(m_btnSure.gameObject, 0.5f).onClick += OnClick;
    }

    void OnClick(GameObject obj)
    {
        AudioCtr.instance.PlayKeySound();
        if (obj == m_btnSure.gameObject)
        {
            // The panel is hidden before the check, so it closes in both the shortfall branch and
            // the request branch.
            Hide();
            // A total of 0 never counts as a shortfall, so it goes straight to the unlock request.
            if (m_nTotalCount > 0 && GlobalUnits.s_gUserData.lDiamond < m_nTotalCount)
            {
                DataeyeStatistic.Record("大厅-一键解锁-云钻不足");
                UIPublicPanelTipMore.instance.ShowWithBts("您的云钻不足，是否立即获得？", UIPublicPanelTipMore.EnBtnType.HuoDe, UIPublicPanelTipMore.EnBtnType.BuL, new Action<bool>((bFlag) =>
                {
                    // Only the acquire choice (true) opens the shop on its buy-diamond page. The
                    // other choice just leaves the prompt closed.
                    if (bFlag)
                    {
                        DataeyeStatistic.Record("大厅-一键解锁-云钻不足-商城");
                        UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond, true);
                    }
                }), true);
            }
            else
            {
                DataeyeStatistic.Record("大厅-一键解锁-确定");
                MsgHallDeal.instance.SendPhoneReqQuickUnlock(m_uServerID);
            }
        }
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnCancel || btn == m_btnBlack)
        {
            Hide();
            DataeyeStatistic.Record("大厅-一键解锁-取消");
        }
    }

    public UIPanelQuickUnlock Set(int nTargetValue, int nNowValue, ushort uRoomServerID)
    {
        m_uServerID = uRoomServerID;
        m_nTotalCount = 0;
        ArrangeDictionary<int, GlobalDef.tagLockInfo> dtyTmp = DataStorage.GunlockConfig;
        // Entries with nNowValue <= lGunValue < nTargetValue are added. The loop breaks at the
        // first entry above the target, which only works if entries are in ascending lGunValue
        // order. For example, with values 10/20/30/40/50 costing 5/6/7/8/9, now 20 and target 40:
        // 6 + 7 = 13. The entry at 40 is neither added nor a break, and the loop stops at 50.
        for (int i = 0; i < dtyTmp.Count; i++)
        {
            GlobalDef.tagLockInfo itemTmp = dtyTmp.Values[i];
            if (itemTmp.lGunValue >= nNowValue && itemTmp.lGunValue < nTargetValue)
            {
                m_nTotalCount += itemTmp.lLockCost;
            }
            else if (itemTmp.lGunValue > nTargetValue)
            {
                break;
            }
        }
        // Each placeholder is replaced in turn. ZZZ becomes the currency name, and MMM becomes the
        // summed cost that also appears in m_txDiamond.
        string sTmp = "此房间需要达到<color=#D24A00FF>XXX</color>倍炮才能进入，您目前是<color=#D24A00FF>YYY</color>倍炮，可花费<color=#D24A00FF>ZZZxMMM</color>一键解锁，是否解锁？";
        sTmp = sTmp.Replace("XXX", nTargetValue.ToString());
        sTmp = sTmp.Replace("YYY", nNowValue.ToString());
        sTmp = sTmp.Replace("ZZZ", "云钻");
        sTmp = sTmp.Replace("MMM", m_nTotalCount.ToString());
        m_txTip.text = sTmp;
        m_txDiamond.text = "x" + m_nTotalCount.ToString();
        // Returns the static instance rather than this, so callers can chain a call such as Show()
        // onto the result.
        return instance;
    }

    override
    public void Show()
    {
        base.Show();
        // The display statistic is recorded on every Show, after the base class shows the panel.
        DataeyeStatistic.Record("大厅-一键解锁-显示");
    }
}
