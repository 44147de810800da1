/*
 * Fills one friend row from a friend-info record and routes three buttons. The send button reports
 * the friend's game ID through a callback. The gift button opens either the gift panel or a VIP
 * tip, and the choose button toggles a tick. OpenChoose switches the row between send mode and
 * choose mode. Child references are resolved once, by Awake or the first Set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemFriendList : MonoBehaviour 
{
	private bool m_bInited = false;

	private Image m_imgIcon;
    private Image m_imgVip;
	private Text m_txName;
	private Text m_txID;
    private Button m_btnSendGift;

	private Transform m_trPanelSend;
	private Button m_btnSend;
	private GameObject m_goSended;
    private Button m_btnChoose;
    private GameObject m_goChooseRight;

	public bool SendState { get; set; }
	public bool ChooseState { get; set; }

	private Action<uint> AcSendCallBack;

	public uint GameID { get; set; }

    private string m_sHeadIcon = string.Empty;
    private string m_sNickName = string.Empty;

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
        m_txID = transform.FindChild("TextID").GetComponent<Text>();
        m_btnSendGift = transform.FindChild("ButtonSendGift").GetComponent<Button>();

		m_trPanelSend = transform.FindChild("PanelSend");
		m_btnSend = m_trPanelSend.FindChild("ButtonSend").GetComponent<Button>();
		m_goSended = m_trPanelSend.FindChild("ImageSended").gameObject;

		m_btnChoose = transform.FindChild("ButtonChoose").GetComponent<Button>();
		m_goChooseRight = m_btnChoose.transform.FindChild("ImageRight").gameObject;

		SendState = false;
		ChooseState = false;

		m_btnChoose.onClick.AddListener(() => OnClick(m_btnChoose));
        m_btnSendGift.onClick.AddListener(() => OnClick(m_btnSendGift));
        // The send button is wired through CustomEventTrigger's GameObject-based click, which is
        // why a second OnClick overload exists.
        CustomEventTrigger.Get(m_btnSend.gameObject, 1f).onClick += OnClick;
	}

	private void OnClick(GameObject obj)
	{
		AudioCtr.instance.PlayKeySound();
		// A GameID of 0 counts as no friend, so no send is reported.
		if (obj == m_btnSend.gameObject && AcSendCallBack != null && GameID > 0)
			AcSendCallBack(GameID);
    }

	private void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();
        if (btn == m_btnChoose)
            SetChooseState(!ChooseState);
        else if (btn == m_btnSendGift)
        {
            // Players with nVipOrder above 0 get the gift panel, filled with the icon key and
            // clamped nickname that Set cached; everyone else only sees the become-VIP tip.
            if (DataStorage.FishParamResult.nVipOrder > 0)
                UIPanelFriendSendGift.instance.Set(GameID, m_sHeadIcon, m_sNickName).Show();
            else
                UIPanelFriendBecomeVipTip.instance.Show();
        }
    }

	public void Set(GlobalDef.tagFriendInfo FriendInfo, Action<uint> AcSendCallBack)
	{
		GameID = FriendInfo.dwGameID;
		CheckInit ();	
		this.AcSendCallBack = AcSendCallBack;

        // The face ID string is both the sprite key here and the icon later passed to the gift
        // panel.
        m_sHeadIcon = FriendInfo.wFaceID.ToString();
        Util.MatchingSpriteFromDty(m_imgIcon, m_sHeadIcon, AssetsLoadCtr.s_dtyHeadImgSp);

        if (FriendInfo.wVipLevel > 0)
        {
            Util.MatchingSpriteFromDty(m_imgVip, FriendInfo.wVipLevel.ToString(), AssetsLoadCtr.s_dtyFriendVipSp);
            m_imgVip.gameObject.SetActive(true);
        }
        else
            m_imgVip.gameObject.SetActive(false);

        m_sNickName = Util.NameStrClamp(DataConvert.ByteToString(FriendInfo.szNickname, true));
        m_txName.text = m_sNickName;
		// E.g. GameID 1024 shows "ID:1024".
		m_txID.text = "ID:XXX".Replace ("XXX", FriendInfo.dwGameID.ToString());

		OpenChoose (false);
        SetSendState((uint)FriendInfo.dwSendCount);
	}

	public void SetSendState(uint uSendCount)
	{
		// Any nonzero count marks the friend as already sent to. A count of 3 hides the send
		// button and shows the sent image; 0 does the reverse.
		bool bSend = uSendCount!=0;
		SendState = bSend;
		m_btnSend.gameObject.SetActive (!bSend);
		m_goSended.gameObject.SetActive (bSend);
	}

	public void OpenChoose(bool bOpen)
	{
		// Choose mode hides the whole send panel and shows the choose button; entering or leaving
		// it always clears the tick.
		m_trPanelSend.gameObject.SetActive (!bOpen);
		m_btnChoose.gameObject.SetActive (bOpen);
		SetChooseState (false);
	}

	public void SetChooseState(bool bChoose)
	{
		ChooseState = bChoose;
		m_goChooseRight.SetActive(ChooseState);
	}
}
