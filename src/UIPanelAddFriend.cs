/*
 * Runs the add-friend panel: showing it or pressing change asks the server for random players, and
 * SetRandFriend fills a reusable pool of entries with at most eight of them. The search button
 * parses the typed id and sends a search request. Entries are cloned from a hidden template and
 * kept for reuse, so the pool only grows and extras are hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelAddFriend : UIPanelBase
{
    public static UIPanelAddFriend instance;
    Transform m_trSelfPanel;
    Button m_btnExit;
    Button m_btnSearch;
    Button m_btnChange;
    InputField m_inputID;
    GameObject m_goItemFriend;
    GridLayoutGroup m_GridLayoutGroup;

    int m_nMaxCount = 8;
    List<UIItemAddFriend> m_liRandFriend = new List<UIItemAddFriend>();

    void Awake()
    {
        // A later copy returns before any setup, leaving its fields unset; only the first copy
        // becomes the panel.
        if (instance != null) return;
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelFriend").FindChild("PanelAddFriend");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Shadow);
        Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnSearch = trContent.FindChild("ButtonSearch").GetComponent<Button>();
        m_btnChange = trContent.FindChild("ButtonChange").GetComponent<Button>();

        m_inputID = trContent.FindChild("InputFieldID").GetComponent<InputField>();

        Transform trPanelRecommendList = trContent.FindChild("PanelRecommendList");
        m_GridLayoutGroup = trPanelRecommendList.GetComponent<GridLayoutGroup>();
        m_goItemFriend = trPanelRecommendList.FindChild("Item").gameObject;
        m_goItemFriend.SetActive(false);

        CustomEventTrigger.Get(m_btnExit.gameObject, 0).onClick += OnClick;
        CustomEventTrigger.Get(m_btnSearch.gameObject, 0.5f).onClick += OnClick;
        CustomEventTrigger.Get(m_btnChange.gameObject, 0.5f).onClick += OnClick;
    }

    void OnClick(GameObject obj)
    {
        AudioCtr.instance.PlayKeySound();
        if (obj == m_btnExit.gameObject)
        {
            Hide(true);
            return;
        }
        if (obj == m_btnSearch.gameObject)
        {
            // Empty input does nothing; text that is not a valid unsigned 32-bit number, such as
            // "-5", "abc" or "4294967296", shows an invalid-id tip instead of sending.
            if (m_inputID.text.Length > 0)
            {
                uint uID = 0;
                try
                {
                    uID = uint.Parse(m_inputID.text);
                }
                catch (Exception)
                {
                    UIPublicSmallTip.instance.AddMsg("无效的玩家ID！", 0);
                    return;
                }
                MsgHallDeal.instance.SendSearchFriend(uID);
            }
            return;
        }
        if (obj == m_btnChange.gameObject)
        {
            GetRandFriend();
            return;
        }
    }

    public override void Show()
    {
        // The request is sent before the panel opens; entries change only when SetRandFriend is
        // called, so the previous ones show until then.
        GetRandFriend();
        base.Show();
    }

    void GetRandFriend()
    {
        //请求随机玩家
        MsgHallDeal.instance.SendRandFriend();
    }

    void CreateRandFriendList(int nCount)
    {
        // Only resizes the pool: growing clones the hidden template under the same parent,
        // shrinking hides entries from index nCount on but keeps them, so with 5 entries and
        // nCount 3 entries 3 and 4 are hidden.
        if (m_liRandFriend.Count == nCount) return;

        bool bCreate = false;
        if (m_liRandFriend.Count < nCount)
        {
            int nAdd = nCount - m_liRandFriend.Count;
            for (int i = 0; i < nAdd; i++)
            {
                //创建
                GameObject goItem = (GameObject)Instantiate(m_goItemFriend);
                // New clones start inactive because the template is inactive; SetRandFriend
                // activates the ones it fills.
                goItem.transform.SetParent(m_goItemFriend.transform.parent);
                goItem.transform.localScale = Vector3.one;

                UIItemAddFriend uiRandItem = Util.AddAnyComponent<UIItemAddFriend>(goItem);
                m_liRandFriend.Add(uiRandItem);
                bCreate = true;
            }
        }
        else
        {
            for (int i = nCount; i < m_liRandFriend.Count; i++)
            {
                m_liRandFriend[i].gameObject.SetActive(false);
            }
        }
    }

    void DisableGridLayoutGroup()
    {
        m_GridLayoutGroup.enabled = false;
    }

    public void SetRandFriend(CMD_Plaza.CMD_GP_RandFriendList FriendList)
    {
        // Caps the entries at m_nMaxCount: a list of 12 players fills 8 entries and the rest are
        // ignored.
        int nLoop = Mathf.Min(FriendList.wCount, m_nMaxCount);
        CreateRandFriendList(nLoop);
        for (int i = 0; i < nLoop && i < m_liRandFriend.Count; i++)
        {
            m_liRandFriend[i].Set(i, FriendList.FriendInfo[i]);
            m_liRandFriend[i].gameObject.SetActive(true);
        }
    }
}
