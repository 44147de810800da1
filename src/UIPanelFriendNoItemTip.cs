/*
 * Tells the player they lack a named item. Confirming hides the tip without animation and calls
 * RoomList3D.instance.QuickLogon; exit hides it with animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 没有道具的提示
/// </summary>
public class UIPanelFriendNoItemTip : UIPanelBase
{
    public static UIPanelFriendNoItemTip instance = null;
    Transform m_trSelfPanel;

    Button m_btnSure;
    Button m_btnExit;

    Text m_txTip;

    void Awake()
    {
        if (instance != null)
            return;
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelFriend").FindChild("PanelNoItemTip");
        Transform trPanelContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trPanelContent, EmShowType.Shadow, Ease.Linear);
        Hide(false);

        m_txTip = trPanelContent.FindChild("TextTip").GetComponent<Text>();
        m_btnSure = trPanelContent.FindChild("ButtonSure").GetComponent<Button>();
        m_btnExit = trPanelContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnSure.onClick.AddListener(() => { OnClick(m_btnSure); });
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit)
        {
            Hide(true);
        }
        else if (btn == m_btnSure)
        {
            base.Hide(false);
            RoomList3D.instance.QuickLogon();
        }
    }

    public UIPanelFriendNoItemTip Set(string sPropName)
    {
        // Puts the item name into the rich-text message and returns the instance so a call can
        // chain, e.g. Set(name).Show().
        m_txTip.text = "你还未获得<color=#E03533FF>XXX</color>，立即前往游戏获得吧！".Replace("XXX", sPropName);
        return instance;
    }
}
