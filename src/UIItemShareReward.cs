/*
 * Shows one share reward as a prop icon and an "x" count label, and keeps the prop ID in PropID so
 * callers can read it back. The child lookup happens once, on the first Set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemShareReward : MonoBehaviour
{
    public int PropID { get; set; }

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
        string sName = string.Empty;

        PropID = nPropID;

        // The label holds only the count, so a count of 5 becomes "x5".
        sName += "x"+nCount;
        m_txName.text = sName;

        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
    }
}
