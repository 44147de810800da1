/*
 * Builds and runs the backpack panel: a profile header (head image, nickname, ID), game-level and
 * VIP progress bars, gold and diamond counts drawn as sprite digits, a grid of prop items, and a
 * monthly-card section with a live countdown. Awake finds every widget by child path once and
 * routes all buttons to a single OnClick dispatcher. Each Show call refreshes every section from
 * DataStorage and GlobalUnits and rebuilds the prop grid from scratch. While a monthly card is
 * held, an InvokeRepeating loop calls TimeCheck every m_fRefreshSecond against m_DTVipEndTime.
 * Hide and expiry cancel the loop, and m_bCheckState records whether it is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GlobalDef;
using RENLADOR;

public class UIPanelPackage : UIPanelBase
{
    /// <summary>
    /// The first panel to wake becomes the shared instance, and later ones leave it unchanged.
    /// Other panels reach this one through it, for example the head button in UIPanelPersonInfo.
    /// </summary>
    public static UIPanelPackage instance;

    private const string TAG = "UIPanelPackage-> ";

    private Transform m_trSelfPanel;
    private Button m_btnExit;
    private Button m_btnBlack;

    private Button m_btnPayGold;
    private Button m_btnPayDiamond;
    private Image m_imgHead;
    private Text m_txNickName;
    private Text m_txUserID;
    private Button m_btnModifyName;

    private Image m_imgGameLevelProgress;
    private Text m_txGameLevel;
    private Text m_txGameExp;

    private Image m_imgVipProgress;
    private Image m_imgVipLevel;
    private Text m_txVipExp;
    private Button m_btnVipPrivilege;

    private ChildList m_CLGoldCount;
    private ChildList m_CLDiamondCount;

    private Transform m_trNoYueKa;
    private Transform m_trHaveYueKa;
    private Button m_btnShowYueKa;
    private GameObject m_goImageYueka;

    private Button m_btnYueKaTip;
    private Text m_txYueKaLeftTime;
    private Text m_txYueKaRewardList;

    /// <summary>
    /// True while the TimeCheck loop is scheduled. StartTimeCheck sets it and StopTimeCheck clears
    /// it. CheckYueKaData checks it so a repeated Show does not restart a loop that is already
    /// running.
    /// </summary>
    private bool m_bCheckState = false;
    /// <summary>
    /// Monthly-card expiry as a DateTime, converted from the server timestamp in CheckYueKaData.
    /// TimeCheck subtracts DateTime.Now from it on each tick.
    /// </summary>
    private DateTime m_DTVipEndTime;
    /// <summary>
    /// Threshold in seconds, one day. Below it the remaining time is shown as a formatted clock; at
    /// or above it, as whole days.
    /// </summary>
    private int m_nTotalSecondTip = 86400;

    private ScrollRect m_SRProp;
    private GameObject m_goPropItem;
    /// <summary>
    /// Interval in seconds between TimeCheck calls while a card is held.
    /// </summary>
    private float m_fRefreshSecond = 0.25f;

    private int m_iPropMaxPageCount = 12;       //一页最大道具个数
    private int m_iPropMaxLineCount = 4;       //一行最大道具个数

    /// <summary>
    /// Grid slots created by the last UpdatePropList. They are destroyed and replaced on each
    /// rebuild.
    /// </summary>
    private List<GameObject> m_liPropItemObj = new List<GameObject>();

    /// <summary>
    /// Maps a prop ID to its slot component so UpdatePropCount can change one count without a
    /// rebuild. It holds only props actually placed in the grid.
    /// </summary>
    private ArrangeDictionary<int, UIItemPackageProp> m_dtyUIPropItem = new ArrangeDictionary<int, UIItemPackageProp>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // The root child is made active here while the inner panel is hidden just below, so
        // visibility is left to UIPanelBase rather than to this object.
        Transform trcommonScreen = base.transform.FindChild("PanelPackage");
        trcommonScreen.gameObject.SetActive(true);

        m_trSelfPanel = trcommonScreen.FindChild("PanelPackage");

        Transform trPanelContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trPanelContent, UIPanelBase.EmShowType.Shadow, DG.Tweening.Ease.Linear);
        // Starts hidden without animation; Show brings the panel up later.
        base.Hide(false);

        m_SRProp = trPanelContent.FindChild("ScrollViewProp").GetComponent<ScrollRect>();
        m_goPropItem = m_SRProp.content.FindChild("Item").gameObject;
        // The template stays inactive and is only cloned, so it never appears as a grid cell
        // itself.
        m_goPropItem.SetActive(false);

        m_btnExit = trPanelContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trPanelContent.FindChild("ButtonBlack").GetComponent<Button>();

        Transform trPanelPerson = trPanelContent.FindChild("PanelPerson");
        m_btnModifyName = trPanelPerson.FindChild("ButtonModifyName").GetComponent<Button>();
        m_imgHead = trPanelPerson.FindChild("ImageHead").GetComponent<Image>();
        m_txNickName = trPanelPerson.FindChild("TextNickName").GetComponent<Text>();
        m_txUserID = trPanelPerson.FindChild("TextUserID").GetComponent<Text>();

        Transform trPanelGameLevel = trPanelContent.FindChild("PanelGameLevel");
        m_imgGameLevelProgress = trPanelGameLevel.FindChild("ImageProgress").GetComponent<Image>();
        m_txGameLevel = trPanelGameLevel.FindChild("TextLevel").GetComponent<Text>();
        m_txGameExp = trPanelGameLevel.FindChild("TextExp").GetComponent<Text>();

        Transform trPanelVipLevel = trPanelContent.FindChild("PanelVipLevel");
        m_imgVipProgress = trPanelVipLevel.FindChild("ImageProgress").GetComponent<Image>();
        m_txVipExp = trPanelVipLevel.FindChild("TextExp").GetComponent<Text>();
        m_imgVipLevel = trPanelVipLevel.FindChild("ImageVIPLevel").GetComponent<Image>();
        m_btnVipPrivilege = trPanelContent.FindChild("ButtonVipPrivilege").GetComponent<Button>();

        Transform trPanelGold = trPanelContent.FindChild("PanelGold");
        m_btnPayGold = trPanelGold.FindChild("ButtonPayGold").GetComponent<Button>();
        m_CLGoldCount = Util.AddChildListComponent(trPanelGold.FindChild("PanelGoldCount").gameObject);

        Transform trPanelDiamond = trPanelContent.FindChild("PanelDiamond");
        m_btnPayDiamond = trPanelDiamond.FindChild("ButtonPayDiamond").GetComponent<Button>();
        m_CLDiamondCount = Util.AddChildListComponent(trPanelDiamond.FindChild("PanelDiamondCount").gameObject);

        Transform trPanelYueKaGuiZu = trPanelContent.FindChild("PanelYueKaGuiZu");
        m_trNoYueKa = trPanelYueKaGuiZu.FindChild("PanelNoYueKa");
        m_btnShowYueKa = m_trNoYueKa.FindChild("ButtonShowYueKa").GetComponent<Button>();
        m_goImageYueka = m_trNoYueKa.FindChild("ImageShowYueKa").gameObject;
        m_trHaveYueKa = trPanelYueKaGuiZu.FindChild("PanelHaveYueKa");
        m_btnYueKaTip = m_trHaveYueKa.FindChild("ButtonTip").GetComponent<Button>();
        m_txYueKaLeftTime = m_trHaveYueKa.FindChild("TextLeftTime").GetComponent<Text>();
        m_txYueKaRewardList = m_trHaveYueKa.FindChild("TextRewardList").GetComponent<Text>();


        // Each delegate captures its own button, so OnClick can tell which one fired by comparing
        // references.
        m_btnExit.onClick.AddListener(delegate { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(delegate { OnClick(m_btnBlack); });
        m_btnPayGold.onClick.AddListener(delegate { OnClick(m_btnPayGold); });
        m_btnPayDiamond.onClick.AddListener(delegate { OnClick(m_btnPayDiamond); });
        m_btnModifyName.onClick.AddListener(delegate { OnClick(m_btnModifyName); });
        m_btnVipPrivilege.onClick.AddListener(delegate { OnClick(m_btnVipPrivilege); });

        m_btnShowYueKa.onClick.AddListener(delegate { OnClick(m_btnShowYueKa); });
        m_btnYueKaTip.onClick.AddListener(delegate { OnClick(m_btnYueKaTip); });

        // Initial state of the no-card section: the button is visible and the image is hidden.
        m_btnShowYueKa.gameObject.SetActive(true);
        m_goImageYueka.SetActive(false);

    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        // The exit and background buttons both close the panel with animation. The overridden Hide
        // also stops the monthly-card countdown.
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            base.Hide(true);
            return;
        }
        else if (btn == m_btnPayGold)
        {
            DataeyeStatistic.Record("大厅-背包-加鱼币");
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, true);
        }
        else if (btn == m_btnPayDiamond)
        {
            DataeyeStatistic.Record("大厅-背包-加云钻");
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond, true);
        }
        else if (btn == m_btnModifyName)
        {
        }
        else if (btn == m_btnVipPrivilege)
        {
            DataeyeStatistic.Record("大厅-背包-vip");
            UIPanelVip2.instance.Show();

        }
        else if (btn == m_btnShowYueKa)
        {
            DataeyeStatistic.Record("大厅-背包-月卡");
            UIPanelYueKaGuiZu.instance.Show();
        }
        else if(btn==m_btnYueKaTip)
        {
            DataeyeStatistic.Record("大厅-背包-月卡提示");
            UIPanelYueKaGuiZu.instance.Show();
        }
    }

    public override void Show()
    {
        // base.Show runs only when the panel is not already visible, but every section below
        // refreshes on each call. Calling Show on an open panel therefore acts as a refresh.
        if (!ShowState)
        {
            base.Show();
        }

        UpdatePersonInfo();
        UpdateVipLevel();
        UpdateGoldCount();
        UpdateDiamondCount();
        UpdateGameLevel();

        UpdatePropList();
        CheckYueKaData();

        DataeyeStatistic.Record("大厅-背包-显示");
    }

    public override void Hide(bool bHasAni = true)
    {
        base.Hide(bHasAni);

        // Cancels the TimeCheck loop so it stops updating while hidden. The next Show restarts it
        // if a card is still held.
        StopTimeCheck();
    }

    /// <summary>
    /// 更新道具列表
    /// </summary>
    public void UpdatePropList()
    {
        ArrangeDictionary<int, tagPropItem> dtyPropData = DataStorage.PropItemDty;
        ArrangeDictionary<int, tagUserPropItem> dtyUserPropData = DataStorage.UserPropItemDty;

        int nPropItemCount = dtyPropData.Count;

        // Slot count is at least one page of 12, otherwise rounded up to whole rows of 4. For 13
        // props: 4 * ((13 - 1) / 4 + 1) = 4 * 4 = 16 slots. For 20 props: 4 * (19 / 4 + 1) = 20.
        // Slots beyond the number of props stay as empty cells.
        int nNeedCreateCount = nPropItemCount <= m_iPropMaxPageCount ? m_iPropMaxPageCount : m_iPropMaxLineCount * ((nPropItemCount - 1) / m_iPropMaxLineCount + 1);

        // The null check skips objects already destroyed elsewhere. Destroy takes effect at the
        // end of the frame, so old and new slots briefly share the same parent.
        foreach (GameObject obj in m_liPropItemObj)
        {
            if (obj)
            {
                GameObject.Destroy(obj);
            }
        }
        m_liPropItemObj.Clear();

        for (int i = 0; i < nNeedCreateCount; i++)
        {
            GameObject goNewItem = GameObject.Instantiate<GameObject>(m_goPropItem);
            // Clones go under the template's parent, the scroll content, so its layout positions
            // them. Scale is reset to one after reparenting.
            goNewItem.transform.SetParent(m_goPropItem.transform.parent);
            goNewItem.transform.GetComponent<RectTransform>().localScale = Vector3.one;
            goNewItem.SetActive(true);
            m_liPropItemObj.Add(goNewItem);
        }

        m_dtyUIPropItem.Clear();
        int index = 0;
        foreach (tagPropItem prop in dtyPropData.Values)
        {
            // When Constant.s_bCancelRedPacket is set, prop ID 17 is left out of both the grid and
            // m_dtyUIPropItem. index stays dense, and the slot counted for that prop stays empty
            // at the end.
            if (Constant.s_bCancelRedPacket&&prop.dwPropID == 17)
            {
                continue;
            }
            // Props the user does not own are still listed, with a count of 0.
            int nPropCount = (int)(dtyUserPropData.ContainsKey((int)prop.dwPropID) ? dtyUserPropData[(int)prop.dwPropID].dwPropCount : 0);
            UIItemPackageProp item = Util.AddAnyComponent<UIItemPackageProp>(m_liPropItemObj[index]);
            // index is both the slot position and the value handed to the item. Clicks come back
            // through PropItemOnClickCallBack.
            item.Set(index, prop, nPropCount, PropItemOnClickCallBack);
            m_dtyUIPropItem.Add((int)prop.dwPropID, item);
            index++;
        }
    }

    public void UpdatePropCount(int nPropID, int nPropCount, bool bReset)
    {
        // Does nothing while hidden or when the prop has no slot, such as a skipped ID 17. The
        // next Show rebuilds everything from DataStorage anyway.
        if (ShowState && m_dtyUIPropItem.ContainsKey(nPropID))
        {
            m_dtyUIPropItem[nPropID].UpdateCount(nPropCount, bReset);
        }
    }

    private void PropItemOnClickCallBack(int iItemID, int iPropID)
    {
        // An owned prop opens the info panel with its user record and true. An unowned prop gets a
        // default tagUserPropItem and false. IDs missing from the prop table do nothing.
        if (DataStorage.PropItemDty.ContainsKey(iPropID))
        {
            if (DataStorage.UserPropItemDty.ContainsKey(iPropID))
            {
                UIPanelPropInfo.instance.Show(DataStorage.PropItemDty[iPropID], DataStorage.UserPropItemDty[iPropID], true);
            }
            else
            {
                UIPanelPropInfo.instance.Show(DataStorage.PropItemDty[iPropID], new tagUserPropItem(), false);
            }
        }
    }

    /// <summary>
    /// 更新个人信息
    /// </summary>
    public void UpdatePersonInfo()
    {
        string strHeadKey = GlobalUnits.s_gUserData.wFaceID.ToString();
        // The head sprite is looked up in the loaded head-image dictionary, keyed by the face ID
        // as a string.
        Util.MatchingSpriteFromDty(m_imgHead, strHeadKey, AssetsLoadCtr.s_dtyHeadImgSp, false);

        m_txNickName.text = GlobalUnits.s_gUserData.szNickName;
        m_txUserID.text = "ID:" + GlobalUnits.s_gUserData.dwGameID;
    }

    /// <summary>
    /// 更新游戏等级
    /// </summary>
    public void UpdateGameLevel()
    {
        m_txGameLevel.text = "Lv." + DataStorage.FishParamResult.nGameLevel.ToString();

        long nCurValue = DataStorage.FishParamResult.nExperience;
        long nMaxValue = DataStorage.FishParamResult.nUpValue;

        m_txGameExp.text = nCurValue + "/" + nMaxValue;

        // Fill is experience over the next-level requirement; for example, 50 / 200 gives 0.25. A
        // requirement of 0 or less shows a full bar instead of dividing by zero.
        float fFill = (nMaxValue > 0) ? (float)nCurValue / (float)nMaxValue : 1f;
        m_imgGameLevelProgress.fillAmount = fFill;
    }

    /// <summary>
    /// 更新VIP等级相关信息
    /// </summary>
    public void UpdateVipLevel()
    {
        CMD_Plaza.CMD_GP_Vip2_Experience_List data = DataStorage.VipExperience;
        CMD_Plaza.CMD_GP_Fish_Param_Result dataUser = DataStorage.FishParamResult;

        int nVipLevel = dataUser.nVipOrder;
        Util.MatchingSpriteFromDty(m_imgVipLevel, nVipLevel.ToString(), AssetsLoadCtr.s_dtyVipSp, false);

        // nExperience holds one requirement per level, indexed by the current VIP level. Below the
        // top level, for example level 3 with nCount 10, progress is nVip2Experience /
        // nExperience[3].
        if (nVipLevel < data.nCount)
        {
            if (data.nCount > nVipLevel)
            {
                int nUpValue = data.nExperience[nVipLevel];
                float fFill = nUpValue > 0 ? (float)dataUser.nVip2Experience / (float)nUpValue : 1.0f;

                m_imgVipProgress.fillAmount = fFill;
                m_txVipExp.text = dataUser.nVip2Experience.ToString() + "/" + nUpValue.ToString();
            }
        }
        else if (nVipLevel > 0 && nVipLevel == data.nCount)
        {
            int nUpValue = data.nExperience[nVipLevel - 1];
            m_imgVipProgress.fillAmount = 1.0f;
            m_txVipExp.text = nUpValue.ToString() + "/" + nUpValue.ToString();
        }
    }

    /// <summary>
    /// 更新金币数量
    /// </summary>
    public void UpdateGoldCount()
    {
        // The count is drawn as sprite digits from the room-gold number set. The diamond count
        // below uses the same sprite set.
        m_CLGoldCount.SetList(GlobalUnits.s_gUserData.lGameGold.ToString(), AssetsLoadCtr.s_dtyRoomGoldNumSp);
    }

    /// <summary>
    /// 更新钻石数量
    /// </summary>
    public void UpdateDiamondCount()
    {
        m_CLDiamondCount.SetList(GlobalUnits.s_gUserData.lDiamond.ToString(), AssetsLoadCtr.s_dtyRoomGoldNumSp);
    }

    /// <summary>
    /// 同时更新鱼币、钻石数量
    /// </summary>
    public void UpdateGoldAndDiamondNum()
    {
        // Refreshes only while visible; Show redraws both counts when the panel opens.
        if (ShowState)
        {
            UpdateGoldCount();
            UpdateDiamondCount();
        }
    }


    /// <summary>
    /// 月卡相关数据
    /// </summary>
    private void CheckYueKaData()
    {
        // nVipMonth is the held card's ID, where 0 or less means no card. Viptime is the card's
        // end as a timestamp, which TimeUtil converts to a DateTime.
        int nUserYueKaID = DataStorage.FishParamResult.nVipMonth;
        double dUserYueKaEndTime = DataStorage.FishParamResult.Viptime;

        if (nUserYueKaID > 0)//有月卡
        {
            SetYueKaRewaidItem();
            // The end time is updated even when the loop is already running, so a renewed card is
            // picked up on the next tick.
            m_DTVipEndTime = TimeUtil.TimeStampToDateTime((long)dUserYueKaEndTime);

            if (!m_bCheckState)
            {
                // Starts the loop only if it is not already running. The first TimeCheck runs
                // immediately (delay 0), and that call switches the panels to the have-card state.
                StartTimeCheck(m_fRefreshSecond);
            }
        }
        else
        {
            ShowNoYueKa();//无月卡
        }
    }


    private void SetYueKaRewaidItem()
    {
        int nUserYueKaID = DataStorage.FishParamResult.nVipMonth;
        ArrangeDictionary<int, CMD_Plaza.CMD_GP_VipMonthRewardConfig> dicYueKaConfig = DataStorage.VipMonthRewardConfigDty;

        // An ID missing from the reward config returns early, so the reward text from any earlier
        // call stays as it was.
        if (!dicYueKaConfig.ContainsKey(nUserYueKaID))
        {
            return;
        }

        CMD_Plaza.CMD_GP_VipMonthRewardConfig config = dicYueKaConfig[nUserYueKaID];

        string strShowInfo = string.Empty;

        // Walks wCount entries but never past the PropItem array length. IDs 0 and 1 get fixed
        // gold and diamond labels, other IDs take their name and unit from the prop table, and IDs
        // found in neither are skipped. Each entry adds one line of name, count and "/天".
        for (int i = 0; i < config.wCount; i++)
        {
            if (i < config.PropItem.Length)
            {
                tagPropItemInfo propItem = config.PropItem[i];

                if (propItem.dwPropID==0)
                {
                    strShowInfo += "鱼币 " + propItem.dwCount +  "个/天\n";
                }
                else if (propItem.dwPropID == 1)
                {
                    strShowInfo += "云钻 " + propItem.dwCount + "个/天\n";
                }
                else if (DataStorage.PropItemDty.ContainsKey((int)propItem.dwPropID))
                {
                    tagPropItem item = DataStorage.PropItemDty[(int)propItem.dwPropID];
                    strShowInfo += DataConvert.ByteToString(item.szName, true) + " " + propItem.dwCount + DataConvert.ByteToString(item.szUnitName, true) + "/天" + "\n";
                }
            }
        }
        // Removes the final newline so the text has no blank last line; for example, "A\nB\n"
        // becomes "A\nB".
        if (strShowInfo.EndsWith("\n"))
        {
            strShowInfo = strShowInfo.Substring(0, strShowInfo.LastIndexOf("\n"));
        }

        m_txYueKaRewardList.text = strShowInfo;
    }

    private void ShowNoYueKa()
    {
        m_trNoYueKa.gameObject.SetActive(true);
        m_trHaveYueKa.gameObject.SetActive(false);
    }

    private void ShowHaveYueKa(TimeSpan TSLeft)
    {
        m_trNoYueKa.gameObject.SetActive(false);
        m_trHaveYueKa.gameObject.SetActive(true);

        // Under a day, for example 3600 s, shows the clock string from TimeUtil.SecondToStrTime.
        // From a day up, for example 90000 s, shows TSLeft.Days (here 1) followed by " 天",
        // dropping the partial day.
        if (TSLeft.TotalSeconds < m_nTotalSecondTip)
        {
            m_txYueKaLeftTime.text = TimeUtil.SecondToStrTime((int)TSLeft.TotalSeconds);
        }
        else
        {
            m_txYueKaLeftTime.text = TSLeft.Days + " 天";
        }
    }

    private void TimeCheck()
    {
        // Remaining time until expiry, recomputed on every tick.
        TimeSpan ts = m_DTVipEndTime.Subtract(DateTime.Now);
        double dLeftTotalSecond = ts.TotalSeconds;

        // After expiry the loop stops, and the panels keep whatever was last shown until the next
        // Show runs CheckYueKaData.
        if (dLeftTotalSecond < 0)
        {
            StopTimeCheck();
        }
        else
        {
            ShowHaveYueKa(ts);
        }
    }

    private void StartTimeCheck(float fTimeDelta)
    {
        // Cancelling first keeps a second repeating schedule from stacking on the first.
        // InvokeRepeating finds TimeCheck by name, so renaming that method stops the loop without
        // any error.
        CancelInvoke("TimeCheck");
        m_bCheckState = true;
        InvokeRepeating("TimeCheck", 0f, fTimeDelta);
    }

    private void StopTimeCheck()
    {
        CancelInvoke("TimeCheck");
        m_bCheckState = false;
    }
}
