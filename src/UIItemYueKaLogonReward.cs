/*
 * Renders one login reward as an icon picked by prop id and a text of the prop's name followed by
 * its count; child references are resolved on the first Set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemYueKaLogonReward : MonoBehaviour
{
    Image m_imgIcon;
    Text m_txName;

    bool m_bInited = false;


    void CheckInit()
    {
        if (m_bInited) return;
        m_bInited = true;

        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = transform.FindChild("TextName").GetComponent<Text>();
    }

    public void Set(int nItemID, int nPropID, int nCount)
    {
        CheckInit();

        string sName = string.Empty;
        // The prop table wins over the two fixed ids: only when id 0 or 1 is absent from it is the
        // built-in label used, and any other unknown id leaves the name empty, so the text is
        // just, for example, "x50".
        if (DataStorage.PropItemDty.ContainsKey(nPropID))
        {
            sName = DataConvert.ByteToString(DataStorage.PropItemDty[nPropID].szName);
        }
        else if (nPropID == 0)
        {
            sName = "鱼币";
        }
        else if (nPropID == 1)
        {
            sName = "云钻";
        }
        sName += "x" + nCount;
        m_txName.text = sName;

        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
    }
}
