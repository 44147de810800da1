using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prop bar of the game: one UIGameItemProp button per usable prop (lock, freeze, power,
/// speed). Counts, cooldowns and the auto-use mode live in the items; this panel routes server
/// results to them.
/// </summary>
public class UIGamePanelProp : MonoBehaviour
{
    const string TAG = "UIGamePanelProp-> ";

    public static UIGamePanelProp instance;

    /// <summary>
    /// Prop ID → VIP level needed for the auto-use button (UIGameItemProp.SetShowAutoBtn).
    /// </summary>
    public Dictionary<int, int> m_dtyVip = new Dictionary<int, int>();

    // The props GameLogic.UseProp can send.
    private int[] m_nPropIDs = { 3, 4, 5, 6 };

    private Transform m_trSelfPanel;
    private GameObject m_goItemModel;
    private GameObject m_goAutoTip;
    private Dictionary<int, UIGameItemProp> m_dtyItems = new Dictionary<int, UIGameItemProp>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelProp");
        m_goItemModel = m_trSelfPanel.FindChild("PanelList/Item").gameObject;
        m_goItemModel.SetActive(false);
        m_goAutoTip = m_trSelfPanel.FindChild("ImageAutoTip").gameObject;
        m_goAutoTip.SetActive(false);
    }

    /// <summary>
    /// Builds the buttons from the prop table and the user's counts (UICtr.Start).
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < m_nPropIDs.Length; i++)
        {
            int nPropID = m_nPropIDs[i];
            int nPriceDiamond = 0;
            int nVip = 0;
            if (DataStorage.PropItemDty.ContainsKey(nPropID))
            {
                nVip = DataStorage.PropItemDty[nPropID].cbVIPUse;
                if (DataStorage.PropItemDty[nPropID].cbCanBuySys > 0)
                {
                    nPriceDiamond = DataStorage.PropItemDty[nPropID].nBuySysDiamond;
                }
            }
            m_dtyVip[nPropID] = nVip;

            if (!m_dtyItems.ContainsKey(nPropID))
            {
                m_dtyItems.Add(nPropID, Util.AddAnyComponent<UIGameItemProp>(UtilExtension.CloneItem(m_goItemModel)));
            }
            m_dtyItems[nPropID].Set(nPropID, DataStorage.GetUserPropCount(nPropID), nPriceDiamond);
        }
        CheckAutoTip();
    }

    public void ChangePropCount(int nPropID, int nCount, bool bReset = false)
    {
        if (m_dtyItems.ContainsKey(nPropID))
        {
            m_dtyItems[nPropID].UpdateCount(nCount, bReset);
            CheckAutoTip();
        }
    }

    /// <summary>
    /// A use paid from stock (no diamonds) takes one prop off the count.
    /// </summary>
    public void PropUseSuc(int nPropID, float fLastTime, ushort uCostDiamond)
    {
        if (uCostDiamond == 0)
        {
            DataStorage.UpdateUserPropCount(nPropID, -1, false);
            ChangePropCount(nPropID, -1);
        }
        if (m_dtyItems.ContainsKey(nPropID))
        {
            m_dtyItems[nPropID].UseSuc(fLastTime);
        }
    }

    public void CancelAutoPlay(byte byPropID)
    {
        if (m_dtyItems.ContainsKey(byPropID))
        {
            m_dtyItems[byPropID].CancelAuto();
        }
    }

    public void CancelAutoPlayAll()
    {
        foreach (UIGameItemProp item in m_dtyItems.Values)
        {
            item.CancelAuto();
        }
    }

    public bool CheckIfHasAutoPlay()
    {
        foreach (UIGameItemProp item in m_dtyItems.Values)
        {
            if (item.m_bAuto)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Vector3.zero when the prop has no button.
    /// </summary>
    public Vector3 GetPropPos(int nPropID)
    {
        if (m_dtyItems.ContainsKey(nPropID))
        {
            return m_dtyItems[nPropID].GetPosition();
        }
        return Vector3.zero;
    }

    /// <summary>
    /// The auto-use tip is shown until the player first uses a prop button.
    /// </summary>
    public void RecordTipShow()
    {
        if (m_goAutoTip.activeSelf)
        {
            m_goAutoTip.SetActive(false);
            LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.PropAutoTip, true.ToString());
        }
    }

    void CheckAutoTip()
    {
        if (m_goAutoTip.activeSelf || LocalCacheCtr.instance.ReadBoolFromPrefs(LocalCacheCtr.EmPrefsKey.PropAutoTip))
        {
            return;
        }
        foreach (UIGameItemProp item in m_dtyItems.Values)
        {
            if (item.GetShowTip())
            {
                m_goAutoTip.SetActive(true);
                return;
            }
        }
    }
}
