/*
 * Shows a position hint at a fixed left or right offset and hides it 2.5 seconds later through
 * Unity's Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

//位置提示
public class UIGamePanelShowPos : MonoBehaviour
{
    //单例
    public static UIGamePanelShowPos instance;
    private Transform m_trSelfPanel;
    private RectTransform m_trContantRect;
    private float m_nLastTime = 2.5f;

    Vector3 Leftv3 = new Vector3(-319, 0.0f, 0.0f);
    Vector3 Rightv3 = new Vector3(322, 0.0f, 0.0f);

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.Find("PanelShowPos");
        m_trContantRect = m_trSelfPanel.Find("Contant").GetComponent<RectTransform>();
        m_trSelfPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both branches differ only in the local x offset given to the content, -319 or 322.
    /// </summary>
    public void SetPosition(bool IsLeft)
    {
        if (IsLeft)
        {
            m_trContantRect.localPosition = Leftv3;
            m_trSelfPanel.gameObject.SetActive(true);
            SetDelayHide();
        }
        else
        {
            m_trContantRect.localPosition = Rightv3;
            m_trSelfPanel.gameObject.SetActive(true);
            SetDelayHide();
        }

    }

    /// <summary>
    /// A pending SetHide is not cancelled, so a second call within 2.5 seconds is still hidden by
    /// the first call's scheduled SetHide.
    /// </summary>
    public void SetDelayHide()
    {
        //2.5秒后消失
        Invoke("SetHide", m_nLastTime);
    }

    private void SetHide()
    {
        m_trSelfPanel.gameObject.SetActive(false);
    }
}
