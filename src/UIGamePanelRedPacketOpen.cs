/*
 * Provides a popup with an Open button for one red packet. A caller stores the packet ID with Set
 * and shows the popup through the base class. Pressing Open hides the popup and sends the open
 * request for the stored ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelRedPacketOpen : UIPanelBase
{
    public static UIGamePanelRedPacketOpen instance;

    private Transform m_trSelfPanel;
    private Button m_btnOpen, m_btnBlack;

    private uint m_uRedPacketID;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelRedPacketOpen");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1);
        // The popup starts hidden until a caller shows it.
        Hide(false);

        m_btnOpen = trContent.FindChild("ButtonOpen").GetComponent<Button>();

        m_btnOpen.onClick.AddListener(() => { OnClick(m_btnOpen); });
    }
    
    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnOpen)
        {
            Hide(false);
            // An ID of 0 means Set was never called, so no request is sent.
            if (m_uRedPacketID > 0)
            {
                MsgHallDeal.instance.SendOpenRedPacket(m_uRedPacketID);
            }
        }
    }

    /// <summary>
    /// Returns the static instance so a show call can be chained after Set.
    /// </summary>
    public UIGamePanelRedPacketOpen Set(uint uRedPacketID)
    {
        m_uRedPacketID = uRedPacketID;

        return instance;
    }
}
