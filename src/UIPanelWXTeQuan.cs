/*
 * A details panel that can only be closed. Awake finds its root and content by name, registers
 * them with the base class for a scale-style show, and starts hidden. The exit button and the
 * background button both play the key sound and call Hide.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 微信Vip特权详情界面
/// </summary>
public class UIPanelWXTeQuan : UIPanelBase
{
    /// <summary>
    /// Only the first panel to run Awake is stored.
    /// </summary>
    public static UIPanelWXTeQuan instance;

    Transform m_trSelfPanel;

    private UnityEngine.UI.Button m_btnExit;
    private UnityEngine.UI.Button m_btnBlack;

    private void Awake()
    {
        if (null == instance)
            instance = this;

        m_trSelfPanel = transform.FindChild("PanelWXTeQuan");
        var trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, DG.Tweening.Ease.Linear);

        // Hides before the buttons are looked up, so the panel is already hidden if a lookup below
        // throws.
        Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<UnityEngine.UI.Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<UnityEngine.UI.Button>();

        // 添加按键回调
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
    }

    void OnClick(UnityEngine.UI.Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide();
        }
    }
}
