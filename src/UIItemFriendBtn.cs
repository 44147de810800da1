/*
 * Tab-style button that reports its integer item ID through a callback when pressed, and can swap
 * the button for an "open" image and show a dot marker. There is no Awake, so every public method
 * calls CheckInit first and the child lookups happen on first use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemFriendBtn : MonoBehaviour 
{
    private Button m_btnItem;
	private GameObject m_goImageOpen;
	private GameObject m_goImageDot;
	public bool OpenState { get; set; }
	public bool DotShowState { get; set; }
	/// <summary>
	/// -1 means no ID yet, so OnClick reports nothing until Set gives a non-negative ID.
	/// </summary>
	private int m_nItemID = -1;
	private bool m_bInited = false;

	private Action<int> AcClickCallBack;
	private void CheckInit()
	{
		if (m_bInited)
			return;
		m_bInited = true;
		m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();
		m_goImageDot = transform.FindChild ("ImageDot").gameObject;
		m_goImageOpen = transform.FindChild ("ImageOpen").gameObject;

		m_btnItem.onClick.AddListener(() => OnClick(m_btnItem));
	}

	private void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();
		if (btn == m_btnItem && AcClickCallBack != null && m_nItemID >= 0)
			AcClickCallBack(m_nItemID);
	}

	public void Set(int nItemID, Action<int> AcClickCallBack)
	{
		CheckInit ();
		m_nItemID = nItemID;
		this.AcClickCallBack = AcClickCallBack;

		// Each Set resets the item to closed with no dot.
		SetShowDot (false);
		SetOpenState (false);
	}

	public void SetOpenState(bool bOpen)
	{
		CheckInit ();
		// The open image and the button are mutually exclusive, so an open item can't be pressed
		// again until it is closed.
		OpenState = bOpen;
		m_goImageOpen.SetActive (bOpen);
		m_btnItem.gameObject.SetActive (!bOpen);
	}

	public void SetShowDot(bool bShow)
	{
		CheckInit ();
		DotShowState = bShow;
		m_goImageDot.SetActive (bShow);
	}
}
