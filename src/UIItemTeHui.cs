/*
 * Shows one offer reward: a prop icon, a name taken from the prop table or a fixed name for IDs 0
 * and 1, and an "x" count whose font shrinks as the number gets longer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemTeHui : MonoBehaviour
{
    private Image m_imgIcon;
    private Text m_txName;
    private Text m_txCount;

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
        m_txCount = transform.FindChild("TextCount").GetComponent<Text>();
    }

    public void Set(int nItemID, int nPropID, int nCount)
    {
        CheckInit();
        // An ID that is in neither the table nor the two fixed cases leaves the previous name in
        // place.
        if (DataStorage.PropItemDty.ContainsKey(nPropID))
        {
            GlobalDef.tagPropItem PropItem = DataStorage.PropItemDty[nPropID];

            string sName = DataConvert.ByteToString(PropItem.szName);
            m_txName.text = sName;
        }
        else if (nPropID == 0)
        {
            m_txName.text = "鱼币";
        }
        else if (nPropID == 1)
        {
            m_txName.text = "云钻";
        }
        m_txCount.text = "x"+ nCount;
        // The font size steps with the number of characters: up to 4 gives 28, 5 gives 23, 6 gives
        // 20 and 7 gives 18, so 12345 gets 23. Eight or more characters keep the earlier size, and
        // a minus sign counts as a character.
        int tmp = nCount.ToString().Length;
        if (tmp <= 4)
        {
            m_txCount.fontSize = 28;
        }
        else if (tmp <= 5)
        {
            m_txCount.fontSize = 23;
        }
        else if (tmp <= 6)
        {
            m_txCount.fontSize = 20;
        }
        else if (tmp <= 7)
        {
            m_txCount.fontSize = 18;
        }
        // The icon is looked up by prop ID whether or not a name was found.
        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
    }
}
