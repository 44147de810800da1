/*
 * Drives one selectable list entry: Set stores an ID, a name and a click callback, then resets the
 * entry to the unchosen look. SetChoosed swaps between two child panels that each hold a copy of
 * the name. A click on the button reports the stored ID to the callback. Child lookups happen
 * lazily on the first Set, so SetChoosed only works after Set has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIItemActivity : MonoBehaviour 
{
    /// <summary>
    /// -1 marks that no item is assigned yet; OnClick ignores clicks until Set supplies an ID of
    /// zero or more.
    /// </summary>
    private int m_iItemId=-1;

    private GameObject m_goUnChoose;
    private GameObject m_goChoose;
    private Text m_txName1;
    private Text m_txName2;
    private Button m_btnItem;

    private bool m_bInited = false;

    private Action<int> AcClickCallBack;

    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_goUnChoose = transform.FindChild("PanelUnChoose").gameObject;
        m_goChoose = transform.FindChild("PanelChoose").gameObject;
        m_txName1 = m_goUnChoose.transform.FindChild("TextName").GetComponent<Text>();
        m_txName2 = m_goChoose.transform.FindChild("TextName").GetComponent<Text>();

        m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();
        m_btnItem.onClick.AddListener(delegate() { OnClick(m_btnItem); });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem)
        {
            if (AcClickCallBack!=null && m_iItemId>=0)
            {
                AcClickCallBack(m_iItemId);
            }
        }
    }

    public void Set(int iItemID, string sName, Action<int> AcClickCallBack)
    {
        CheckInit();
        m_iItemId = iItemID;
        // 修改文本，以便锚点可变
        m_txName1.text = sName;
        m_txName2.text = sName;
        this.AcClickCallBack = AcClickCallBack;
        SetChoosed(false);
    }

    public void SetChoosed(bool bChoosed)
    {
        m_goUnChoose.SetActive(!bChoosed);
        m_goChoose.SetActive(bChoosed);
    }
}
