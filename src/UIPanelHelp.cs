/*
 * Shows the help panel, which holds no data of its own. Awake finds PanelHelp, registers it with
 * the base class using the Scale1 show type, starts it hidden, and wires the exit button and
 * ButtonBlack to one close handler.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelHelp : UIPanelBase
{
    public static UIPanelHelp instance;

    private Transform m_trSelfPanel;
    private Button m_btnExit;//退出
    private Button m_btnBlack;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelHelp");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, UIPanelBase.EmShowType.Scale1, Ease.Linear);

        Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });

        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        // Either button plays the key sound and then closes the panel.
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide(true);
        }
    }
}
