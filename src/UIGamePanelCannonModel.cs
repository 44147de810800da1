/*
 * Drives the cannon-model selection panel. Awake finds its UI parts once and starts the panel
 * hidden. Each Show rebuilds the content from DataStorage before the base show runs. The VIP
 * header shows the current level, the next level and a progress fill toward it, or a full tip at
 * the top level. Rows are cloned from a hidden template, one per level. Clicking a row asks
 * GameLogic to change the cannon level, subject to a short cooldown, while SetItemList marks the
 * player's current model on every row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelCannonModel : UIPanelBase
{
    /// <summary>
    /// Only the first panel to wake up is stored here; later instances leave it unchanged.
    /// </summary>
    public static UIGamePanelCannonModel instance;

    private Transform m_trSelfPanel;

    private Button m_btnPay;
    private Button m_btnExit;
    private Button m_btnBlack;

    private Image m_imgCurVip;
    private Image m_imgNextVip;
    private Image m_imgArrow;

    private GameObject m_goPanelTipNormal;
    private GameObject m_goPanelTipFull;
    private Image m_imgNextVip2;
    ChildList m_CLRMBCount;

    private ScrollRect m_ScrollRectCannonModel;
    private RectTransform m_rtrSRVipContent;

    private GameObject m_goItemModel;

    /// <summary>
    /// Cloned row objects and their scripts, kept in step: SetPanel destroys the old rows and
    /// clears both lists before building new ones.
    /// </summary>
    private List<GameObject> m_liItemModel = new List<GameObject>();
    private List<UIGameItemCannonModel> m_liScriptItemModel = new List<UIGameItemCannonModel>();

    /// <summary>
    /// Time of the last accepted row click, compared against m_fClickCD (in seconds) in
    /// ItemClickCallBack.
    /// </summary>
    private float m_fLastClickTime = 0;
    private float m_fClickCD = 0.3f;





    void Awake()
    {
        if (instance == null) { instance = this; }


        m_trSelfPanel = transform.FindChild("PanelCannonModel");
        Transform tr = m_trSelfPanel.FindChild("PanelContent");
        // The panel's own transform and its content transform go to the base class, which shows
        // them with a linear scale tween.
        SetSelfAndContent(m_trSelfPanel, tr, UIPanelBase.EmShowType.Scale1, DG.Tweening.Ease.Linear);


        m_btnBlack = tr.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnExit = tr.FindChild("ButtonExit").GetComponent<Button>();

        Transform trVipPay = tr.FindChild("PanelVipPay");
        m_imgCurVip = trVipPay.FindChild("ImageCurVIP").GetComponent<Image>();
        m_imgNextVip = trVipPay.FindChild("ImageNextVIP").GetComponent<Image>();
        m_btnPay = trVipPay.FindChild("ButtonPay").GetComponent<Button>();
        m_imgArrow = trVipPay.FindChild("ImageArrow").GetComponent<Image>();

        m_goPanelTipNormal = trVipPay.FindChild("PanelTipNormal").gameObject;
        m_goPanelTipFull = trVipPay.FindChild("PanelTipFull").gameObject;

        m_CLRMBCount = Util.AddChildListComponent(m_goPanelTipNormal.transform.FindChild("PanelRMBCount").gameObject);
        m_imgNextVip2 = m_goPanelTipNormal.transform.FindChild("ImageNextVIP2").GetComponent<Image>();


        m_btnPay.onClick.AddListener(() => { OnClick(m_btnPay); });
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });


        m_ScrollRectCannonModel = tr.FindChild("ScrollViewCannonModel").GetComponent<ScrollRect>();
        m_rtrSRVipContent = m_ScrollRectCannonModel.content.GetComponent<RectTransform>();
        // The first child of the scroll content serves as the row template; it is kept inactive so
        // only its clones appear.
        m_goItemModel = m_rtrSRVipContent.GetChild(0).gameObject;
        m_goItemModel.SetActive(false);
        // The panel starts hidden until Show is called.
        Hide(true);
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        // Exit and the black backdrop both just close the panel.
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide(true);
        }
        else if (btn == m_btnPay)
        {
            // Records a statistic event, then opens the shop on its gold-buying page and closes
            // this panel.
            DataeyeStatistic.Record("游戏-切炮-商城");
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, false);
            Hide(true);
        }
    }

    public override void Show()
    {
        // Content is filled before base.Show so the panel appears with current data.
        SetPanel();

        base.Show();
    }

    private void SetPanel()
    {
        CMD_Plaza.CMD_GP_Vip2_Experience_List tagVip2ExperienceList = DataStorage.VipExperience;
        CMD_Plaza.CMD_GP_Fish_Param_Result tagFishParamResult = DataStorage.FishParamResult;
        // nVipOrder serves both as the current level and as an index into the experience table.
        int iCurVip = tagFishParamResult.nVipOrder;
        SetVip(iCurVip.ToString(), m_imgCurVip);

        //当前vip小于最大vip
        if (iCurVip < tagVip2ExperienceList.nCount)
        {
            //当前vip下一个vip
            SetVip((iCurVip + 1).ToString(), m_imgNextVip);
            SetVip((iCurVip + 1).ToString(), m_imgNextVip2);

            m_goPanelTipNormal.SetActive(true);
            m_goPanelTipFull.SetActive(false);

            if(tagVip2ExperienceList.nCount > iCurVip)
            {
                // nExperience[iCurVip] is the experience needed for the next level; with 50 earned
                // and 200 needed, the arrow fills to 0.25 and the tip shows 150.
                int nNextVipNeedExperience = tagVip2ExperienceList.nExperience[iCurVip];
                m_imgArrow.fillAmount = (float)tagFishParamResult.nVip2Experience / (float)nNextVipNeedExperience;
                m_CLRMBCount.SetList((nNextVipNeedExperience - tagFishParamResult.nVip2Experience).ToString(), AssetsLoadCtr.s_dtyVipPayNumSp);
            }
        }
        else if(iCurVip > 0 && iCurVip == tagVip2ExperienceList.nCount)
        {
            // At the top level (count reached and above zero), the next-level image repeats the
            // current level, the arrow is full and the full tip replaces the normal one. A level
            // of zero with a count of zero matches neither branch and leaves these parts as they
            // were.
            SetVip(iCurVip.ToString(), m_imgNextVip);
            m_imgArrow.fillAmount = 1;

            m_goPanelTipNormal.SetActive(false);
            m_goPanelTipFull.SetActive(true);
        }

        ClearItemList();
        m_liScriptItemModel.Clear();
        // Builds nCount + 1 rows, indices 0 through nCount; row i gets true for i <= iCurVip, so
        // at level 2 rows 0, 1 and 2 get true.
        for (int i = 0; i <= tagVip2ExperienceList.nCount; i++)
        {
            GameObject obj = Instantiate<GameObject>(m_goItemModel);
            // SetParent keeps the world transform by default, so scale and local z are reset to
            // fit the clone into the content layout.
            obj.transform.SetParent(m_goItemModel.transform.parent);
            obj.GetComponent<RectTransform>().localScale = Vector3.one;
            Vector3 pos = obj.transform.localPosition;
            pos.z = 0.0f;
            obj.transform.localPosition = pos;
            obj.SetActive(true);

            m_liItemModel.Add(obj);

            UIGameItemCannonModel script = obj.GetComponent<UIGameItemCannonModel>();
            m_liScriptItemModel.Add(script);

            // Each row reports its id through this callback, which forwards it to
            // ItemClickCallBack.
            script.Set(i, tagVip2ExperienceList.nExperience[i].ToString(), i <= iCurVip, (nID) => { ItemClickCallBack(nID); }); 
            SetItemList();
        }
    }

    public void SetItemList()
    {
        // Reads the local player's cannon model from the player table keyed by seat; each row
        // decides its own highlight from this value.
        int nCurModel = GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].GetCannonModel();

        if(m_liScriptItemModel != null)
        {
            foreach(UIGameItemCannonModel itemCannon in m_liScriptItemModel)
            {
                if(itemCannon)
                {
                    itemCannon.SetSelect(nCurModel);
                }
            }
        }
    }

   

    private void ItemClickCallBack(int iItemID)
    {
        // Clicks less than m_fClickCD apart are dropped: a click at 1.0 s is taken, one at 1.2 s
        // is ignored, and one at 1.35 s is taken.
        if(Time.time - m_fLastClickTime < m_fClickCD)
        { return; }
        m_fLastClickTime = Time.time;

        DataeyeStatistic.Record("游戏-切炮-vip" + iItemID);
        GameLogic.instance.ClientChangeCannonLevel(iItemID);
    }

    private void ClearItemList()
    {
        if (m_liItemModel != null)
        {
            foreach(GameObject obj in m_liItemModel)
            {
                // Unity's bool check skips entries already destroyed elsewhere.
                if(obj)
                {
                    Destroy(obj);
                }
            }
            m_liItemModel.Clear();
        }
    }


    private void SetVip(string sVipOrder, Image image)
    {
        // Sprites are keyed by the level as a string; a missing key leaves the image's current
        // sprite unchanged.
        if (AssetsLoadCtr.s_dtyVipSp.ContainsKey(sVipOrder))
        {
            image.sprite = AssetsLoadCtr.s_dtyVipSp[sVipOrder];
        }
    }
}
