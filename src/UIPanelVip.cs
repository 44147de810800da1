/*
 * A Unity panel that shows the player's current VIP icon, progress toward the next level and a
 * scrolling list of every VIP tier. Awake finds child objects by name, hooks the buttons and the
 * scroll view, and starts hidden. Show calls SetPanel, which reads thresholds from
 * DataStorage.VipExperience and the player's level and experience from DataStorage.FishParamResult
 * to fill the header. SetPanel rebuilds the tier list from a hidden template only when the level
 * has changed since the last build. Clicking a tier toggles a description dialog at the reported
 * position, and any scroll closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIPanelVip : UIPanelBase
{
    private const string TAG = "UIPanelVip-> ";

    /// <summary>
    /// Only the first panel to run Awake is stored; a later one does not replace it.
    /// </summary>
    public static UIPanelVip instance;

    private Transform m_trSelfPanel;

    private UnityEngine.UI.Button m_btnPay;
    private UnityEngine.UI.Button m_btnExit;
    private UnityEngine.UI.Button m_btnBlack;

    private UnityEngine.UI.Image m_imgCurVip;
    private UnityEngine.UI.Image m_imgNextVip;
    private UnityEngine.UI.Image m_imgArrow;
    private GameObject m_goPanelTipNormal;
    private GameObject m_goPanelTipFull;
    private UnityEngine.UI.Image m_imgNextVip2;

    private ChildList m_CLRMBCount;

    private UnityEngine.UI.ScrollRect m_ScrollRectVip;
    private RectTransform m_rtrSRVipContent;

    private GameObject m_goPanelDialog;
    private UnityEngine.UI.Text m_txDialog;
    /// <summary>
    /// Rounded position where the dialog was last opened, compared on the next click to decide
    /// whether it is the same item.
    /// </summary>
    private Vector2 m_v2DialogPos = Vector2.zero;

    private GameObject m_goItemVip;
    /// <summary>
    /// Together with m_nBuiltVipOrder and the list count, decides whether SetPanel can skip
    /// rebuilding the tier items.
    /// </summary>
    public bool m_bCreated = false;
    private int m_nBuiltVipOrder = -1;

    private List<GameObject> m_liItemVip = new List<GameObject>();

    private void Awake()
    {
        if (null == instance)
            instance = this;

        // Every lookup is by child name, so a renamed child makes the chained calls throw
        // NullReferenceException here.
        m_trSelfPanel = transform.FindChild("PanelVip");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent , EmShowType.Scale1, DG.Tweening.Ease.Linear);

        m_btnBlack		= trContent.FindChild("ButtonBlack").GetComponent<UnityEngine.UI.Button>();
        m_btnExit		= trContent.FindChild("ButtonExit").GetComponent<UnityEngine.UI.Button>();

        m_ScrollRectVip = trContent.FindChild("ScrollViewVip").GetComponent<UnityEngine.UI.ScrollRect>();
        m_goPanelDialog = trContent.FindChild("PanelDialog").gameObject;
        m_txDialog      = m_goPanelDialog.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>();

        Transform trPanelVipPay = trContent.FindChild("PanelVipPay");
        m_imgCurVip     = trPanelVipPay.FindChild("ImageCurVIP").GetComponent<UnityEngine.UI.Image>();
        m_imgNextVip    = trPanelVipPay.FindChild("ImageNextVIP").GetComponent<UnityEngine.UI.Image>();
        m_btnPay        = trPanelVipPay.FindChild("ButtonPay").GetComponent<UnityEngine.UI.Button>();
        m_imgArrow      = trPanelVipPay.FindChild("ImageArrow").GetComponent<UnityEngine.UI.Image>();

        m_goPanelTipNormal  = trPanelVipPay.FindChild("PanelTipNormal").gameObject;
        m_goPanelTipFull    = trPanelVipPay.FindChild("PanelTipFull").gameObject;

        m_CLRMBCount        = Util.AddChildListComponent(m_goPanelTipNormal.transform.FindChild("PanelRMBCount").gameObject);
        m_imgNextVip2       = m_goPanelTipNormal.transform.FindChild("ImageNextVIP2").GetComponent<UnityEngine.UI.Image>();

        // 添加按键回调
        m_btnPay.onClick.AddListener(() => { OnClick(m_btnPay); });
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });

        m_rtrSRVipContent = m_ScrollRectVip.content.GetComponent<RectTransform>();
        // The first child of the scroll content is the template item; it stays inactive and is
        // only cloned.
        m_goItemVip = m_rtrSRVipContent.GetChild(0).gameObject;
        
        m_goItemVip.SetActive(false);

        m_ScrollRectVip.onValueChanged.AddListener((v2Delta)=> { OnScroll(v2Delta); });

        Hide(true);
    }

    void OnClick(UnityEngine.UI.Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide();
        }
        else if (btn == m_btnPay)
        {
            // Opens the shop on its diamond page and closes this panel.
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond);
            Hide();
        }
    }

    /// <summary>
    /// Scrolling moves the items but not the dialog, which was placed at a fixed position, so the
    /// dialog is closed.
    /// </summary>
    void OnScroll(Vector2 v2Delta)
    {
        HidePanelDialog();
    }

    public override void Show()
    {
        SetPanel();
        HidePanelDialog();

        base.Show();
    }

    public void SetPanel()
    {
        CMD_Plaza.CMD_GP_Vip2_Experience_List _vip2Exp = DataStorage.VipExperience;
        CMD_Plaza.CMD_GP_Fish_Param_Result _info = DataStorage.FishParamResult;
        int nVipOrder = _info.nVipOrder;

        SetVip(nVipOrder.ToString(), m_imgCurVip);

        // A next level exists. nExperience[nVipOrder] is its threshold; e.g. level 2, threshold
        // 500, experience 300 gives fill 0.6 and a remaining count of "200".
        if (nVipOrder < _vip2Exp.nCount)
        {
            SetVip((nVipOrder + 1).ToString(), m_imgNextVip);
            SetVip((nVipOrder + 1).ToString(), m_imgNextVip2);

            m_goPanelTipNormal.SetActive(true);
            m_goPanelTipFull.SetActive(false);

            if (_vip2Exp.nCount > nVipOrder)
            {
                int nNextVipExp = _vip2Exp.nExperience[nVipOrder];

                m_imgArrow.fillAmount = (float)_info.nVip2Experience / (float)nNextVipExp;
                m_CLRMBCount.SetList((nNextVipExp - _info.nVip2Experience).ToString(), AssetsLoadCtr.s_dtyVipPayNumSp);
            }
        }
        else if (nVipOrder > 0 && nVipOrder == _vip2Exp.nCount)
        {
            SetVip(nVipOrder.ToString(), m_imgNextVip);

            m_imgArrow.fillAmount = 1.0f;

            m_goPanelTipNormal.SetActive(false);
            m_goPanelTipFull.SetActive(true);
        }

        // 已创建且数量大于0且等级未变时无需重复创建
        if (m_bCreated && m_liItemVip.Count > 0 && m_nBuiltVipOrder == nVipOrder)
            return;
        else
            m_bCreated = true;
        m_nBuiltVipOrder = nVipOrder;

        // Destroys the previous clones before creating new ones, so items are not duplicated.
        ClearItemList();

        for (int i = 0; i < _vip2Exp.nCount; i++)
        {
            // One clone per tier: item i shows level i+1 and threshold nExperience[i], and i <
            // nVipOrder flags reached tiers, e.g. level 3 flags the first three items.
            GameObject _goItemVip = (GameObject)GameObject.Instantiate(m_goItemVip);
            // SetParent keeps the world transform, so scale and z are reset afterwards to keep
            // clones the template's size and flat in the canvas.
            _goItemVip.transform.SetParent(m_goItemVip.transform.parent);
            _goItemVip.GetComponent<RectTransform>().localScale = Vector3.one;
            Vector3 v3 = _goItemVip.transform.localPosition;
            v3.z = 0.0f;
            _goItemVip.transform.localPosition = v3;
            _goItemVip.SetActive(true);

            m_liItemVip.Add(_goItemVip);

            UIItemVip _itemVip = _goItemVip.GetComponent<UIItemVip>();
            _itemVip.Set(i, (uint)(i + 1), _vip2Exp.nExperience[i].ToString(), i < nVipOrder, ItemClickCallBack);
        }
    }

    void ItemClickCallBack(int iItemID, uint uVipLevel, Vector2 v2Pos)
    {
        // Truncates to whole numbers so repeated clicks on the same item compare equal, e.g.
        // (56.7, 120.2) becomes (56, 120).
        v2Pos = new Vector2((float)((int)v2Pos.x), (float)((int)v2Pos.y));

        // A second click at the same spot while the dialog is open closes it instead.
        if (m_v2DialogPos == v2Pos && m_goPanelDialog.activeSelf)
        {
            HidePanelDialog();
        }
        else
        {
            // Clicks whose x is outside 14 to 114 open nothing.
            if (v2Pos.x < 14.0f
                || v2Pos.x > 114.0f)
                return;

            // The level indexes VipDescribeDty directly; a level at or past its Count shows no
            // dialog and leaves m_v2DialogPos unchanged.
            if (uVipLevel >= 0 && uVipLevel < DataStorage.VipDescribeDty.Count)
            {
                m_v2DialogPos = v2Pos;
                ShowPanelDialog(DataStorage.VipDescribeDty[uVipLevel], v2Pos);
            }
        }
    }

    void ClearItemList()
    {
        if (m_liItemVip != null)
        {
            // 数据置空
            foreach (GameObject item in m_liItemVip)
            {
                // The check skips entries Unity has already destroyed; Destroy itself takes effect
                // at the end of the frame.
                if (item)
                    GameObject.Destroy(item);
            }
            m_liItemVip.Clear();
        }
    }

    /// <summary>
    /// 按VIP等级序号设置
    /// </summary>
    void SetVip(string sVipOrder, UnityEngine.UI.Image image)
    {
        // Sprites are keyed by the level as a string; a missing key leaves the image's current
        // sprite in place.
        if (AssetsLoadCtr.s_dtyVipSp.ContainsKey(sVipOrder))
            image.sprite = AssetsLoadCtr.s_dtyVipSp[sVipOrder];
    }

    void ShowPanelDialog(string sText, Vector2 v2Pos)
    {
        m_txDialog.text = sText;
        // Uses the click position as a world position.
        m_goPanelDialog.transform.position = v2Pos;
        m_goPanelDialog.SetActive(true);
    }

    void HidePanelDialog()
    {
        if (m_goPanelDialog.activeSelf)
            m_goPanelDialog.SetActive(false);
    }
}
