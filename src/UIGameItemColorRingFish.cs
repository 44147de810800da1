using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ring shown at a seat for a fish with a personal colour ring: the fish picture and the gold
/// it gave, in gold digits for the local seat and silver digits for the others.
/// </summary>
public class UIGameItemColorRingFish : MonoBehaviour
{
    Image m_imgFish;
    ChildList m_CLGold;
    bool m_bInited;

    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_imgFish = transform.FindChild("ImageFish").GetComponent<Image>();
        m_CLGold = Util.AddChildListComponent(transform.FindChild("PanelGold").gameObject);
    }

    public void Set(int nFishType, string sGold, bool bSelf)
    {
        CheckInit();
        Util.MatchingSpriteFromDty(m_imgFish, nFishType.ToString(), AssetsLoadCtr.s_dtyColorRingFishSp);
        m_CLGold.SetList(sGold, bSelf ? AssetsLoadCtr.s_dtyColorRingGoldNumSp : AssetsLoadCtr.s_dtyColorRingSliverNumSp);
    }
}
