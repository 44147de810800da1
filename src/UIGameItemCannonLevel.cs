/*
 * Drives one selectable cannon-level entry. Set binds the child widgets on first use, stores the
 * item id, lock state and callback, picks both images by the id and shows the cover while the
 * entry is locked. A click on the item button plays the key sound and hands the id to the stored
 * callback only when the entry is unlocked.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 炮台等级切换条目；
/// </summary>
public class UIGameItemCannonLevel : MonoBehaviour
{
    ///<summary>
    ///VIP
    ///</summary>
    private Image m_imgVip;
    ///<summary>
    ///炮台上的倍率
    ///</summary>
    private Image m_ImageCannonLeve;

    private GameObject m_goCover;
    private Button m_btnItem;

    /// <summary>
    /// 此道具的ID；
    /// </summary>
    private int m_iItemId = -1;
    /// <summary>
    /// 是否已经初始化；
    /// </summary>
    private bool m_bInited = false;

    private bool m_bUnocked = false;

    /// <summary>
    /// 点击回调；
    /// </summary>
    private System.Action<uint> AcClickCallBack;

    /// <summary>
    /// Looks up the child widgets and wires the button once; Set calls it first, so an entry works
    /// even when Set is its first call.
    /// </summary>
    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_imgVip = transform.FindChild("ImageVIP").GetComponent<Image>();
        m_ImageCannonLeve = transform.FindChild("ImageCannonLeve").GetComponent<Image>();
        m_goCover = transform.FindChild("ImageCover").gameObject;
        m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();

        m_btnItem.onClick.AddListener(
            () =>
            {
                OnClick(m_btnItem);
            });
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem)
        {
            // The default id of -1 and a missing callback both block the call, so a click before
            // Set does nothing beyond the sound.
            if (m_bUnocked && (AcClickCallBack != null) && (m_iItemId >= 0))
            {
                AcClickCallBack((uint)m_iItemId);
            }
        }
    }
    /// <summary>
    /// 设置炮台改变的条目；
    /// </summary>
    /// <param name="iItemID"></param>
    /// <param name="sRMBCount"></param>
    /// <param name="bUnLocked"></param>
    /// <param name="AcClickCallBack"></param>
    public void Set(
        int iItemID, 
        string sRMBCount, 
        bool bUnLocked, 
        System.Action<uint> AcClickCallBack)
    {
        CheckInit();
        m_bUnocked = bUnLocked;
        m_iItemId = iItemID;
        // The id as text is the key into both sprite dictionaries; for example, id 3 looks up "3"
        // in each.
        string msg = iItemID.ToString();
        Util.MatchingSpriteFromDty(m_imgVip,msg, AssetsLoadCtr.s_dtyVipSp, false);
        Util.MatchingSpriteFromDty(m_ImageCannonLeve, msg, AssetsLoadCtr.s_dtyVipPlusSp, false);
        this.AcClickCallBack = AcClickCallBack;

        m_goCover.SetActive(!bUnLocked);
    }

}
