/*
 * Shows one incoming friend request with an avatar, an optional VIP badge, a nickname, a game ID
 * and the request message, plus ignore and agree buttons. Both buttons report the applicant's
 * UserID to the same callback, with false for ignore and true for agree. Set fills everything from
 * a tagProvingInfo and stores the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIItemFriendApply : MonoBehaviour 
{
    private bool m_bInited = false;

    private Image m_imgIcon;
    private Image m_imgVip;
    private Text m_txName;
    private Text m_txID;
    private Text m_txApply;
    private Button m_btnIgnore;
    private Button m_btnAgree;
    private Action<uint, bool> AcClickCallBack;

    /// <summary>
    /// GameID is the number shown in the ID text, while UserID is the one sent back on a button
    /// click.
    /// </summary>
    public uint GameID { get; set; }
    public uint UserID { get; set; }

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
        m_imgVip = transform.FindChild("ImageVip").GetComponent<Image>();
        m_txName = transform.FindChild("TextName").GetComponent<Text>();
        m_txID = transform.FindChild("TextID").GetComponent<Text>();
        m_txApply = transform.FindChild("TextApply").GetComponent<Text>();
        m_btnIgnore = transform.FindChild("ButtonIgnore").GetComponent<Button>();
        m_btnAgree = transform.FindChild("ButtonAgree").GetComponent<Button>();

        m_btnIgnore.onClick.AddListener(delegate () { OnClick(m_btnIgnore); });
        m_btnAgree.onClick.AddListener(delegate () { OnClick(m_btnAgree); });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn==m_btnIgnore)
        {
            // UserID 0 is the uint default, so clicks before Set reach no callback.
            if (AcClickCallBack!=null && UserID>0)
            {
                AcClickCallBack(UserID, false);
            }
        }
        else if (btn == m_btnAgree)
        {
            if (AcClickCallBack != null && UserID > 0)
            {
                AcClickCallBack(UserID, true);
            }
        }
    }

    public void Set(GlobalDef.tagProvingInfo ProvingInfo, Action<uint, bool> AcClickCallBack)
    {
        // The IDs are stored before CheckInit, which does not read them. Set may run before Awake,
        // so CheckInit is called here as well.
        GameID = ProvingInfo.dwGameID;
        UserID = ProvingInfo.dwUserID;
        CheckInit();
        this.AcClickCallBack = AcClickCallBack;
        Util.MatchingSpriteFromDty(m_imgIcon, ProvingInfo.wFaceID.ToString(), AssetsLoadCtr.s_dtyHeadImgSp);
        // The badge is shown only for a level above zero, and the text form of the level picks the
        // sprite.
        if (ProvingInfo.wVipLevel>0)
        {
            Util.MatchingSpriteFromDty(m_imgVip, ProvingInfo.wVipLevel.ToString(), AssetsLoadCtr.s_dtyFriendVipSp);
            m_imgVip.gameObject.SetActive(true);
        }
        else
        {
            m_imgVip.gameObject.SetActive(false);
        }

        m_txName.text = DataConvert.ByteToString(ProvingInfo.szNickname, true);
        m_txID.text = "ID:XXX".Replace("XXX", ProvingInfo.dwGameID.ToString());
        m_txApply.text = DataConvert.ByteToString(ProvingInfo.szProvingString, true);
    }
}
