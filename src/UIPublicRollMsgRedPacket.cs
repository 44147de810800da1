using DG.Tweening;
using UnityEngine;

/// <summary>
/// Bar for red-packet notices; its row is laid out by UIPublicItemRollMsgRedPacket. It starts
/// hidden.
/// </summary>
public class UIPublicRollMsgRedPacket : UIPanelBase
{
    private Transform m_trSelfPanel;

    void Awake()
    {
        m_trSelfPanel = transform.FindChild("PanelRollMsgRedPacket");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.None, Ease.Linear);
        Hide(false);
        Util.AddAnyComponent<UIPublicItemRollMsgRedPacket>(trContent.FindChild("Item").gameObject);
    }
}
