/*
 * Shows an amount as one cloned digit item per decimal character, each settling after a delay that
 * grows from the first by a fixed step, then hides the panel after the last digit plus a stay
 * time. Set stores the amount and returns the panel, so Set(n).Show() can be chained.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the gold the local seat won with torpedoes: each digit rolls (UIGameItemShowGetGold) and
/// settles on its value, left to right; the panel then hides.
/// </summary>
public class UIGamePanelShowGetGold : MonoBehaviour
{
    const string TAG = "UIGamePanelShowGetGold-> ";

    public static UIGamePanelShowGetGold instance;

    private GameObject m_goSelfPanel;
    private GameObject m_goItemNumModel;
    private List<GameObject> m_liItemNum = new List<GameObject>();
    private int m_nGold;

    /// <summary>
    /// Example: for 3520 the four digits settle at 0.5, 0.7, 0.9 and 1.1 s; the loop leaves the
    /// time at 1.3, so the panel hides at 2.8 s.
    /// </summary>
    private float m_fFirstChangeTime = 0.5f;
    private float m_fChangeTimeAdd = 0.2f;
    private float m_fStayTime = 1.5f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_goSelfPanel = transform.FindChild("PanelShowGetGold").gameObject;
        m_goItemNumModel = m_goSelfPanel.transform.FindChild("PanelNum/Item").gameObject;
        m_goItemNumModel.SetActive(false);
        m_goSelfPanel.SetActive(false);
    }

    public UIGamePanelShowGetGold Set(int nGold)
    {
        m_nGold = nGold;
        return this;
    }

    public void Show()
    {
        foreach (GameObject goItem in m_liItemNum)
        {
            Destroy(goItem);
        }
        m_liItemNum.Clear();

        m_goSelfPanel.SetActive(true);
        string sGold = m_nGold.ToString();
        float fChangeTime = m_fFirstChangeTime;
        for (int i = 0; i < sGold.Length; i++)
        {
            GameObject goItem = UtilExtension.CloneItem(m_goItemNumModel);
            // Subtracting '0' turns a digit character into its value 0–9.
            Util.AddAnyComponent<UIGameItemShowGetGold>(goItem).Set(sGold[i] - '0', fChangeTime);
            m_liItemNum.Add(goItem);
            fChangeTime += m_fChangeTimeAdd;
        }
        // Cancelling first means a second Show during display restarts the hide timer, so the
        // earlier timer cannot hide the new amount early.
        CancelInvoke("HidePanel");
        Invoke("HidePanel", fChangeTime + m_fStayTime);
    }

    void HidePanel()
    {
        m_goSelfPanel.SetActive(false);
    }
}
