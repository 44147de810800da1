/*
 * Shows one reward line with a prop icon and text. The text comes from the prop table, or from
 * fixed texts for prop IDs 0 and 1. Children are looked up once, on the first Set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemShouChong : MonoBehaviour
{
    private Image m_imgIcon;
    private Text m_txName;

    private bool m_bInited = false;

    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = transform.FindChild("TextName").GetComponent<Text>();
    }

    public void Set(int nItemID, int nPropID, int nCount)
    {
        CheckInit();
        // For props in the table, the text joins the name, a space, the count and the unit name,
        // with no space before the unit.
        if (DataStorage.PropItemDty.ContainsKey(nPropID))
        {
            GlobalDef.tagPropItem PropItem = DataStorage.PropItemDty[nPropID];

            string sName = DataConvert.ByteToString(PropItem.szName);

            string sUnitName = DataConvert.ByteToString(PropItem.szUnitName);
            m_txName.text = sName + " " + nCount + sUnitName;
        }
        else if (nPropID == 0)
        {
            m_txName.text = "鱼币 " + nCount + "个";
        }
        else if (nPropID == 1)
        {
            m_txName.text = "云钻 " + nCount + "个";
        }
        // The icon is set for every ID. An ID that is not in the table and is not 0 or 1 keeps the
        // text from an earlier Set.
        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
    }
}
