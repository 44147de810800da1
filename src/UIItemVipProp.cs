/*
 * Shows one reward prop as an icon picked by prop id and an "x"-prefixed count; Set resolves child
 * references on first use and then rewrites both each time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemVipProp : MonoBehaviour
{
    Image m_imgIcon;
    Text m_txCount;
    
    bool m_bInited = false;
    int m_iItemId = -1;

    void CheckInit()
    {
        if (m_bInited) return;
        m_bInited = true;
        
        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_txCount = transform.FindChild("TextCount").GetComponent<Text>();
    }

    public void Set(int iItemID, int nPropID, int nCount)
    {
        CheckInit();
        m_iItemId = iItemID;
        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        string sCount = "x" + nCount.ToString();
        m_txCount.text = sCount;
        // Font size shrinks with label length: 1234567 gives "x1234567" (8 chars, size 21), 123456
        // gives 7 chars (size 23), and shorter counts stay at 25; a minus sign counts toward the
        // length.
        if (sCount.Length >= 8)
        {
            m_txCount.fontSize = 21;
        }
        else if (sCount.Length >= 7)
        {
            m_txCount.fontSize = 23;
        }
        else
        {
            m_txCount.fontSize = 25;
        }
    }
}
