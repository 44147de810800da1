/*
 * Shows the special-offer pack and runs its one-button purchase. Awake builds the pack's four item
 * rows once, from fixed prop ids and counts. The pay button hands a name, the price and the
 * sub-pay type to UIPublicPanelOrderPay, which calls PaySuc only after a successful payment.
 * PaySuc closes this panel, updates the hall buttons, adds the pack's items to the stored prop
 * counts and shows them in the reward pop-up.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Special-offer pack: one purchase of DataStorage.TeHuiPrice yuan through the order-pay flow.
/// Once paid, its hall button goes and the daily pack may appear.
/// </summary>
public class UIPanelTeHui : UIPanelListBase
{
    const string TAG = "UIPanelTeHui-> ";
    public static UIPanelTeHui instance;

    private Transform m_trSelfPanel;
    private Button m_btnExit;
    private Button m_btnBlack;
    private Button m_btnPay;
    private GameObject m_goItemModel;
    /// <summary>
    /// Filled once in Awake. The rows shown and the items granted in PaySuc both come from this one
    /// list, so changing an entry changes both.
    /// </summary>
    private List<GlobalDef.tagPropItemInfo> m_liItem = new List<GlobalDef.tagPropItemInfo>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelTeHui");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnPay = trContent.FindChild("ButtonPay").GetComponent<Button>();
        m_goItemModel = trContent.FindChild("PanelRewardList/Item").gameObject;
        m_goItemModel.SetActive(false);
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
        m_btnPay.onClick.AddListener(() => { OnClick(m_btnPay); });

        // The pack's contents, shown as UIItemTeHui rows and added to the bag when paid.
        m_liItem.Add(Util.CreateAnPropItemInfo(0, 30000));
        m_liItem.Add(Util.CreateAnPropItemInfo(1, 30));
        m_liItem.Add(Util.CreateAnPropItemInfo(3, 3));
        m_liItem.Add(Util.CreateAnPropItemInfo(4, 3));
        // The rows are made only here and are never rebuilt, so this panel needs no list of row
        // objects to destroy.
        for (int i = 0; i < m_liItem.Count; i++)
        {
            GameObject goItem = UtilExtension.CloneItem(m_goItemModel);
            Util.AddAnyComponent<UIItemTeHui>(goItem).Set(i, (int)m_liItem[i].dwPropID, (int)m_liItem[i].dwCount);
        }
    }

    public override void Show()
    {
        base.Show();
        DataeyeStatistic.Record("大厅-特惠-显示");
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnPay)
        {
            DataeyeStatistic.Record("大厅-特惠-购买");
            // The price is read from DataStorage at click time. PaySuc is passed as the callback
            // that Pay runs only on the SDK's success result.
            UIPublicPanelOrderPay.instance.Pay(UIPublicPanelOrderPay.EmItemType.Other, "特惠礼包", DataStorage.TeHuiPrice, (int)WebInterface.EmSubPayType.TEHUI, PaySuc);
        }
        else
        {
            Hide(true);
        }
    }

    private void PaySuc()
    {
        Debug.Log(TAG + "支付成功");
        DataeyeStatistic.Record("大厅-特惠-支付成功");
        Hide(true);
        UIPanelFunction.instance.ShowBtnTeHui(false);
        UIPanelFunction.instance.CheckMeiRiLiBaoShow();
        // The counts are added locally before the pop-up opens. Pay has already asked the hall for
        // a gold update before calling PaySuc.
        DataStorage.UpdateUserPropCount(m_liItem, false);
        UIPublicPanelGetItem.instance.Set(m_liItem).Show();
    }
}
