using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Torpedo list of the game: a button opens the list of torpedo types (UIGameItemYuLei) and a rate
/// button that sets how many torpedoes one request throws. A click on a torpedo asks the server
/// for it (ClientYuleiApply); the answer hides the list (GameLogic.Sub_YuLeiApplySucces).
/// </summary>
public class UIGamePanelYuLei : MonoBehaviour
{
    const string TAG = "UIGamePanelYuLei-> ";

    public static UIGamePanelYuLei instance;

    private Transform m_trSelfPanel;
    private Button m_btnShowList;
    private GameObject m_goPanelList;
    private GameObject m_goRateTip;
    private GameObject m_goItemModel;
    private UIGameItemYuLei m_ItemRate;
    private List<UIGameItemYuLei> m_liItems = new List<UIGameItemYuLei>();

    // Torpedoes thrown per request, chosen with the rate button.
    private int m_nRate = 1;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelYuLei");
        m_btnShowList = m_trSelfPanel.FindChild("ButtonYuLei").GetComponent<Button>();
        m_goPanelList = m_trSelfPanel.FindChild("PanelYuLeiList").gameObject;
        m_goRateTip = m_goPanelList.transform.FindChild("ImageRateTip").gameObject;
        m_goItemModel = m_goPanelList.transform.FindChild("Item").gameObject;
        m_goItemModel.SetActive(false);
        m_ItemRate = Util.AddAnyComponent<UIGameItemYuLei>(m_goPanelList.transform.FindChild("ItemRate").gameObject);

        m_btnShowList.onClick.AddListener(() => { OnClick(m_btnShowList); });
        m_goPanelList.SetActive(false);
    }

    void Start()
    {
        List<int> liYuLei = Util.YuLeiList;
        for (int i = 0; i < liYuLei.Count; i++)
        {
            UIGameItemYuLei item = Util.AddAnyComponent<UIGameItemYuLei>(UtilExtension.CloneItem(m_goItemModel));
            item.SetTypeYuLei(i, liYuLei[i], OnYuLeiClick);
            m_liItems.Add(item);
        }
        m_ItemRate.SetTypeRate(GetRates(), OnRateChange);
        m_goRateTip.SetActive(!LocalCacheCtr.instance.ReadBoolFromPrefs(LocalCacheCtr.EmPrefsKey.YuLeiRateTip));
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnShowList)
        {
            m_goPanelList.SetActive(!m_goPanelList.activeSelf);
        }
    }

    /// <summary>
    /// The rates are the numbers that have a rate sprite, smallest first; 1 when there are none.
    /// </summary>
    int[] GetRates()
    {
        List<int> liRate = new List<int>();
        foreach (string sKey in AssetsLoadCtr.s_dtyMuchThrowRateSp.Keys)
        {
            int nRate;
            if (int.TryParse(sKey, out nRate) && nRate > 0)
            {
                liRate.Add(nRate);
            }
        }
        if (liRate.Count == 0)
        {
            liRate.Add(1);
        }
        liRate.Sort();
        return liRate.ToArray();
    }

    void OnYuLeiClick(int nPropID)
    {
        GameLogic.instance.ClientYuleiApply(nPropID, m_nRate);
    }

    void OnRateChange(int nRate, bool bHideTip)
    {
        m_nRate = nRate;
        if (bHideTip && m_goRateTip.activeSelf)
        {
            m_goRateTip.SetActive(false);
            LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.YuLeiRateTip, true.ToString());
        }
    }

    public void HidePanelYuLeiList()
    {
        m_goPanelList.SetActive(false);
    }

    public void UpdateYuLeiCount(int nPropID, int nCount, bool bReset = false)
    {
        foreach (UIGameItemYuLei item in m_liItems)
        {
            if (item.PropID == nPropID)
            {
                item.UpdateCount(nCount, bReset);
            }
        }
    }
}
