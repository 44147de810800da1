/*
 * Lets the player pick a VIP plus level from a popup. The rows are built once from
 * DataStorage.VIPDescribeInfoDty, one cloned row per distinct nVipPlus value. Show toggles: when
 * open it hides; when closed it builds or refreshes the rows, then anchors the content left or
 * right by the local player's side. Clicking a row sends the chosen level to GameLogic, refreshes
 * the selection marks from the player's cannon level and hides 0.2 s later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelVipPlus : UIPanelBase
{
    public static UIGamePanelVipPlus instance;
    private Transform m_trSelfPanel;
    Transform trContent;

    private RectTransform m_rtrPanelVipPlusList;
    private GameObject m_goItemVipPlus;
    private Button m_btnBlack;

    private List<GameObject> m_liItemVipPlus = new List<GameObject>();
    private List<UIGameItemVipPlus> m_liScriptItemVipPlus = new List<UIGameItemVipPlus>();

    /// <summary>
    /// Content anchor positions for players seated on the left and on the right.
    /// </summary>
    private Vector3 m_v3LeftVec3 = new Vector3(-535, -75, 0);
    private Vector3 m_v3RightVec3 = new Vector3(532, -75, 0);

    void Awake()
    {
        if (instance == null) instance = this;
        m_trSelfPanel = transform.FindChild("PanelVipPlus");
        m_btnBlack = m_trSelfPanel.FindChild("ButtonBlack").GetComponent<Button>();

        trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, UIPanelBase.EmShowType.None);

        m_rtrPanelVipPlusList = trContent.FindChild("PanelVipPlusList").GetComponent<RectTransform>();
        m_goItemVipPlus = m_rtrPanelVipPlusList.GetChild(0).gameObject;

        m_goItemVipPlus.SetActive(false);
        m_trSelfPanel.gameObject.SetActive(false);

        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
    }

    private void OnClick(Button btn)
    {
        if (btn == m_btnBlack)
        {
            Hide(true);
        }
    }

    public override void Show()
    {
        if (!ShowState)
        {
            SetPanel();
            if (Util.IsPlayerLeft(GameLogic.s_iSelfChairID))
            {
                trContent.transform.GetComponent<RectTransform>().anchoredPosition = m_v3LeftVec3;
            }
            else
            {
                trContent.transform.GetComponent<RectTransform>().anchoredPosition = m_v3RightVec3;
            }

            base.Show();
        }
        else
        {
            Hide(true);
        }
    }

    void SetPanel()
    {
        // Rows are built only the first time; later opens only refresh selection, so each row's
        // unlocked flag reflects the VIP order at first build.
        if (m_liScriptItemVipPlus.Count > 0)
        {
            SetItemList();
            return;
        }

        var dtyVIPDescribe = DataStorage.VIPDescribeInfoDty;
        var param = DataStorage.FishParamResult;

        var nMyVipLevel = param.nVipOrder;

        ClearItemList();
        m_liScriptItemVipPlus.Clear();
        var liVipPlus = new List<uint>();
        uint nVipLevel = 0;
        uint nPlus = 1;
        Debug.Log("dtyVIPDescribe.Keys:" + dtyVIPDescribe.Keys.Count);
        // Entries are walked by index and only the first with each nVipPlus value gets a row, e.g.
        // if levels 3 and 4 both carry plus 2, only level 3 appears.
        for (var i = 0; i < dtyVIPDescribe.Values.Count; i++)
        {
            if (liVipPlus.Contains(dtyVIPDescribe.Values[i].nVipPlus))
            {
                continue;
            }

            nVipLevel = dtyVIPDescribe[dtyVIPDescribe.Keys[i]].nVipLevel;
            nPlus = dtyVIPDescribe[dtyVIPDescribe.Keys[i]].nVipPlus;
            liVipPlus.Add(nPlus);
            var infoItem = Instantiate(m_goItemVipPlus);
            infoItem.transform.SetParent(m_goItemVipPlus.transform.parent);
            infoItem.GetComponent<RectTransform>().localScale = Vector3.one;
            var vectorItem = infoItem.transform.localPosition;
            // Zeroing z keeps the clone on the canvas plane after reparenting.
            vectorItem.z = 0;
            infoItem.transform.localPosition = vectorItem;
            infoItem.SetActive(true);
            m_liItemVipPlus.Add(infoItem);
            var itemVipPlus = infoItem.GetComponent<UIGameItemVipPlus>();
            m_liScriptItemVipPlus.Add(itemVipPlus);
            // A row is marked unlocked when the player's VIP order is at least its level, e.g.
            // order 4 unlocks rows for levels 0 to 4.
            itemVipPlus.Set(nVipLevel, nPlus, nMyVipLevel >= nVipLevel, ItemClickCallBack, ItemHideCallBack);
        }

        SetItemList();
    }

    private void SetItemList()
    {
        // Each row compares itself with the local player's cannon level to show whether it is
        // selected.
        var nowLevel = GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].GetCannonLevel();
        if (m_liItemVipPlus != null)
        {
            foreach (var item in m_liScriptItemVipPlus)
            {
                if (item)
                {
                    item.SetSelect(nowLevel);
                }
            }
        }
    }

    void ItemHideCallBack()
    {
        Hide(true);
    }

    private void ItemClickCallBack(uint uVipLevel)
    {
        DataeyeStatistic.Record("游戏-VipPlus-" + uVipLevel);
        GameLogic.instance.ClientChangeVipPlusLevel(uVipLevel);
        SetItemList();
        // The short delay lets the refreshed selection show before the panel hides.
        Invoke(nameof(DelayHide), 0.2f);
    }

    private void ClearItemList()
    {
        if (m_liItemVipPlus != null)
        {
            foreach (var item in m_liItemVipPlus)
            {
                if (item)
                {
                    Destroy(item);
                }
            }

            m_liItemVipPlus.Clear();
        }
    }

    private void DelayHide()
    {
        Hide(true);
    }
}
