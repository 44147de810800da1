/*
 * Runs the friends dialog, which has three tabs: friend list, friend applications and coin
 * applications. Each tab button is paired with a content panel by index. Awake caches the
 * hierarchy and hooks up the buttons. Show and the tab buttons both go through ShowPage, which
 * rebuilds a list from DataStorage only when DataStorage's need-update flag for that list is set.
 * The public Add and Remove methods apply single changes to the rows. The Update methods refresh
 * only while the panel is showing the matching tab. While bDeleteFriendState is set, friend
 * changes are not applied to the rows; instead the update flag is raised.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using RENLADOR;
using static GlobalDef;
using DG.Tweening;

public class UIPanelFriend : UIPanelBase
{
    const string TAG = "UIPanelFriend-> ";

    /// <summary>
    /// Set by the first instance to run Awake; any later instance returns from Awake at once.
    /// </summary>
    public static UIPanelFriend instance = null;

    Transform m_trSelfPanel;

    GameObject m_btnExit;
    GameObject m_btnBlack;



    #region 好友列表
    /// <summary>
    /// 好友
    /// </summary>
    public enum EmPageType
    {
        /// <summary>
        /// Enum values double as indexes into m_liUIItemFriendBtn and m_liContents (FriendList 0,
        /// FriendApply 1, GoldApply 2). Their order must therefore match the tab buttons under
        /// PanelButtonList and the panels added in Awake.
        /// </summary>
        FriendList, //好友列表
        FriendApply,//好友申请
        GoldApply,//鱼币申请
        /// <summary>
        /// None is the starting page, so the first ShowPage always counts as a page change and sets
        /// every tab button and panel.
        /// </summary>
        None = 9999,
    }
    /// <summary>
    /// 当前界面类型
    /// </summary>
    EmPageType m_emCurPageType = EmPageType.None;
    /// <summary>
    /// 好友列表
    /// </summary>
    GameObject m_goPanelFriendList;
    /// <summary>
    /// 没有好友界面
    /// </summary>
    GameObject m_goPanelNoFriend;

    GameObject m_btnNoFriendAdd;//添加好友

    /// <summary>
    /// 有好友界面
    /// </summary>
    GameObject m_goPanelHaveFriend;

    GameObject m_goPanelHaveFriendBtnAddAndDel;//添加与删除好友
    GameObject m_goPanelHaveFriendBtnDel;//取消与确定删除好友

    /// <summary>
    /// Hidden template row; CreateUIGameObj clones it next to itself under the scroll content.
    /// </summary>
    GameObject m_goItemFriend;

    GameObject m_btnHaveFriendDel;//删除好友
    GameObject m_btnHaveFriendAdd;//添加好友
    GameObject m_btnHaveFriendCancelDel;//删除好友-取消
    GameObject m_btnHaveFriendSureDel;//删除好友-确定
    #endregion

    #region 好友申请
    /// <summary>
    /// 好友申请
    /// </summary>
    GameObject m_goPanelFriendApply;

    GameObject m_goPanelNoFriendApply;
    GameObject m_btnNoFriendApplyAdd;//添加好友

    GameObject m_goPanelHaveFriendApply;

    GameObject m_goItemFriendApply;
    GameObject m_btnIgnoreAll;//全部忽略
    GameObject m_btnAgreeAll;//全部通过
    #endregion

    #region 鱼币申请
    /// <summary>
    /// 请求界面
    /// </summary>
    GameObject m_goPanelGoldApply;

    GameObject m_goPanelNoGoldApply;
    GameObject m_btnNoGoldApply;//没有鱼币请求时,点击无反应

    GameObject m_goPanelHaveGoldApply;
    GameObject m_goItemGoldApply;
    GameObject m_btnApplyGold;//申请鱼币
    #endregion

    GameObject m_btnFriendList;
    GameObject m_btnFriendApply;
    GameObject m_btnGoldApply;

    /// <summary>
    /// Tab buttons in child order of PanelButtonList. Index 1 is the friend-application tab, whose
    /// dot Show reads and ShowFriendApplyHaveNew sets.
    /// </summary>
    List<UIItemFriendBtn> m_liUIItemFriendBtn = new List<UIItemFriendBtn>();
    List<GameObject> m_liContents = new List<GameObject>();

    /// <summary>
    /// Friend rows keyed by dwUserID, while RemoveFriend and the delete confirmation match rows by
    /// each row's GameID.
    /// </summary>
    ArrangeDictionary<uint, UIItemFriendList> m_dtyUIItemFriendList = new ArrangeDictionary<uint, UIItemFriendList>();
    /// <summary>
    /// Application rows keyed by dwUserID.
    /// </summary>
    ArrangeDictionary<uint, UIItemFriendApply> m_dtyUIItemFriendApply = new ArrangeDictionary<uint, UIItemFriendApply>();
    List<UIItemGoldApply> m_liUIItemGoldApply = new List<UIItemGoldApply>();

    List<UIItemAddFriend> m_liRandFriend = new List<UIItemAddFriend>();

    /// <summary>
    /// 是否处于删除好友的状态
    /// </summary>
    bool bDeleteFriendState;

    /// <summary>
    /// Told whether the new-application dot is showing; stored by SetHaveNewCallBack and called
    /// from ShowFriendApplyHaveNew.
    /// </summary>
    System.Action<bool> AcHaveNewCallBack;

    void Awake()
    {
        if (instance != null)
            return;
        instance = this;

        Transform trFriend = transform.FindChild("PanelFriend");
        trFriend.gameObject.SetActive(true);
        m_trSelfPanel = trFriend.FindChild("PanelFriend");
        Transform trPanelContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trPanelContent, EmShowType.Shadow, Ease.Linear);

        // Starts hidden without animation before the remaining children are looked up.
        Hide(false);

        m_btnBlack = trPanelContent.FindChild("ButtonBlack").gameObject;
        m_btnExit = trPanelContent.FindChild("ButtonExit").gameObject;

        Transform trHaoYouPanel = trPanelContent.FindChild("PanelFriend");

        Transform trPanelFriendList = trHaoYouPanel.FindChild("PanelFriendList");
        // Panels go into m_liContents in the order friend list, friend application, coin
        // application, matching EmPageType.
        m_liContents.Add(trPanelFriendList.gameObject);

        m_goPanelNoFriend = trPanelFriendList.FindChild("PanelNoFriend").gameObject;
        m_btnNoFriendAdd = m_goPanelNoFriend.transform.FindChild("ButtonNoFriendAdd").gameObject;
        Transform trPanelHaveFriend = trPanelFriendList.FindChild("PanelHaveFriend");
        m_goPanelHaveFriend = trPanelHaveFriend.gameObject;
        m_goPanelHaveFriendBtnAddAndDel = trPanelHaveFriend.FindChild("PanelBtnAddAndDel").gameObject;
        m_goPanelHaveFriendBtnDel = trPanelHaveFriend.FindChild("PanelBtnDel").gameObject;
        m_goItemFriend = trPanelHaveFriend.FindChild("ScrollView").GetComponent<ScrollRect>().content.FindChild("Item").gameObject;
        // Templates stay inactive so that only their clones show as rows.
        m_goItemFriend.SetActive(false);

        m_btnHaveFriendDel = m_goPanelHaveFriendBtnAddAndDel.transform.FindChild("ButtonDelete").gameObject;
        m_btnHaveFriendAdd = m_goPanelHaveFriendBtnAddAndDel.transform.FindChild("ButtonAdd").gameObject;
        m_btnHaveFriendCancelDel = m_goPanelHaveFriendBtnDel.transform.FindChild("ButtonCancel").gameObject;
        m_btnHaveFriendSureDel = m_goPanelHaveFriendBtnDel.transform.FindChild("ButtonSure").gameObject;

        Transform trPanelFriendApply = trHaoYouPanel.FindChild("PanelFriendApply");
        m_liContents.Add(trPanelFriendApply.gameObject);

        m_goPanelNoFriendApply = trPanelFriendApply.FindChild("PanelNoFriendApply").gameObject;
        m_btnNoFriendApplyAdd = m_goPanelNoFriendApply.transform.FindChild("ButtonNoFriendApplyAdd").gameObject;
        Transform trPanelHaveFriendApply = trPanelFriendApply.FindChild("PanelHaveFriendApply");
        m_goPanelHaveFriendApply = trPanelHaveFriendApply.gameObject;
        m_goItemFriendApply = trPanelHaveFriendApply.FindChild("ScrollView").GetComponent<ScrollRect>().content.FindChild("Item").gameObject;
        m_goItemFriendApply.SetActive(false);
        m_btnIgnoreAll = trPanelHaveFriendApply.FindChild("ButtonIgnoreAll").gameObject;
        m_btnAgreeAll = trPanelHaveFriendApply.FindChild("ButtonAgreeAll").gameObject;

        Transform trPanelGoldApply = trHaoYouPanel.FindChild("PanelGoldApply");
        m_liContents.Add(trPanelGoldApply.gameObject);

        m_goPanelNoGoldApply = trPanelGoldApply.FindChild("PanelNoGoldApply").gameObject;
        m_btnNoGoldApply = m_goPanelNoGoldApply.transform.FindChild("ButtonNoGoldApply").gameObject;
        Transform trPanelHaveGoldApply = trPanelGoldApply.FindChild("PanelHaveGoldApply");
        m_goPanelHaveGoldApply = trPanelHaveGoldApply.gameObject;
        m_goItemGoldApply = trPanelHaveGoldApply.FindChild("ScrollView").GetComponent<ScrollRect>().content.FindChild("Item").gameObject;
        m_goItemGoldApply.SetActive(false);
        m_btnApplyGold = trPanelHaveGoldApply.FindChild("ButtonRequestGold").gameObject;

        Transform trPanelButtonList = trPanelContent.FindChild("PanelButtonList");
        int nBtnCount = trPanelButtonList.childCount;
        m_liUIItemFriendBtn.Clear();
        // Each tab button gets its child index as its ID, which BtnOnClickCallBack casts to
        // EmPageType.
        for (int n = 0; n < nBtnCount; n++)
        {
            UIItemFriendBtn ifb = Util.AddAnyComponent<UIItemFriendBtn>(trPanelButtonList.GetChild(n).gameObject);
            ifb.Set(n, BtnOnClickCallBack);
            ifb.SetShowDot(false);
            ifb.SetOpenState(false);
            m_liUIItemFriendBtn.Add(ifb);
        }

        CustomEventTrigger.Get(m_btnExit, 0).onClick += OnClick;
        CustomEventTrigger.Get(m_btnBlack, 0).onClick += OnClick;
        CustomEventTrigger.Get(m_btnNoFriendAdd, 0).onClick += OnClick;
        CustomEventTrigger.Get(m_btnHaveFriendDel, 0.5f).onClick += OnClick;
        CustomEventTrigger.Get(m_btnHaveFriendAdd, 0).onClick += OnClick;
        CustomEventTrigger.Get(m_btnHaveFriendCancelDel, 0).onClick += OnClick;
        CustomEventTrigger.Get(m_btnHaveFriendSureDel, 0.5f).onClick += OnClick;
        CustomEventTrigger.Get(m_btnNoFriendApplyAdd, 0).onClick += OnClick;
        CustomEventTrigger.Get(m_btnIgnoreAll, 0.5f).onClick += OnClick;
        CustomEventTrigger.Get(m_btnAgreeAll, 0.5f).onClick += OnClick;
        CustomEventTrigger.Get(m_btnNoGoldApply, 0).onClick += OnClick;
        CustomEventTrigger.Get(m_btnApplyGold, 0).onClick += OnClick;

        // Both flags start set so that the first visit to each tab builds its list.
        DataStorage.FriendListNeedUpdate = true;
        DataStorage.FriendApplyListNeedUpdate = true;

    }

    void OnClick(GameObject obj)
    {
        AudioCtr.instance.PlayKeySound();
        if (obj == m_btnExit || obj == m_btnBlack)
        {
            Hide(true);
        }
        else if (obj == m_btnNoFriendAdd || obj == m_btnHaveFriendAdd || obj == m_btnNoFriendApplyAdd)
        {
            UIPanelAddFriend.instance.Show();
        }
        else if (obj == m_btnHaveFriendDel)
        {
            OpenDeleteFriend(true);
            ShowBtnAddAndDel(false);
        } 
        else if (obj == m_btnHaveFriendCancelDel)
        {
            OpenDeleteFriend(false);
            ShowBtnAddAndDel(true);
        }
        else if (obj == m_btnHaveFriendSureDel)
        {
            ShowBtnAddAndDel(true);
            System.Collections.Generic.List<uint> li = new System.Collections.Generic.List<uint>();
            // Collects the GameIDs of checked rows before OpenDeleteFriend(false) leaves choose
            // mode, then sends one delete request per ID. The rows stay until RemoveFriend or a
            // rebuild removes them.
            for (int n = 0; n < m_dtyUIItemFriendList.Count; n++)
                if (m_dtyUIItemFriendList.Values[n].ChooseState)
                    li.Add(m_dtyUIItemFriendList.Values[n].GameID);
            OpenDeleteFriend(false);
            for (int n = 0; n < li.Count; n++)
                MsgHallDeal.instance.SendFriendDelete(li[n]);
        }
        else if (obj == m_btnIgnoreAll)
        {
            ReplyApply(false);
        }
        else if (obj == m_btnAgreeAll)
        {
            ReplyApply(true);
        }
        else if (obj == m_btnNoGoldApply)
        {

        }
        else if (obj == m_btnApplyGold)
        {

        }
    }

    public override void Show()
    {
        // Opens on the application tab when its button shows the new-application dot, otherwise on
        // the friend list. The check needs at least two tab buttons.
        if (m_liUIItemFriendBtn.Count >= 2 && m_liUIItemFriendBtn[1].DotShowState)
            ShowPage(EmPageType.FriendApply);
        else
            ShowPage(EmPageType.FriendList);
        base.Show();

        DataeyeStatistic.Record("大厅-好友-显示");
    }

    void ShowBtnAddAndDel(bool bShow)
    {
        // Swaps the add/delete bar for the cancel/confirm bar; showing the cancel/confirm bar is
        // what marks delete mode.
        m_goPanelHaveFriendBtnAddAndDel.SetActive(bShow);
        m_goPanelHaveFriendBtnDel.SetActive(!bShow);
        bDeleteFriendState = !bShow;
    }

    void BtnOnClickCallBack(int nItemID)
    {
        EmPageType emPageType;
        try
        {
            emPageType = (EmPageType)nItemID;
        }
        catch (System.Exception ex)
        {
            Debug.LogError("UIPanelFriend-> BtnOnClickCallBack:" + ex);
            return;
        }
        ShowPage(emPageType);
    }

    void ShowPage(EmPageType emPageType)
    {
        // Buttons and panels switch only on a real page change. The refresh below runs every time
        // but returns early unless DataStorage flags a change.
        if (m_emCurPageType != emPageType)
        {
            m_emCurPageType = emPageType;
            for (int n = 0; n < m_liUIItemFriendBtn.Count && n < m_liContents.Count; n++)
            {
                if (n == (int)emPageType)
                {
                    m_liUIItemFriendBtn[n].SetOpenState(true);
                    m_liContents[n].SetActive(true);
                }
                else
                {
                    m_liUIItemFriendBtn[n].SetOpenState(false);
                    m_liContents[n].SetActive(false);
                }
            }
        }
        switch (emPageType)
        {
            case EmPageType.FriendList:
                // Entering the friend list always resets to the add/delete bar with every choose
                // control closed.
                ShowFriendList();
                ShowBtnAddAndDel(true);
                OpenDeleteFriend(false);
                break;
            case EmPageType.FriendApply:
                // Viewing the application tab clears its new-application dot.
                ShowFriendApplyHaveNew(false);
                ShowFriendApply();
                break;
            case EmPageType.GoldApply:
                ShowGoldApply();
                break;
        }
    }

    /// <summary>
    /// 更新单个好友的赠送状态
    /// </summary>
    /// <param name="uUserID"></param>
    /// <param name="uSendCount"></param>
    public void UpdataFriendSendCount(uint uUserID, uint uSendCount)
    {
        // Scans every row for the user ID; with no match, nothing changes.
        for (int n = 0; n < m_dtyUIItemFriendList.Count; n++)
        {
            if (m_dtyUIItemFriendList.Keys[n] == uUserID)
                m_dtyUIItemFriendList.Values[n].SetSendState(uSendCount);
        }
    }

    public void UpdateFriendList()
    {
        // Skipped while choosing friends to delete, so the list isn't rebuilt under the selection.
        // The flag stays set for a later rebuild.
        if (ShowState && m_emCurPageType == EmPageType.FriendList && !bDeleteFriendState)
            ShowFriendList();
    }

    void ShowFriendList()
    {
        // Full rebuild: destroys every row, clears the map and creates one row per entry of
        // DataStorage.FriendListDty. The flag is cleared first, so a repeat call does nothing
        // until the flag is raised again.
        if (!DataStorage.FriendListNeedUpdate)
            return;
        DataStorage.FriendListNeedUpdate = false;
        for (int n = 0; n < m_dtyUIItemFriendList.Count; n++)
        {
            // Unity's object truth test skips rows whose GameObject is already destroyed.
            if (m_dtyUIItemFriendList.Values[n].gameObject)
                Destroy(m_dtyUIItemFriendList.Values[n].gameObject);
        }
        m_dtyUIItemFriendList.Clear();
        var dty = DataStorage.FriendListDty;
        for (int n = 0; n < dty.Count; n++)
        {
            UIItemFriendList uiFriend = Util.AddAnyComponent<UIItemFriendList>(CreateUIGameObj(m_goItemFriend));
            uiFriend.Set(dty.Values[n], OnFriendSendCallBack);
            m_dtyUIItemFriendList.Add(dty.Values[n].dwUserID, uiFriend);
        }

        CheckFriendCount();
    }

    void CheckFriendCount()
    {
        // Shows the empty panel when there are no rows and the list panel otherwise.
        if (m_dtyUIItemFriendList.Count == 0)
        {
            m_goPanelNoFriend.SetActive(true);
            m_goPanelHaveFriend.SetActive(false);
        }
        else
        {
            m_goPanelNoFriend.SetActive(false);
            m_goPanelHaveFriend.SetActive(true);
        }
    }

    /// <summary>
    /// 赠送鱼币
    /// </summary>
    /// <param name="uGameID"></param>
    void OnFriendSendCallBack(uint uGameID)
    {
        // A GameID of 0 sends nothing.
        if (uGameID > 0)
        {
            DataeyeStatistic.Record("大厅-好友-送鱼币");
            MsgHallDeal.instance.SendFreeGoldMail(uGameID);
        }
    }

    public void UpdateFriendApply()
    {
        if (ShowState && m_emCurPageType == EmPageType.FriendApply)
            ShowFriendApply();
    }

    void CheckFriendApplyCount()
    {
        if (m_dtyUIItemFriendApply.Count == 0)
        {
            m_goPanelNoFriendApply.SetActive(true);
            m_goPanelHaveFriendApply.SetActive(false);
        }
        else
        {
            m_goPanelNoFriendApply.SetActive(false);
            m_goPanelHaveFriendApply.SetActive(true);
        }
    }

    void ShowFriendApply()
    {
        if (!DataStorage.FriendApplyListNeedUpdate)
            return;
        DataStorage.FriendApplyListNeedUpdate = false;
        for (int n = 0; n < m_dtyUIItemFriendApply.Count; n++)
        {
            if (m_dtyUIItemFriendApply.Values[n].gameObject)
                Destroy(m_dtyUIItemFriendApply.Values[n].gameObject);
        }
        m_dtyUIItemFriendApply.Clear();
        var dty = DataStorage.FriendApplyDty;
        for (int n = 0; n < dty.Count; n++)
        {
            UIItemFriendApply uiFriendApply = Util.AddAnyComponent<UIItemFriendApply>(CreateUIGameObj(m_goItemFriendApply));
            uiFriendApply.Set(dty.Values[n], OnApplyClickCallBack);
            m_dtyUIItemFriendApply.Add(dty.Values[n].dwUserID, uiFriendApply);
        }

        CheckFriendApplyCount();
    }

    public void UpdateGoldApply()
    {
        if (ShowState && m_emCurPageType == EmPageType.GoldApply)
            ShowGoldApply();
    }

    void ShowGoldApply()
    {
        // This tab always shows its empty panel; no rows are built for it.
        m_goPanelNoGoldApply.SetActive(true);
        m_goPanelHaveGoldApply.SetActive(false);
    }

    GameObject CreateUIGameObj(GameObject goModel)
    {
        // Clones under the template's parent, resets scale to one and activates the clone, since
        // the template itself is inactive.
        GameObject go = Instantiate(goModel);
        go.transform.SetParent(goModel.transform.parent);
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        return go;
    }

    void OnApplyClickCallBack(uint uFriendID, bool bAgree)
    {
        // Agree sends operation code 2 and ignore sends 3; a single-row reply passes 1 as the last
        // argument.
        ushort wOperateCode = bAgree ? (ushort)2 : (ushort)3;
        MsgHallDeal.instance.SendFriendProving(uFriendID, wOperateCode, 1);
    }

    void ReplyApply(bool bAgree)
    {
        uint uGameID = 0;
        // Takes only the first pending application's dwGameID (0 when there are none) and sends a
        // single request with 2 as the last argument.
        for (int n = 0; n < DataStorage.FriendApplyDty.Count; n++)
        {
            uGameID = DataStorage.FriendApplyDty[DataStorage.FriendApplyDty.Keys[n]].dwGameID;
            break;
        }
        ushort wOperateCode = bAgree ? (ushort)2 : (ushort)3;
        MsgHallDeal.instance.SendFriendProving(uGameID, wOperateCode, 2);
    }

    void CreateRandFriendList(int nCount)
    {
        // Grows the pool with clones of the friend template up to nCount, or hides rows past
        // nCount. For example, 5 rows with nCount 3 hides rows 3 and 4. New clones stay inactive
        // like the template.
        if (m_liRandFriend.Count == nCount)
            return;
        if (m_liRandFriend.Count < nCount)
        {
            int nMaxN = nCount - m_liRandFriend.Count;
            for (int n = 0; n < nMaxN; n++)
            {
                GameObject goItem = Instantiate(m_goItemFriend);
                goItem.transform.localScale = Vector3.one;
                goItem.transform.SetParent(m_goItemFriend.transform.parent);
                UIItemAddFriend uiAddFriend = Util.AddAnyComponent<UIItemAddFriend>(goItem);
                m_liRandFriend.Add(uiAddFriend);
            }
        }
        else
        {
            for (int n = nCount; n < m_liRandFriend.Count; n++)
            {
                m_liRandFriend[n].gameObject.SetActive(false);
            }
        }
    }


    #region 添加或删除好友申请
    public void AddFriendApply(tagProvingInfo ProvingInfo)
    {
        // A second application from the same dwUserID is ignored.
        if (!m_dtyUIItemFriendApply.ContainsKey(ProvingInfo.dwUserID))
        {
            UIItemFriendApply uiFriendApply = Util.AddAnyComponent<UIItemFriendApply>(CreateUIGameObj(m_goItemFriendApply));
            uiFriendApply.Set(ProvingInfo, OnApplyClickCallBack);
            m_dtyUIItemFriendApply.Add(ProvingInfo.dwUserID, uiFriendApply);
        }
        // Only the change from zero to one row needs the empty panel swapped out.
        if (m_dtyUIItemFriendApply.Count == 1)
            CheckFriendApplyCount();
    }

    public void RemoveFriendApply(uint uUserID)
    {
        if (m_dtyUIItemFriendApply.ContainsKey(uUserID))
        {
            if (m_dtyUIItemFriendApply[uUserID].gameObject)
                Destroy(m_dtyUIItemFriendApply[uUserID].gameObject);
            m_dtyUIItemFriendApply.Remove(uUserID);
        }
        // Runs even when the ID was absent, so the panels always match the row count.
        CheckFriendApplyCount();
    }
    #endregion

    #region 添加或删除好友
    public void AddFriend(tagFriendInfo FriendInfo)
    {
        // While choosing rows to delete, the rows are left alone; the flag makes the next
        // ShowFriendList rebuild from DataStorage.
        if (bDeleteFriendState)
        {
            DataStorage.FriendListNeedUpdate = true;
            return;
        }
        if (!m_dtyUIItemFriendList.ContainsKey(FriendInfo.dwUserID))
        {
            UIItemFriendList uiFriend = Util.AddAnyComponent<UIItemFriendList>(CreateUIGameObj(m_goItemFriend));
            uiFriend.Set(FriendInfo, OnFriendSendCallBack);
            m_dtyUIItemFriendList.Add(FriendInfo.dwUserID, uiFriend);
        }
        if (m_dtyUIItemFriendList.Count == 1)
            CheckFriendCount();
    }

    public void RemoveFriend(uint uGameID)
    {
        if (bDeleteFriendState)
        {
            DataStorage.FriendListNeedUpdate = true;
            return;
        }
        // Matches by GameID and removes only the first match, breaking right away so the map isn't
        // walked after it changes.
        for (int n = 0; n < m_dtyUIItemFriendList.Count; n++)
        {
            if (m_dtyUIItemFriendList.Values[n].GameID == uGameID)
            {
                if (m_dtyUIItemFriendList.Values[n].gameObject)
                    Destroy(m_dtyUIItemFriendList.Values[n].gameObject);
                m_dtyUIItemFriendList.Remove(m_dtyUIItemFriendList.Keys[n]);
                break;
            }
        }
        CheckFriendCount();
    }
    #endregion

    void OpenDeleteFriend(bool bOpen)
    {
        // Opens or closes the choose control on every friend row.
        for (int n = 0; n < m_dtyUIItemFriendList.Count; n++)
        {
            m_dtyUIItemFriendList.Values[n].OpenChoose(bOpen);
        }
    }

    public void ShowFriendApplyHaveNew(bool bHaveNew)
    {
        // No dot is shown when the user is already on the application tab.
        if (bHaveNew && ShowState && m_emCurPageType == EmPageType.FriendApply)//如果当前就在申请界面
        {
            bHaveNew = false;
        }
        // The stored tip is cleared in every case, even when bHaveNew is true; from here on, the
        // dot and the callback carry the state.
        DataStorage.FriendApplyTip = false;
        // Nothing is shown or reported unless the second tab button exists.
        if (m_liUIItemFriendBtn.Count >= 2)
        {
            m_liUIItemFriendBtn[1].SetShowDot(bHaveNew);
            if (AcHaveNewCallBack != null)
                AcHaveNewCallBack(bHaveNew);
        }
    }

    public void SetHaveNewCallBack(System.Action<bool> AcHaveNewCallBack)
    {
        this.AcHaveNewCallBack = AcHaveNewCallBack;
        // Invoked at once with the stored tip, so the argument must not be null.
        AcHaveNewCallBack(DataStorage.FriendApplyTip);
    }


}
