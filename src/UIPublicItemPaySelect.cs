/*
 * One row of the payment-method list. Set stores the method and a selection callback and then
 * applies the selection. Clicking the row only ever selects it. Selecting reports the row's method
 * through the callback, while deselecting reports nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 支付方式选择window item行
/// </summary>
public class UIPublicItemPaySelect : MonoBehaviour
{
    bool m_bInited = false;

    Button m_btnItem;
    GameObject m_goImageSelect;

    public UIPublicPanelOrderPay.EmPaySelect PaySelect { get; set; }
    Action<UIPublicPanelOrderPay.EmPaySelect> AcSelectCallBack;

    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        // The flag is set before the lookups, so the click listener is added only once.
        m_bInited = true;
        m_btnItem = transform.GetComponent<Button>();
        m_goImageSelect = transform.FindChild("ImageSelect").gameObject;
        m_btnItem.onClick.AddListener(() => { OnClick(m_btnItem); });
    }

    void OnClick(Button btn)
    {
        if (btn == m_btnItem)
        {
            SetSelect(true);
        }
    }

    public void Set(UIPublicPanelOrderPay.EmPaySelect emPaySelect, bool bSelect, Action<UIPublicPanelOrderPay.EmPaySelect> AcSelectCallBack)
    {
        CheckInit();
        this.PaySelect = emPaySelect;
        this.AcSelectCallBack = AcSelectCallBack;
        SetSelect(bSelect);
    }

    public void SetSelect(bool bSelect)
    {
        m_goImageSelect.SetActive(bSelect);
        if(bSelect && AcSelectCallBack != null)
        {
            AcSelectCallBack(PaySelect);
        }
    }
}
