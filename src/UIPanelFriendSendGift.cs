/*
 * Shows the recipient's avatar and name with a list of giftable items, and starts the gift flow
 * when an item is tapped. Set stores the recipient and builds the item list once from
 * Util.YuLeiLevelList. It keeps only items whose cbCanLargess is above zero, then refreshes each
 * item's owned count. A tapped item opens the count picker if the player owns any of it, and
 * otherwise opens the no-item tip. The picker's callback opens the confirmation panel with the
 * recipient, item and count. The recipient and the selected item are held in fields so these later
 * callbacks can read them.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPanelFriendSendGift : UIPanelBase
{
    private const string TAG = "UIPanelFriendSendGift-> ";
    public static UIPanelFriendSendGift instance;

    private Transform m_trSelfPanel;
    private Button m_btnExit;//退出
    private Text m_txName;
    private Image m_imgIcon;

    private GameObject m_goItemModel;

    //道具item字典
    private Dictionary<int, UIItemFriendSendGift> m_dtyUIItemFriendSendGift = new Dictionary<int, UIItemFriendSendGift>();
    //接收者Info
    private uint m_uToUserID = 0;
    private string m_sHeadIcon = string.Empty;
    private string m_sNickName = string.Empty;
    //选择的道具ID
    private int m_nSelectPropID = 0;
    private string m_sPropName = string.Empty;

    void Awake()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelFriend").FindChild("PanelSendGift");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, UIPanelBase.EmShowType.Shadow, Ease.Linear);

        Hide(false);


        m_imgIcon = trContent.FindChild("ImageIcon").GetComponent<Image>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_txName = trContent.FindChild("TextName").GetComponent<Text>();
        // The template row stays inactive; clones are placed under the same parent.
        m_goItemModel = trContent.FindChild("PanelItemList").FindChild("Item").gameObject;

        m_goItemModel.SetActive(false);

        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit)
        {
            Hide(true);
        }
    }

    public UIPanelFriendSendGift Set(uint uToUserID, string sHeadIcon, string sNickName)
    {
        m_uToUserID = uToUserID;
        m_sHeadIcon = sHeadIcon;
        m_sNickName = sNickName;

        Util.MatchingSpriteFromDty(m_imgIcon, sHeadIcon, AssetsLoadCtr.s_dtyHeadImgSp, false);
        m_txName.text = Util.NameStrClamp(sNickName);

        //检查创建道具Item
        CheckCreatePropItem();

        //更新道具数量
        UpdatePropCount();

        return instance;
    }

    void CheckCreatePropItem()
    {
        // The items are built only on the first Set, so a later change in which items can be given
        // does not add or remove rows.
        if (m_dtyUIItemFriendSendGift.Count > 0)
        {//已经创建过了，不需要创建
            return;
        }

        if (m_goItemModel == null)
        {
            // Building the rows needs the template, so a missing one throws instead of creating
            // nothing.
            throw new Exception(TAG + "m_goItemModel is null");
        }

        List<int> liPropID = Util.YuLeiLevelList;
        for (int j = 0; j < liPropID.Count; j++)
        {
            int nPropID = liPropID[j];
            // IDs with no entry in PropItemDty are skipped.
            if (DataStorage.PropItemDty.ContainsKey(nPropID))
            {
                //若可赠送的数量大于0，则创建
                if (DataStorage.PropItemDty[nPropID].cbCanLargess > 0)
                {
                    // Dictionary.Add throws if the ID list holds the same ID twice.
                    m_dtyUIItemFriendSendGift.Add(nPropID, CreatePropItem());
                }
            }
        }
    }

    UIItemFriendSendGift CreatePropItem()
    {
        // The clone is reparented under the template's parent, and its scale is reset to one
        // because SetParent keeps the world transform and can change the local scale.
        GameObject item = (GameObject)Instantiate(m_goItemModel);
        item.transform.SetParent(m_goItemModel.transform.parent);
        item.transform.localScale = Vector3.one;
        item.SetActive(true);
        UIItemFriendSendGift uiItemFriendSendGift = Util.AddAnyComponent<UIItemFriendSendGift>(item);

        return uiItemFriendSendGift;
    }

    void UpdatePropCount()
    {
        foreach (KeyValuePair<int, UIItemFriendSendGift> keyValue in m_dtyUIItemFriendSendGift)
        {
            // Each row gets its ID, the owned count read fresh from DataStorage, and the shared
            // click handler.
            keyValue.Value.Set(keyValue.Key, DataStorage.GetUserPropCount(keyValue.Key), OnItemClickCallBack);
        }
    }

    void OnItemClickCallBack(int nPropID)
    {
        // Remembered so OnSelectCountCallBack can check that the reply is for this item.
        m_nSelectPropID = nPropID;

        if (DataStorage.PropItemDty.ContainsKey(nPropID))
        {
            // The item name is stored as bytes in szName and converted to a string here.
            m_sPropName = DataConvert.ByteToString(DataStorage.PropItemDty[nPropID].szName, true);

            int nPropCount = DataStorage.GetUserPropCount(nPropID);

            if (nPropCount > 0)
            {
                // The gift limit passed to the picker comes from GetCanSendYuLeiCount.
                UIPanelFriendSelectCountTip.instance.Set(nPropID, m_sPropName, nPropCount, DataStorage.GetCanSendYuLeiCount(nPropID), OnSelectCountCallBack).Show();
            }
            else
            {
                UIPanelFriendNoItemTip.instance.Set(m_sPropName).Show();
            }

        }
    }

    void OnSelectCountCallBack(int nPropID, int nCount)
    {
        // A reply for a different item, or with a count of zero, is ignored.
        if (m_nSelectPropID == nPropID && nCount > 0)
        {
            UIPanelFriendSendGiftSureTip.instance.Set(m_sNickName, m_uToUserID, m_nSelectPropID, m_sPropName, nCount).Show();
        }
    }
}
