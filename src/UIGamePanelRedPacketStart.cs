/*
 * Drives the red-packet start tip panel. CheckStartRedPacket maps a cannon type to one of two
 * subpanels, and ShowFree or ShowCollect switches that subpanel on and calls the base Show. The
 * confirm buttons route back through OnClick to switch the subpanel off and call Hide(true), and
 * each subpanel has a description image that its describe button toggles. Awake must run first,
 * since it caches every child by name and wires the four button listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// 红包触发板条
/// </summary>
public class UIGamePanelRedPacketStart : UIPanelBase
{
    public static UIGamePanelRedPacketStart instance;
    private Transform m_trPanelSelf;
    //免费炮或者20炮
    private Transform m_trPanelFreeFor30;
    //收炮场
    private Transform m_trPanelCollectFor60;
    private Button m_btnConfirmFor30;
    private Button m_btnDescribeFor30;
    private Button m_btnConfirmFor60;
    private Button m_btnDescribeFor60;

    //控制显示的

    private bool m_bshowstateFor30 = false;
    private bool m_bshowstateFor60 = false;
    //大逃杀说明图片
    private GameObject m_goImageDescribeFor30;
    //财神驾到场，福利场说明
    private GameObject m_goImageDescribeFor60;
    // Use this for initialization
    void Awake()
    {
        // Only the first instance to wake is stored; any later one keeps running but is not
        // reachable through this field.
        if (instance == null)
        {
            instance = this;
        }

        m_trPanelSelf = transform.Find("PanelRedPacketTip");
        Transform trContent = m_trPanelSelf.Find("PanelContent");
        // Hands the panel root and its content to the base class with the Shadow show type and
        // linear easing, before any Show or Hide call.
        SetSelfAndContent(m_trPanelSelf, trContent, EmShowType.Shadow, Ease.Linear);
       
        m_trPanelFreeFor30      = trContent.Find("PanelFree");
        m_trPanelCollectFor60   = trContent.Find("PanelCollect");
        m_goImageDescribeFor30  = m_trPanelFreeFor30.Find("ImageDesBottom").gameObject;
        m_goImageDescribeFor60  = m_trPanelCollectFor60.Find("ImageDesBottom").gameObject;
        m_btnConfirmFor30       = m_trPanelFreeFor30.Find("ButtonSure").GetComponent<Button>();
        m_btnDescribeFor30      = m_trPanelFreeFor30.Find("ButtonDescribe").GetComponent<Button>();
        m_btnConfirmFor60       = m_trPanelCollectFor60.Find("ButtonSure").GetComponent<Button>();
        m_btnDescribeFor60      = m_trPanelCollectFor60.Find("ButtonDescribe").GetComponent<Button>();
        m_btnConfirmFor30.onClick.AddListener(() => { OnClick(m_btnConfirmFor30); });
        m_btnDescribeFor30.onClick.AddListener(() => { OnClick(m_btnDescribeFor30); });
        m_btnConfirmFor60.onClick.AddListener(() => { OnClick(m_btnConfirmFor60); });
        m_btnDescribeFor60.onClick.AddListener(() => { OnClick(m_btnDescribeFor60); });
        // Both subpanels and both description images start off, so a later Show reveals only the
        // subpanel that ShowFree or ShowCollect switched on.
        m_trPanelFreeFor30.gameObject.SetActive(false);
        m_trPanelCollectFor60.gameObject.SetActive(false);
        m_goImageDescribeFor30.SetActive(false);
        m_goImageDescribeFor60.SetActive(false);
        m_trPanelSelf.gameObject.SetActive(true);
        m_trPanelSelf.gameObject.SetActive(true);
        Hide(false);
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        // The two if chains are separate, but each button matches at most one branch, so one click
        // does one action.
        if (btn == m_btnConfirmFor30)
        {
            //确认按钮
            ShowFree(false);
        }
        else if (btn == m_btnDescribeFor30)
        {
            //说明图片
            ShowDescribeImage(true, !m_goImageDescribeFor30.activeSelf);
        }

        if (btn == m_btnConfirmFor60)
        {
            //确认按钮
            ShowCollect(false);
        }
        else if (btn == m_btnDescribeFor60)
        {
            //说明图片
            ShowDescribeImage(false, !m_goImageDescribeFor60.activeSelf);
        }
    }

    /// <summary>
    /// 控制描述图片的显示
    /// </summary>
    public void ShowDescribeImage(bool Isfree,bool showstate)
    {
        // True picks the free subpanel's image and false the collect subpanel's image. The
        // describe buttons pass the negation of that image's activeSelf, so each click flips it.
        if(Isfree)
        {
            m_goImageDescribeFor30.SetActive(showstate);
        }
        else
        {
            m_goImageDescribeFor60.SetActive(showstate);
        }
    }

    /// <summary>
    /// 控制免费炮和20炮的显示和隐藏
    /// </summary>
    public void ShowFree(bool bfreeshow)
    {
        // Only the free subpanel's active state changes here and the collect subpanel is left as
        // it is. Passing false still closes the whole panel through Hide(true).
        m_trPanelFreeFor30.gameObject.SetActive(bfreeshow);
        if (bfreeshow)
        {
            Show();
        }
        else
        { 
            Hide(true);
        }   
    }

    public void ShowCollect(bool bcollectshow)
    {
        m_trPanelCollectFor60.gameObject.SetActive(bcollectshow);
        if (bcollectshow)
        {
            Show();
        }
        else
        {
            Hide(true);
        }
    }

    //开始红包流程
    public void CheckStartRedPacket(int cannon_type_)
    {
        // While this static flag is set, no red-packet panel appears for any cannon type.
        if(Constant.s_bCancelRedPacket)
        {
            return ;
        }

        // Free is tested first, so if its show level equals the Boss or Gold level, the free
        // subpanel wins. A cannon type matching none of the three levels shows nothing.
        if (cannon_type_ == (int)DataStorage.GetRedPacketsShowLevel(GlobalDef.enRedPacketsType.enRP_Type_Free))
        {
            ShowFree(true);
        }
        else if (cannon_type_ == (int)DataStorage.GetRedPacketsShowLevel(GlobalDef.enRedPacketsType.enRP_Type_Boss)
            || cannon_type_ == (int)DataStorage.GetRedPacketsShowLevel(GlobalDef.enRedPacketsType.enRP_Type_Gold))
        {
            ShowCollect(true);
        }
    }


}
