using UnityEngine;

/// <summary>
/// The frosted screen shown while the freeze prop holds the fish (GameLogic.Sub_FreezeFish).
/// </summary>
public class UIGamePanelFrozenBg : MonoBehaviour
{
    public static UIGamePanelFrozenBg instance;

    private GameObject m_goSelfPanel;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_goSelfPanel = transform.FindChild("PanelFrozenBg").gameObject;
        m_goSelfPanel.SetActive(false);
    }

    public void SetFrozenBgState(bool bShow)
    {
        m_goSelfPanel.SetActive(bShow);
    }
}
