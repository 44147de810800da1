/*
 * Lists the next few cannon types to unlock in a scrolling window, cloning the scroll content's
 * first child as the template for each row. Show rebuilds the rows from the local player's
 * m_nNowUnlockCannonType, and only when the panel is not already showing. After an unlock,
 * UpdateShow plays the unlock effect on the first or second row and closes the panel a second
 * later. Once the maximum cannon type is reached, it also hides the unlock-gun popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelUnlockInfo : UIPanelBase
{
    public static UIGamePanelUnlockInfo instance;
    private Transform m_trSelfPanel;
    private Button m_btnExit;
    private Button m_btnBlack;

    private Image m_imgNextVip2;
    private ChildList m_CLRMBCount;

    private ScrollRect m_ScrollRectUnlockInfo;
    private RectTransform m_rtrSRUnlockInfoContent;
    private GameObject m_goItemUnlockInfo;


    private List<GameObject> m_liItemUnlock = new List<GameObject>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelUnlockInfo");
        var m_trContent = m_trSelfPanel.FindChild("PanelContent");
        // Registers the panel root and content with UIPanelBase using the shadow show style; Show,
        // Hide and ShowState come from that base.
        SetSelfAndContent(m_trSelfPanel, m_trContent, UIPanelBase.EmShowType.Shadow);

        m_btnBlack = m_trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnExit = m_trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_ScrollRectUnlockInfo = m_trContent.FindChild("ScrollViewUnlockInfo").GetComponent<ScrollRect>();
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });

        m_rtrSRUnlockInfoContent = m_ScrollRectUnlockInfo.content.GetComponent<RectTransform>();
        // The first child of the scroll content stays inactive as the row template; clones are
        // parented beside it.
        m_goItemUnlockInfo = m_rtrSRUnlockInfoContent.GetChild(0).gameObject;

        m_goItemUnlockInfo.SetActive(false);
        Hide(true);
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide(true);
        }
    }

    public override void Show()
    {
        if (!ShowState)
        {
            SetPanel();
            base.Show();
        }
    }

    /// <summary>
    /// 解锁成功刷新界面
    /// </summary>
    public void UpdateShow()
    {
        if (!ShowState)
        {
            return;
        }

        var cannonType = GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].m_nNowUnlockCannonType;
        // After unlocking from type 0 the list began at type 1, so row 0 is the new type. From
        // later types the list began at the old current type, so the new type is row 1.
        if (cannonType == 1)
        {
            m_liItemUnlock[0].GetComponent<UIGameItemUnlock>().UnLock();
            Invoke(nameof(DelayHide), 1);
            return;
        }

        if (cannonType > 1)
        {
            m_liItemUnlock[1].GetComponent<UIGameItemUnlock>().UnLock();
            Invoke(nameof(DelayHide), 1);
            // Reaching RoomMaxCannontype_ leaves nothing to unlock, so the unlock-gun popup is
            // hidden.
            if (cannonType == FishGameCfg.RoomMaxCannontype_)
            {
                UIGamePanelUnlockGun.instance.Show(false);
            }
        }
    }


    void DelayHide()
    {
        Hide(true);
    }


    /// <summary>
    /// Destroys the old rows, then picks a range by current type. Type 0 lists types 1 up to
    /// RoomMinCannontype_ + 4 with none marked. Types up to max minus 4 list five rows from the
    /// current one, e.g. current 3 gives 3 to 7 with 3 marked. Later types list through max
    /// inclusive, e.g. max 10 and current 8 give 8, 9, 10. At or above max no rows are built and
    /// the unlock popup is hidden.
    /// </summary>
    void SetPanel()
    {
        ClearItemList();
        var nowCannonType = GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].m_nNowUnlockCannonType;
        if (nowCannonType == 0)
        {
            for (var i = 1; i < FishGameCfg.RoomMinCannontype_ + 5; i++)
            {
                var infoItem = Instantiate(m_goItemUnlockInfo);
                infoItem.transform.SetParent(m_goItemUnlockInfo.transform.parent);
                infoItem.GetComponent<RectTransform>().localScale = Vector3.one;
                infoItem.SetActive(true);
                m_liItemUnlock.Add(infoItem);
                var item = infoItem.GetComponent<UIGameItemUnlock>();
                item.Set(i, false);
            }
        }
        else if (nowCannonType > 0 && nowCannonType <= FishGameCfg.RoomMaxCannontype_ - 4)
        {
            for (var i = nowCannonType; i < nowCannonType + 5; i++)
            {
                var infoItem = Instantiate(m_goItemUnlockInfo);
                infoItem.transform.SetParent(m_goItemUnlockInfo.transform.parent);
                infoItem.GetComponent<RectTransform>().localScale = Vector3.one;
                infoItem.SetActive(true);
                m_liItemUnlock.Add(infoItem);
                var item = infoItem.GetComponent<UIGameItemUnlock>();
                item.Set(i, i == nowCannonType);
            }
        }
        else if (nowCannonType > FishGameCfg.RoomMaxCannontype_ - 4 && nowCannonType < FishGameCfg.RoomMaxCannontype_)
        {
            for (var i = nowCannonType; i <= FishGameCfg.RoomMaxCannontype_; i++)
            {
                var infoItem = Instantiate(m_goItemUnlockInfo);
                infoItem.transform.SetParent(m_goItemUnlockInfo.transform.parent);
                infoItem.GetComponent<RectTransform>().localScale = Vector3.one;
                infoItem.SetActive(true);
                m_liItemUnlock.Add(infoItem);
                var item = infoItem.GetComponent<UIGameItemUnlock>();
                item.Set(i, i == nowCannonType);
            }
        }
        else
        {
            UIGamePanelUnlockGun.instance.Show(false);
        }
    }


    private void ClearItemList()
    {
        if (m_liItemUnlock != null)
        {
            foreach (var item in m_liItemUnlock)
            {
                if (item)
                {
                    // Unity's overloaded bool check skips rows already destroyed.
                    Destroy(item);
                }
            }

            m_liItemUnlock.Clear();
        }
    }
}
