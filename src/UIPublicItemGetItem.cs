/*
 * One reward slot in a reward dialog. The first Set call caches the icon image and digit list.
 * Each Set then draws the count as digit sprites and picks the icon by prop ID; nItemID is not
 * used.
 */
using UnityEngine;
using UnityEngine.UI;

//奖励领取框中需要使用的物品框
public class UIPublicItemGetItem : MonoBehaviour
{
    Image m_imgIcon;
    ChildList m_CLCount;

    bool m_bInited = false;
    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_CLCount = Util.AddChildListComponent(transform.FindChild("PanelCount").gameObject);
    }

    public void Set(int nItemID, int nPropID, int nCount)
    {
        CheckInit();
        m_CLCount.SetList(nCount.ToString(), AssetsLoadCtr.s_dtyRoomGoldNumSp);
        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp, false);
    }

}
