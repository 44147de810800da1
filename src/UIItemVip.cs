/*
 * Drives one VIP tier entry in a list: Set fills its three tier sprites, price text and lock
 * overlay, and records the item id and VIP level that a later button press reports back. Child
 * references are looked up lazily on the first Set, so Set must run before a click can reach the
 * callback; UnLock later clears the cover and lock without refilling anything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemVip : MonoBehaviour
{
    Image m_imgVipName;
    Image m_imgVip;
    Image m_imgPao;
    GameObject m_goCover;
    GameObject m_goLock;
    Text m_txRMBCount;
    Button m_btnItem;
    Transform m_trPanelDialogPos;

    bool m_bInited = false;
    int m_iItemId = -1;
    uint m_uVipLevel;
    #region 回调
    Action<int, uint, Vector2> AcClickCallBack;//点击回调 当前商品ID
    #endregion


    /// <summary>
    /// Looks up the child objects only once; the flag makes repeat calls cheap, and because the
    /// button listener is attached here it is added a single time.
    /// </summary>
    void CheckInit()
    {
        if (m_bInited) return;
        m_bInited = true;

        m_imgVipName = transform.FindChild("ImageName").GetComponent<Image>();
        m_imgVip = transform.FindChild("ImageVIP").GetComponent<Image>();
        m_imgPao = transform.FindChild("ImagePao").GetComponent<Image>();
        m_goCover = transform.FindChild("ImageCover").gameObject;
        m_goLock = transform.FindChild("ImageLock").gameObject;
        m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();
        m_btnItem.onClick.AddListener(() => { OnClick(m_btnItem); });
        m_txRMBCount = transform.FindChild("TextRMBCount").GetComponent<Text>();
        m_trPanelDialogPos = transform.FindChild("PanelDialogPos");
        m_goCover.SetActive(false);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem)
        {
            // Nothing is reported until Set has stored a callback and a non-negative id; the
            // dialog anchor's world position is passed as a Vector2, so its z is dropped.
            if (AcClickCallBack != null && m_iItemId >= 0)
                AcClickCallBack(m_iItemId, m_uVipLevel, m_trPanelDialogPos.position);
        }
    }

    public void Set(int iItemID, uint uVipLevel, string sRMBCount, bool bUnLocked, Action<int, uint, Vector2> AcClickCallBack)
    {
        CheckInit();
        m_iItemId = iItemID;
        m_uVipLevel = uVipLevel;
        string sVipLevel = uVipLevel.ToString();
        Util.MatchingSpriteFromDty(m_imgVipName, sVipLevel, AssetsLoadCtr.s_dtyVipPaoNameSp, true);
        Util.MatchingSpriteFromDty(m_imgVip, sVipLevel, AssetsLoadCtr.s_dtyVipSp, true);
        Util.MatchingSpriteFromDty(m_imgPao, sVipLevel, AssetsLoadCtr.s_dtyVipPaoSp, true);
        m_txRMBCount.text = sRMBCount;
        this.AcClickCallBack = AcClickCallBack;

        // The lock overlay is shown exactly when the tier is not unlocked.
        m_goLock.SetActive(!bUnLocked);
    }

    public void UnLock()
    {
        m_goCover.SetActive(false);
        m_goLock.SetActive(false);
    }
}
