/*
 * Shows the VIP level panel: the current and next VIP badges, a progress fill toward the next
 * level, the amount still needed, and a scrolling list with one entry per level. Show rebuilds all
 * of this from DataStorage before the base class shows the panel. Clicking a list entry sends a
 * level-change request through GameLogic. Awake caches the children, turns the scroll content's
 * first child into a hidden template, and starts hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGamePanelCannonLevel : UIPanelBase 
{
    public static UIGamePanelCannonLevel instance;

    private Transform m_trSelfPanel;//自己的界面
    private Button m_btnPay;
    private Button m_btnExit;
    private Button m_btnBlack;

    private Image m_imgCurVip;
    private Image m_imgNextVip;//自己的界面的 VIP图片
    private Image m_imgArrow;

    private GameObject m_goPanelTipNormal;
    private GameObject m_goPanelTipFull;

    private Image m_imgNextVip2;

    private ChildList m_CLRMBCount;

    private ScrollRect m_ScrollRectCannonLv;
    private RectTransform m_rtrSRVipContent;

    private GameObject m_goItemVip;
    List<GameObject> m_liItemVip = new List<GameObject>();

    void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelCannonLevel");

        Transform trContent = m_trSelfPanel.FindChild("PanelContent");

        // Registers the root and content with UIPanelBase using the Scale1 show type and a linear
        // ease.
        SetSelfAndContent(m_trSelfPanel, trContent, UIPanelBase.EmShowType.Scale1, Ease.Linear);

        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_ScrollRectCannonLv = trContent.FindChild("ScrollViewCannonLv").GetComponent<ScrollRect>();

        Transform trVipPay = trContent.FindChild("PanelVipPay");
        m_imgCurVip = trVipPay.FindChild("ImageCurVIP").GetComponent<Image>();
        m_imgNextVip = trVipPay.FindChild("ImageNextVIP").GetComponent<Image>();
        m_btnPay = trVipPay.FindChild("ButtonPay").GetComponent<Button>();
        m_imgArrow = trVipPay.FindChild("ImageArrow").GetComponent<Image>();

        m_goPanelTipNormal = trVipPay.FindChild("PanelTipNormal").gameObject;
        m_goPanelTipFull = trVipPay.FindChild("PanelTipFull").gameObject;

        m_CLRMBCount = Util.AddChildListComponent(m_goPanelTipNormal.transform.FindChild("PanelRMBCount").gameObject);
        m_imgNextVip2 = m_goPanelTipNormal.transform.FindChild("ImageNextVIP2").GetComponent<Image>();

        m_btnPay.onClick.AddListener(delegate { OnClick(m_btnPay); });
        m_btnExit.onClick.AddListener(delegate { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(delegate { OnClick(m_btnBlack); });

        m_rtrSRVipContent = m_ScrollRectCannonLv.content.GetComponent<RectTransform>();

        // The first child of the scroll content is the item template; it stays inactive, and
        // SetPanel clones it once per level.
        m_goItemVip = m_rtrSRVipContent.GetChild(0).gameObject;
        m_goItemVip.SetActive(false);

        m_ScrollRectCannonLv.onValueChanged.AddListener(OnScroll);

        Hide(true);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide(true);
        }
        else if (btn == m_btnPay)
        {
            // The pay button opens the gold shop and closes this panel.
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, false);
            Hide(true);
        }
    }

    void OnScroll(Vector2 v2Delta)
    {

    }

    public override void Show()
    {
        // The data is refreshed on every Show, before the base show runs.
        SetPanel();

        base.Show();
    }

    void SetPanel()
    {
        CMD_Plaza.CMD_GP_Vip2_Experience_List mVipExperience = DataStorage.VipExperience;
        CMD_Plaza.CMD_GP_Fish_Param_Result mFishParamResult = DataStorage.FishParamResult;

        int nCurVip = mFishParamResult.nVipOrder;

        SetVip(nCurVip.ToString(), m_imgCurVip);

        // Below the top level, the next badge is shown twice and the fill shows progress against
        // the current level's threshold. The remaining amount is drawn as digit sprites. Example:
        // level 2 with nExperience[2] of 500 and nVip2Experience of 200 gives a fill of 0.4 and
        // shows 300.
        if (nCurVip < mVipExperience.nCount)
        {
            SetVip((nCurVip + 1).ToString(), m_imgNextVip);
            SetVip((nCurVip + 1).ToString(), m_imgNextVip2);

            m_goPanelTipNormal.SetActive(true);
            m_goPanelTipFull.SetActive(false);

            if (mVipExperience.nCount > nCurVip)
            {
                int nVipExperience = mVipExperience.nExperience[nCurVip];
                m_imgArrow.fillAmount = (float)mFishParamResult.nVip2Experience / (float)nVipExperience;
                m_CLRMBCount.SetList((nVipExperience - mFishParamResult.nVip2Experience).ToString(), AssetsLoadCtr.s_dtyVipPayNumSp);
            }
        }
        else if (nCurVip > 0 && (nCurVip == mVipExperience.nCount))
        {
            // At the top level (nonzero and equal to nCount), the next badge repeats the current
            // one, the arrow is full, and the full tip replaces the normal one. Any other
            // combination leaves the badges and tips as they were.
            SetVip(nCurVip.ToString(), m_imgNextVip);
            m_imgArrow.fillAmount = 1;
            m_goPanelTipNormal.SetActive(false);
            m_goPanelTipFull.SetActive(true);
        }

        // The list is rebuilt from scratch. Old clones are destroyed, then nCount + 1 entries
        // (levels 0 to nCount) are created. The flag passed to each entry is true for levels up to
        // and including the current one.
        ClearItemList();
        for (int i = 0; i <= mVipExperience.nCount; i++)
        {
            GameObject goItemVip = GameObject.Instantiate(m_goItemVip) as GameObject;
            goItemVip.transform.SetParent(m_goItemVip.transform.parent);
            // Scale and local z are reset after re-parenting so each clone matches the template's
            // flat layout.
            goItemVip.GetComponent<RectTransform>().localScale = Vector3.one;

            Vector3 vLocalPos = goItemVip.transform.localPosition;
            vLocalPos.z = 0;
            goItemVip.transform.localPosition = vLocalPos;
            goItemVip.SetActive(true);
            m_liItemVip.Add(goItemVip);
            UIGameItemCannonLevel mScriptItem = goItemVip.GetComponent<UIGameItemCannonLevel>();

            mScriptItem.Set(i, mVipExperience.nExperience[i].ToString(), i <= nCurVip, ItemClickCallBack);
        }
    }

    void ItemClickCallBack(uint iItemID)
    {
        Debug.LogError("iItemID::" + iItemID);
        // Passes the clicked entry's ID straight to GameLogic.ClientChangeVipPlusLevel.
        GameLogic.instance.ClientChangeVipPlusLevel(iItemID);
    }

    void ClearItemList()
    {
        if (null != m_liItemVip)
        {
            foreach (GameObject goItem in m_liItemVip)
            {
                // Unity's overloaded bool check skips entries that have already been destroyed
                // elsewhere.
                if (goItem)
                {
                    Destroy(goItem);
                }
            }
            m_liItemVip.Clear();
        }
    }

    /// <summary>
    /// Looks up the badge by the VIP order text; an unknown order leaves the image's current sprite
    /// unchanged.
    /// </summary>
    void SetVip(string sVipOrder, Image image)
    {
        if (AssetsLoadCtr.s_dtyVipSp.ContainsKey(sVipOrder))
        {
            image.sprite = AssetsLoadCtr.s_dtyVipSp[sVipOrder];
        }
    }
}
