/*
 * One prop tile in a gift picker. Set shows the prop's icon, looked up by prop ID, along with its
 * count, and a click reports that prop ID through the callback. Child references are resolved
 * once, by Awake or the first Set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemFriendSendGift : MonoBehaviour 
{
	private int m_nPropID;
	private Image m_imgIcon;
	private Text m_txCount;
	private Button m_btnItem;

	private bool m_bInited = false;

	private Action<int> AcClickCallBack;

	void Awake ()
	{
		CheckInit();
	}

	private void CheckInit()
	{
		if (m_bInited)
			return;
		m_bInited = true;

		m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
		m_txCount = transform.FindChild("TextCount").GetComponent<Text>();
		m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();

		m_btnItem.onClick.AddListener(() => OnClick(m_btnItem));
	}

	private void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();
		// There is no ID check here, so a click before Set reports the default prop ID 0.
		if (btn == m_btnItem && AcClickCallBack != null)
			AcClickCallBack (m_nPropID);
	}

	public void Set(int nPropID, int nCount, Action<int> AcClickCallBack)
	{
		CheckInit ();
		m_nPropID = nPropID;

		Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
		m_txCount.text = nCount.ToString();

		this.AcClickCallBack = AcClickCallBack;
	}

}
