/*
 * Shows one inventory prop slot with an icon, either an owned count or a buy marker, and a button
 * that reports the slot's item ID and prop ID to a callback supplied by the caller. Each Set
 * passes through CheckInit, which finds the child references once and also hides every part on
 * that first run. Set then stores the prop record and count, and UpdateCount decides whether the
 * count text or the buy marker is visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class UIItemPackageProp : MonoBehaviour
{
    private Image m_imgProp;
    private GameObject m_goImageBuy;
    private Text m_txCount;
    private Button m_btnProp;

    private bool m_bInited = false;
    /// <summary>
    /// Receives (item ID, prop ID) when the button is clicked, and is replaced on every Set.
    /// </summary>
    private Action<int, int> AcClickCallBack;

    private int m_iItemID = -1;
    private int m_iPropID = -1;
    private int m_nPropCount = 0;
    private GlobalDef.tagPropItem m_PropItem = new GlobalDef.tagPropItem();

    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        // The prefab must have children with exactly these names, because each lookup is done by
        // name.
        m_imgProp = transform.FindChild("ImageProp").GetComponent<Image>();
        m_goImageBuy = transform.FindChild("ImageBuy").gameObject;
        m_txCount = transform.FindChild("TextCount").GetComponent<Text>();
        m_btnProp = transform.FindChild("ButtonProp").GetComponent<Button>();
        m_btnProp.onClick.AddListener(()=>{OnClick(m_btnProp);});

        ClearProp();
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnProp && AcClickCallBack != null)
        {
            AcClickCallBack(m_iItemID, m_iPropID);
        }
    }

    public void ClearProp()
    {
        m_imgProp.gameObject.SetActive(false);
        m_goImageBuy.SetActive(false);
        m_txCount.gameObject.SetActive(false);
        m_btnProp.gameObject.SetActive(false);
    }

    public void Set(int iItemID, GlobalDef.tagPropItem PropItem, int iPropCount, Action<int, int> AcClickCallBack)
    {
        CheckInit();
        m_iItemID = iItemID;
        m_PropItem = PropItem;
        // The prop ID is taken from the record rather than from the caller, and it also keys the
        // icon sprite lookup.
        m_iPropID = (int)m_PropItem.dwPropID;
        this.AcClickCallBack = AcClickCallBack;
        Util.MatchingSpriteFromDty(m_imgProp, m_iPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        m_imgProp.gameObject.SetActive(true);
        m_btnProp.gameObject.SetActive(true);
        m_nPropCount = iPropCount;
        UpdateCount(iPropCount, true);
    }

    public void UpdateCount(int nPropCount, bool bReset)
    {
        // When bReset is true the count is replaced; when it is false nPropCount is added as a
        // delta. For example, a count of 3 followed by UpdateCount(-3, false) leaves 0.
        m_nPropCount = bReset ? nPropCount : m_nPropCount + nPropCount;
        if (m_nPropCount > 0)
        {
            m_txCount.gameObject.SetActive(true);
            m_txCount.text = m_nPropCount.ToString();
            m_goImageBuy.SetActive(false);
        }
        else if (m_PropItem.cbCanBuySys > 0)
        {
            // With a count of zero or less and a buyable prop, the number is hidden and the buy
            // marker is shown, except in the case handled just below.
            m_txCount.gameObject.SetActive(false);
            if (Constant.s_bCancelRedPacket)
            {
                // When the flag is set, these two prop IDs hide the buy marker as well, so neither
                // the count nor the marker shows.
                if (m_iPropID == 12 || m_iPropID == 11)
                {//金色道具和银色道具要求显示为0个
                    m_goImageBuy.SetActive(false);
                    return;
                }
            }
            m_goImageBuy.SetActive(true);
        }
        else
        {
            // When the prop is not buyable and none are owned, a literal "0" is shown.
            m_txCount.gameObject.SetActive(true);
            m_txCount.text = "0";
            m_goImageBuy.SetActive(false);
        }
    }
}
