/*
 * Shows one friend search result with an avatar, a nickname and an add button. Clicking add opens
 * the shared confirmation panel with this row's user ID and name. When that panel reports success
 * through OnAddCallBack, the add button is hidden; a later Set shows it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemAddFriend : MonoBehaviour 
{
    private bool m_bInited = false;

    private Image m_imgIcon;
    private Text m_txName;
    private Button m_btnAdd;

    private uint m_uUserID;
    private string m_sName = string.Empty;

    void Awake()
    {
        CheckInit();
    }

    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = transform.FindChild("TextName").GetComponent<Text>();
        m_btnAdd = transform.FindChild("ButtonAdd").GetComponent<Button>();
        m_btnAdd.onClick.AddListener(delegate () { OnClick(m_btnAdd); });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn==m_btnAdd)
        {
            UIPanelAddFriendConform.instance.Set(m_uUserID, m_sName, OnAddCallBack).Show();
        }
    }

    public void Set(int nItemID, GlobalDef.tagFriendInfo FriendInfo)
    {
        m_uUserID = FriendInfo.dwGameID;
        // Set may run before Awake, so the child references are resolved here too; the guard makes
        // the second call do nothing.
        CheckInit();
        // The text form of the face ID is the key for picking the avatar sprite from the
        // head-image table.
        Util.MatchingSpriteFromDty(m_imgIcon, FriendInfo.wFaceID.ToString(), AssetsLoadCtr.s_dtyHeadImgSp);
        if (FriendInfo.szNickname[0]==0xFD)
        {

        }
        m_sName = DataConvert.ByteToString(FriendInfo.szNickname, true);
        m_txName.text = m_sName;
        ShowBtnAdd(true);
    }

    private void ShowBtnAdd(bool bShow)
    {
        m_btnAdd.gameObject.SetActive(bShow);
    }

    private void OnAddCallBack(bool bFlag)
    {
        if (bFlag)
        {
            ShowBtnAdd(false);
        }
    }
}
