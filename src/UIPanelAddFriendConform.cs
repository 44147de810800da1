/*
 * Shows the add-friend confirmation: Set stores the target id and a callback, puts the name into
 * the title and picks a greeting, then the caller shows the returned panel. The change button
 * cycles through greetings; confirm reports true to the callback and sends an add request using
 * the greeting at the same index in the original-text list, and close reports false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelAddFriendConform : UIPanelBase
{
    public static UIPanelAddFriendConform instance;
    Transform m_trSelfPanel;
    Button m_btnSure;
    Button m_btnClose;
    Button m_btnChange;
    Text m_txAddTip;
    Text m_txApply;

    int m_nCurIndex = -1;
    #region
    uint m_uFriendId;
    Action<bool> AcClickCallBack;
    #endregion

    void Awake()
    {
        // Later copies skip setup entirely and leave the static pointing at the first.
        if (instance != null) return;
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelFriend").FindChild("PanelAddConform");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1);
        Hide(false);

        m_btnSure = trContent.FindChild("ButtonSure").GetComponent<Button>();
        m_btnClose = trContent.FindChild("ButtonClose").GetComponent<Button>();
        m_btnChange = trContent.FindChild("ButtonChange").GetComponent<Button>();
        m_txAddTip = trContent.FindChild("TextAddFriend").GetComponent<Text>();
        m_txApply = trContent.FindChild("TextApply").GetComponent<Text>();

        m_btnSure.onClick.AddListener(() => { OnClick(m_btnSure); });
        m_btnClose.onClick.AddListener(() => { OnClick(m_btnClose); });
        m_btnChange.onClick.AddListener(() => { OnClick(m_btnChange); });
    }
    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnClose)
        {
            Hide(true);
            if (AcClickCallBack != null)
                AcClickCallBack(false);
            return;
        }
        if (btn == m_btnSure)
        {
            base.Hide(true);
            if (AcClickCallBack != null)
                AcClickCallBack(true);

            // The request is sent only with a non-zero id and an index that fits the original
            // list; with no greetings loaded the index stays -1 and nothing is sent, though the
            // callback has already received true.
            if (m_uFriendId > 0
                && m_nCurIndex >= 0
                && m_nCurIndex < DataStorage.AddFriendTipOriList.Count)
            {
                MsgHallDeal.instance.SendFriendAdd(m_uFriendId, DataStorage.AddFriendTipOriList[m_nCurIndex]);
            }
            return;
        }
        if (btn == m_btnChange)
        {
            ChangeApplyText();
            return;
        }
    }

    public UIPanelAddFriendConform Set(uint uFriendID, string sName, Action<bool> AcClickCallBack)
    {
        m_uFriendId = uFriendID;
        this.AcClickCallBack = AcClickCallBack;
        string sTip = "添加<color=#F76400FF>XXX</color>为好友";
        // The name goes inside the colour tag by replacing the XXX marker.
        m_txAddTip.text = sTip.Replace("XXX", sName);
        ChangeApplyText();
        // Returns the static instance so the caller can chain straight into Show.
        return instance;
    }

    void ChangeApplyText()
    {
        int nCount = DataStorage.AddFriendTipList.Count;
        if (nCount <= 0)
        {
            m_txApply.text = "很高兴认识你！";
            return;
        }

        // Steps to the next greeting and wraps: with 3 greetings index 2 becomes 0, and the
        // starting -1 becomes 0 on the first call.
        m_nCurIndex++;
        if (m_nCurIndex < 0 || m_nCurIndex >= nCount)
        {
            m_nCurIndex = 0;
        }
        m_txApply.text = DataStorage.AddFriendTipList[m_nCurIndex];
    }
}
