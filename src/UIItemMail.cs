/*
 * One mail row. Set stores the mail record and shows its title, send date and a read icon, plus a
 * dot while its items are unclaimed. A click on the row reports the mail ID through the callback.
 * In choose mode the row button is replaced by a choose button that toggles a tick, and the open
 * image stays hidden while choosing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemMail : MonoBehaviour 
{
	private bool m_bInited = false;

	private GameObject m_goImgItem;
	private Button m_btnItem;

	private GameObject m_goOpen;
	private Image m_imgIcon;
	private Text m_txTitle;
	private Text m_txTime;

	private Button m_btnChoose;
	private GameObject m_goChooseRight;


	public bool OpenState { get; set; }
	public bool ChooseState { get; set; }
	public uint MailID { get; set; }
	public ushort MailType { get; set; }
	private GameObject m_goImageDot;

	private Action<uint> AcClickCallBack;

	private GlobalDef.tagMailInfo m_MailInfo;

	void Awake ()
	{
		CheckInit();
	}

	private void CheckInit()
	{
		if (m_bInited)
			return;
		m_bInited = true;

		m_goImgItem = transform.FindChild("ImageItem").gameObject;
		m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();

		m_goOpen = transform.FindChild("ImageOpen").gameObject;
		m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
		m_txTitle = transform.FindChild("TextTitle").GetComponent<Text>();
		m_txTime = transform.FindChild("TextTime").GetComponent<Text>();

		m_btnChoose = transform.FindChild("ButtonChoose").GetComponent<Button>();
		m_goChooseRight = m_btnChoose.transform.FindChild("ImageRight").gameObject;
		m_goImageDot = transform.FindChild ("ImageDot").gameObject;

		OpenState = false;
		ChooseState = false;

		m_btnItem.onClick.AddListener(() => OnClick(m_btnItem));
		m_btnChoose.onClick.AddListener(() => OnClick(m_btnChoose));
	}

	private void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();
		if (btn == m_btnItem) {
			if (AcClickCallBack != null)
				AcClickCallBack (m_MailInfo.dwID);
		} else if (btn == m_btnChoose) {
			ChangeChooseState (!ChooseState);
		}
	}

	public void Set(GlobalDef.tagMailInfo MailInfo, Action<uint> AcClickCallBack)
	{
		CheckInit ();	
		this.AcClickCallBack = AcClickCallBack;

		// The record must be stored before SetReadGetState, which reads its item count.
		m_MailInfo = MailInfo;
		MailID = MailInfo.dwID;
		MailType = MailInfo.wType;

		// SetOpenState runs first because OpenChooseState reads OpenState to decide whether to
		// restore the open image.
		SetOpenState (false);
		OpenChooseState(false);
        SetReadGetState((ushort)MailInfo.wReadGetFlag);
		m_txTitle.text = DataConvert.ByteToString(DataConvert.CutOutByteArray(MailInfo.szMailTitleContant, 0, 21), true);
        DateTime time = TimeUtil.TimeStampToDateTime(MailInfo.iSendTime);
        // Only month and day are shown, e.g. March 5 reads "3月5日".
        m_txTime.text = time.Month + "月" + time.Day + "日";
	}

	public void SetOpenState(bool bOpen)
	{
		OpenState = bOpen;

		m_goOpen.SetActive (bOpen);
		m_btnItem.gameObject.SetActive (!bOpen);
	}

	public void SetReadGetState(ushort uReadGetState)//  0，未读未领；1，已读未领；2，未读已领；3，已读已领
	{
		// Only bit 1 picks the icon key: state 3 gives "1" and state 2 gives "0".
		string sIconIndex = (uReadGetState&1).ToString();//  0，未读；1，已读
		Util.MatchingSpriteFromDty(m_imgIcon, sIconIndex, AssetsLoadCtr.s_dtyMailReadStateSp);
        // The dot needs items and a clear bit 2: state 1 with items shows it, while state 3 hides
        // it.
        m_goImageDot.SetActive(m_MailInfo.wItemCount > 0 && (uReadGetState & 2) == 0);
    }

	public void OpenChooseState(bool bOpen)
	{
		// An open mail's image is hidden during choose mode and restored on leaving it; a closed
		// mail's image is left alone.
		if (bOpen && OpenState) {
			m_goOpen.SetActive (false);
		} else if (!bOpen && OpenState) {
			m_goOpen.SetActive (true);
		}

		m_btnItem.gameObject.SetActive (!bOpen);
		m_btnChoose.gameObject.SetActive (bOpen);

		ChangeChooseState (false);
	}

	private void ChangeChooseState(bool bChoose)
	{
		ChooseState = bChoose;
		m_goChooseRight.SetActive(bChoose);
	}
}
