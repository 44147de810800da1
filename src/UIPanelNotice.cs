/*
 * Pairs tab buttons with pages by child index and shows one page at a time by activating the page
 * and tab that match the clicked index. Init builds the pairs and opens the first tab. Both close
 * buttons go through Hide(true), which in the list base also runs the queued callback.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hall notice: tab buttons (UIItemNoticeBtn) under PanelButtonList, each opening the page of the
/// same index under PanelNoticeList. Init must run before the first Show.
/// </summary>
public class UIPanelNotice : UIPanelListBase
{
    public static UIPanelNotice instance;

    private Transform m_trSelfPanel;
    private Transform m_trContent;
    private Button m_btnExit;
    private Button m_btnBlack;
    private List<UIItemNoticeBtn> m_liNoticeBtn = new List<UIItemNoticeBtn>();
    private List<GameObject> m_liNoticePage = new List<GameObject>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelNotice");
        m_trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, m_trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_btnExit = m_trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = m_trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
    }

    public void Init()
    {
        Transform trBtnList = m_trContent.FindChild("PanelButtonList");
        Transform trPageList = m_trContent.FindChild("PanelNoticeList");
        // Pairs stop at the shorter child list, so extra tabs or pages are left unwired.
        for (int i = 0; i < trBtnList.childCount && i < trPageList.childCount; i++)
        {
            UIItemNoticeBtn noticeBtn = Util.AddAnyComponent<UIItemNoticeBtn>(trBtnList.GetChild(i).gameObject);
            noticeBtn.Set(i, OnNoticeBtnClick);
            m_liNoticeBtn.Add(noticeBtn);
            m_liNoticePage.Add(trPageList.GetChild(i).gameObject);
        }
        // Opens tab 0; with no pairs the loop does nothing.
        OnNoticeBtnClick(0);
    }

    private void OnNoticeBtnClick(int nItemID)
    {
        // An index outside the range closes every page and tab.
        for (int i = 0; i < m_liNoticeBtn.Count; i++)
        {
            m_liNoticeBtn[i].SetOpenState(i == nItemID);
            m_liNoticePage[i].SetActive(i == nItemID);
        }
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        // Hide from UIPanelListBase fires the queue callback once and then clears it.
        Hide(true);
    }
}
