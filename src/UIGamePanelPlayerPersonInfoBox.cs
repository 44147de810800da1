/*
 * Slide-in card showing another player's head, name, VIP badge and game ID, with an add-friend
 * button. SetPlayerInfo stores the data, the start and end positions and a hide-done callback.
 * Show tweens the card from start to end and schedules Hide after five seconds; Hide tweens it
 * back, and OnHideDone deactivates it and runs the callback. Children are found lazily in
 * CheckInit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGamePanelPlayerPersonInfoBox : MonoBehaviour
{
    Image m_imgHead;
    Image m_imgVip;

    Text m_txName;
    Text m_txID;

    Button m_btnAddFriend;

    Button m_btnHide;

    public bool ShowState
    {
        set;
        get;
    }

    float m_fShowTime = 0.5f;

    /// <summary>
    /// Game ID of the player shown; 0 means no friend request is sent.
    /// </summary>
    uint m_uGameID = 0;

    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }

        m_bInited = true;

        m_imgHead = transform.FindChild("ImageHead").GetComponent<Image>();
        m_imgVip = transform.FindChild("ImageVip").GetComponent<Image>();
        m_txName = transform.FindChild("TextName").GetComponent<Text>();
        m_txID = transform.FindChild("TextID").GetComponent<Text>();

        m_btnAddFriend = transform.FindChild("ButtonAddFriend").GetComponent<Button>();

        m_btnHide = transform.FindChild("ButtonHide").GetComponent<Button>();

        m_btnAddFriend.onClick.AddListener(delegate { OnClick(m_btnAddFriend); });
        m_btnHide.onClick.AddListener(delegate { OnClick(m_btnHide); });
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if(btn == m_btnHide)
        {
            Hide();
        }
        else if(btn == m_btnAddFriend && m_btnAddFriend.interactable)
        {
            // Disabled on the first click so repeated clicks send at most one request until
            // SetPlayerInfo resets the button.
            m_btnAddFriend.interactable = false;
            DataeyeStatistic.Record("游戏-主界面-加好友");
            
            // Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1.
            // Nothing is sent when the ID is 0 or the tip list is empty.
            if (m_uGameID > 0 && DataStorage.AddFriendTipOriList.Count > 0)
            {
                int nRandomTipIndex = Random.Range(0, DataStorage.AddFriendTipOriList.Count);
                MsgHallDeal.instance.SendFriendAdd(m_uGameID, DataStorage.AddFriendTipOriList[nRandomTipIndex]);
            }
        }
    }

    private bool CheckFriend(uint uGameID)
    {
        if (DataStorage.FriendListDty != null && DataStorage.FriendListDty.Keys != null)
        {
            return DataStorage.FriendListDty.Keys.Contains(uGameID);
        }

        return false;
    }

    private bool m_bInited = false;

    System.Action AcOnHideDoneCallBack;

    Vector3 m_v3ShowStartPos;
    Vector3 m_v3ShowEndPos;

    public void SetPlayerInfo(GlobalDef.TagUserData UserData, Vector3 v3ShowStartPos, Vector3 v3ShowEndPos,  System.Action AcOnHideDoneCallBack)
    {
        CheckInit();

        m_uGameID = UserData.dwGameID;
        string szHeadID = UserData.wFaceID.ToString();
        // An unknown face ID leaves the previous head sprite in place.
        if (AssetsLoadCtr.s_dtyHeadImgSp.ContainsKey(szHeadID))
        {
            m_imgHead.sprite = AssetsLoadCtr.s_dtyHeadImgSp[szHeadID];
        }
        m_txName.text = DataConvert.ByteToString(UserData.szNickName, true);
        int nVipLevel = UserData.nVip2;
        // A VIP level of 0 or below hides the badge.
        if (nVipLevel > 0)
        {
            m_imgVip.gameObject.SetActive(true);
            Util.MatchingSpriteFromDty(m_imgVip, nVipLevel.ToString(), AssetsLoadCtr.s_dtyFriendVipSp, false);
        }
        else
        {
            m_imgVip.gameObject.SetActive(false);
        }
        m_txID.text = "ID:" + UserData.dwGameID;

        // Players already in FriendListDty get a disabled add-friend button.
        m_btnAddFriend.interactable = !CheckFriend(UserData.dwGameID);

        m_v3ShowStartPos = v3ShowStartPos;
        m_v3ShowEndPos = v3ShowEndPos;

        this.AcOnHideDoneCallBack = AcOnHideDoneCallBack;
    }

    public void Show()
    {
        CheckInit();

        gameObject.SetActive(true);

        ShowState = true;

        // Cancelling any pending Hide gives each Show a full five seconds before the card
        // auto-hides.
        CancelInvoke("Hide");
        Invoke("Hide", 5);

        // Kills a running hide tween so its OnComplete cannot deactivate the card after it has
        // been shown again.
        if (m_twHide != null)
        {
            m_twHide.Kill();
            m_twHide = null;
        }

        // Jumps to the start position first, so the slide always begins there even if the card was
        // mid-animation.
        transform.position = m_v3ShowStartPos;
        m_twShow = transform.DOMove(m_v3ShowEndPos, m_fShowTime).SetEase(Ease.OutBack);
    }

    Tween m_twShow;
    Tween m_twHide;

    /// <summary>
    /// Reached from the hide button or the scheduled Invoke. ShowState turns false at once, while
    /// deactivation waits for the tween to finish.
    /// </summary>
    public void Hide()
    {
        CheckInit();

        CancelInvoke("Hide");

        ShowState = false;

        m_twHide = transform.DOMove(m_v3ShowStartPos, m_fShowTime).SetEase(Ease.InBack).OnComplete(OnHideDone);
    }

    void OnHideDone()
    {
        gameObject.SetActive(false);

        if (AcOnHideDoneCallBack != null)
        {
            AcOnHideDoneCallBack();
        }
    }

    /// <summary>
    /// Kills both tweens so they stop driving this transform once it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (m_twShow != null)
        {
            m_twShow.Kill();
            m_twShow = null;
        }

        if (m_twHide != null)
        {
            m_twHide.Kill();
            m_twHide = null;
        }
    }
}
