/*
 * Shows leaderboards in a lobby panel, with one scroll list and one tab button for each ranking
 * type found in the hierarchy. Choosing a tab, or opening the panel, runs OnBtnClickCallBack,
 * which shows that type's list and, the first time, fills it through ShowRank. ShowRank takes
 * entries in pages of up to ten from the shared DataStorage.TotalRankingList; when that cache has
 * nothing at the start index, it sends a throttled server request instead. Scrolling to the end
 * loads the next page, and UpdateList appends a page once data is in the cache. The per-type shown
 * counts double as the next start index, so rows must be appended in order and cleared together
 * with the cache in ClearAllData.
 */
using System.Collections.Generic;
using static CMD_Plaza;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPanelRankingList : UIPanelBase
{
    private const string TAG = "UIPanelRankingList-> ";

    public static UIPanelRankingList instance;

    private Transform m_trSelfPanel;

    private Button m_btnExit;
    private Button m_btnBlack;

    /// <summary>
    /// Tab selected on the first show; after that, ShowByType keeps m_emCurShowTopType on the last
    /// shown tab, so reopening the panel returns to it.
    /// </summary>
    private enTopType m_emDefultTopType = enTopType.enTop_Gold;
    private enTopType m_emCurShowTopType = enTopType.enTop_Gold;

    //记录某榜单最后发送获取的时间
    private float m_fLastSendGetTime = 0.0f;
    //发送消息的CD
    private float m_fSendGetCD = 1.0f;
    //记录最后发送的类型
    private enTopType m_enLastSendTopType = enTopType.enTop_Warhead;

    //显示的人数
    private Dictionary<enTopType, int> m_dtyCurShowCount = new Dictionary<enTopType, int>();

    /// <summary>
    /// Per type, the hidden first child of the scroll content, used as the template that every rank
    /// row is cloned from and parented next to.
    /// </summary>
    private Dictionary<enTopType, GameObject> m_dtyGameObjItemModel = new Dictionary<enTopType, GameObject>();
    private Dictionary<enTopType, UIItemRankingBtn> m_dtyUIItemRankingBtn = new Dictionary<enTopType, UIItemRankingBtn>();
    private Dictionary<enTopType, GameObject> m_dtyScrollRectGameObj = new Dictionary<enTopType, GameObject>();

    /// <summary>
    /// Every cloned row of every type, kept so ClearAllData can destroy them all at once.
    /// </summary>
    private List<GameObject> m_liAllGameObj = new List<GameObject>();

    void Awake()
    {
        if (instance == null) { instance = this; }

        m_trSelfPanel = transform.FindChild("PanelRankingList");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");

        //---指定面板Content，赋予显示、隐藏效果
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Shadow, DG.Tweening.Ease.Linear);
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();

        // Index i is cast to enTopType below, so ScrollView_i and Button_i line up with enum
        // values only while those values run 0, 1, 2 without gaps; a missing child is skipped,
        // leaving that type out of the dictionaries.
        int nTopTypeCount = Enum.GetNames(typeof(enTopType)).GetLength(0);
        //显示列表
        Transform trPanelScrollViewList = trContent.FindChild("PanelScrollViewList");
        for (int i = 0; i < nTopTypeCount; i++)
        {
            Transform tr = trPanelScrollViewList.FindChild("ScrollView_" + i);
            if (tr == null) { continue; }
            enTopType emType = (enTopType)i;
            GameObject go = tr.gameObject;
            go.AddAnyComponent<UIRankingScrollValueChange>().SetTag(emType).SetScrollUpDownEndCallBack(null, (enTone) => { OnScrollToEnd(enTone); });
            m_dtyScrollRectGameObj.Add(emType, go);

            // The first child of each content is the row template; it is hidden so it never shows
            // as a rank itself.
            GameObject goItemModel = go.GetComponent<ScrollRect>().content.GetChild(0).gameObject;
            goItemModel.SetActive(false);
            m_dtyGameObjItemModel.Add(emType, goItemModel);
        }

        //Button列表
        Transform trPanelBtnList = trContent.FindChild("PanelBtnList");
        for (int i = 0; i < nTopTypeCount; i++)
        {
            Transform tr = trPanelBtnList.FindChild("Button_" + i);
            if (tr == null) { continue; }
            enTopType emType = (enTopType)i;
            GameObject go = tr.gameObject;
            UIItemRankingBtn scriptUIItemRankingBtn = go.AddAnyComponent<UIItemRankingBtn>();
            scriptUIItemRankingBtn.Set(emType, (enTone) => { OnBtnClickCallBack(enTone); });
            m_dtyUIItemRankingBtn.Add(emType, scriptUIItemRankingBtn);
        }
        //---面板中各个元素的添加点击事件
        m_btnExit.onClick.AddListener(delegate { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(delegate { OnClick(m_btnBlack); });

        // The panel starts hidden; Show opens it and selects the current tab.
        Hide(false);

        m_emCurShowTopType = m_emDefultTopType;

        m_liAllGameObj.Clear();
    }
    void Start()
    {
    }

    /// <summary> 按钮的点击回调 </summary>
    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide(true);
        }
    }

    /// <summary> 按钮的点击回调 </summary>
    private void OnBtnClickCallBack(enTopType enTopType)
    {
        // The chosen tab gets SetClickState(false) and every other tab gets true.
        foreach (var pair in m_dtyUIItemRankingBtn) { pair.Value.SetClickState(enTopType != pair.Key); }
        foreach (var pair in m_dtyScrollRectGameObj)
        {
            pair.Value.SetActive(pair.Key == enTopType);
            if (pair.Key == enTopType)
            {
                ShowByType(enTopType);
                if (enTopType == enTopType.enTop_Gold)
                {
                    DataeyeStatistic.Record("大厅-排行-鱼币");
                }
                else if (enTopType == enTopType.enTop_Exp)
                {
                    DataeyeStatistic.Record("大厅-排行-经验");
                }
                else if (enTopType == enTopType.enTop_Warhead)
                {
                    DataeyeStatistic.Record("大厅-排行-鱼雷");
                }
            }
        }
    }

    /// <summary> 滚动至底部的回调 </summary>
    private void OnScrollToEnd(enTopType enTopType)
    {
        int nCount = 0;
        if (m_dtyCurShowCount.ContainsKey(enTopType)) { nCount = m_dtyCurShowCount[enTopType]; }
        // Loads another page only while fewer than 50 rows are shown for this type; since the next
        // start index is the count, a count of 40 fetches ranks 41 to 50 and stops further
        // loading, while a partial count such as 45 can still pull one more page past 50.
        if (nCount < 50)
        {
            ShowRank(enTopType, nCount);
        }
    }

    /// <summary>
    /// 获得本地的数据
    /// </summary>
    public bool GetRankingData(enTopType enTopType, int nStartIndex, ref List<tagTopInfo> liTakeOutTopInfo)
    {
        // The out list is always replaced, so callers get an empty list on failure. The method
        // returns true only when the cache has the type and holds more entries than the start
        // index, and then it copies at most ten from there. Example: with 23 cached entries, start
        // 20 gives three entries and true, and start 23 gives false.
        liTakeOutTopInfo = new List<tagTopInfo>();
        if (DataStorage.TotalRankingList.ContainsKey(enTopType))
        {
            List<tagTopInfo> liTopInfo = DataStorage.TotalRankingList[enTopType];
            if (liTopInfo.Count > nStartIndex)
            {
                for (int i = nStartIndex; i < liTopInfo.Count && liTakeOutTopInfo.Count < 10; i++)
                {
                    liTakeOutTopInfo.Add(liTopInfo[i]);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 发消息获取排行
    /// </summary>
    private void SendGetData(enTopType enTopType, int nStartIndex)
    {
        // A request for the same type within m_fSendGetCD seconds of the last one is dropped; a
        // different type always goes through and becomes the new throttled type. The start index
        // is narrowed to ushort for the message.
        if (m_enLastSendTopType == enTopType && Time.time - m_fLastSendGetTime < m_fSendGetCD)
        {
            return;
        }
        m_enLastSendTopType = enTopType;
        m_fLastSendGetTime = Time.time;

        MsgHallDeal.instance.SendGetRankingList(enTopType, (ushort)nStartIndex);
    }

    public override void Show()
    {
        base.Show();
        DataeyeStatistic.Record("大厅-排行-显示");
        //显示当前页面的所有的
        OnBtnClickCallBack(m_emCurShowTopType);
    }

    /// <summary>
    /// 根据排行榜类型显示
    /// </summary>
    private void ShowByType(enTopType enTopType)
    {
        m_emCurShowTopType = enTopType;

        // A type that already has rows keeps them and only an empty type loads its first page, so
        // switching tabs does not duplicate rows.
        if (m_dtyCurShowCount.ContainsKey(enTopType) && m_dtyCurShowCount[enTopType] > 0) { return; }

        ShowRank(enTopType, 0);
    }

    /// <summary>
    /// 显示排行
    /// </summary>
    /// <param name="enTopType">排行类型</param>
    /// <param name="nStartIndex">起始位置</param>
    private void ShowRank(enTopType enTopType, int nStartIndex)
    {
        List<tagTopInfo> liTopInfo = new List<tagTopInfo>();
        // Uses cached entries when present; otherwise it asks the server, and nothing is drawn
        // until UpdateList is called with the data.
        if (GetRankingData(enTopType, nStartIndex, ref liTopInfo))
        {
            CreateGameObjItem(enTopType, nStartIndex, liTopInfo);
        }
        else
        {
            SendGetData(enTopType, nStartIndex);
        }
    }

    /// <summary>
    /// 创建对象，显示
    /// </summary>
    /// <param name="enTopType">排行存放类型</param>
    /// <param name="nStartIndex">起始index</param>
    /// <param name="liTopInfo">本次排行信息</param>
    private void CreateGameObjItem(enTopType enTopType, int nStartIndex, List<tagTopInfo> liTopInfo)
    {
        if (liTopInfo == null || liTopInfo.Count < 1) { return; }

        for (int i = 0; i < liTopInfo.Count; i++)
        {
            // Rank numbers are one-based: start index 10 with three entries gives ranks 11, 12 and
            // 13.
            CreateGameObjItem(enTopType, nStartIndex + i + 1, liTopInfo[i]);
        }
    }

    /// <summary>
    /// 创建对象，显示
    /// </summary>
    /// <param name="enTopTyp">排行存放类型</param>
    /// <param name="nRankId">排行</param>
    /// <param name="TopInfo">信息</param>
    private void CreateGameObjItem(enTopType enTopTyp, int nRankId, tagTopInfo TopInfo)
    {
        // A type without a template, that is with no matching scroll view, produces nothing.
        if (!m_dtyGameObjItemModel.ContainsKey(enTopTyp)) { return; }

        GameObject goUIItemRanking = GameObject.Instantiate(m_dtyGameObjItemModel[enTopTyp]);
        goUIItemRanking.transform.SetParent(m_dtyGameObjItemModel[enTopTyp].transform.parent);
        goUIItemRanking.transform.localScale = Vector3.one;
        goUIItemRanking.SetActive(true);

        m_liAllGameObj.Add(goUIItemRanking);

        // Only the experience, gold and warhead types get a row script that fills the clone; the
        // other types leave an empty active clone, which is still counted below.
        switch (enTopTyp)
        {
            case enTopType.enTop_Exp:
                {
                    UIItemRankingExp script = goUIItemRanking.AddAnyComponent<UIItemRankingExp>();
                    script.Set(nRankId, TopInfo);
                }
                break;
            case enTopType.enTop_Gold:
                {
                    UIItemRankingGold script = goUIItemRanking.AddAnyComponent<UIItemRankingGold>();
                    script.Set(nRankId, TopInfo);
                }
                break;
            case enTopType.enTop_Warhead:
                {
                    UIItemRankingYuLei script = goUIItemRanking.AddAnyComponent<UIItemRankingYuLei>();
                    script.Set(nRankId, TopInfo);
                }
                break;
            case enTopType.enTop_Pay:
                break;
            case enTopType.enTop_Diamond:
                break;
            case enTopType.enTop_Max:
                break;
            default:
                break;
        }

        // The count is the next start index for scrolling, so it must grow by exactly one per
        // created row.
        if (m_dtyCurShowCount.ContainsKey(enTopTyp)) { m_dtyCurShowCount[enTopTyp]++; }
        else { m_dtyCurShowCount.Add(enTopTyp, 1); }
    }

    /// <summary>
    /// 刷新排行
    /// </summary>
    /// <param name="uStartIndex">起始位置</param>
    public void UpdateList(enTopType enTopType, ushort uStartIndex)
    {
        // Same as the cached branch of ShowRank, but it never sends a request, so a start index
        // the cache cannot serve is ignored.
        List<tagTopInfo> liTopInfo = new List<tagTopInfo>();
        if (GetRankingData(enTopType, uStartIndex, ref liTopInfo))
        {
            CreateGameObjItem( enTopType, uStartIndex, liTopInfo);
        }
    }

    /// <summary> 退出游戏就清掉数据 </summary>
    public void ClearAllData()
    {
        // Rows already destroyed compare as false in Unity and are skipped.
        for (int i = 0; i < m_liAllGameObj.Count; i++)
        {
            if (m_liAllGameObj[i]) { Destroy(m_liAllGameObj[i]); }
        }
        m_liAllGameObj.Clear();
        m_dtyCurShowCount.Clear();
        // Clearing the shared cache together with the counts means the next ShowByType starts
        // again from index 0 and sends a fresh request.
        DataStorage.TotalRankingList.Clear();
    }
}
