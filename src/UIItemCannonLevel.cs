/*
 * Shows one cannon-level entry: Set loads the VIP and level sprites by item ID, shows a cover when
 * locked and stores a click callback that fires only for unlocked entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemCannonLevel : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until Set.
    /// </summary>
    int m_iItemId = -1;
    Image m_imgVip;                  //会员等级  
    Image m_ImageCannonLeve;        //炮的级数
    GameObject m_goCover;            //购买图标
    Button m_btnItem;                //点击事件

    bool m_bInited = false;
    bool m_bUnocked = false;
    System.Action<int> AcClickCallBack;
    /// <summary>
    /// Runs once, from Set; the flag keeps the click listener from being added twice.
    /// </summary>
    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_imgVip = transform.FindChild("ImageVIP").GetComponent<Image>();
        m_ImageCannonLeve = transform.FindChild("ImageCannonLeve").GetComponent<Image>();
        m_goCover = transform.FindChild("ImageCover").gameObject;
        m_btnItem= transform.FindChild("ButtonItem").GetComponent<Button>();

        m_btnItem.onClick.AddListener(() =>
        {
            OnClick(m_btnItem);
        });
    }

    /// <summary>
    /// Plays the key sound on every click, but calls back only when the entry is unlocked and its
    /// ID is 0 or more.
    /// </summary>
    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem)
        {
            if (m_bUnocked)
            {
                if (AcClickCallBack != null && m_iItemId >= 0)
                {
                    AcClickCallBack(m_iItemId);
                }
            }
        }
    }

    /// <summary>
    /// Sprites come from the VIP and level dictionaries keyed by the ID string; the cover shows
    /// exactly when the entry is locked.
    /// </summary>
    public void Set(int iItemID, string sRMBCount, bool bUnLocked,System.Action<int> AcClickCallBack)
    {
        CheckInit();
        m_bUnocked = bUnLocked;
        m_iItemId = iItemID;
        //设置图片 
        string sShowModelID = iItemID.ToString();

        //设置VIP图片
        Util.MatchingSpriteFromDty(m_imgVip, sShowModelID, AssetsLoadCtr.s_dtyVipSp, false);

        //设置炮的级别图片
        Util.MatchingSpriteFromDty(m_ImageCannonLeve, sShowModelID, AssetsLoadCtr.s_dtyVipPlusSp, false);

        this.AcClickCallBack = AcClickCallBack;
        //如果解锁
        m_goCover.SetActive(!bUnLocked);

    }

}
