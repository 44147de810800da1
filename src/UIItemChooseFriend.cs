/*
 * One friend row in a multi-select list. Clicking the row toggles ChooseState, and SetChooseState
 * keeps the ImageRight check mark in step with it. Set fills the avatar and nickname and marks the
 * row chosen, so a freshly filled row starts selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemChooseFriend : MonoBehaviour 
{
    private uint m_uUserID;
    private bool m_bInited = false;

    private Image m_imgIcon;
    private Text m_txName;
    private Button m_btnItem;
    private GameObject m_goImgRight;

    public bool ChooseState { get; set; }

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
        // Only the first initialization resets the state to false; Set then overrides it to true.
        ChooseState = false;
        m_bInited = true;
        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = transform.FindChild("TextName").GetComponent<Text>();
        m_goImgRight = transform.FindChild("ImageRight").gameObject;
        m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();

        m_btnItem.onClick.AddListener(delegate () { OnClick(m_btnItem); });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn==m_btnItem)
        {
            SetChooseState(!ChooseState);
        }
    }

    public void Set(int nItemID, GlobalDef.tagFriendInfo FriendInfo)
    {
        m_uUserID = FriendInfo.dwGameID;
        CheckInit();
        Util.MatchingSpriteFromDty(m_imgIcon, FriendInfo.wFaceID.ToString(), AssetsLoadCtr.s_dtyHeadImgSp);

        m_txName.text = DataConvert.ByteToString(FriendInfo.szNickname, true);
        SetChooseState(true);
    }

    /// <summary>
    /// Changes the flag and the check mark together; setting ChooseState directly from outside
    /// updates only the flag.
    /// </summary>
    private void SetChooseState(bool bChoose)
    {
        ChooseState = bChoose;
        m_goImgRight.SetActive(bChoose);
    }
}
