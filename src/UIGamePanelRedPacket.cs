/*
 * Manages a strip of red-packet slots that slides out from a toggle button. Awake clones a hidden
 * template into five slot items, and Start fills them from DataStorage and asks the server for the
 * list. Server replies come in through the public methods, which find slots by packet ID or slot
 * index. Open and close are DOTween sequences that are built once and replayed, and
 * m_bEnableRedPacketBtn blocks the toggle until a sequence finishes. Item clicks share one
 * cooldown and become unlock, diamond-unlock or open requests. While a Boss packet is unlocking,
 * the other slots are put into diamond-unlock mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;


public class UIGamePanelRedPacket : MonoBehaviour
{
    /// <summary>
    /// Items pass this value to OnItemClickCallBack to pick the request to send; Unless reaches the
    /// default branch and sends nothing.
    /// </summary>
    public enum EmItemClickType
    {
        Unless = 0,
        Unlock,
        DiamondUnlock,
        Open,
    }

    public static UIGamePanelRedPacket instance;

    private Transform m_trSelfPanel;

    //显示红包列表按钮
    private Button m_btnShowRedPacketList;

    //红包列表
    private GameObject m_goPanelRedPacketList;
    private GameObject m_goRedPacketItemModel;

    //红包动画状态
    private bool m_bEnableRedPacketBtn = true;
    private bool m_bRedPacketListShowed = false;
    private bool m_bRedPacketShowSeqCreated = false;
    private Sequence m_seqRedPacketShow = DOTween.Sequence();
    private float m_fAutoHideRedPacketTime = 5f;
    private bool m_bRedPacketHideSeqCreated = false;
    private Sequence m_seqRedPacketHide = DOTween.Sequence();

    //红包
    private List<UIGameItemRedPacket> m_liRedPacketItem = new List<UIGameItemRedPacket>();
    /// <summary>
    /// Indexes 0 to 3 hold Boss packets by their wSlotID, and the last index (4) is reserved for
    /// the Gold packet; most public methods refuse to work unless the list holds exactly this many
    /// items.
    /// </summary>
    private int m_nCardSlotCount = 5;

    //公共点击
    private float m_fPublicClickCD = 0.5f;
    /// <summary>
    /// Starting at -1 lets the first click pass: with Time.time at 0 the difference is 1, which
    /// exceeds the 0.5 cooldown.
    /// </summary>
    private float m_fPubliuLastClickTime = -1f;

    void Awake()
    { 
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelRedPacket");

        m_btnShowRedPacketList = m_trSelfPanel.FindChild("ButtonShowRedPacketList").GetComponent<Button>();

        m_goPanelRedPacketList = m_trSelfPanel.FindChild("PanelRedPacketList").gameObject;
        m_goRedPacketItemModel = m_goPanelRedPacketList.transform.FindChild("Item").gameObject;
        // The template stays hidden; only clones made in CreateRedPacketItem are activated.
        m_goRedPacketItemModel.SetActive(false);
        m_goPanelRedPacketList.SetActive(false);

        m_btnShowRedPacketList.onClick.AddListener(() => { OnClick(m_btnShowRedPacketList); });

        m_fAutoHideRedPacketTime = 5f;
        // Building the slots here, before Start runs, means the count check in SetRedPacket
        // already passes when Start calls it.
        CreateRedPacketEmptyList();
    }

	void Start ()
    {
        // Fills the slots from whatever DataStorage already holds, without opening the list,
        // before asking the server for a fresh list.
        SetRedPacket(false);
        MsgHallDeal.instance.SendGetRedPacketList();
	}

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnShowRedPacketList)
        {
            // Cleared by Show/HidePanelRedPacketList and set back only by a sequence's OnComplete,
            // so clicks during an animation are dropped.
            if (!m_bEnableRedPacketBtn)
            {
                return;
            }

            if (!m_bRedPacketListShowed)
            {
                ShowPanelRedPacketList();
            }
            else
            {
                HidePanelRedPacketList();
            }
        }
    }



    //创建红包列表
    private void CreateRedPacketEmptyList()
    {
        // Clearing first keeps the count equal to m_nCardSlotCount even if this runs twice.
        m_liRedPacketItem.Clear();

        for (int i = 0; i < m_nCardSlotCount; ++i)
        {
            GameObject goItem = CreateRedPacketItem();
            UIGameItemRedPacket sItem = Util.AddAnyComponent<UIGameItemRedPacket>(goItem);
            // Each item gets its slot index and both callbacks, so it can report clicks and timer
            // events back to this panel.
            sItem.Set(i, OnItemClickCallBack, OnUnlockTimeCallBack);

            m_liRedPacketItem.Add(sItem);
        }
    }

    //创建红包Item
    private GameObject CreateRedPacketItem()
    {
        GameObject goRedPacketItem = GameObject.Instantiate(m_goRedPacketItemModel);
        // Clones sit under the template's parent, so they share its layout; scale and local z are
        // then reset.
        goRedPacketItem.transform.SetParent(m_goRedPacketItemModel.transform.parent);
        goRedPacketItem.transform.localScale = Vector3.one;
        Vector3 sVecPos = goRedPacketItem.transform.localPosition;
        sVecPos.z = 0;
        goRedPacketItem.transform.localPosition = sVecPos;
        goRedPacketItem.SetActive(true);

        return goRedPacketItem;
    }

    /// <summary> 红包Item点击事件 </summary>
    private void OnItemClickCallBack(uint uRedPacketID, EmItemClickType emClickType, int nCostDiamond = 0)
    {
        // One cooldown covers every item: a click at 10.0 is accepted, one at 10.3 is dropped (0.3
        // < 0.5), and one at 10.6 passes. The timestamp is updated even when the ID is unknown or
        // the type sends nothing.
        if (Time.time - m_fPubliuLastClickTime < m_fPublicClickCD)
        {
            return;
        }
        m_fPubliuLastClickTime = Time.time;

        if (DataStorage.RedPacketsDty.ContainsKey(uRedPacketID))
        {
            switch (emClickType)
            {
                case EmItemClickType.Unlock:
                    {
                        MsgHallDeal.instance.SendUnlockRedPacket(uRedPacketID);
                    }
                    break;
                case EmItemClickType.DiamondUnlock:
                    {
                        // The confirm dialog only appears for a positive cost, and the request is
                        // sent only if the player confirms (bFlag true).
                        if (nCostDiamond > 0)
                        {
                            UIPublicPanelTip.instance.ShowWithBts("是否花费" + nCostDiamond + "云钻立即解锁？",
                                (bool bFlag) =>
                                {
                                    if (bFlag)
                                    {
                                        MsgHallDeal.instance.SendUnlockRedPacketByDiamond(uRedPacketID);
                                    }
                                }
                                , false);
                        }
                    }
                    break;
                case EmItemClickType.Open:
                    {
                        MsgHallDeal.instance.SendOpenRedPacket(uRedPacketID);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void OnUnlockTimeCallBack(uint uRedPacketID)
    {
        // Every item except the one whose ID matches leaves diamond-unlock mode.
        for (int i = 0; i < m_liRedPacketItem.Count; ++i)
        {
            if (m_liRedPacketItem[i].m_RedPacketsInfo.dwID != uRedPacketID)
            {
                m_liRedPacketItem[i].CancelDiamondUnlock();
            }
        }
    }

    //红包显示动画
    private void CreateRedPacketShowSequence()
    {
        // Built once and reused; later shows only restart the same sequence.
        if (m_bRedPacketShowSeqCreated)
        {
            return;
        }
        m_bRedPacketShowSeqCreated = true;

        float fWidth = 8.6f;
        m_seqRedPacketShow = DOTween.Sequence();

        int nRedPacketItemCount = m_liRedPacketItem.Count;
        for (int i = 0; i < nRedPacketItemCount; ++i)
        {
            GameObject goRedPacket = m_liRedPacketItem[i].gameObject;
            Vector3 sVec = m_goRedPacketItemModel.transform.position;
            goRedPacket.transform.position = sVec;
            goRedPacket.SetActive(true);
            // Every item starts at the template's position and moves left, with farther items
            // taking longer. With 5 items, item 0 goes to x-43 in 0.7s and item 4 goes to x-8.6 in
            // 0.3s. Join runs them in parallel, so the sequence ends after 0.7s.
            Tween tween = goRedPacket.transform.DOMoveX(sVec.x - (nRedPacketItemCount - i) * fWidth, 0.2f + (nRedPacketItemCount - i) * 0.1f).SetEase(Ease.OutBack);
            m_seqRedPacketShow.Join(tween);
        }
        m_seqRedPacketShow.OnComplete(() =>
        {
            m_bEnableRedPacketBtn = true;
        });
        // Without auto-kill off, the sequence would be destroyed after its first play, and Restart
        // in ShowPanelRedPacketList would have nothing to replay.
        m_seqRedPacketShow.SetAutoKill(false);
        m_seqRedPacketShow.Rewind(true);
    }

    public void SetRedPacket(bool bShow)
    {
        if (m_liRedPacketItem.Count != m_nCardSlotCount)
        {
            Debug.LogError("红包槽位数量不正确！" + m_liRedPacketItem.Count + "," + m_nCardSlotCount);
            return;
        }

        uint uDiamondUnlockID = 0;
        int nRedPacketCount = DataStorage.RedPacketsDty.Count;
        for (int i = 0; i < nRedPacketCount; ++i)
        {
            // Normal-type packets never get a slot here; Boss and Gold ones go through
            // AddAnRedPacket.
            if(DataStorage.RedPacketsDty.Values[i].wType == (ushort)GlobalDef.enRedPacketsType.enRP_Type_Normal)
            {
                continue;
            }
            GlobalDef.tagRedPacketsInfo sRedPacketInfo = DataStorage.RedPacketsDty.Values[i];
            if (sRedPacketInfo.wType == (ushort)GlobalDef.enRedPacketsType.enRP_Type_Boss)
            {
                if (sRedPacketInfo.wStatus == (ushort)GlobalDef.enRedPacketsStatus.enRP_Status_Unlock)
                {
                    // If several Boss packets are unlocking, the last one found wins.
                    uDiamondUnlockID = sRedPacketInfo.dwID;
                }
            }
            AddAnRedPacket(sRedPacketInfo);
        }
        
        if (uDiamondUnlockID > 0)
        {
            SetToDiamondUnlock(uDiamondUnlockID);
        }
        
        if (bShow)
        {
            // Invoke looks up the method by its name string, so renaming ShowPanelRedPacketList
            // would silently break this delayed show.
            Invoke("ShowPanelRedPacketList", 0.2f);
        }
    }

    private void ShowPanelRedPacketList()
    {
        // Drops any pending Invoke of the hide, so it cannot close the list right after it opens.
        CancelInvoke("HidePanelRedPacketList");

        m_bRedPacketListShowed = true;
        m_bEnableRedPacketBtn = false;
        m_goPanelRedPacketList.SetActive(true);

        CreateRedPacketShowSequence();
        m_seqRedPacketShow.Restart(true);
    }

    private void CreateRedPacketHideSequence()
    {
        if (m_bRedPacketHideSeqCreated)
        {
            return;
        }
        m_bRedPacketHideSeqCreated = true;

        m_seqRedPacketHide = DOTween.Sequence();

        int nRedPacketItemCount = m_liRedPacketItem.Count;
        for (int i = 0; i < nRedPacketItemCount; ++i)
        {
            GameObject goRedPacket = m_liRedPacketItem[i].gameObject;
            
            // Each item slides back to the template's x, with the same duration pattern as the
            // show but an InBack ease. The list panel is deactivated only in OnComplete, after the
            // longest tween ends.
            Tween tween = goRedPacket.transform.DOMoveX(m_goRedPacketItemModel.transform.position.x, 0.2f + (nRedPacketItemCount - i) * 0.1f).SetEase(Ease.InBack);
            m_seqRedPacketHide.Join(tween);
        }
        m_seqRedPacketHide.OnComplete(() =>
        {
            m_bEnableRedPacketBtn = true;
            m_goPanelRedPacketList.SetActive(false);
        });
        m_seqRedPacketHide.SetAutoKill(false);
        m_seqRedPacketHide.Rewind(true);
    }

    public void HidePanelRedPacketList()
    {
        CancelInvoke("HidePanelRedPacketList");

        m_bEnableRedPacketBtn = false;
        m_bRedPacketListShowed = false;

        CreateRedPacketHideSequence();
        m_seqRedPacketHide.Restart(true);
    }

    /// <summary>
    /// The matching slot gets the new data, and every other slot is switched to diamond-unlock
    /// mode.
    /// </summary>
    public void UnlockRedPacket(GlobalDef.tagRedPacketsInfo RedPacketsInfo)
    {
        for (int i = 0; i < m_liRedPacketItem.Count; ++i)
        {
            if (m_liRedPacketItem[i].m_RedPacketsInfo.dwID == RedPacketsInfo.dwID)
            {
                m_liRedPacketItem[i].SetRedPacket(RedPacketsInfo);
            }
            else
            {
                m_liRedPacketItem[i].SetToDiamondUnlock();
            }
        }
    }

    public void SetToDiamondUnlock(uint uExceptID)
    {
        for (int i = 0; i < m_liRedPacketItem.Count; ++i)
        {
            if (m_liRedPacketItem[i].m_RedPacketsInfo.dwID != uExceptID)
            {
                m_liRedPacketItem[i].SetToDiamondUnlock();
            }
        }
    }

    /// <summary>
    /// After the slot is updated, CheckIfUnlocking decides whether the other slots stay in
    /// diamond-unlock mode.
    /// </summary>
    public void UnlockRedPacketByDiamond(GlobalDef.tagRedPacketsInfo RedPacketsInfo)
    {
        for (int i = 0; i < m_liRedPacketItem.Count; ++i)
        {
            if (m_liRedPacketItem[i].m_RedPacketsInfo.dwID == RedPacketsInfo.dwID)
            {
                m_liRedPacketItem[i].SetRedPacket(RedPacketsInfo);
            }
        }

        CheckIfUnlocking();
    }

    public void OpenedRedPacket(uint uRedPacketID)
    {
        for (int i = 0; i < m_liRedPacketItem.Count; ++i)
        {
            if (m_liRedPacketItem[i].m_RedPacketsInfo.dwID == uRedPacketID)
            {
                m_liRedPacketItem[i].SetStateEmpty();
            }
        }
    }

    /// <summary>
    /// Boss packets go to their wSlotID, and a wSlotID of 5 or more is dropped without a log. Gold
    /// packets always replace the last slot, and any other type is only logged.
    /// </summary>
    public void AddAnRedPacket(GlobalDef.tagRedPacketsInfo RedPacketsInfo)
    {
        if (m_liRedPacketItem.Count != m_nCardSlotCount)
        {
            Debug.LogError("添加红包失败:" + m_liRedPacketItem.Count + "," + m_nCardSlotCount);
            return;
        }

        if (RedPacketsInfo.wType == (ushort)GlobalDef.enRedPacketsType.enRP_Type_Boss)
        {
            if(RedPacketsInfo.wSlotID < m_nCardSlotCount)
            {
                m_liRedPacketItem[RedPacketsInfo.wSlotID].SetRedPacket(RedPacketsInfo);
            }
        }
        else if (RedPacketsInfo.wType == (ushort)GlobalDef.enRedPacketsType.enRP_Type_Gold)
        {
            m_liRedPacketItem[m_nCardSlotCount - 1].SetRedPacket(RedPacketsInfo);
        }
        else
        {
            Debug.LogError("添加红包失败，红包种类未知:" + Util.ToJsonStr(RedPacketsInfo));
        }
    }

    public void GetAnRedPacket(GlobalDef.tagRedPacketsInfo RedPacketsInfo)
    {
        AddAnRedPacket(RedPacketsInfo);
        CheckIfUnlocking();
    }

    /// <summary>
    /// The first slot holding a Boss packet in Unlock status keeps the others in diamond-unlock
    /// mode; if there is none, that mode is cleared on every slot.
    /// </summary>
    private void CheckIfUnlocking()
    {
        uint uDiamondUnlockID = 0;
        for (int i = 0; i < m_liRedPacketItem.Count; ++i)
        {
            if (m_liRedPacketItem[i].m_RedPacketsInfo.wType == (ushort)GlobalDef.enRedPacketsType.enRP_Type_Boss
                && m_liRedPacketItem[i].m_RedPacketsInfo.wStatus == (int)GlobalDef.enRedPacketsStatus.enRP_Status_Unlock)
            {
                uDiamondUnlockID = m_liRedPacketItem[i].m_RedPacketsInfo.dwID;
                break;
            }
        }
        if (uDiamondUnlockID > 0)
        {
            SetToDiamondUnlock(uDiamondUnlockID);
        }
        else
        {
            CancelDiamondUnlock();
        }
    }

    private void CancelDiamondUnlock()
    {
        for (int i = 0; i < m_liRedPacketItem.Count; ++i)
        {
            m_liRedPacketItem[i].CancelDiamondUnlock();
        }
    }

    public void UpdateGoldRedPacket(GlobalDef.tagRedPacketsInfo RedPacketsInfo)
    {
        if (m_liRedPacketItem.Count != m_nCardSlotCount)
        {
            return;
        }

        // Packets of any other type are ignored here without a log.
        if (RedPacketsInfo.wType == (ushort)GlobalDef.enRedPacketsType.enRP_Type_Gold)
        {
            m_liRedPacketItem[m_nCardSlotCount - 1].SetRedPacket(RedPacketsInfo);
        }
    }

    public void ShowPanel(int nCannonType)
    {
        // When the global cancel flag is set, the panel stays hidden whatever the cannon type is.
        if (Constant.s_bCancelRedPacket)
        {
            if (m_trSelfPanel.gameObject.activeSelf)
            {
                m_trSelfPanel.gameObject.SetActive(false);
            }
            return;
        }

        // The panel is shown if the cannon type reaches either show level. For example, with Boss
        // level 3 and Gold level 5, a cannon type of 4 shows the panel.
        if (nCannonType >= DataStorage.GetRedPacketsShowLevel(GlobalDef.enRedPacketsType.enRP_Type_Boss)
        || nCannonType >= DataStorage.GetRedPacketsShowLevel(GlobalDef.enRedPacketsType.enRP_Type_Gold))
        {
            m_trSelfPanel.gameObject.SetActive(true);
        }
        else
        {
            m_trSelfPanel.gameObject.SetActive(false);
        }
    }
}
