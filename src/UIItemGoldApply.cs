/*
 * One request row. Set fills the requester's head icon, optional VIP badge, nickname and request
 * text from a proving-info record. The close button reports the requester's game ID with false,
 * and the agree button reports it with true. The ID and callback come only from Set, so clicks
 * made before it report nothing. Child references are resolved once, in Awake or the first Set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemGoldApply : MonoBehaviour 
{
	private bool m_bInited = false;

	private Image m_imgIcon;
    private Image m_imgVip;
	private Text m_txName;
	private Text m_txApply;

    private Button m_btnAgree;
    private Button m_btnClose;

    private Action<uint, bool> AcClickCallBack;

	// Use this for initialization
	void Awake () {
        CheckInit();
    }

	private void CheckInit()
	{
		if (m_bInited)
			return;
		m_bInited = true;

        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_imgVip = transform.FindChild("ImageVip").GetComponent<Image>();
		m_txName = transform.FindChild("TextName").GetComponent<Text>();
        m_txApply = transform.FindChild("TextApply").GetComponent<Text>();

        m_btnClose = transform.FindChild("ButtonClose").GetComponent<Button>();
        m_btnAgree = transform.FindChild("ButtonAgree").GetComponent<Button>();

        m_btnClose.onClick.AddListener(() => OnClick(m_btnClose));
        m_btnAgree.onClick.AddListener(() => OnClick(m_btnAgree));
	}

	private void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();

        if (btn == m_btnClose)
        {
            // An ID of 0 means no requester has been set, so neither button reports.
            if (AcClickCallBack != null && m_uUserID > 0)
                AcClickCallBack(m_uUserID, false);
        }
        else if (btn == m_btnAgree && AcClickCallBack != null && m_uUserID > 0)
            AcClickCallBack(m_uUserID, true);
	}

    uint m_uUserID;
    public void Set(int nItemID, GlobalDef.tagProvingInfo ProvingInfo, Action<uint,bool> AcClickCallBack)
	{
        m_uUserID = ProvingInfo.dwGameID;
        CheckInit ();	
		this.AcClickCallBack = AcClickCallBack;

        Util.MatchingSpriteFromDty(m_imgIcon, ProvingInfo.wFaceID.ToString(), AssetsLoadCtr.s_dtyHeadImgSp);

        // Level 0 hides the badge; any higher level uses its number as the sprite key, e.g. level
        // 3 looks up "3".
        if (ProvingInfo.wVipLevel > 0)
        {
            Util.MatchingSpriteFromDty(m_imgVip, ProvingInfo.wVipLevel.ToString(), AssetsLoadCtr.s_dtyFriendVipSp);
            m_imgVip.gameObject.SetActive(true);
        }
        else
            m_imgVip.gameObject.SetActive(false);

        m_txName.text = DataConvert.ByteToString(ProvingInfo.szNickname, true);
        m_txApply.text = DataConvert.ByteToString(ProvingInfo.szProvingString, true);

	}
}
