/*
 * Shows one saved-account row in a list. It displays the account name and a focus highlight, and
 * reports choose or delete clicks to its owner using the item ID it was given. Init runs only once
 * but is called from Awake, SetItem and SetChooseState, so the owner can fill the row before Awake
 * runs. Choosing a row highlights it but leaves other rows alone; that is up to the choose
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoginItemAccount : MonoBehaviour
{
    public SavedAccount M_SavedAccount { get; set; } 

    private string m_sItemID = string.Empty;
    private Text m_txAccount;
    private Image m_imgFocus;
    private Button m_btnItem;
    private Button m_btnDel;
    private bool m_bChoosed;
    private System.Action<string> AcDelCallBack;
    private System.Action<string> AcChooseCallBack;
    private bool m_bInited;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Guarded by m_bInited so the child lookups and listeners are set up once, whichever entry
    /// point calls first; the row starts unhighlighted.
    /// </summary>
    private void Init()
    {
        if (!m_bInited)
        {
            m_bInited = true;

            m_txAccount = transform.FindChild("TextAccount").GetComponent<Text>();
            m_imgFocus = transform.FindChild("ImageFocus").GetComponent<Image>();
            m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();
            m_btnDel = transform.FindChild("ButtonDel").GetComponent<Button>();

            m_btnItem.onClick.AddListener(
                delegate () {
                    OnClick(m_btnItem);
                }
                );
            m_btnDel.onClick.AddListener(
                delegate () {
                    OnClick(m_btnDel);
                }
                );
            SetChooseState(false);
        }
    }

    void OnDestroy()
    {
        // Skipped when Init never ran, because the button fields would still be null.
        if (m_bInited)
        {
            m_btnItem.onClick.RemoveAllListeners();
            m_btnDel.onClick.RemoveAllListeners();
        }
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem)
        {
            SetChooseState(true);
            if (AcChooseCallBack != null)
            {
                AcChooseCallBack(m_sItemID);
            }
        }
        else if (btn == m_btnDel)
        {
            if (AcDelCallBack != null)
            {
                AcDelCallBack(m_sItemID);
            }
        }
    }

    /// <summary>
    /// Callbacks receive sItemID, not the account. A null delete callback makes delete clicks do
    /// nothing. savedAccount must not be null, since its sAccount is read right away.
    /// </summary>
    public void SetItem(string sItemID, SavedAccount savedAccount, System.Action<string> AcDelCallBack, System.Action<string> AcChooseCallBack = null)
    {
        Init();
        m_sItemID = sItemID;

        M_SavedAccount = savedAccount;

        m_txAccount.text = M_SavedAccount.sAccount;
        this.AcChooseCallBack = AcChooseCallBack;
        this.AcDelCallBack = AcDelCallBack;
    }

    public void SetChooseState(bool bChoosed)
    {
        Init();
        m_bChoosed = bChoosed;
        m_imgFocus.enabled = m_bChoosed;
    }

    public bool GetChooseState()
    {
        return m_bChoosed;
    }

  
}
