/*
 * Handles the last step of sending a gift. Set stores the recipient, item and count, and fills in
 * the icon, prompt and labels. Confirm records a statistics event and asks MsgHallDeal to send the
 * gift mail. Both buttons hide the panel first.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelFriendSendGiftSureTip : UIPanelBase
{
    private const string TAG = "UIPanelFriendSendGiftSureTip-> ";
    public static UIPanelFriendSendGiftSureTip instance;

    private Transform m_trSelfPanel;
    private Button m_btnSure;//确认
    private Button m_btnCancel;//取消

    private Text m_txTip;
    private Text m_txPropName;
    private Text m_txSendCount;
    private Image m_imgIcon;
    //当前赠送数据
    private int m_nPropID = 0;
    private string m_sPropName = string.Empty;
    private int m_nCount = 0;
    private uint m_uToUserID = 0;

    void Awake()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelFriend").FindChild("PanelSendGiftSureTip");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, UIPanelBase.EmShowType.Shadow, Ease.Linear);

        Hide(false);

        m_btnSure = trContent.FindChild("ButtonSure").GetComponent<Button>();
        m_btnCancel = trContent.FindChild("ButtonCancel").GetComponent<Button>();
        m_txTip = trContent.FindChild("TextTip").GetComponent<Text>();
        m_txPropName = trContent.FindChild("TextName").GetComponent<Text>();
        m_txSendCount = trContent.FindChild("TextCount").GetComponent<Text>();
        m_imgIcon = trContent.FindChild("ImageIcon").GetComponent<Image>();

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
            Hide(true);
            // Nothing is sent while the recipient ID or the count is zero, for example before Set
            // has been called.
            if (m_uToUserID > 0 && m_nCount > 0)
            {
                DataeyeStatistic.Record("大厅-好友-送鱼雷-" + m_sPropName);
                // The int fields are cast to uint for the message; the count is positive because
                // of the check above.
                MsgHallDeal.instance.SendYuLeiMail(m_uToUserID, (uint)m_nPropID, (uint)m_nCount);
            }
        }
    }


    public UIPanelFriendSendGiftSureTip Set(string sNickName, uint uToUserID, int nPropID, string sPropName, int nCount)
    {
        m_nPropID = nPropID;
        m_nCount = nCount;
        m_uToUserID = uToUserID;
        m_sPropName = sPropName;

        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp, false);

        // The XXX placeholder inside the colour tag is replaced by the nickname as returned by
        // NameStrClamp.
        m_txTip.text = "确定把以下物品送给<color=#EF5400FF>XXX</color>？".Replace("XXX", Util.NameStrClamp(sNickName));
        m_txPropName.text = sPropName;
        m_txSendCount.text = "赠送数量：" + nCount;

        return instance;
    }
}
