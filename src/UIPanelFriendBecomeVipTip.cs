/*
 * Shows a VIP prompt that hides itself after a countdown. Confirming closes it and the friends
 * panel, then opens the shop on the diamond purchase page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 成为VIP会员提示
/// </summary>
public class UIPanelFriendBecomeVipTip : UIPanelBase
{
    public static UIPanelFriendBecomeVipTip instance = null;
    Transform m_trSelfPanel;

    Button m_btnSure;
    Button m_btnCancel;

    Text m_txTimeDown;
    int m_nLeftAutoHideTime;
    /// <summary>
    /// Countdown start in seconds, copied into m_nLeftAutoHideTime on each Show.
    /// </summary>
    int m_nAutoHideTime = 10;

    void Awake()
    {
        if(instance!=null)
            return;
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelFriend").FindChild("PanelBecomeVipTip");
        Transform trPanelContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trPanelContent, EmShowType.Shadow, Ease.Linear);
        Hide(false);

        m_btnSure = trPanelContent.FindChild("ButtonSure").GetComponent<Button>();
        m_btnCancel = trPanelContent.FindChild("ButtonCancel").GetComponent<Button>();
        m_txTimeDown = trPanelContent.FindChild("TextTimeDown").GetComponent<Text>();

        m_btnSure.onClick.AddListener(() => { OnClick(m_btnSure); });
        m_btnCancel.onClick.AddListener(() => { OnClick(m_btnCancel); });
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnCancel)
        {
            Hide(true);
        }
        else if (btn == m_btnSure)
        {
            // Hides this panel without animation before closing the friends panel and opening the
            // shop.
            base.Hide(false);
            UIPanelFriend.instance.Hide(true);
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond, true);
        }
    }

    public override void Show()
    {
        base.Show();
        // Cancelling first stops repeated Show calls from stacking timers. The first tick runs at
        // once, so with 10 the text reads 10 down to 1, and the tick ten seconds in hides the
        // panel.
        CancelInvoke("CheckTimeDone");
        m_nLeftAutoHideTime = m_nAutoHideTime;
        InvokeRepeating("CheckTimeDone",0,1);
    }

    void CheckTimeDone()
    {
        if (m_nLeftAutoHideTime <= 0)
            Hide();
        else
        {
            m_txTimeDown.text = "（XXX秒后自动关闭）".Replace("XXX",m_nLeftAutoHideTime.ToString());
            --m_nLeftAutoHideTime;
        }
    }

    public override void Hide(bool bHasAni = true)
    {
        base.Hide(bHasAni);
        // Stops the countdown whenever the panel is hidden through this override.
        CancelInvoke("CheckTimeDone");
    }
}
